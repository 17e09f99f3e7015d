// Jobs 16, 17 and the rules under them: the flag, victory and defeat, bases, barracks.
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

public class ObjectiveTests : SceneTest
{
	static string[] Texts() { return All<GUIText>().Select(t => t.text).ToArray(); }

	// The victory screen's filled grade marks.
	static int Marks()
	{
		float u = 910 / GUISpriteUI.instance.textureSize.x;
		return Sprites(s => s.width == 51 && Mathf.Abs(s.uvFrame.lowerLeftUV.x - u) < 1e-4f).Length;
	}

	[Fact] // Job 16: the HQ falls and shows the flag, which returns when it falls and stays for the enemy after its own team's jeep touches it; the jeep takes it home: victory, grade, best time saved and sent, Next level.
	public void FlagCarriedHomeWins()
	{
		Play();
		Run("page KongregateAPI OnKongregateAPILoaded 7|Tester|token");
		Vector3 h = G("HQ").transform.position;
		for (int i = 0; i < 7; i++) Shoot(h + new Vector3(-25, 2 + i, 0), h + Vector3.up * (2 + i));
		Run("wait 1");
		Assert.Null(G("HQ"));
		Assert.Contains("Enemy flag revealed.", Texts());
		FlagPickup flag = G("Flag").GetComponent<FlagPickup>();
		Vector3 start = flag.transform.position;
		Assert.True((start - h).magnitude < 1);
		flag.transform.position = new Vector3(-50, h.y, h.z);
		Until(() => flag.transform.position.x > 0, 4);
		Assert.True((flag.transform.position - start).magnitude < 0.01f);
		Assert.Contains("Enemy flag returned.", Texts());
		GameObject own = (GameObject)Object.Instantiate(PrefabFactory.Instance.playerPrefabs[0], start + Vector3.right, Quaternion.identity);
		own.GetComponent<Player>().team = 2;
		Run("wait 0.5");
		Object.Destroy(own);
		Transform jeep = Enter("Jeep");
		jeep.position = h + new Vector3(-15, 0, 0);
		jeep.rotation = Quaternion.Euler(0, 90, 0);
		Run("wait 1");
		Steer(h, 1, () => flag.GetComponent<AttachedTo>().target);
		Assert.Equal(jeep.FindChild("flagHolder"), flag.GetComponent<AttachedTo>().target);
		Vector3 home = G("HomeBase").transform.position;
		jeep.position = home + new Vector3(0, 0, 25);
		jeep.rotation = Quaternion.Euler(0, 180, 0);
		jeep.rigidbody.velocity = Vector3.zero;
		string page = Run("axis Vertical 1", "wait 4", "axis Vertical 0");
		Assert.Equal(GUIManager.Mode.Victory, GUIManager.Instance.mode);
		float time = PlayerData.Instance.levelScores[0];
		Assert.True(time > 0 && time < PlayerData.Instance.levelBest[0]);
		Assert.Equal(3, Marks());
		Assert.Equal(time, PlayerPrefs.GetFloat("levelScore0"));
		Assert.Contains("[page] kongregate.stats.submit(level0time, " + Mathf.RoundToInt(time * 1000) + ")", page);
		Run("click NextLevel", "wait 8");
		Assert.Equal(1, PlayerData.Instance.levelLoaded);
		Assert.Equal(GUIManager.Mode.InGame, GUIManager.Instance.mode);
		Assert.Contains("Night Raid", Texts());
	}

