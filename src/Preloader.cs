/*
 * Shows a logo and loading progress while level 1 streams in, then waits three more seconds, fades
 * to black and loads the level from the fade callback.
 */
using UnityEngine;

public class Preloader : MonoBehaviour {

	public GUITexture logo;
	public GUIText loadingStatus;
	
	public GUIText hello;
	
	private bool fadingToGame;
	
	
	private float delayTimer;
	
	private float delay = 3f;

	// Use this for initialization
	void Start () {
		Blackout.Instance.Fade(0);
		
		hello.text = "Whilst you wait for Surrender to load, why not take this jeep for a little test drive\nacross an unlimited terrain.";
	}
	
	// Update is called once per frame
	void Update () {
		logo.pixelInset = new Rect(10,Screen.height-logo.pixelInset.height-10,logo.pixelInset.width,logo.pixelInset.height);
		
		loadingStatus.pixelOffset = new Vector2(logo.pixelInset.width+22,Screen.height-16);
		
		hello.pixelOffset = new Vector2(logo.pixelInset.width+22,Screen.height-41);
		
		// Progress 0.456 shows as "Loading : 46%".
		loadingStatus.text = "Loading : "+Mathf.RoundToInt(Application.GetStreamProgressForLevel(1)*100)+"%";
		
		
		if(Application.GetStreamProgressForLevel(1) >= 1)
		{
			// The delay counts only after streaming completes, and fadingToGame keeps the fade and
			// callback from being set again on later frames.
			delayTimer += Time.deltaTime;
			
			if(delayTimer > delay && !fadingToGame)
			{
				fadingToGame = true;
				
				Blackout.Instance.Fade(1);
				Blackout.Instance.SetCallback(LoadGame);
			}
		}
	}
	
	public void LoadGame()
	{
		Application.LoadLevel (1);	
	}
	
}
