// Jobs 18 and 19: pause and tutorial pause, notices, radar, satellite view, time of day and music; the sprite UI's rules.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class UiTests : SceneTest
{
	static GUIManager.Mode Mode { get { return GUIManager.Instance.mode; } }

	[Fact] // Job 18: the tutorial message pauses until a click; Escape or the quit button pause: Continue (a lost jeep stays counted), Options and Back, Restart, Quit.
	public void Pause_TutorialEscapeQuitButtonAndChoices()
	{
		StartLevel(0);
		string s = Run("wait 2", "screen");
		Assert.Contains("Click to continue.", s);
		Assert.Equal(0, Time.timeScale);
		Run("press Escape");
		Assert.Equal(GUIManager.Mode.InGame, Mode);
		Run("click 100 100");
		Assert.False(MessageManager.Instance.tutorialOn);
		Assert.Equal(1, Time.timeScale);
		G("Jeep").SendMessage("Hit", 100f);
		s = Run("press Escape", "screen");
		foreach (string b in new[] { "Continue", "Restart", "Options", "Quit" }) Assert.Contains("button " + b + " ", s);
		Assert.True(PlayerData.Instance.gamePaused);
		Assert.Equal(0, Time.timeScale);
		Run("click Options");
		Assert.Equal(GUIManager.Mode.Options, Mode);
		Run("click Back");
		Assert.Equal(GUIManager.Mode.Paused, Mode);
		Run("click Continue");
		Assert.Equal(GUIManager.Mode.InGame, Mode);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("1", HudField<GUIText[]>("vehicleCounters")[0].text);
		Run("wait 10"); // the jeep's respawn
		Run("click 934 16");
		Assert.Equal(GUIManager.Mode.Paused, Mode);
		float before = TimeManager.Instance.timer;
		Run("wait 1", "click Restart", "wait 8");
		Assert.Equal(GUIManager.Mode.InGame, Mode);
		Assert.True(TimeManager.Instance.timer < before);
		Run("press Escape", "click Quit", "wait 3");
		Assert.Equal(GUIManager.Mode.Menu, Mode);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
	}

	[Fact] // Job 19: notices stack (older boxes move down with all nine pieces), flicker, fade and go; a repeat of the newest is dropped.
	public void Messages_StackFlickerFadeAndDuplicate()
	{
		File.WriteAllText(prefs, "levelScore0\t140\n");
		StartLevel(1);
		MessageManager m = MessageManager.Instance;
		m.AddMessage("First");
		GUI9SliceBox first = m.messages[0].box;
		float[] y = first.sprites.Select(p => p.frame.y).ToArray();
		Assert.False(first.visible);
		Run("wait 0.5");
		m.AddMessage("Second");
		m.AddMessage("Second");
		Assert.Equal(2, m.messages.Count);
		Assert.Equal(y.Select(v => v + 38), first.sprites.Select(p => p.frame.y));
		string s = Run("screen");
		Assert.Contains("First", s);
		Assert.DoesNotContain("Second", s);
		Assert.Contains("Second", Run("wait 0.3", "screen"));
		Run("wait 4");
		Assert.InRange(m.messages[0].guiText.material.color.a, 0.01f, 0.9f);
		Run("wait 1.5");
		Assert.Empty(m.messages);
		Assert.DoesNotContain(GUISpriteUI.instance.elements, e => first.sprites.Contains(e));
	}

	[Fact] // Job 19: a radar blip follows its object into range and goes with it.
	public void Radar_BlipFollowsObject()
	{
		StartLevel(0);
		Turret t = One<Turret>();
		GUISprite blip = Sprites(e => e.depth == 0 && e.width == 5 && e.uvFrame.lowerLeftUV.x == 298 / 1024f).Single();
		Assert.Equal(0, blip.color.a);
		Vector3 p = Active.position;
		t.transform.position = p + new Vector3(10, 0, 20);
		Run("wait 0.1");
		Assert.Equal(1, blip.color.a);
		Assert.Equal(877 + 5.76f - 2.5f, blip.frame.x, 1);
		Assert.Equal(83 - 11.52f - 2.5f, blip.frame.y, 1);
		Object.Destroy(t.gameObject);
		Run("wait 0.1");
		Assert.DoesNotContain(blip, GUISpriteUI.instance.elements);
	}

	[Fact] // Job 19: the night level darkens the sun and lights the jeep; music goes from the menu loop to the game loop.
	public void TimeOfDay_NightLightsAndMusic()
	{
		File.WriteAllText(prefs, "levelScore0\t140\n");
		Boot(1, "wait 5");
		MusicManager mm = MusicManager.Instance;
		Assert.Same(mm.menuLoop, mm.audio.clip);
		Assert.True(mm.audio.isPlaying);
		Run("click Play", "wait 1", "click Level1", "click Play", "wait 8");
		Assert.Same(mm.gameLoop, mm.audio.clip);
		Assert.True(mm.audio.isPlaying);
		Assert.Equal(TimeOfDayManager.Type.Night, TimeOfDayManager.Instance.type);
		Assert.False(TimeOfDayManager.Instance.light.enabled);
		Assert.Same(TimeOfDayManager.Instance.skyboxes[2], RenderSettings.skybox);
		Jeep jeep = One<Jeep>();
		Light[] lights = jeep.GetComponentsInChildren<Light>().Where(l => l.tag == "Night").ToArray();
		Assert.NotEmpty(lights);
		Assert.All(lights, l => Assert.False(l.enabled));
		Run("axis Horizontal 1", "wait 1", "axis Horizontal 0", "press EnterVehicle", "wait 0.5");
		Assert.Same(jeep.transform, Active);
		Assert.All(lights, l => Assert.True(l.enabled));
	}

	[Fact] // Job 19: walking into the satellite offers its feed; Special toggles the satellite view.
	public void Satellite_ViewToggles()
	{
		Play();
		string s = Run("axis Horizontal -1", "wait 7.4", "axis Horizontal 0", "axis Vertical -1", "wait 0.7", "axis Vertical 0", "wait 0.1", "screen");
		Assert.Contains("Press SPACE to toggle satellite feed.", s);
		Run("press Special", "wait 1.5");
		Assert.True(CameraManager.Instance.satelliteView);
		Assert.Equal(One<SatelliteTarget>().transform.position, Camera.main.transform.position);
		Run("press Special");
		Assert.False(CameraManager.Instance.satelliteView);
	}

	[Fact] // Sprite UI: a hidden button takes no click; shown again it does.
	public void HiddenButton_NotClickable()
	{
		Boot(1, "wait 5");
		GUISpriteButton play = Game.Button("Play");
		play.hidden = true;
		Run("click 479 318");
		Assert.Equal(GUIManager.Mode.Menu, Mode);
		play.hidden = false;
		Run("click 479 318");
		Assert.Equal(GUIManager.Mode.LevelSelect, Mode);
	}

	[Fact] // Sprite UI: the health bar's width follows the player's health.
	public void HealthBar_NarrowsWhenHit()
	{
		StartLevel(0);
		GUISprite bar = Sprites(e => e.depth == 1 && e.frame.x == 126 && e.height == 14).Single();
		Assert.Equal(147, bar.width, 2);
		Man man = Active.GetComponent<Man>();
		man.SendMessage("Hit", man.maxHealth * 0.25f);
		Assert.Equal(147 * 0.75f, bar.width, 2);
	}
}