	[Fact] // Job 17: the first jeep lost respawns; losing the last one ends the level with a quote, Retry replays it, Quit goes to the menu.
	public void LosingLastJeepIsDefeat()
	{
		Play();
		Defeat();
		Run("click Retry", "wait 8");
		Dismiss();
		Assert.Equal(GUIManager.Mode.InGame, GUIManager.Instance.mode);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, PlayerData.Instance.currentVehicleCounts[0]);
		Defeat();
		Run("click Quit", "wait 2");
		Assert.Equal(GUIManager.Mode.Menu, GUIManager.Instance.mode);
		Assert.NotNull(Game.Button("Play"));
	}

	// Both jeeps lost, the second once the first has respawned.
	void Defeat()
	{
		string[] quotes = (string[])typeof(Quotes).GetField("loseQuotes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		G("Jeep").SendMessage("Hit", 100f);
		Run("wait 0.5");
		Assert.Equal(GUIManager.Mode.InGame, GUIManager.Instance.mode);
		Assert.Equal(1, PlayerData.Instance.currentVehicleCounts[0]);
		Run("wait 10");
		G("Jeep").SendMessage("Hit", 100f);
		Run("wait 0.1");
		Assert.Equal(GUIManager.Mode.Defeat, GUIManager.Instance.mode);
		Assert.Equal(0.04f, Time.timeScale);
		Assert.Contains(Texts(), t => quotes.Contains(t));
		Assert.NotNull(Game.Button("Quit"));
	}

	[Fact] // Bases: with two enemy HQs the first destroyed shows no flag, the last one does, where it stood.
	public void LastOfTwoBasesRevealsFlag()
	{
		Boot(1, "wait 8", "click Play", "wait 1", "click Level0", "click Play");
		Until(() => G("HQ"), 5);
		GameObject second = (GameObject)Object.Instantiate(PrefabFactory.Instance.sceneryPrefabs[0], new Vector3(150, 4, 425), Quaternion.identity);
		second.SendMessage("SetTeam", 2);
		Run("wait 8");
		Dismiss();
		Assert.Equal(2, PlayerData.Instance.hqCount);
		G("HQ").SendMessage("Hit", 100f);
		Run("wait 0.5");
		Assert.Equal(1, PlayerData.Instance.hqCount);
		Assert.Null(G("Flag"));
		second.SendMessage("Hit", 100f);
		Run("wait 0.5");
		Vector3 f = G("Flag").transform.position;
		Assert.True(Mathf.Abs(f.x - 150) < 1 && Mathf.Abs(f.z - 425) < 1);
		Assert.Equal(2, G("Flag").GetComponent<FlagPickup>().team);
	}

	[Fact] // Barracks: soldiers come out one at a time up to the maximum, and another after one dies.
	public void BarracksStopAtMaximumAndRefill()
	{
		Play();
		Barracks b = G("Barracks").GetComponent<Barracks>();
		Run("wait " + (b.deployTimeout * b.maxTroops + 1));
		Assert.Equal(b.maxTroops, All<ManAI>().Length);
		Run("wait " + (b.deployTimeout + 1));
		Assert.Equal(b.maxTroops, All<ManAI>().Length);
		ManAI dead = All<ManAI>().First();
		dead.SendMessage("Hit", 100f);
		Run("wait 0.5");
		Assert.Equal(b.maxTroops - 1, b.troopsDeployed);
		Run("wait " + b.deployTimeout);
		Assert.Equal(b.maxTroops, All<ManAI>().Length);
		Assert.All(All<ManAI>(), s => Assert.Equal(b, s.barracks));
	}

	[Theory] // Victory grade: under the level's best time 3 marks, under its good time 2, else 1; only a better time replaces the best.
	[InlineData(100, 3, 100)]
	[InlineData(200, 2, 120)]
	[InlineData(400, 1, 120)]
	public void VictoryGradesTheTime(float time, int marks, float best)
	{
		Play();
		PlayerData.Instance.levelScores[0] = 120;
		G("HQ").SendMessage("Hit", 100f);
		Run("wait 0.5");
		TimeManager.Instance.timer = time;
		G("Flag").SendMessage("HitHomeBase");
		Run("wait 0.1");
		Assert.Equal(GUIManager.Mode.Victory, GUIManager.Instance.mode);
		Assert.Equal(marks, Marks());
		Assert.Equal(best, PlayerData.Instance.levelScores[0]);
	}
}
