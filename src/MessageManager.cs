/*
 * Shows short on-screen messages and a modal tutorial panel during play, each drawn as a GUIText
 * over a nine-slice box from GUISpriteUI. AddMessage places each new message at messageY and
 * pushes older ones down, then starts a coroutine per message that flickers, waits, fades and
 * destroys it. The tutorial panel pauses the game until Update sees Fire1 and clears it. Both only
 * appear while GUIManager is in InGame mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///
/// This is used to display messages to the player, such as flavor text, hints, or instructions.
/// 

public class Message
{
	public GUIText guiText;
	public GUI9SliceBox box;
}

public class MessageManager : MonoBehaviour
{
	private static MessageManager instance;
	public List<Message> messages;
	public float messageY;
	/// <summary>
	/// Seconds a message stays steady between flickering and fading.
	/// </summary>
	public float delayTime = 4f;
	/// <summary>
	/// Each flicker step toggles visibility, so an even count ends in the state the box started in.
	/// </summary>
	public int flickerCount = 6;
	public float flickerTime = 0.04f;
	[HideInInspector]
	public bool tutorialOn;
	private GUI9SliceBox tutorialBox;
	private GUIText tutorialBodyText;
	private GUIText tutorialTitleText;
	private GUIText clickToContinueText;

	public static MessageManager Instance { get { return instance; } }

	public void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		messages = new List<Message>();
	}

	public void ShowTutorialMessage(string title, string body, float delay)
	{
		// Waits delay seconds, then calls the two-argument overload, which checks the mode only at
		// that point.
		StartCoroutine(TutorialDelay(title, body, delay));
	}
	
	private IEnumerator TutorialDelay(string title, string body, float delay)
	{
		yield return new WaitForSeconds(delay);
		ShowTutorialMessage(title, body);
	}

	public void ShowTutorialMessage(string title, string body)
	{
		if (GUIManager.Instance.mode == GUIManager.Mode.InGame)
		{
			audio.Play();
			tutorialBodyText = GUIManager.Instance.CreateText(GUIManager.Instance.LineBreaks(body, 64), GUIManager.Instance.dustHome12, Screen.width * 0.5f - 197f, Screen.height * 0.5f);
			// Panel height is the wrapped body text height plus 100 pixels of padding, and the
			// panel is centred vertically on the screen.
			int height = (int)tutorialBodyText.GetScreenRect().height + 100;
			tutorialBodyText.pixelOffset = new Vector2(Screen.width * 0.5f - 197f, -(Screen.height * 0.5f - height * 0.5f + 50f));
			tutorialTitleText = GUIManager.Instance.CreateText(title, GUIManager.Instance.dustHome18, Screen.width * 0.5f - 204f, Screen.height * 0.5f - height * 0.5f + 13f);
			clickToContinueText = GUIManager.Instance.CreateText("Click to continue.", GUIManager.Instance.dustHome12, Screen.width * 0.5f + 197f, Screen.height * 0.5f + height * 0.5f - 26f, TextAlignment.Right);
			clickToContinueText.anchor = TextAnchor.UpperRight;
			tutorialBox = GUISpriteUI.instance.add9SliceBox(new Rect(1f, 153f, 4f, 4f), new Rect(Screen.width * 0.5f - 214f, Screen.height * 0.5f - height * 0.5f, 427f, height), 1, 5);
			// tutorialOn lets Update dismiss the panel on the next Fire1 press.
			GUIManager.Instance.PauseGame(false);
			tutorialOn = true;
		}
	}

	public void ClearTutorialMessage()
	{
		Destroy(tutorialBodyText.gameObject);
		Destroy(tutorialTitleText.gameObject);
		Destroy(clickToContinueText.gameObject);
		tutorialBox.Remove();
		tutorialBox = null;
		tutorialOn = false;
		GUIManager.Instance.Unpause();
	}

	public void AddMessage(string text)
	{
		if (GUIManager.Instance.mode == GUIManager.Mode.InGame)
		{
			// Only a repeat of the newest message is dropped; older identical messages do not
			// block it.
			if (messages.Count > 0)
			{
				if (messages[messages.Count - 1].guiText.text == text)
				{
					return;
				}
			}
			
			// The box moves by +38 and the text offset by -38 because the two use opposite y
			// directions; 38 is the 34-pixel box height plus a 4-pixel gap.
			foreach (Message msg in messages)
			{
				msg.box.Move(new Vector2(0f, 38f));
				msg.guiText.pixelOffset = new Vector2(msg.guiText.pixelOffset.x, msg.guiText.pixelOffset.y - 38f);
			}
			audio.Play();
			Message message = new Message();
			message.guiText = GUIManager.Instance.CreateText(text, GUIManager.Instance.dustHome18, Screen.width * 0.5f, messageY + 2f, TextAlignment.Center);
			message.guiText.anchor = TextAnchor.UpperCenter;
			// Box width is the text width plus 20 pixels, centred on the screen.
			int width = (int)message.guiText.GetScreenRect().width + 20;
			message.box = GUISpriteUI.instance.add9SliceBox(new Rect(1f, 153f, 4f, 4f), new Rect(Screen.width * 0.5f - width * 0.5f, messageY, width, 34f), 1, 5);
			messages.Add(message);
			StartCoroutine(RemoveMessage(message));
		}
	}

	///
	/// Resets the messages queue
	/// 
	public void Reset()
	{
		for (int i=0; i < messages.Count; i ++)
		{
			// References are cleared without destroying the objects, so running RemoveMessage
			// coroutines see a null guiText and skip their work.
			messages[i].box = null;
			messages[i].guiText = null;
		}
		messages.Clear();
	}

	private IEnumerator RemoveMessage(Message message)
	{
		for (int i=0; i < flickerCount; i ++)
		{
			// Skipping without a yield lets a reset message run through the remaining iterations
			// in the same frame.
			if (message.guiText == null)
				continue;
			message.box.Visible(!message.box.visible);
			message.guiText.enabled = message.box.visible;
			yield return new WaitForSeconds(flickerTime); 
		}
		yield return new WaitForSeconds(delayTime);
		float fade = 0f;
		
		// fade grows by frame time, so the fade-out lasts about one second.
		while (fade < 1f)
		{
			fade += Time.deltaTime;
			if (message.guiText != null)
			{
				message.box.NewColor(new Color(1, 1, 1, 1-fade));
				message.guiText.material.color = new Color(1, 1, 1, 1-fade);
			}
			yield return new WaitForEndOfFrame();
		}
		if (message.guiText != null)
		{
			Destroy(message.guiText.gameObject);
			message.box.Remove();
			message.guiText = null;
			message.box = null;
			messages.Remove(message);
		}
	}

	private void Update()
	{
		if (tutorialOn && InputManager.GetButtonDown(InputManager.ButtonAction.Fire1))
		{
			ClearTutorialMessage();
		}
	}
}
