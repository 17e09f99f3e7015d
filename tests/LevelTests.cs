// Jobs 5 and 6 on Host's game scene: level 0 loaded from its files, then the start of play.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	[Fact] // Job 5: the loading lines show, then the level file's trees, scenery with teams, spawn points, heights, splat maps and radar image are in place and play starts; a restart replaces the old level; a tree of level 1, loaded after level 0, breaks.
	public void LevelLoads()
	{
		File.WriteAllText(prefs, "levelScore0\t140\n");
		string s = Boot(1, "wait 8", "click Play", "wait 1", "click Level0", "click Play", "wait 2", "screen");
		Assert.Contains("text 25,200 Loading Level...", s);
		Assert.Contains("Clearing current level...\\nLoading new level data...\\nAdding trees...\\nBuilding objects...\\nCreating players...\\nTerraforming...\\nPainting terrain...\\nGenerating water...\\nLoad complete.", s);
		Assert.Equal(GUIManager.Mode.Blank, GUIManager.Instance.mode);
		Run("wait 2.5");
		Assert.Equal(GUIManager.Mode.InGame, GUIManager.Instance.mode);
		Level();
		Run("press Escape", "click Restart", "wait 6");
		Assert.Equal(GUIManager.Mode.InGame, GUIManager.Instance.mode);
		Level();
		Dismiss();
		Run("press Escape", "click Quit", "wait 3", "click Play", "wait 1", "click Level1", "click Play", "wait 8");
		ShootFirstTree();
		Assert.Equal(Vector3.zero, Terrain.activeTerrain.terrainData.treeInstances[0].position);
	}

	static void Level()
	{
		TerrainData d = Terrain.activeTerrain.terrainData;
		Assert.Equal(8, d.treeInstances.Length);
		Assert.Equal(new Vector3(0.4f, 0.5f, 0.64f), d.treeInstances[7].position);
		Assert.Equal(12, All<PrefabProperties>().Length);
		Base hq = All<Base>().Single();
		Assert.Equal(2, hq.team);
		Assert.Equal(new Vector2(250, 425), new Vector2(hq.transform.position.x, hq.transform.position.z));
		Assert.Equal(180, hq.transform.eulerAngles.y, 3);
		Assert.Equal(1, All<PlayerBaseTrigger>().Single().team);
		Assert.Equal(2, All<Turret>().Single().team);
		PlayerStart[] starts = All<PlayerStart>();
		Assert.Equal(6, starts.Length);
		Assert.All(starts, p => Assert.Equal(1, p.team));
		Assert.Equal(new Vector3(256, 4.5f, 80), starts.Single(p => p.vehicle == PlayerData.Vehicles.Jeep).transform.position);
		Assert.Single(All<Jeep>());

		Assert.Equal(new Vector3(500, 100, 500), d.size);
		float[,] h = GameManager.GetHeights(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources/Terrains/level0.bytes")), false);
		Assert.Equal(h, d.GetHeights(0, 0, 257, 257));
		float[,,] splat = d.GetAlphamaps(0, 0, 257, 257);
		Assert.Equal(1, splat[40, 128, 1]);
		Assert.Equal(0, splat[40, 128, 0]);
		Assert.Contains(splat.Cast<float>().Where((v, i) => i % 4 == 0), v => v > 0.5f);
		Color[] radar = GUIManager.Instance.radarImage.GetPixels();
		Assert.Equal(h[40, 128], radar[40 * 256 + 128].r);
		Assert.Equal(h[87, 92], radar[87 * 256 + 92].a);
		Assert.True(GUIManager.Instance.radar.renderer.enabled);
	}

	[Fact] // Job 6: the HUD shows counters, time, health and ammo, the vehicles stand at the team-1 starts, the welcome text shows, the timer runs, the first tutorial message pauses play and the hints follow.
	public void GameStarts()
	{
		StartLevel(0);
		string s = Run("screen");
		for (int i = 0; i < 5; i++) Assert.Contains("text " + (44 + 47 * i) + ",6 2\n", s);
		foreach (string t in new[] { "14,36 Time", "74,528 On Foot", "77,561 Health", "278,549 100", "650,549 --", "841,528 Rifle", "445,270 Welcome to", "412,285 Boot Camp" })
			Assert.Contains("text " + t + "\n", s);
		foreach (PlayerStart p in All<PlayerStart>())
			Assert.Single(All<Player>(), v => v.vehicle == p.vehicle && v.team == 1 && (v.transform.position - p.transform.position).sqrMagnitude < 1.1f);

		float t0 = TimeManager.Instance.timer;
		Assert.InRange(t0, 3, 6);
		s = Run("wait 1.5", "screen");
		Assert.Equal(t0 + 1.1f, TimeManager.Instance.timer, 1);
		Assert.Contains("text 63,25 00:0" + TimeManager.Instance.timer.ToString("F2").Replace('.', ':'), s);
		Assert.Contains("Welcome to Surrender.", s);
		Assert.Contains("Click to continue.", s);
		Assert.Equal(0, Time.timeScale);
		s = Run("wait 1", "screen", "click 480 300", "wait 1.3", "screen");
		Assert.DoesNotContain("Use WASD keys to move.", s.Substring(0, s.IndexOf("Click to continue.")));
		Assert.Contains("Use WASD keys to move.", s);
		Assert.DoesNotContain("Welcome to Surrender.", s.Substring(s.LastIndexOf("Time")));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact] // Job 6 rule: a level other than 0 clears the first-time flag, so no tutorial hints follow there.
	public void NoHintsPastFirstLevel()
	{
		Boot(1, "wait 8");
		PlayerData.Instance.levelScores[0] = 100;
		Run("click Play", "wait 1", "click Level1", "click Play", "wait 8");
		Assert.Equal(1, PlayerData.Instance.levelLoaded);
		Assert.Equal(GUIManager.Mode.InGame, GUIManager.Instance.mode);
		Assert.DoesNotContain("Use WASD keys to move.", Run("wait 3", "screen"));
		Assert.False(PlayerData.Instance.firstTime);
	}
}
