// Jobs 1-4, 22 and 23: boot, How to Play, Options, level select, preloader and page login; the grading and lock rules.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact] // Job 1: the logo fades in and out, then the menu, build line and page status; saved settings and best times load.
	public void Boot_ShowsMenuAndLoadsSavedData()
	{
		File.WriteAllText(prefs, "audioVolume\t0.5\nmusicVolume\t0.25\nqualityLevel\t5\nlevelScore0\t140\nlevelScore1\t0\n");
		string log = Boot(1, "wait 0.5");
		Assert.Contains("[page] if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');}", log);
		GUISprite logo = Sprites(s => s.width == 213).Single();
		Assert.InRange(logo.color.a, 0.4f, 0.6f);
		Run("wait 1.5");
		Assert.True(logo.color.a >= 1);
		Run("wait 1");
		Assert.InRange(logo.color.a, 0.3f, 0.8f);
		string s = Run("wait 1.5", "screen");
		Assert.Equal(GUIManager.Mode.Menu, GUIManager.Instance.mode);
		foreach (string b in new[] { "Play", "Options", "HowToPlay", "Multiplayer" }) Assert.Contains("button " + b + " ", s);
		Assert.Contains("Surrender build v1.0\\nCould not reach Kongregate API.", s);
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal(0.25f, MusicManager.Instance.audio.volume);
		Assert.Equal(QualityLevel.Fantastic, QualitySettings.currentLevel);
		Assert.True(Camera.main.GetComponent<SSAOEffect>().enabled);
		Assert.Equal(140f, PlayerData.Instance.levelScores[0]);
	}

	[Fact] // Job 2: How to Play's three tabs; a vehicle button shows that vehicle's stats and description.
	public void HowToPlay_TabsAndVehicleInfo()
	{
		string s = Boot(1, "wait 5", "click HowToPlay", "screen");
		Assert.Contains("Enemy HQ", s);
		s = Run("click 1", "screen");
		Assert.Contains("On Foot", s);
		Assert.Contains("Armor : None\\nWeapon : Rifle", s);
		s = Run("click vehicle3", "screen");
		Assert.Contains("Tank", s);
		Assert.Contains("Armor : Medium\\nWeapon : Shells\\nSpecial : Rotating Turret\\nSpeed : Medium", s);
		Assert.Contains("The tank is the battlefields", s);
		Assert.Single(Sprites(e => e.depth == 3 && e.width == 106 && e.uvFrame.lowerLeftUV.x == 680 / 1024f && e.uvFrame.lowerLeftUV.y == 1 - 643 / 1024f));
		s = Run("click 2", "screen");
		Assert.Contains("Change Weapon", s);
		Assert.DoesNotContain("Tank", s);
		Assert.Contains("Enemy HQ", Run("click 0", "screen"));
		Run("click Back");
		Assert.Equal(GUIManager.Mode.Menu, GUIManager.Instance.mode);
	}

	[Fact] // Job 3: sliders follow a held mouse, quality sets water and effects, control method; saved on leaving.
	public void Options_SlidersQualityControlsSaved()
	{
		Boot(1, "wait 5");
		InputManager.SetControlMethod(InputManager.ControlMethod.XBOX360);
		Run("click Options", "mouse 219 357.5", "hold Mouse0", "wait 0.1");
		Assert.Equal(0.75f, AudioListener.volume, 3);
		Run("mouse 219 388", "wait 0.1", "release Mouse0");
		string s = Run("wait 0.1", "click 284 418.5", "click 392 322", "screen");
		Assert.Equal(0.5f, AudioListener.volume, 3);
		Assert.Equal(0.25f, MusicManager.Instance.audio.volume, 3);
		Assert.Contains(" 50\n", s);
		Assert.Contains(" 25\n", s);
		Assert.Contains("text 348,345 Fast", s);
		Assert.Contains("Water : Simple", s);
		Assert.Equal(QualityLevel.Fast, QualitySettings.currentLevel);
		Assert.Equal(Water3.WaterMode.Simple, One<Water3>().m_WaterMode);
		Assert.False(Camera.main.GetComponent<Bloom>().enabled);
		Assert.Equal(RenderingPath.Forward, Camera.main.renderingPath);
		Run("click Keyboard");
		Assert.Equal(InputManager.ControlMethod.Keyboard, InputManager.controlMethod);
		Assert.NotEmpty(Sprites(e => e.depth == 2 && e.frame.x == 536 && e.frame.y == 297));
		Run("click Back");
		Assert.Equal(GUIManager.Mode.Menu, GUIManager.Instance.mode);
		Game.Build(1);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("audioVolume"), 3);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("musicVolume"), 3);
		Assert.Equal(1, PlayerPrefs.GetInt("qualityLevel"));
	}

	[Fact] // Job 4: numbered levels, best time text, selecting changes title and time, Back.
	public void LevelSelect_ListSelectBack()
	{
		File.WriteAllText(prefs, "levelScore0\t140\nlevelScore1\t0\n");
		string s = Boot(1, "wait 5", "click Play", "screen");
		Assert.Contains("text 457,301 01. Boot Camp", s);
		Assert.Contains("text 457,325 02. Night Raid", s);
		Assert.Contains("text 200,445 Boot Camp", s);
		Assert.Contains("Best Time : 02:20:00", s);
		s = Run("click Level1", "screen");
		Assert.Contains("text 200,445 Night Raid", s);
		Assert.Contains("Best Time : Not yet completed.", s);
		Run("click Back");
		Assert.Equal(GUIManager.Mode.Menu, GUIManager.Instance.mode);
	}

	[Theory] // Grade marks: under the best time 3, under the good time 2, else 1; level 2 opens once level 1 has a time.
	[InlineData(0f, 0, false)]
	[InlineData(149f, 3, true)]
	[InlineData(150f, 2, true)]
	[InlineData(300f, 1, true)]
	public void LevelSelect_GradesAndLock(float time, int marks, bool open)
	{
		File.WriteAllText(prefs, "levelScore0\t" + time + "\nlevelScore1\t0\n");
		Boot(1, "wait 5", "click Play");
		GUISprite[] row = Sprites(e => e.width == 16 && e.frame.y == 301);
		Assert.Equal(marks, row.Count(e => e.uvFrame.lowerLeftUV.x == 858 / 1024f));
		Assert.Equal(open, Game.Button("Level1") != null);
		Assert.Equal(open, !Sprites(e => e.width == 12 && e.frame.y == 325).Any());
	}

	[Fact] // Job 22: the preloader shows 100%, the test-drive jeep drives, then it fades into the game's menu by itself.
	public void Preloader_LoadsThenFadesIntoMenu()
	{
		string s = Boot(0, "wait 0.5", "screen");
		Assert.Contains("Loading : 100%", s);
		Assert.Contains("why not take this jeep for a little test drive", s);
		Transform jeep = GameObject.Find("Test Jeep").transform;
		float z = jeep.position.z;
		Run("axis Vertical 1", "wait 2");
		Assert.True(jeep.position.z > z + 3);
		Run("axis Vertical 0", "wait 4");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("button Play ", Run("wait 6", "screen"));
	}

	[Fact] // Job 23: the page's login fills the user and the menu names them.
	public void PageLogin_MenuNamesUser()
	{
		string s = Boot(1, "wait 0.1", "page KongregateAPI OnKongregateAPILoaded 42|Ann|tok9", "wait 5", "screen");
		Assert.Contains("Surrender build v1.0\\nKongregate user : Ann connected.", s);
		Assert.Equal(42, KongregateAPI.instance.userId);
		Assert.Equal("tok9", KongregateAPI.instance.gameAuthToken);
	}
}
