/*
 * Builds and tears down each screen of the game's interface, menus and in-game HUD alike, as a
 * state machine keyed by Mode. Init routes a requested mode to SwitchMode. SwitchMode first clears
 * GUISpriteUI, the message manager and every tracked GUIText, then lays out that mode's sprites,
 * buttons and texts. Each button carries a name and an action delegate; the handlers read
 * sender.name to choose what to do and usually call Init again, so control loops back through
 * SwitchMode. During play, Update and the public Change methods write health, ammo, fuel, score
 * and timer values into HUD fields that exist only after an InGame layout has been built. Texts
 * are made through CreateText, which records them in currentTexts so the next switch can destroy
 * them, and pausing stores the time scale in prevTimeScale for Unpause to restore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GUIManager : MonoBehaviour{

	//instance
	public delegate void TypeTextCallback();
	/// <summary>
	/// Set in Awake to whichever GUIManager woke last; Instance returns null until an Awake has
	/// run.
	/// </summary>
	private static GUIManager instance;
	public static GUIManager Instance{
		get{return instance;}
	}
	
	//awake
	public void Awake(){
		// Awake runs before Start for objects in the loaded scene, so other scripts can use
		// Instance from their own Start.
		instance = this;
	}
	//typewriter speed
	public int typeWriterSpeed;
	
	//text and images
	private string[] vehicleStrings;
	/// <summary>
	/// Both arrays are indexed by the integer value of a PlayerData enum in ChangeAmmoType and
	/// ChangeVehicle, so their order decides which name is shown for each enum value.
	/// </summary>
	private string[] ammoStrings;
	
	//pip texture
	public Texture2D radarImage;
	//vehicle counters
	GUIText[] vehicleCounters;
	
	//main gui elements
	public Transform textParent;
	/// <summary>
	/// The values 0, 1 and 2 match the names "0", "1" and "2" that ChangeTab parses from the tab
	/// buttons.
	/// </summary>
	public enum HowToPlayTab {Objectives, Vehicles, Controls}
	public Font dustHome10;
	public Font dustHome12;
	public Font dustHome14;
	public Font dustHome30;
	public Font dustHome18;
	
	
	//in game GUI elements	
	GUIText vehicleName;
	
	/// <summary>
	/// These HUD fields are assigned only when SwitchMode builds the InGame screen, so
	/// ChangeHealth, ChangeVehicle, ChangeAmmoType, ChangeAmmoCount and UpdateTimer depend on that
	/// layout having been built first.
	/// </summary>
	GUIProgressBar healthBar;
	GUIText healthText;
	
	GUISprite ammoIcon;
	GUIText ammoName;
	GUIProgressBar ammoBar;
	GUIText ammoText;
	
	GUIText scoreText;
	/// <summary>
	/// The score currently on screen, which Update moves toward PlayerData.Instance.score a step at
	/// a time.
	/// </summary>
	int displayScore;
	
	GUISprite vehicleIcon;
	
	GUIText fuelLabel;
	GUISprite fuelBg;
	GUISprite fuelBarBack;
	GUISprite fuelBarSprite;
	GUIProgressBar fuelBar;
	
	//spritesheet cache
	Vector2 tSize;
	GUISprite ammoBarSprite;
	GUISprite healthBarSprite;
	/// <summary>
	/// Set through ChangeFuelTank; while it is non-null, Update feeds fuel divided by maxFuel into
	/// the fuel bar on every unpaused in-game frame.
	/// </summary>
	FuelTank fuelTank;

	
	//gui strings
	List<GUIText> currentTexts;
	
	//thumbnail
	GUITexture levelThumbnail;
	GUIText levelTitle;
	/// <summary>
	/// Index into levelNames, levelScores and the thumbnail resources. It starts at 0, keeps its
	/// value across screens, and NextLevel increments it.
	/// </summary>
	int levelSelected;
	
	GUIText levelScore;
	/// <summary>
	/// Indexed by level number; the slot of a locked level stays null because no button is created
	/// for it.
	/// </summary>
	GUISpriteButton[] levelButtons;
	
	GUIText loadingStatus;
	
	GUISpriteButton quitButton;
	GUISprite radarBack;
	
	//pip
	public Radar radar;
	
	/// <summary>
	/// Blank adds no layout of its own in SwitchMode, so switching to it leaves the screen cleared.
	/// </summary>
	public enum Mode {Blank, Menu, LevelSelect, InGame, Options, Paused, Victory, Defeat, HowToPlay, Tutorial}
	/// <summary>
	/// The mode last set by SwitchMode. OnGUI, Update and UpdateTimer read it to decide what
	/// per-frame work to do, and SwitchMode reads its old value before overwriting it.
	/// </summary>
	public Mode mode;
	
	//options
	private float musicVolume;
	/// <summary>
	/// The slider values on the Options screen. They are loaded from the live audio settings when
	/// the screen is built and written back to audio on each OnGUI call.
	/// </summary>
	private float soundVolume;
	public GUISkin skin;
	GUIText musicLevelTxt;
	GUIText soundLevelTxt;
	/// <summary>
	/// Held as a float because GUI.HorizontalSlider returns one; OnGUI rounds it to a whole level
	/// between 0 and 5.
	/// </summary>
	public float qualityLevel;
	private GUIText qualityDetails;
	private GUIText qualityTitle;
	/// <summary>
	/// The highlight box that SwitchControls moves onto the clicked control row.
	/// </summary>
	private GUI9SliceBox controlSelection;
	
	//pausing
	private float prevTimeScale;
	
	//howtoplay
	HowToPlayTab howToPlayTab;
	/// <summary>
	/// These exist only while the Vehicles tab of the help screen is built;
	/// DisplayVehicleInformation writes into them.
	/// </summary>
	private GUIText vehicleTitle;
	private GUIText vehicleDescription;
	GUIText vehicleStats;
	
	
	//welcome box
	GUISprite welcomeBox;
	
	//Initialize Manager
	void Start(){
		// QualitySettings.currentLevel is an enum running from Fastest to Fantastic, so casting it
		// gives the 0 to 5 slider position OnGUI works with.
		qualityLevel = (int)QualitySettings.currentLevel;
		// Must exist before the first CreateText or ClearAllTexts call, since both use it without
		// a null check.
		currentTexts = new List<GUIText>();//init currentTexts
		// The sprite sheet size is cached once and passed to every UVRect built in this class.
		tSize = GUISpriteUI.instance.textureSize;
		ammoStrings = new string[]{"Grenades","Rifle", "Tank Shell", "Cannon", "Land Mine", "Rockets"};
		vehicleStrings = new string[]{"Jeep", "Helicopter", "Tank", "MSV", "Lifter", "On Foot" };
	}
	
	//Switch mode
	public void Init (Mode mode){
		//disable the radar to prevent it from showing up on the wrong screen
		if (mode==GUIManager.Mode.Blank || mode == GUIManager.Mode.Victory|| mode == GUIManager.Mode.Defeat)
		      radar.Destroy();
		
		// Screens other than InGame and Blank are rebuilt in two steps through a coroutine, so the
		// old sprites are gone a frame before new ones are added. InGame and Blank switch at once,
		// inside this call. Blank, Victory and Defeat also destroy the radar first.
		if (mode != GUIManager.Mode.InGame && mode != GUIManager.Mode.Blank)
			StartCoroutine(SwitchGUIMode(mode));
		else
			SwitchMode(mode);
	}
	
	/// <summary>
	/// SwitchMode(Blank) also sets this.mode to Blank. If the previous screen was Options, the
	/// options save therefore happens during this first pass, and the second pass sees Blank
	/// instead.
	/// </summary>
	IEnumerator SwitchGUIMode(Mode mode){
		//first switch to blank to remove all sprites and destroy all sprites
		SwitchMode(Mode.Blank);
		
		//wait until the end of the frame to add new sprites - workaround for weird GUISpriteManger references
		yield return new WaitForEndOfFrame();
		
		SwitchMode(mode);
	}
	
	void SwitchMode(Mode mode){
		// Every switch deactivates the radar; only the InGame case turns it back on.
		radar.Deactivate();
		
		//clear up gui
		GUISpriteUI.instance.Reset();
		MessageManager.Instance.Reset();
		ClearAllTexts();
		// The thumbnail is a separate GameObject that neither GUISpriteUI nor currentTexts tracks,
		// so it has to be destroyed here by hand.
		if (levelThumbnail != null){
			Destroy(levelThumbnail.gameObject);
			levelThumbnail = null;
		}
		
		//re-save stuff that allows us to get settings back from the begining
		//if we come from an options screen override the existing options with new data
		//this means (that for the time being ) some variables are not saved until you leave the options screen
		//this could be changed
		if (this.mode==Mode.Options) GameManager.Instance.SaveData();
		
		//set new mode
		this.mode = mode;
		
		// Every mode hides the target cursor and shows the system cursor; only the InGame case
		// switches both back.
		PlayerData.Instance.targetCursor.active = false; //turn off target cursor;
		Screen.showCursor = true; //turn on cursor
		switch(mode){
			case Mode.Blank:
				break;
			case Mode.Menu:
				//init camera
				CameraManager.Instance.InitMenuCamera();
				
				//set up gui
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-325, Screen.height*0.5f-200, 650, 156), new UVRect(0, 485, 650, 156, tSize),5);
				
				
				//start music
				MusicManager.Instance.PlayMusic(MusicManager.Music.Menu);
				// The menu plays menu music and mutes ambience; nothing in this switch unmutes it.
				SoundManager.Instance.AmbienceMute(true);
				
				//play button
				GUISpriteButton playButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-48, Screen.height*0.5f, 95, 37), 5, new UVRect(170,644,95,37,tSize));
				// highlightedUVframe is the frame drawn while the button is highlighted. The name
				// is what PressMenuButton switches on, so it must match one of that method's case
				// labels exactly.
				playButton.highlightedUVframe = new UVRect(170, 682, 95,37, tSize);
				playButton.name = "Play";
				playButton.action = PressMenuButton;
				
				//option button
				GUISpriteButton optionsButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-80, Screen.height*0.5f+60, 160, 37), 5, new UVRect(0,644,160,37,tSize));
				optionsButton.highlightedUVframe = new UVRect(0, 682, 160,37, tSize);
				optionsButton.name = "Options";
				optionsButton.action = PressMenuButton;
				
				//how to play
				GUISpriteButton howToPlayButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-126, Screen.height*0.5f+120, 251, 37), 5, new UVRect(550,644,251,37,tSize));
				howToPlayButton.highlightedUVframe = new UVRect(550, 682, 251,37, tSize);
				howToPlayButton.name = "HowToPlay";
				howToPlayButton.action = PressMenuButton;
				
				//multiplayer
				GUISpriteButton multiplayerButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-85, Screen.height*0.5f+180, 170, 37), 5, new UVRect(268,644,170,37,tSize));
				multiplayerButton.highlightedUVframe = new UVRect(268, 682, 170,37, tSize);
				multiplayerButton.name = "Multiplayer";
				multiplayerButton.action = PressMenuButton;

				
				//build and kongregate user connected message
				string connectedMessage = "Surrender build v" + PlayerData.Instance.buildNumber + "\n";
				// When the portal API reports a session, the user name is added to the build line;
				// otherwise a not-reachable notice is added.
				if (KongregateAPI.instance.isKongregate) connectedMessage += "Kongregate user : " + KongregateAPI.instance.userName + " connected.";
				else connectedMessage+="Could not reach Kongregate API.";
				// Text positions are measured from the top-left corner, with y going down, so this
				// places the text 10 px in from the bottom-right corner, and the lower-right
				// anchor keeps it inside the screen.
				GUIText connected = CreateText(connectedMessage,dustHome10, Screen.width-10, Screen.height-10, TextAlignment.Right);
				connected.anchor = TextAnchor.LowerRight;
				
				//logo
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-67.5f, Screen.height-40, 135, 11), new UVRect(308, 5, 135, 11, tSize),4);
			
				break;
			case Mode.LevelSelect:
				//main background
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-325, Screen.height*0.5f-260, 650, 156), new UVRect(0, 485, 650, 156, tSize),5);
				
				//level panel
				GUISpriteUI.instance.add9SliceBox(new Rect(0,153, 3,3), new Rect(Screen.width*0.5f-311, Screen.height*0.5f-42, 624, 255), 1, 5);
				
				//level panel title
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-311, Screen.height*0.5f-80, 191, 38), new UVRect(0, 225, 191, 38, tSize),5);
				CreateText("Level Select", dustHome18, Screen.width*0.5f-280, Screen.height*0.5f-70);
				
				//load thumbnail image
				levelThumbnail = (new GameObject("thumbnail", typeof(GUITexture))).GetComponent<GUITexture>();
				// A GUITexture with zero scale draws its texture at exactly its pixelInset
				// rectangle in screen pixels.
				levelThumbnail.transform.localScale = Vector3.zero;
				levelThumbnail.gameObject.layer = LayerMask.NameToLayer("GUITexts");
				// Thumbnails are loaded by name from Resources, as level0, level1 and so on; when
				// none is found, texture is null.
				levelThumbnail.texture = (Texture2D)Resources.Load("Thumbnails/level" + levelSelected, typeof(Texture2D));
				levelThumbnail.pixelInset = new Rect(Screen.width*0.5f-280, Screen.height*0.5f-140, 211, 159);
				
				//level divider
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-49, Screen.height*0.5f-12, 1, 190), new UVRect(291,153,3,3,tSize),4);
				CreateText("Level", dustHome14, Screen.width*0.5f-6, Screen.height*0.5f-29);
				
				//create level buttons
				int levelSelectX = Mathf.FloorToInt(Screen.width*0.5f-29);
				levelButtons = new GUISpriteButton[8];
				for (int i=0; i<PlayerData.Instance.levelNames.Length; i++){
					// Rows are 24 px apart, so row 3 sits 72 px below the first. Even rows (0, 2,
					// 4 and so on) get a background stripe.
					int screenY = Mathf.FloorToInt(Screen.height*0.5f-2)+24*i;

					//outside every other row
					if (i/2f == Mathf.Floor(i/2f))
						GUISpriteUI.instance.addSprite(new Rect(levelSelectX, screenY, 315, 24),new UVRect(292, 160, 1, 1, tSize), 3);
					
					//text
					GUIText levelTxt = CreateText(PadNum10(i+1) + ". " + PlayerData.Instance.levelNames[i], dustHome12, levelSelectX+6, screenY+3);

					// A level unlocks once the level before it has a nonzero stored score, and
					// level 0 is always open. A score of 0 means not completed. For example, with
					// scores {95.2, 0, 0}, levels 0 and 1 are open and level 2 is locked.
					bool levelLocked = true;
					if (i==0) levelLocked = false;
					else{
						//if the last level has been completed unlock level
						if (PlayerData.Instance.levelScores[i-1] != 0) levelLocked = false;
					}
					
					// A locked level gets its text faded to 30% alpha and a lock icon, and no
					// button, so SelectLevel can never receive it.
					if (levelLocked){
						levelTxt.material.SetColor("_Color", new Color(1,1,1,0.3f));
						GUISpriteUI.instance.addSprite(new Rect(levelSelectX+299, screenY+3, 12, 17), new UVRect(283,2,12,17,tSize), 2);
					}else{
						//grade level
						int gradeCount = 0;
						// Scores are completion times, so lower is better: under levelBest earns 3
						// marks, under levelGood earns 2, and any other completion earns 1. For
						// example, with best 120, good 180 and a score of 150, the level gets 2.
						if (PlayerData.Instance.levelScores[i] != 0){
							if (PlayerData.Instance.levelScores[i] < PlayerData.Instance.levelBest[i]) gradeCount = 3;
							else if (PlayerData.Instance.levelScores[i] < PlayerData.Instance.levelGood[i]) gradeCount = 2;
							else gradeCount = 1;
						}
						// Always draws three mark slots; the first gradeCount of them use the
						// filled frame.
						for (int g=0; g<3; g++){
							UVRect gradeRect = new UVRect(874,378,16,16,tSize);
							if (g<gradeCount) gradeRect = new UVRect(858,378,16,16,tSize);
							GUISpriteUI.instance.addSprite(new Rect(levelSelectX+259+g*17, screenY+3, 16, 16), gradeRect, 0);
						}
						
						//draw button
						levelButtons[i] = GUISpriteUI.instance.addSpriteButton(new Rect(levelSelectX, screenY, 315, 24), 1, new UVRect(0,0,1,1, tSize));
						// SelectLevel parses the level index from this name after its five-letter
						// "Level" prefix.
						levelButtons[i].name = "Level" + i;
						levelButtons[i].action = SelectLevel;
						levelButtons[i].highlightedUVframe = new UVRect(292,157,1,1, tSize);
					}
				}
				
				//update title and score
				levelTitle = CreateText(PlayerData.Instance.levelNames[levelSelected], dustHome18, Screen.width*0.5f-280, Screen.height*0.5f+145);
				// The stored score is a time in seconds, shown through SecondsToTime; 0 means the
				// level has no completion yet.
				string completionTime = "Not yet completed.";
				if (PlayerData.Instance.levelScores[levelSelected] != 0) completionTime = SecondsToTime(PlayerData.Instance.levelScores[levelSelected]);
				levelScore = CreateText("Best Time : " + completionTime , dustHome12, Screen.width*0.5f-280, Screen.height*0.5f+173);


				//play button
				GUISpriteButton selectButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f+223, Screen.height*0.5f+229, 95, 37), 5, new UVRect(170,644,95,37,tSize));
				selectButton.highlightedUVframe = new UVRect(170, 682, 95,37, tSize);
				selectButton.name = "Play";
				// Play on this screen goes straight to the fade and load of levelSelected rather
				// than through PressMenuButton.
				selectButton.action = FadeToLoadLevel;
				
				//back button
				GUISpriteButton backSelectButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-310, Screen.height*0.5f+229, 95, 37), 5, new UVRect(440,644,99,37,tSize));
				backSelectButton.highlightedUVframe = new UVRect(440, 682, 99,37, tSize);
				backSelectButton.name = "Back";
				backSelectButton.action = PressMenuButton;
				break;
			case Mode.HowToPlay:
				//main background
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-325, Screen.height*0.5f-260, 650, 156), new UVRect(0, 485, 650, 156, tSize),5);
				
				//level panel
				GUISpriteUI.instance.add9SliceBox(new Rect(0,153, 3,3), new Rect(Screen.width*0.5f-311, Screen.height*0.5f-42, 624, 255), 1, 5);
				
				//panel tabs
				
				//obj tab
				if (howToPlayTab == HowToPlayTab.Objectives)
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-311, Screen.height*0.5f-80, 192, 38), new UVRect(0, 225, 192, 38, tSize),5);
				else{
					// The active tab is drawn as a plain sprite, and the other two become buttons.
					// Their names "0", "1" and "2" are turned into HowToPlayTab values by
					// ChangeTab.
					GUISpriteButton objTabButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-311, Screen.height*0.5f-80, 192, 38), 5, new UVRect(654,360,192,38,tSize));
					objTabButton.highlightedUVframe = new UVRect(654, 402, 192,38, tSize);
					objTabButton.name = "0";
					objTabButton.action = ChangeTab;
				}
				CreateText("Objectives", dustHome18, Screen.width*0.5f-273, Screen.height*0.5f-73);
				
				//vehicle tab
				if (howToPlayTab == HowToPlayTab.Vehicles)
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-155, Screen.height*0.5f-80, 195, 39), new UVRect(0, 879, 195, 39, tSize),5);
				else{
					GUISpriteButton vehicleTabButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-155, Screen.height*0.5f-80, 195, 39), 5, new UVRect(0,801,195,39,tSize));
					vehicleTabButton.highlightedUVframe = new UVRect(0, 840, 195,39, tSize);
					vehicleTabButton.name = "1";
					vehicleTabButton.action = ChangeTab;
				}
				CreateText("Vehicles", dustHome18, Screen.width*0.5f-92, Screen.height*0.5f-73);
				
				//controls tab
				if (howToPlayTab == HowToPlayTab.Controls)
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f+2, Screen.height*0.5f-80, 195, 39), new UVRect(0, 879, 195, 39, tSize),5);
						else{
					GUISpriteButton controlTabButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f+2, Screen.height*0.5f-80, 195, 39), 5, new UVRect(0,801,195,39,tSize));
					controlTabButton.name = "2";
					controlTabButton.action = ChangeTab;
					controlTabButton.highlightedUVframe = new UVRect(0, 840, 195,39, tSize);

				}
				CreateText("Controls", dustHome18, Screen.width*0.5f+65, Screen.height*0.5f-73);
				//tabs
				switch (howToPlayTab){
					case HowToPlayTab.Objectives:
					
					//boss
					CreateText("Enemy HQ", dustHome14, Screen.width*0.5f-272, Screen.height*0.5f-3);
					// With six arguments this calls the lineSpacing overload, so 0.9 is the line
					// spacing, not a fade time.
					CreateText("Find and destroy all\nenemy headquarters\nbuildings on the map.", dustHome12, Screen.width*0.5f-272, Screen.height*0.5f+25, TextAlignment.Left, 0.9f);
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-132, Screen.height*0.5f-7, 112, 93), new UVRect(208,804,112,93,tSize), 4);
					
					//flag
					CreateText("Enemy Flags", dustHome14, Screen.width*0.5f-215, Screen.height*0.5f+107);
					CreateText("Retrieve the enemies flag and \nreturn it to your base.\nOnly the jeep can collect the flag.", dustHome12, Screen.width*0.5f-215, Screen.height*0.5f+135, TextAlignment.Left, 0.9f);
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-270, Screen.height*0.5f+98, 35, 85), new UVRect(332,807,35,85,tSize), 4);
					
					//enemies
					CreateText("Enemies", dustHome14, Screen.width*0.5f+27, Screen.height*0.5f+107);
					CreateText("Look out for enemy troops, enemy guard\ntowers and drone crafts. They don't take any\nprisoners and will shoot on sight.", dustHome12, Screen.width*0.5f+27, Screen.height*0.5f+135, TextAlignment.Left, 0.9f);
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f+34, Screen.height*0.5f-23, 221, 135), new UVRect(380,799,221,135,tSize), 4);
					
					//divider
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f+1, Screen.height*0.5f-11, 1, 190), new UVRect(291,153,3,3,tSize),4);
					break;
					
					case HowToPlayTab.Vehicles:
					//vehicle divider
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f+56, Screen.height*0.5f-11, 1, 190), new UVRect(291,153,3,3,tSize),4);
					
					// One 318 by 198 image holds all six vehicle pictures; transparent buttons
					// laid over it make each cell clickable.
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-282, Screen.height*0.5f-25, 318, 198), new UVRect(680,445,318,198,tSize),3);//jeep 0
					for (int i=0; i<6; i++){
						// The cells form a 3-column grid of 106 by 99 pixels: column i%3, row
						// floor(i/3). For example, i=4 is column 1, row 1, offset (106, 99). The
						// names vehicle0 to vehicle5 are read back by ShowVehicleInfoInHowToPlay.
						GUISpriteButton vehicleInfo = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-282+106*(i%3), Screen.height*0.5f-25+Mathf.FloorToInt(i/3f)*99, 106, 99),4, new UVRect(0,0,1,1,tSize));
						vehicleInfo.highlightedUVframe = new UVRect(291,156,3,3,tSize);
						vehicleInfo.action = ShowVehicleInfoInHowToPlay;
						vehicleInfo.name = "vehicle" + i;
					}
					
					GUISpriteUI.instance.add9SliceBox(new Rect(291, 172, 11, 11), new Rect(Screen.width*0.5f+67, Screen.height*0.5f-9, 106, 99), 5, 4);
					// vehicleIcon is the same field the in-game HUD uses; here it holds the
					// preview picture that DisplayVehicleInformation retargets.
					vehicleIcon = GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f+67, Screen.height*0.5f-9, 106, 99), new UVRect(680,445,106,99,tSize),3);//jeep
					vehicleTitle = CreateText("On Foot", dustHome18, Screen.width*0.5f+181, Screen.height*0.5f-13, TextAlignment.Left);
					vehicleStats = CreateText("Armor etc", dustHome10, Screen.width*0.5f+181, Screen.height*0.5f+21);
					vehicleDescription = CreateText("Without a vehicle you have a basic\nassault rifle which is good for attacking\nenemy troops, but not much else.\nYour best action maybe to find a vehicle.", dustHome12, Screen.width*0.5f+67, Screen.height*0.5f+98, TextAlignment.Left, 0.9f);
					// Replaces the placeholder title, stats and description with entry 0, so they
					// always match the preview picture on entry.
					DisplayVehicleInformation(0);
					break;
					
					case HowToPlayTab.Controls:
					//main divider
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-106, Screen.height*0.5f-31, 1, 228), new UVRect(291,153,3,3,tSize),4);
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f+114, Screen.height*0.5f-31, 1, 228), new UVRect(291,153,3,3,tSize),4);
					
					//left controls
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-289, Screen.height*0.5f-9, 76, 184), new UVRect(629, 816, 76, 184, tSize),4);
					CreateText("Movement", dustHome12, Screen.width*0.5f-204, Screen.height*0.5f+7);
					CreateText("Aim & Fire", dustHome12, Screen.width*0.5f-204, Screen.height*0.5f+76);
					CreateText("Enter/Exit\nVehicle", dustHome12, Screen.width*0.5f-204, Screen.height*0.5f+140);
					
					//middle controls
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-40, Screen.height*0.5f-5, 101, 38), new UVRect(718, 823, 101, 38, tSize),4);
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-84, Screen.height*0.5f+33, 62, 135), new UVRect(723, 867, 62, 135, tSize),4);
					CreateText("Change Weapon", dustHome12, Screen.width*0.5f-19, Screen.height*0.5f+55);
					CreateText("Grab / Drop Vehicle", dustHome12, Screen.width*0.5f-19, Screen.height*0.5f+97);
					CreateText("Toggle Amphibious", dustHome12, Screen.width*0.5f-19, Screen.height*0.5f+140);
					
					//right controls
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f+173, Screen.height*0.5f, 74, 34), new UVRect(826, 826, 74, 34, tSize),4);
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f+130, Screen.height*0.5f+33, 62, 49), new UVRect(723, 867, 62, 49, tSize),4);
					CreateText("(In Flight) Strafe", dustHome12, Screen.width*0.5f+201, Screen.height*0.5f+57);
					
					break;
				}
				
				//back button
				GUISpriteButton backHowToPlayButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-48, Screen.height*0.5f+229, 95, 37), 5, new UVRect(440,644,99,37,tSize));
				backHowToPlayButton.highlightedUVframe = new UVRect(440, 682, 99,37, tSize);
				backHowToPlayButton.name = "Back";
				backHowToPlayButton.action = PressMenuButton;
				break;
			case Mode.InGame:
				// Only the InGame case hides the system cursor and shows the target cursor; every
				// other mode undoes this at the top of SwitchMode.
				Screen.showCursor = false; //turn off cursor
				PlayerData.Instance.targetCursor.active = true;//show target cursor
				radar.Activate(radarImage); //turn on and set radar image
				
				//vehicles bar
				GUISpriteUI.instance.addSprite(new Rect(0,0, 276, 68), new UVRect(0, 153, 276, 68, tSize), 5);
				// Five counters, each placed 34 px right of its icon (icons at 10+47i, texts at
				// 44+47i). PlayerData.Instance.currentVehicleCounts must hold at least five
				// entries.
				vehicleCounters = new GUIText[5];
				for (int i=0; i<5; i++){
					GUISpriteUI.instance.addSprite(new Rect(10+i*47, 0,34,29), new UVRect(i*34,0, 34, 29, tSize), 0);
					vehicleCounters[i] = CreateText(PlayerData.Instance.currentVehicleCounts[i].ToString(),dustHome14, 44+47*i, 6);
				}
				
				//bottom divider
				GUISpriteUI.instance.add9SliceBox(new Rect(0,153, 3,3), new Rect(0,Screen.height-52, Screen.width, 52), 1, 5);
				
				//bottom panels
				GUISpriteUI.instance.addSprite(new Rect(0,Screen.height-90,191,38), new UVRect(0, 225, 191, 38, tSize),5);
				GUISpriteUI.instance.addSprite(new Rect(Screen.width-191,Screen.height-90,191,38), new UVRect(0, 266, 191, 38, tSize),5);
				
				//score
				CreateText("Time", dustHome14,14,36);
				// Starts as the six-digit padded score; UpdateTimer later writes a minutes:seconds
				// time into the same text.
				scoreText = CreateText(PadNum(PlayerData.Instance.score), dustHome30, 63, 25);
				
				//panel diodes
				GUISpriteUI.instance.addSprite(new Rect(16,Screen.height-75, 123, 1), new UVRect(291,153, 1,1,tSize), 0);
				// Thin one-pixel lines use the same single-pixel frame stretched across the rect.
				GUISpriteUI.instance.addSprite(new Rect(16,Screen.height-8, 294, 1), new UVRect(291,153, 1,1,tSize), 0);
				GUISpriteUI.instance.addSprite(new Rect(Screen.width-134,Screen.height-75, 123, 1), new UVRect(291,153,1,1,tSize), 0);
				GUISpriteUI.instance.addSprite(new Rect(Screen.width-304,Screen.height-8, 294, 1), new UVRect(291,153, 1,1,tSize), 0);
				
				//vehicle icon
				vehicleIcon = GUISpriteUI.instance.addSprite(new Rect(0,Screen.height-75,97,68), new UVRect(PlayerData.Instance.vehicleId*97,85,97,68,tSize), 0);
				// Vehicle icon frames sit 97 px apart in one row of the sheet, so frame x is
				// vehicleId times 97. The name stays empty until ChangeVehicle runs.
				vehicleName = CreateText(string.Empty, dustHome18, 74, Screen.height-72);
				
				//health
				CreateText("Health", dustHome14,77, Screen.height-39);
				GUISpriteUI.instance.addSprite(new Rect(126,Screen.height-35, 147, 14), new UVRect(291, 157, 1,1,tSize), 2);
				// The background sprite at depth 2 and the fill sprite at depth 1 share one rect.
				// GUIProgressBar is handed the fill sprite and starts at value 0.
				healthBarSprite = GUISpriteUI.instance.addSprite(new Rect(126,Screen.height-35, 147, 14), new UVRect(291, 153,1,1,tSize), 1);
				healthBar = new GUIProgressBar(new Rect(126,Screen.height-35, 147, 14), 0, new UVRect(291, 153, 1,1,tSize), healthBarSprite);
				// Shows "100" until ChangeHealth writes the first real value.
				healthText = CreateText("100", dustHome30,278, Screen.height-51);
				
				//ammo
				GUISpriteUI.instance.addSprite(new Rect(Screen.width-273,Screen.height-35, 147, 14), new UVRect(291, 156, 1,1,tSize), 2);

				ammoBarSprite = GUISpriteUI.instance.addSprite(new Rect(Screen.width-273,Screen.height-35, 147, 14), new UVRect(291, 153,2,2,tSize), 1);
				ammoBar = new GUIProgressBar(new Rect(Screen.width-273,Screen.height-35, 147, 14), 0, new UVRect(291, 153, 1,1,tSize), ammoBarSprite);
				// With right alignment and an upper-right anchor, the count grows leftward from a
				// fixed right edge.
				ammoText = CreateText("--", dustHome30, Screen.width-280, Screen.height-51, TextAlignment.Right);
				ammoText.anchor = TextAnchor.UpperRight;
				
				ammoIcon = GUISpriteUI.instance.addSprite(new Rect(Screen.width-63,Screen.height-69,56,56), new UVRect(56,29,56,56,tSize),0);
				ammoName = CreateText(string.Empty, dustHome18, Screen.width-74, Screen.height-72, TextAlignment.Right);
				ammoName.anchor = TextAnchor.UpperRight;
				GUIText ammoLabel = CreateText("Ammo", dustHome14,  Screen.width-74,Screen.height-39, TextAlignment.Right);
				ammoLabel.anchor = TextAnchor.UpperRight;
				
				//fuel
				fuelBg = GUISpriteUI.instance.addSprite(new Rect(166,Screen.height-77, 191, 26), new UVRect(0, 307, 191, 26, tSize),5);
				// The fuel sprites are kept in fields so ChangeVehicle can hide them and blank the
				// label while the player is on foot.
				fuelLabel = CreateText("Fuel",  dustHome14, 192, Screen.height-76);
				fuelBarBack = GUISpriteUI.instance.addSprite(new Rect(226,Screen.height-69, 101, 8), new UVRect(291, 157, 1,1,tSize), 2);
				fuelBarSprite = GUISpriteUI.instance.addSprite(new Rect(226,Screen.height-69, 101, 8), new UVRect(291, 153, 1,1,tSize), 1);
				fuelBar = new GUIProgressBar(new Rect(226,Screen.height-69, 101, 8), 0, new UVRect(291, 153, 1,1,tSize), fuelBarSprite);
				
				//radar gui
				radarBack = GUISpriteUI.instance.addSprite(new Rect(Screen.width-154, 11, 144, 144),new UVRect(4, 336, 144,144, tSize), 2);
				
				//quit button
				quitButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width-51, 0, 51, 32), 1, new UVRect(195,222,51,32,tSize));
				quitButton.highlightedUVframe = new UVRect(195,255,51,32,tSize);
				// The corner quit button does not quit; it opens the pause screen through
				// PauseGameClicked.
				quitButton.action = PauseGameClicked;
				
				break;
			case Mode.Options:
				//main background
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-325, Screen.height*0.5f-260, 650, 156), new UVRect(0, 485, 650, 156, tSize),5);
				
				//title bar
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-311, Screen.height*0.5f-80, 191, 38), new UVRect(0, 225, 191, 38, tSize),5);
				
				//divider
				GUISpriteUI.instance.add9SliceBox(new Rect(0,153, 3,3), new Rect(Screen.width*0.5f-311, Screen.height*0.5f-42, 624, 255), 1, 5);
				
				//title text
				CreateText("Options", dustHome18, Screen.width*0.5f-280, Screen.height*0.5f-70);
				
				//dividers
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f+40, Screen.height*0.5f-12, 1, 190), new UVRect(291,153,3,3,tSize),4);
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-149, Screen.height*0.5f-12, 1, 190), new UVRect(291,153,3,3,tSize),4);
				
				//tab labels
				CreateText("Audio", dustHome14, Screen.width*0.5f-291,  Screen.height*0.5f-29);
				CreateText("Graphics Quality", dustHome14, Screen.width*0.5f-131,  Screen.height*0.5f-29);
				CreateText("Controls", dustHome14, Screen.width*0.5f+64,  Screen.height*0.5f-29);
				
				//get sound levels
				musicVolume = MusicManager.Instance.audio.volume;
				// The sliders start at the current audio levels, so the first OnGUI write leaves
				// volume unchanged until the user drags.
				soundVolume = AudioListener.volume;
				
				CreateText("Global", dustHome14, Screen.width*0.5f-280, Screen.height*0.5f+159);
				CreateText("Music", dustHome14, Screen.width*0.5f-217, Screen.height*0.5f+159);
				
				//sliders
				soundLevelTxt = CreateText("100", dustHome14, Screen.width*0.5f-262, Screen.height*0.5f);
				soundLevelTxt.anchor = TextAnchor.UpperCenter;
				musicLevelTxt = CreateText("100", dustHome14, Screen.width*0.5f-197, Screen.height*0.5f);
				musicLevelTxt.anchor = TextAnchor.UpperCenter;
				
				//graphics
				CreateText("-", dustHome14, Screen.width*0.5f-132,  Screen.height*0.5f+10);
				CreateText("+", dustHome14, Screen.width*0.5f+18,  Screen.height*0.5f+10);
				
				// The enum name of the current quality level is shown as the title.
				qualityTitle = CreateText(QualitySettings.currentLevel.ToString(), dustHome12, Screen.width*0.5f-132,  Screen.height*0.5f+45);
				qualityDetails = CreateText(GetQualityDetailString(), dustHome10, Screen.width*0.5f-132,  Screen.height*0.5f+67);
				qualityDetails.material.SetColor("_Color", new Color(1,1,1,0.4f)); //fade a little
				
				//controls
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f+61,  Screen.height*0.5f+8, 47,32), new UVRect(198,303,47,32,tSize), 3);
				CreateText("Keyboard", dustHome14, Screen.width*0.5f+127,  Screen.height*0.5f+14);
				// The highlight box sits 58 px lower per step of the current control method. For
				// example, a method with value 1 places it one row down.
				controlSelection = GUISpriteUI.instance.add9SliceBox(new Rect(291,156, 3,3), new Rect(Screen.width*0.5f+56,  Screen.height*0.5f-3+58*(int)InputManager.controlMethod, 238,56), 1, 2);
				//control buttons
				string[] newControls = new string[]{"Keyboard", "Xbox", "PS3"};
				// The button names come from newControls and are compared by SwitchControls.
				for (int i=0; i<1; i++){
					GUISpriteButton controlButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f+56,  Screen.height*0.5f-3+58*i, 238,56), 1, new UVRect(0,0,1,1,tSize));
					controlButton.name = newControls[i];
					controlButton.action = SwitchControls;
				}
				
				//back button
				GUISpriteButton backOptionsButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-48, Screen.height*0.5f+229, 95, 37), 5, new UVRect(440,644,99,37,tSize));
				backOptionsButton.highlightedUVframe = new UVRect(440, 682, 99,37, tSize);
				// Back leads to the pause screen when the game is paused (PressPausedButton
				// "Back") and to the main menu otherwise (PressMenuButton "Back").
				backOptionsButton.name = "Back";
				
				//if paused go back to paused options
				if (PlayerData.Instance.gamePaused)
					backOptionsButton.action = PressPausedButton;
				else
					backOptionsButton.action = PressMenuButton;
				break;
			case Mode.Paused:
				//title backgroud
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-185, Screen.height*0.5f-200, 370, 116), new UVRect(653, 1, 370, 116, tSize),5);
				
				//continue
				GUISpriteButton continueButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-92, Screen.height*0.5f-50, 183, 38), 5, new UVRect(0,718,183,38,tSize));
				continueButton.highlightedUVframe = new UVRect(0, 756, 183,38, tSize);
				// These names must match the case labels in PressPausedButton.
				continueButton.name = "Continue";
				continueButton.action = PressPausedButton;

				//restart
				GUISpriteButton restartButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-84, Screen.height*0.5f+10, 167, 38), 5, new UVRect(192,718,167,38,tSize));
				restartButton.highlightedUVframe = new UVRect(192, 756, 167,38, tSize);
				restartButton.name = "Restart";
				restartButton.action = PressPausedButton;
				
				//options
				optionsButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-80, Screen.height*0.5f+70, 160, 37), 5, new UVRect(0,644,160,37,tSize));
				// optionsButton is the local declared in the Menu case. All sections of a switch
				// share one scope, so it is assigned again here rather than declared anew.
				optionsButton.highlightedUVframe = new UVRect(0, 682, 160,37, tSize);
				optionsButton.name = "Options";
				optionsButton.action = PressPausedButton;
				
				//quit
				quitButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-43, Screen.height*0.5f+130, 85, 38), 5, new UVRect(367,718,85,38,tSize));
				quitButton.highlightedUVframe = new UVRect(367, 756, 85,38, tSize);
				quitButton.name = "Quit";
				quitButton.action = PressPausedButton;
				break;
			case Mode.Victory:
				//background
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-185, Screen.height*0.5f-200, 370, 116), new UVRect(653, 119, 370, 116, tSize),5);
				
				// The quote string must contain a '|', since both halves are indexed; text before
				// it becomes the title and text after it the message.
				string[] quote = Quotes.GimmeAWinQuote().Split('|');
				//quote
				GUIText title = CreateText(quote[0], dustHome18, Screen.width*0.5f, Screen.height*0.5f-5, TextAlignment.Center);
				title.anchor = TextAnchor.UpperCenter;
				title.material.color = new Color(1,1,1,0.8f);
				
				//have to get actual size of quote
				Rect titleRect = title.GetScreenRect();
				
				//message, center on text quote + 10 px
				GUIText message = CreateText(quote[1], dustHome12, Screen.width*0.5f-titleRect.width*0.5f, Screen.height*0.5f+20);
				// The message starts at the title's left edge: centre minus half the measured
				// title width. For example, a 400 px title on a 1024 px screen gives x = 312.
				message.material.color = new Color(1,1,1,0.8f);
				
				//grade the users time
				int gradeShown = 1;
				// On a win the grade is at least 1. TimeManager's timer against levelBest and
				// levelGood of the loaded level lifts it to 3 or 2.
				if (TimeManager.Instance.timer < PlayerData.Instance.levelBest[PlayerData.Instance.levelLoaded]) gradeShown = 3;
				else if (TimeManager.Instance.timer < PlayerData.Instance.levelGood[PlayerData.Instance.levelLoaded]) gradeShown = 2;
				
				for (int i=0; i<3; i++){
					UVRect uvRect = new UVRect(964,367,51,51,tSize);
					if (i<gradeShown) uvRect = new UVRect(910,367,51,51,tSize);
					
					GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-81+i*56, Screen.height*0.5f-76, 51, 51), uvRect, 1);
				}
				
				//next
				if(PlayerData.Instance.levelLoaded < PlayerData.Instance.levelNames.Length-1){
					// Next Level appears only while the loaded level is not the last entry in
					// levelNames.
					GUISpriteButton nextButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-107, Screen.height*0.5f+60, 214, 38), 5, new UVRect(460,718,214,38,tSize));
					nextButton.highlightedUVframe = new UVRect(460, 756, 214,38, tSize);
					nextButton.name = "NextLevel";
					nextButton.action = NextLevel;
				}
				
				//quit
				GUISpriteButton quitVButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-43, Screen.height*0.5f+120, 85, 38), 5, new UVRect(367,718,85,38,tSize));
				quitVButton.highlightedUVframe = new UVRect(367, 756, 85,38, tSize);
				quitVButton.name = "Quit";
				quitVButton.action = PressPausedButton;
				break;
			case Mode.Defeat:
				//background
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*0.5f-185, Screen.height*0.5f-200, 370, 116), new UVRect(653, 237, 370, 116, tSize),5);
				
				//quote
				string[] lQuote = Quotes.GimmeALoseQuote().Split('|');
				
				//quote
				GUIText lTitle = CreateText(lQuote[0], dustHome18, Screen.width*0.5f, Screen.height*0.5f-55, TextAlignment.Center);
				lTitle.anchor = TextAnchor.UpperCenter;
				lTitle.material.color = new Color(1,1,1,0.8f);
				
				//have to get actual size of quote
				Rect lTitleRect = lTitle.GetScreenRect();
				
				//message, center on text quote + 10 px
				
				GUIText lMessage = CreateText(lQuote[1], dustHome12, Screen.width*0.5f-lTitleRect.width*0.5f, Screen.height*0.5f-30);
				lMessage.material.color = new Color(1,1,1,0.8f);
				
				//retry
				GUISpriteButton retryButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-60, Screen.height*0.5f+10, 120, 37), 5, new UVRect(809,644,120,37,tSize));
				retryButton.highlightedUVframe = new UVRect(809, 681, 120,37, tSize);
				retryButton.name = "Retry";
				retryButton.action = RetryLevel;

				//quit
				GUISpriteButton quitDButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*0.5f-43, Screen.height*0.5f+70, 85, 38), 5, new UVRect(367,718,85,38,tSize));
				quitDButton.highlightedUVframe = new UVRect(367, 756, 85,38, tSize);
				quitDButton.name = "Quit";
				quitDButton.action = PressPausedButton;
				break;
		}
	}
	
	/// <summary>
	/// Takes the single character after "vehicle", so only ids 0 to 9 can be parsed; the grid uses
	/// 0 to 5.
	/// </summary>
	void ShowVehicleInfoInHowToPlay(GUISpriteButton sender){
		int id = int.Parse(sender.name.Substring(7,1));
		DisplayVehicleInformation(id);
	}
	
	/// <summary>
	/// Every array is indexed by the grid cell number i (0 to 5), so all of them must keep the same
	/// order as the vehicle picture grid.
	/// </summary>
	void DisplayVehicleInformation(int i){
		//harcoded directly translated from original game
		string[] vName= {"On Foot", "Jeep", "MSV","Tank","Helicopter","Lifter"};
		string[] armor = {"None", "Very Low", "Very High", "Medium", "Low", "High"};
		string[] weapons = {"Rifle","Grenades","Missles","Shells","Cannon/Missles","Cannon"};
		string[] special = {"None","Amphibious","Rotating Turret","Rotating Turret","Dual Weapons","Vehicle Carry"};
		string[] speed = {"Very Slow","Fast","Slow","Medium","Fast","Slow"};
		string[] description = {
			"Without a vehicle you have a basic assault rifle which is good for attacking enemy troops, but not much else. Your best action maybe to find a vehicle.",
			"The jeep is the most important vehicle as it is the only one which can carry the flag. It has inflatable tires to cross water but its only defense is throwable grenades and its armour is very weak.",
			"The MSV (Mobile Support Vehicle) is a heavily armored mobile missile launcher. It has the highest armor and the strongest weapons available but is also very slow.",
			"The tank is the battlefields all rounder. Medium armor, weapon strength and speed make it useful in most situations. The rotating turret gives it a strategic advantage over other vehicles.",
			"The helicopter is great for recon and features dual cannons and missile launchers. It's armor is relatively weak and cannot use fuel depots and checkpoints and must find a helipad to restock.",
			"The lifter is only available in specific missions, it's primary use is a strategic one and it can carry other vehicles, you may eject from the lifter whilst in flight, but this will causes it to crash."
			};
		
		// The stats text is rebuilt in place; the text objects themselves come from the Vehicles
		// tab layout and must exist.
		vehicleStats.text = "Armor : " + armor[i] + "\nWeapon : " + weapons[i] + "\nSpecial : " + special[i] + "\nSpeed : " + speed[i];
		// Uses the same 3-column, 106 by 99 grid as the buttons, offset to the sheet position of
		// the pictures. For example, i=4 gives the frame at (786, 544).
		vehicleIcon.uvFrame = new UVRect(680+106*(i%3),445+Mathf.FloorToInt(i/3f)*99, 106, 99, tSize);
		vehicleTitle.text = vName[i];
		// Descriptions are wrapped at 36 characters by LineBreaks before display.
		vehicleDescription.text = LineBreaks(description[i], 36);
	}
	
	void ChangeTab(GUISpriteButton sender){
		// Turns "0", "1" or "2" into the tab and rebuilds the whole help screen through Init,
		// which redraws which tab is active.
		howToPlayTab = (HowToPlayTab)System.Enum.ToObject(typeof(HowToPlayTab), int.Parse(sender.name));
		Init(GUIManager.Mode.HowToPlay);
	}
	
	void RetryLevel(GUISpriteButton sender){
		// Blank clears the GUI and destroys the radar. Time scale goes back to 1 because a pause
		// left it at 0, and the physics step is set to 0.02 s to match.
		Init(GUIManager.Mode.Blank);
		Time.timeScale = 1;
		Time.fixedDeltaTime = Time.timeScale * 0.02f;
		// Reloads levelSelected, which LoadLevel also stored as levelLoaded, so it is the level
		// just played.
		FadeToLoadLevel(sender);
	}
	
	void NextLevel(GUISpriteButton sender){
		Init(GUIManager.Mode.Blank);
		Time.timeScale = 1;
		Time.fixedDeltaTime = Time.timeScale * 0.02f;
		// Moves to the following level; the Victory screen offers this only when one exists.
		levelSelected += 1;
		FadeToLoadLevel(sender);
	}
	
	//quality
	string GetQualityDetailString(){
		// The eight entries follow the order of the labels in the return line. A level not matched
		// by any case leaves all eight null, and C# concatenates null as empty text.
		string[] parameters = new string[8];
		switch (QualitySettings.currentLevel){
			case QualityLevel.Fastest:
				parameters = new string[]{"Forward", "None", "Off", "Low", "Simple", "Off", "No", "None"};
				break;
			case QualityLevel.Fast:
				parameters = new string[]{"Forward", "None", "Off", "Medium", "Simple", "Off", "No", "None"};
				break;
			case QualityLevel.Simple:
				parameters = new string[]{"Forward", "Hard (Low)", "Off", "Medium", "Reflective", "Off", "No", "Some"};
				break;
			case QualityLevel.Good:
				parameters = new string[]{"Deferred Lighting", "Hard (Medium)", "On", "High", "Reflective", "Off", "Yes", "Some"};
				break;
			case QualityLevel.Beautiful:
				parameters = new string[]{"Deferred Lighting", "Soft (Medium)", "On", "High", "Refractive", "On", "Yes", "All"};
				break;
			case QualityLevel.Fantastic:
				parameters = new string[]{"Deferred Lighting", "Soft (High)", "On", "High", "Refractive", "On", "Yes", "All"};
				break;
		}
		return "Renderer : " + parameters[0] + "\nShadows : " + parameters[1] + "\nBloom : " + parameters[2] + "\nTexture Quality : " + parameters[3] + "\nWater : " + parameters[4] + "\nNFAA : " + parameters[5] + "\nV-Sync : " + parameters[6] + "\nAnisotropy : " + parameters[7];
	}
	
	
	void SwitchControls(GUISpriteButton sender){
		// Moves the highlight box to the clicked button; the y sign is flipped between the
		// button's transform position and the screen rect.
		controlSelection.NewPosRect(new Rect(sender.clientTransform.position.x, -sender.clientTransform.position.y, 238,56));
		
		string[] newControls = new string[]{"Keyboard", "Xbox", "PS3"};
		if (sender.name == "Keyboard") InputManager.SetControlMethod(InputManager.ControlMethod.Keyboard);
		if (sender.name == "Xbox") InputManager.SetControlMethod(InputManager.ControlMethod.XBOX360);
		if (sender.name == "PS3") InputManager.SetControlMethod(InputManager.ControlMethod.PS3);
	}
	
	//ongui for sliders
	void OnGUI(){
		// Runs only on the Options screen. Unity may call OnGUI several times a frame, and each
		// call writes the slider values back to the audio settings.
		if (mode == Mode.Options){
			GUI.skin = skin;
			// The top value is 1 and the bottom is 0, so dragging up raises the volume.
			soundVolume = GUI.VerticalSlider(new Rect(Screen.width*0.5f-278, Screen.height*0.5f+27,34,122), soundVolume,1.0f,0.0f);
			musicVolume = GUI.VerticalSlider(new Rect(Screen.width*0.5f-213, Screen.height*0.5f+27,34,122), musicVolume,1.0f,0.0f);
			
			//update sliders
			musicLevelTxt.text = Mathf.FloorToInt(musicVolume*100).ToString();
			soundLevelTxt.text = Mathf.FloorToInt(soundVolume*100).ToString();
			MusicManager.Instance.audio.volume = musicVolume;
			AudioListener.volume = soundVolume;
			
			qualityLevel = GUI.HorizontalSlider(new Rect(Screen.width*0.5f-113, Screen.height*0.5f+5, 122, 34), qualityLevel, 0,5);
			// Rounding snaps the slider to whole levels; for example, dragging to 2.6 gives level
			// 3.
			qualityLevel = Mathf.Round(qualityLevel);
			
			// Only a real change applies the new quality through QualityManager and refreshes the
			// texts and camera, so idle frames do no work.
			if ((int)QualitySettings.currentLevel != qualityLevel){
				QualityManager.Instance.ChangeQuality((int)qualityLevel);
				qualityTitle.text = QualitySettings.currentLevel.ToString();
				qualityDetails.text = GetQualityDetailString();
				CameraManager.Instance.UpdatedQualitySetting();
			}
		}
	}
	
	//remove all texts
	public void ClearAllTexts(){
		// The Unity null test skips texts that other code has already destroyed, such as the
		// welcome texts.
		foreach(GUIText gt in currentTexts)
			if (gt) Destroy(gt.gameObject);
		
		currentTexts.Clear();
	}
	
	//load level
	void FadeToLoadLevel(GUISpriteButton sender){
		// The click sound always plays, but a second press during a fade is ignored, so only one
		// load is ever set up per fade.
		SoundManager.Instance.PlayOneShot(SoundManager.Instance.buttonClick);
		if (!Blackout.Instance.IsFading()){
			Blackout.Instance.Fade(1);
			// LoadLevel is handed to Blackout as its callback instead of running at once.
			Blackout.Instance.SetCallback(LoadLevel);
		}
	}
	
	//Quit out
	void QuitGame(){
		// Clears the pause state and restores normal time first, so the fade back to the menu is
		// not frozen by a time scale of 0.
		Time.timeScale = 1;
		PlayerData.Instance.gamePaused = false;
		Time.fixedDeltaTime = Time.timeScale * 0.02f;
		
		Blackout.Instance.Fade(1);
		Blackout.Instance.SetCallback(BackToMenu);
	}
	
	//back to menu
	void BackToMenu(){
		// Removes every object tagged Player before rebuilding the menu and its camera, then fades
		// back in.
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject player in players)
			Destroy(player);
		
		Init (GUIManager.Mode.Menu);
		CameraManager.Instance.InitMenuCamera();
		Blackout.Instance.Fade(0);
	}
	
	void LoadLevel(){
		// The loading texts go on the TopGUITexts layer. loadingStatus is handed to GameManager,
		// which can write progress into it.
		Init(Mode.Blank);
		CreateTopText("Loading Level...",dustHome18, 25, Mathf.FloorToInt(Screen.height*0.5f-100));
		loadingStatus	= CreateTopText(string.Empty,dustHome12, 25, Mathf.FloorToInt(Screen.height*0.5f-70));
		
		//load
		GameManager.Instance.LoadLevel(levelSelected, loadingStatus);
		// levelLoaded is set after GameManager.LoadLevel returns; the Victory grading and the
		// welcome banner read it later.
		PlayerData.Instance.levelLoaded = levelSelected;
	}
	
	/// <summary>
	/// Waits until the end of the frame, then sends each prefab's nonzero team to its own object
	/// and to every descendant. GetComponentsInChildren includes the prefab's own transform, so the
	/// root receives SetTeam twice.
	/// </summary>
	IEnumerator RefreshLevel(){
		yield return new WaitForEndOfFrame();
		
		PrefabProperties[] prefabs = (PrefabProperties[])FindObjectsOfType(typeof(PrefabProperties));
		
		foreach(PrefabProperties prefab in prefabs){
			if (prefab.team != 0)
			{
				prefab.gameObject.SendMessage("SetTeam", prefab.team, SendMessageOptions.DontRequireReceiver);
				foreach(Transform whoopRoot in prefab.gameObject.GetComponentsInChildren<Transform>())
					whoopRoot.gameObject.SendMessage("SetTeam", prefab.team, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// The fade-in and game start come only after the teams have been sent.
		Blackout.Instance.Fade(0);
		GameManager.Instance.StartGame();
	}
	
	//level select
	void SelectLevel(GUISpriteButton sender){
		if (!Blackout.Instance.IsFading()){
			// Takes the number after the five-letter "Level" prefix; for example, "Level3" gives
			// 3. Presses are ignored during a fade, and choosing the level already selected
			// changes nothing.
			int newSelect = int.Parse(sender.name.Substring(5));
			
			if (newSelect != levelSelected){
				levelSelected = newSelect;
				// Only the thumbnail, title and best time are updated; the row buttons and grades
				// stay as built.
				levelThumbnail.texture = (Texture2D)Resources.Load("Thumbnails/level" + levelSelected, typeof(Texture2D));
				levelTitle.text = PlayerData.Instance.levelNames[levelSelected];
				string completionTime = "Not yet completed.";
				if (PlayerData.Instance.levelScores[levelSelected] != 0) completionTime = SecondsToTime(PlayerData.Instance.levelScores[levelSelected]);
				levelScore.text = "Best Time : " + completionTime ;
			}
		}
	}
	
	//menu buttons
	void PressMenuButton(GUISpriteButton sender){
		// The click sound plays before the fade check, so it is heard even when the press is
		// ignored.
		SoundManager.Instance.PlayOneShot(SoundManager.Instance.buttonClick);
		if (!Blackout.Instance.IsFading()){
			switch(sender.name){
				case "Play":
					Init(GUIManager.Mode.LevelSelect);
					break;
				case "Back":
					Init(GUIManager.Mode.Menu);
					break;
				case "Multiplayer":
					Init(GUIManager.Mode.Blank);
					// Multiplayer clears this GUI to Blank and creates two new objects that hold
					// references to each other.
					MultiplayerGUI gui = (new GameObject("MultiplayerGUI", typeof(MultiplayerGUI))).GetComponent<MultiplayerGUI>();
					MultiplayerManager manager =(new GameObject("MultiplayerManager", typeof(MultiplayerManager))).GetComponent<MultiplayerManager>();
					gui.manager = manager;
					manager.gui = gui;
					break;
				case "Options":
					Init(GUIManager.Mode.Options);
					break;
				case "HowToPlay":
					Init(GUIManager.Mode.HowToPlay);
					break;
			}
		}
	}
	
	//animate the health bar and text
	public void ChangeHealth(float health){
		// Health is clamped to the range 0 to 1 and shown as a rounded percentage; for example,
		// 0.456 shows "46".
		health = Mathf.Clamp(health, 0, 1);
		healthBar.value = health;
		healthText.text = Mathf.Round(health*100).ToString();
	}
	
	//set the vehicle name
	public void ChangeVehicle(PlayerData.Vehicles type){
		// On foot, the fuel label is blanked and the three fuel sprites are hidden; any vehicle
		// shows them again.
		fuelLabel.text = type == PlayerData.Vehicles.OnFoot ? string.Empty : "Fuel";
		fuelBg.hidden = type == PlayerData.Vehicles.OnFoot;
		fuelBarBack.hidden = type == PlayerData.Vehicles.OnFoot;
		fuelBarSprite.hidden = type == PlayerData.Vehicles.OnFoot;
		vehicleName.text = vehicleStrings[(int)type];
		// Same 97 px frame row as the vehicle icon set up in the InGame layout.
		vehicleIcon.uvFrame = new UVRect((int)type*97, 85, 97, 68, tSize);
	}
	
	//change ammo type
	public void ChangeAmmoType(PlayerData.Weapons type){
		ammoName.text = ammoStrings[(int)type];
		// Ammo icon frames sit 56 px apart, so weapon value 2 uses the frame at x = 112.
		ammoIcon.uvFrame = new UVRect((int)type*56, 29, 56, 56,tSize);
	}
	
	/// <summary>
	/// Passing null stops Update's fuel refresh; the bar keeps its last value.
	/// </summary>
	public void ChangeFuelTank(FuelTank newFuelTank){
		fuelTank = newFuelTank;
	}
	
	
	//functions allow us to print new gui text
	public GUIText CreateText(string text, Font font, float screenX, float screenY){
		// Each shorter overload fills in defaults and ends in the seven-argument version that
		// takes a layer name.
		return CreateText(text, font, screenX, screenY, TextAlignment.Left);
	}
	
	public GUIText CreateTopText(string text, Font font, int screenX, int screenY){
		// Same as CreateText but on the TopGUITexts layer; screen coordinates are given as ints
		// here.
		return CreateText(text, font, screenX, screenY, TextAlignment.Left, 1, "TopGUITexts");
	}
	
	public GUIText CreateText(string text, Font font, float screenX, float screenY, TextAlignment alignment){
		return CreateText(text, font, screenX, screenY, alignment, 1f);
	}
	
	public GUIText CreateTopText(string text, Font font, int screenX, int screenY, TextAlignment alignment, float lineSpacing){
		GUIText gt = CreateText(text, font, screenX, screenY, alignment, lineSpacing, "TopGUITexts");
		return gt;
	}
	
	/// <summary>
	/// Makes a new GameObject per text, named after the text, and returns its GUIText.
	/// </summary>
	public GUIText CreateText(string text, Font font, float screenX, float screenY, TextAlignment alignment, float lineSpacing, string layerMask){
		GUIText gt = (GUIText)(new GameObject("txt : " + text, typeof(GUIText))).GetComponent(typeof(GUIText));
		gt.font = font;
		// Every created text carries the GUIText tag.
		gt.tag = "GUIText";
		gt.lineSpacing = lineSpacing;
		gt.text = text;
		gt.alignment = alignment;
		gt.gameObject.layer = LayerMask.NameToLayer(layerMask);
		// Setting the transform to (0, 1, 0) anchors the text at the viewport's top-left corner,
		// so pixelOffset (x, -y) measures y downward from the top; for example, screenY 36 means
		// 36 px below the top.
		gt.transform.position = new Vector3(0, 1, 0);
		// The default colour comes from TimeOfDayManager; callers recolour afterwards when they
		// need to.
		gt.material.SetColor("_Color", TimeOfDayManager.Instance.GetMainFontColor());
		gt.pixelOffset = new Vector2(screenX, -screenY);
		
		// Registration here is what lets ClearAllTexts remove the text on the next mode switch.
		currentTexts.Add(gt);
		gt.transform.parent = textParent;
		
		return gt;
	}
	
	public GUIText CreateText(string text, Font font, float screenX, float screenY, TextAlignment alignment, float lineSpacing){
		GUIText gt = CreateText(text, font, screenX, screenY, alignment, lineSpacing, "GUITexts");
		return gt;
	}
	
	/// <summary>
	/// Only this overload fades: it starts the text fully transparent white and lets FadeInText
	/// raise the alpha over fadeIn seconds.
	/// </summary>
	public GUIText CreateText(string s, Font font, float screenX, float screenY, TextAlignment alignment, float lineSpacing, float fadeIn){
		GUIText txt = CreateText(s, font, screenX, screenY, alignment, lineSpacing);
		txt.material.color = new Color(1,1,1,0);
		StartCoroutine(FadeInText(txt, fadeIn));
		
		return txt;
	}

	/// <summary>
	/// Each frame applies the alpha computed on the previous frame, then advances it; Lerp clamps
	/// at 1. With fadeIn of 0 or less, the loop ends after one pass with alpha still at 0.
	/// </summary>
	IEnumerator FadeInText(GUIText txt, float fadeIn){
		bool running = true;
		float time = 0;
		float alphaValue =0;
		while (running){
			time += Time.deltaTime;
			txt.material.color = new Color(1,1,1,alphaValue);
			alphaValue = Mathf.Lerp(0, 1, time/fadeIn);
			if (time>=fadeIn) running = false;
			else yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Returns the message unchanged when it fits on one line. Otherwise it walks back from each
	/// break point to the nearest space and replaces it with a newline. For example, "aaa bbb ccc"
	/// at 5 characters per line breaks at index 3, then at index 7, giving three lines.
	/// </summary>
	public string LineBreaks(string message, int charsPerLine){
		if (message.Length <= charsPerLine) return message;
		
		string newString = message;
		bool moreCharacters = false;
		int nextChar = charsPerLine;
		int lastChar = 0;
		
		// The loop ends once moreCharacters becomes true, which happens when the next break point
		// would fall past the end of the string.
		while(!moreCharacters){
			if (newString[nextChar] == ' '){ //if its a space - we want a newline
				// Checks whether the current window already holds a newline, so an existing line
				// break is reused instead of adding another.
				int onLine = newString.Substring(lastChar, charsPerLine).IndexOf("\n");
				
				if (onLine != -1){
					// Restarts the window just past the existing newline.
					lastChar += onLine + 2;
					nextChar = lastChar + charsPerLine;
					
					if (nextChar >= newString.Length)
						moreCharacters = true;
				}else{
					// Replaces the space with "\n", which keeps the length the same, and moves the
					// window so the next break is measured from the new line.
					lastChar = nextChar + 2;
					newString = newString.Remove(nextChar,1);
					newString = newString.Insert(nextChar, "\n");
					nextChar = lastChar + charsPerLine;
					
					if (nextChar >= newString.Length)
						moreCharacters = true;
				}
			}else{ //otherwise shuffle around
				// Not a space, so step back one character and test again.
				nextChar -= 1;
			}
		}
		
		return newString;
	}
	
	void Update(){
		// Escape pauses only during play and outside the tutorial. Once paused the mode is Paused,
		// so a second Escape does nothing here.
		if (mode == Mode.InGame && !MessageManager.Instance.tutorialOn && InputManager.GetButtonDown(InputManager.ButtonAction.Escape))
			PauseGame();
		if (mode == Mode.InGame && !MessageManager.Instance.tutorialOn && !PlayerData.Instance.gamePaused && InputManager.GetButtonDown(InputManager.ButtonAction.ChangeCamera))
			CameraManager.Instance.ChangeView();
		
		// The score display and fuel bar are refreshed only during unpaused play.
		if (mode == Mode.InGame && !PlayerData.Instance.gamePaused){
			//sneak up on score
			if (displayScore != PlayerData.Instance.score){
				// Moves the shown score deltaTime of the gap each frame, and at least 1, so the
				// whole number shown always reaches the target.
				displayScore = (int)Mathf.MoveTowards(displayScore, PlayerData.Instance.score, Mathf.Max(1, Mathf.Abs(PlayerData.Instance.score - displayScore) * Time.deltaTime));
				scoreText.text = PadNum(displayScore);
			}
			
			// The fuel bar takes a fraction; for example, 30 out of 120 fuel gives 0.25.
			if (fuelTank != null)
				ChangeFuel(fuelTank.fuel/fuelTank.maxFuel);
		}
	}
	
	public void PauseGame(){
		PauseGame(true);
	}
	
	/// <summary>
	/// With changeGUIMode false, the game freezes without showing the pause screen. The current
	/// time scale is stored before it is set to 0, so Unpause can restore it; for example, 0.5 is
	/// restored as 0.5.
	/// </summary>
	public void PauseGame(bool changeGUIMode){
		if (changeGUIMode)
			Init(GUIManager.Mode.Paused);
		
		CameraManager.Instance.PauseGame(true);
		
		//disable all cloth components
		InteractiveCloth cl;
		// Every InteractiveCloth in the scene is disabled while paused and re-enabled by Unpause.
		UnityEngine.Object[] cls = FindObjectsOfType(typeof(InteractiveCloth));
		for (int i=0; i<cls.Length; i++){
			cl = (InteractiveCloth)cls[i];
			cl.enabled = false;
		}
		
		PlayerData.Instance.gamePaused = true;
		prevTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Button adapter that lets the HUD quit button open the pause screen.
	/// </summary>
	void PauseGameClicked(GUISpriteButton sender){
		PauseGame();
	}
	
	public void Unpause(){
		// InGame switches at once rather than through the coroutine, so the HUD is rebuilt before
		// time resumes.
		Init(GUIManager.Mode.InGame);
		Time.timeScale = prevTimeScale;
		PlayerData.Instance.gamePaused = false;
		
		//reactvate player
		if (PlayerData.Instance.activePlayerTransform != null)
			PlayerData.Instance.activePlayerTransform.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
		
		//enable all cloth components
		InteractiveCloth cl;
		UnityEngine.Object[] cls = FindObjectsOfType(typeof(InteractiveCloth));
		for (int i=0; i<cls.Length; i++){
			cl = (InteractiveCloth)cls[i];
			cl.enabled = true;
		}
		
		CameraManager.Instance.PauseGame(false);
		
	}
	
	/// <summary>
	/// Shared by the pause screen, the Options back button while paused, and the quit buttons on
	/// the Victory and Defeat screens.
	/// </summary>
	void PressPausedButton(GUISpriteButton sender){
		SoundManager.Instance.PlayOneShot(SoundManager.Instance.buttonClick);
		switch(sender.name){
			case "Continue":
				Unpause();
				break;
			case "Options":
				Init(GUIManager.Mode.Options);
				break;
			case "Back":
				Init(GUIManager.Mode.Paused);
				break;
			case "Restart":
				RetryLevel(sender);
				break;
			case "Quit":
				QuitGame();
				break;
		}
	}
	
	//functions update the strings based on the vehicle counters
	public void UpdateVehicleCounters(){
		// Loops over the counters created in the InGame layout, so this requires that layout to
		// exist.
		for (int i=0; i<vehicleCounters.Length; i++)
			vehicleCounters[i].text = PlayerData.Instance.currentVehicleCounts[i].ToString();
	}
	
	//pad 0-9
	string PadNum10(int number){
		// Pads to two digits; for example, 7 gives "07".
		if (number<10)
			return "0" + number;
		else
			return number.ToString();
	}
	//pad 0-99999
	string PadNum(int number){
		// Prefixes six zeros and keeps the last six characters; for example, 42 gives "000042",
		// and 1234567 keeps only "234567".
		string newString = "000000" + number;
		return newString.Substring(newString.Length-6, 6);
	}

	void ChangeFuel(float fuel){
		this.fuelBar.value = fuel;
	}
	
	public void ChangeAmmoCount(int count, float percent){
		// A count of -1 is shown as "--"; the bar still takes the percent.
		this.ammoText.text = count == -1 ? "--" : count.ToString();
		this.ammoBar.value = percent;
	}
	
	public void UpdateTimer(float timer){
		//not in game
		if (mode != Mode.InGame) return;
		// Writes into the same scoreText that Update writes the padded score into, so whichever
		// writes last in a frame is what shows.
		scoreText.text = SecondsToTime(timer);
	}
	
	string SecondsToTime(float time){
		// The cast applies before the division, so 125.456 gives 2 minutes and 5.456 seconds,
		// displayed as "02:05:46" with the decimal point replaced by ':'.
		int mins = (int)time/60;
		float secs = time - mins*60;
		
		string minsnum = mins<10 ? "0" + mins : mins.ToString();
		string secsnum = secs< 10 ? "0" + secs.ToString("F2").Replace('.',':') : secs.ToString("F2").Replace('.',':');
		
		return minsnum + ":" + secsnum;
	}
	
	public void TypeText(GUIText gt, string text){
		TypeText(gt, text, null);
	}
	
	/// <summary>
	/// The callback runs once, after the full text has been shown.
	/// </summary>
	public void TypeText(GUIText gt, string text, TypeTextCallback callback){
		StartCoroutine(TypeTextTick(gt, text, callback));
	}
	
	IEnumerator TypeTextTick(GUIText gt, string text, TypeTextCallback callback){
		while (gt != null){
			// Grows from the text's current length by typeWriterSpeed characters per frame. For
			// example, at speed 2, "Welcome to" shows 2, 4, 6 and 8 characters, then the full text
			// and the callback. The loop ends early if the text object is destroyed.
			if (gt.text.Length + typeWriterSpeed < text.Length){
				gt.text = text.Substring(0, gt.text.Length + typeWriterSpeed);
				yield return new WaitForEndOfFrame();
			}else{
				gt.text = text;
				if (callback != null) callback();
				break;
			}
		}
	}
	
	//funky effect
	public void DisplayLevelWelcome(){
		// Starts the banner coroutine; it runs on its own and removes itself after about five
		// seconds.
		StartCoroutine(LevelWelcome());
	}
	
	/// <summary>
	/// The banner box starts at zero scale. iTween grows it from 0 to 1 over 0.3 s after a 1 s
	/// delay by calling Animate, while this coroutine waits that same second before typing the two
	/// texts.
	/// </summary>
	IEnumerator LevelWelcome(){
		//create the container and animate it
		welcomeBox = new GUISprite(new Rect(Screen.width*0.5f, Screen.height*0.5f, Screen.width, 90), 1, new UVRect(250,222,3,3, tSize));
		welcomeBox.gameObjectOriginInCenter = true;
		GUISpriteUI.instance.addSprite(welcomeBox);
		welcomeBox.clientTransform.localScale = Vector3.zero;
		welcomeBox.transform();
		
		// iTween calls Animate on this GameObject each update with the eased value from 0 to 1.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.3f, "onupdate", "Animate", "onupdatetarget", gameObject, "easeType",iTween.EaseType.easeOutExpo, "delay", 1f));
		
		yield return new WaitForSeconds(1);
		
		SoundManager.Instance.PlayOneShot(SoundManager.Instance.messageBeep);
		GUIText welcome1 = CreateText(string.Empty, dustHome14, Screen.width*0.5f, Screen.height*0.5f-30, TextAlignment.Center);
		TypeText(welcome1, "Welcome to");
		welcome1.anchor = TextAnchor.UpperCenter;
		
		yield return new WaitForSeconds(0.1f);
		
		GUIText welcome2 = CreateText(string.Empty, dustHome30, Screen.width*0.5f, Screen.height*0.5f-15, TextAlignment.Center);
		TypeText(welcome2, PlayerData.Instance.levelNames[PlayerData.Instance.levelLoaded]);
		welcome2.anchor = TextAnchor.UpperCenter;		
		
		
		// The banner stays on screen for four seconds after the level name starts typing.
		yield return new WaitForSeconds(4);
		
		//clear upon death check
		if (welcome1 != null && welcome1.gameObject != null){
			// If a mode switch has already destroyed the texts through ClearAllTexts, this cleanup
			// is skipped.
			Destroy (welcome1.gameObject);
			Destroy (welcome2.gameObject);
			GUISpriteUI.instance.removeElement(welcomeBox);
		}
	}

	/// <summary>
	/// Scales the box evenly on all axes and reapplies its transform, so the banner grows from its
	/// centre.
	/// </summary>
	void	Animate(float value){
		welcomeBox.clientTransform.localScale = new Vector3(value, value, value);
		welcomeBox.transform();
	}
}
