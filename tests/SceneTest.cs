// Test helper: builds Host's scenes and drives them with Host's own commands, one fresh scene a test.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	protected readonly string prefs = Path.GetTempFileName();

	protected SceneTest()
	{
		File.WriteAllText(prefs, "");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
	}

	// Builds scene n afresh and runs the commands; returns all they printed.
	protected string Boot(int scene, params string[] commands)
	{
		Game.Build(scene);
		return Run(commands);
	}

	protected string Run(params string[] commands)
	{
		return string.Concat(commands.Select(Game.Run));
	}

	// The menu, the level select, level n selected and started, as a player does it.
	protected string StartLevel(int level)
	{
		return Boot(1, "wait 8", "click Play", "wait 1", "click Level" + level, "click Play", "wait 8");
	}

	// Level 0 started with its tutorial box clicked away.
	protected void Play()
	{
		StartLevel(0);
		Dismiss();
	}

	// The first play's tutorial box pauses the game until a click.
	protected void Dismiss()
	{
		Until(() => MessageManager.Instance.tutorialOn, 5);
		Run("click 480 300");
	}

	protected static GameObject G(string name) { return GameObject.Find(name + "(Clone)"); }

	protected static T One<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }

	protected static T[] All<T>() where T : Object { return (T[])Object.FindObjectsOfType(typeof(T)); }

	protected static GUISprite[] Sprites(Func<GUISprite, bool> f) { return GUISpriteUI.instance.elements.Where(f).ToArray(); }

	protected static Transform Active { get { return PlayerData.Instance.activePlayerTransform; } }

	// The HUD text a player reads (ammoText, healthText, ammoName, vehicleName ...).
	protected static string Hud(string field)
	{
		return HudField<GUIText>(field).text;
	}

	// A private field of the HUD (a GUIText, or vehicleCounters' GUIText[]).
	protected static T HudField<T>(string field)
	{
		return (T)typeof(GUIManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GUIManager.Instance);
	}

	protected static int Ammo { get { return int.Parse(Hud("ammoText")); } }

	// The trooper walks up to the named vehicle and presses E (a jeep takes input 1 s after its start).
	protected Transform Enter(string name, float wait = 0.2f)
	{
		Transform v = G(name).transform;
		Active.position = v.position + v.right * 1.2f;
		Run("wait 0.2", "press EnterVehicle", "wait " + wait);
		Assert.Equal(v, Active);
		return v;
	}

	// Steers the active vehicle with the axes until it is within r of the point (or until says so).
	protected void Steer(Vector3 to, float r, Func<bool> until = null, float secs = 30)
	{
		Transform t = Active;
		for (int i = 0; i < secs * 60; i++)
		{
			Vector3 d = to - t.position;
			d.y = 0;
			if (d.magnitude < r || until != null && until()) break;
			float a = Vector3.Angle(t.forward, d) * Mathf.Sign(Vector3.Cross(t.forward, d).y);
			Input.SetAxis("Horizontal", Mathf.Clamp(a / 20, -1, 1));
			Input.SetAxis("Vertical", Mathf.Abs(a) < 30 ? Mathf.Clamp(d.magnitude / 10, 0.3f, 1) : 0);
			Game.Frames(1);
		}
		Run("axis Horizontal 0", "axis Vertical 0");
	}

	protected static void Until(Func<bool> done, float secs)
	{
		for (int i = 0; i < secs * 60 && !done(); i++) Game.Frames(1);
	}

	// A tank shell fired from one point at another, as TankCannon fires it.
	protected static void Shoot(Vector3 from, Vector3 at)
	{
		Object.Instantiate(G("Tank").GetComponent<TankCannon>().shell, from, Quaternion.LookRotation(at - from));
	}

	// Two shells fired down at the loaded level's first tree, at its place scaled by the terrain's size.
	protected void ShootFirstTree()
	{
		TerrainData d = Terrain.activeTerrain.terrainData;
		Vector3 at = Vector3.Scale(d.treeInstances[0].position, new Vector3(d.size.x, 0, d.size.z));
		for (int i = 0; i < 2; i++) Shoot(at + new Vector3(2, 30 + i, 0), at + Vector3.right * 2);
		Run("wait 1");
	}

	public void Dispose()
	{
		File.Delete(prefs);
	}
}
