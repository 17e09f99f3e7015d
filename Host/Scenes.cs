// Stand-in for the game's Unity scenes (0 preloader, 1 game, 2 multiplayer test), built in code from what the scripts reach for.
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void Build(int scene)
		{
			// Every value other than 0 and 1, including negative numbers, builds the multiplayer
			// test.
			if (scene == 0) Preloader();
			else if (scene == 1) GameScene();
			else new GameObject("MultiplayerTest", typeof(MultiplayerTest));
		}

		// Small builders: art and sound are blank placeholders.
		static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

		static GameObject O(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
		{
			var g = new GameObject(name);
			// The layer is copied from the parent only at creation; a later change to the parent's
			// layer does not reach the child. Without a parent the position is a world position.
			if (parent) { g.transform.parent = parent.transform; g.layer = parent.layer; }
			g.transform.localPosition = V(x, y, z);
			return g;
		}

		/// <summary>
		/// Each call adds a new component, so calling it twice for one type adds two.
		/// </summary>
		static T C<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

		static GameObject Art(GameObject g) { C<Renderer>(g); return g; }

		static GameObject Art(string name, GameObject parent, float x = 0, float y = 0, float z = 0) { return Art(O(name, parent, x, y, z)); }

		static BoxCollider Box(GameObject g, float sx, float sy, float sz, float cy = 0, bool trigger = false)
		{
			var b = C<BoxCollider>(g);
			b.size = V(sx, sy, sz);
			b.center = V(0, cy, 0);
			// Both defaults give a solid box centred on the pivot.
			b.isTrigger = trigger;
			return b;
		}

		/// <summary>
		/// The defaults are no drag, gravity on and a non-kinematic body.
		/// </summary>
		static Rigidbody Body(GameObject g, float drag = 0, bool gravity = true, bool kinematic = false)
		{
			var r = C<Rigidbody>(g);
			r.drag = drag;
			r.useGravity = gravity;
			r.isKinematic = kinematic;
			return r;
		}

		static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }

		static AudioSource Snd(GameObject g, AudioClip clip = null, bool loop = false)
		{
			var a = C<AudioSource>(g);
			a.clip = clip;
			a.loop = loop;
			// Never plays on awake; callers that need it, such as the ambience, switch it back on
			// afterwards.
			a.playOnAwake = false;
			return a;
		}

		// Every AudioClip field left empty gets a blank clip, every AudioClip[] two.
		static T Clips<T>(T m) where T : Component
		{
			// GetFields returns only public instance fields of the static type T.
			foreach (FieldInfo f in typeof(T).GetFields())
				if (f.FieldType == typeof(AudioClip) && f.GetValue(m) == null) f.SetValue(m, Clip(f.Name));
				else if (f.FieldType == typeof(AudioClip[])) f.SetValue(m, new[] { Clip(f.Name + "1"), Clip(f.Name + "2") });
			return m;
		}

		static Font Font(int size) { var f = new Font("DustHome" + size); f.size = size; return f; }

		static Color[] Colors(params float[] rgb)
		{
			// Each colour takes three values and leftover values are dropped; Colors(1, 1, 1,
			// 0.2f, 0.4f, 1) gives two opaque colours.
			var c = new Color[rgb.Length / 3];
			for (int i = 0; i < c.Length; i++) c[i] = new Color(rgb[i * 3], rgb[i * 3 + 1], rgb[i * 3 + 2], 1);
			return c;
		}

		static GUIText Text(GameObject g, int size)
		{
			var t = C<GUIText>(g);
			t.font = Font(size);
			return t;
		}

		static GameObject Ground(float size)
		{
			var g = O("Terrain");
			g.layer = 9;
			var d = new TerrainData();
			d.heightmapResolution = 257;
			// The given size covers x and z, with a height range of 100.
			d.size = V(size, 100, size);
			// Four empty splat prototypes.
			d.splatPrototypes = new[] { new SplatPrototype(), new SplatPrototype(), new SplatPrototype(), new SplatPrototype() };
			C<Terrain>(g).terrainData = d;
			C<TerrainCollider>(g);
			return g;
		}

		static Blackout Black()
		{
			var g = O("Blackout");
			var b = C<Blackout>(g);
			b.blackoutRenderer = C<Renderer>(g);
			// An opaque black material.
			b.blackoutRenderer.material.color = new Color(0, 0, 0, 1);
			return b;
		}

		static GameObject Cam(float x, float y, float z)
		{
			var g = O("Main Camera", null, x, y, z);
			g.tag = "MainCamera";
			C<Camera>(g);
			return g;
		}

		// Scene 0: the streaming preloader with a test-drive jeep on flat ground.
		static void Preloader()
		{
			Black();
			Ground(1000);
			var jeep = O("Test Jeep", null, 500, 1, 500);
			Box(jeep, 2, 1, 4, 0.9f);
			Snd(jeep);
			Drive(jeep).preloaderMode = true;
			// The camera starts 12 behind and 7 above the jeep at (500, 1, 500).
			var sf = C<SmoothFollow>(Cam(500, 8, 488));
			sf.target = jeep.transform;
			var p = C<Preloader>(O("Preloader"));
			p.logo = C<GUITexture>(O("Logo"));
			p.logo.pixelInset = new Rect(10, 462, 128, 128);
			p.loadingStatus = Text(O("Loading Status"), 14);
			p.hello = Text(O("Hello"), 12);
		}

		// Scene 1: every manager and scene object the game's scripts use; the level itself comes from the level files.
		static void GameScene()
		{
			var gm = O("GameManager");
			C<GameManager>(gm).logoHold = 1.5f;
			C<InputManager>(gm);
			C<TimeManager>(gm);
			C<QualityManager>(gm);
			var trees = C<TerrainTreeManager>(gm);
			trees.distance = 4;
			trees.destructibleTrees = new[] { true };

			var pd = C<PlayerData>(gm);
			pd.buildNumber = "1.0";
			// Six starts, matching the six player prefabs and spawn points.
			pd.playerStartPositions = new Vector3[6];
			pd.playerStartRotations = new Quaternion[6];
			pd.vehicleCounts = new[] { 2, 2, 2, 2, 2, 3 };
			// Two levels. Base indexes droneSpawnTimes and maxDroneCounters by levelLoaded, so a
			// new level needs an entry in every per-level array.
			pd.levelScores = new float[2];
			pd.levelNames = new[] { "Boot Camp", "Night Raid" };
			pd.levelGood = new[] { 300, 240 };
			pd.levelBest = new[] { 150, 120 };
			pd.levelTODs = new[] { TimeOfDayManager.Type.Day, TimeOfDayManager.Type.Night };
			// Three opaque colours: white, blue and red.
			pd.teamColors = Colors(1, 1, 1, 0.2f, 0.4f, 1, 1, 0.2f, 0.2f);
			pd.flightHeight = 8;
			pd.droneSpawnTimes = new float[] { 45, 30 };
			pd.maxDroneCounters = new[] { 1, 2 };
			pd.edgeBorder = 10;

			var pf = C<PrefabFactory>(gm);
			var fx = C<ParticleFactory>(gm);
			// Runs after both factories are added and fills them in; water and gibs further down
			// read what it leaves behind.
			Prefabs(pf, fx);

			var sound = O("SoundManager");
			Snd(sound);
			var sm = Clips(C<SoundManager>(sound));
			sm.ambience = Snd(O("Ambience", sound), Clip("ambience", 30), true);
			sm.ambience.playOnAwake = true;
			var music = O("MusicManager");
			Snd(music, null, true);
			var mm = C<MusicManager>(music);
			mm.menuLoop = Clip("menuLoop", 60);
			mm.gameLoop = Clip("gameLoop", 60);
			var msg = O("MessageManager");
			// Uses the messageBeep that Clips filled in on the line above, so the order matters.
			Snd(msg, sm.messageBeep);
			C<MessageManager>(msg).messageY = 90;

			var ui = O("GUISpriteUI");
			C<GUISpriteUI>(ui);
			C<Renderer>(ui);
			C<Camera>(ui);
			var radar = O("Radar", null, 877, -83, 0);
			radar.transform.localScale = V(144, 1, 144);
			C<Renderer>(radar);
			var gui = C<GUIManager>(gm);
			// One Radar object is shared by GameManager and GUIManager.
			gm.GetComponent<GameManager>().radar = gui.radar = C<Radar>(radar);
			gui.typeWriterSpeed = 2;
			gui.textParent = O("GUITexts").transform;
			gui.dustHome10 = Font(10);
			gui.dustHome12 = Font(12);
			gui.dustHome14 = Font(14);
			gui.dustHome18 = Font(18);
			gui.dustHome30 = Font(30);
			gui.skin = new GUISkin();

			var cam = Cam(250, 30, 200);
			var cm = C<CameraManager>(cam);
			cm.lowHeight = 14; cm.lowDistance = 12; cm.highHeight = 22; cm.highDistance = 18;
			var sf = C<SmoothFollow>(cam);
			C<SmoothLookAt>(cam);
			var mc = C<MenuCamera>(cam);
			mc.distance = 30;
			C<GrayscaleEffect>(cam); C<NoiseEffect>(cam); C<Vignetting>(cam); C<BlurEffect>(cam);
			C<AntialiasingAsPostEffect>(cam); C<Bloom>(cam); C<SSAOEffect>(cam);
			var tr = C<TransparentObjects>(cam);
			tr.follow = sf;
			tr.transparentShader = Shader.Find("Transparent/Diffuse");
			// Mask 1 selects layer 0 only.
			tr.layerMask = 1;

			var sun = O("Sun");
			C<Light>(sun);
			var tod = C<TimeOfDayManager>(sun);
			// Each day-part array has three entries, and all of them share the same index order.
			tod.sunAngles = new[] { V(50, 30, 0), V(8, 250, 0), V(60, 30, 0) };
			tod.sunColors = Colors(1, 1, 0.95f, 1, 0.6f, 0.3f, 0.4f, 0.5f, 0.8f);
			tod.sunIntensities = new[] { 1, 0.7f, 0.2f };
			tod.ambientColors = Colors(0.4f, 0.4f, 0.4f, 0.35f, 0.25f, 0.2f, 0.1f, 0.1f, 0.2f);
			tod.foamColors = tod.trailColors = tod.fontColors = tod.guiColors = tod.radarColors = Colors(1, 1, 1, 1, 0.9f, 0.8f, 0.8f, 0.9f, 1);
			tod.skyboxes = new[] { new Material(Shader.Find("Skybox")), new Material(Shader.Find("Skybox")), new Material(Shader.Find("Skybox")) };

			Ground(500);
			// The water level is read once, at build time.
			var water = O("Water", null, 250, pd.currentWaterLevel, 250);
			water.tag = "Water";
			water.layer = 4;
			// A trigger 1 tall centred 0.5 down, so its top lies at the water level.
			Box(water, 1000, 1, 1000, -0.5f, true);
			// splash comes from Prefabs, so this must follow the call to Prefabs.
			C<WaterSplashes>(water).waterSplash = splash;
			C<Water3>(O("Water3", water));

			pd.mousePosTransform = C<MouseAim>(O("MouseTarget")).transform;
			pd.targetCursor = O("TargetCursor");
			C<GUITexture>(pd.targetCursor);
			C<TargetReticule>(pd.targetCursor);
			C<KongregateAPI>(O("KongregateAPI"));
			Black();
			C<PlayerStart>(O("Menu Target", null, 250, 4, 250));
		}
	}
}
