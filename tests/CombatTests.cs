// Jobs 11, 12, 14, 15 and the checkpoint's rule: the MSV, the lifter, the enemies and what breaks, played on level 0.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class CombatTests : SceneTest
{
	[Fact] // Job 11: the MSV drives, fires rockets, Special switches to land mines and Fire1 drops them until none is left.
	public void MsvDrivesFiresRocketsAndDropsMines()
	{
		Play();
		Transform msv = Enter("MSV");
		Assert.Equal("Rockets", Hud("ammoName"));
		float z = msv.position.z;
		Run("axis Vertical 1", "wait 2", "axis Vertical 0", "wait 2");
		Assert.True(msv.position.z > z + 5);
		Run("press Fire1");
		Assert.Equal(11, Ammo);
		Assert.Single(All<Projectile>());
		Run("press Special");
		Assert.Equal("Land Mine", Hud("ammoName"));
		Assert.Equal(5, Ammo);
		Run("press Fire1");
		LandMine mine = All<LandMine>().Single(m => m.team == 1);
		Assert.True((mine.transform.position - msv.position).magnitude < 1);
		Assert.Equal(4, Ammo);
		Run("hold Fire1", "wait 4.5", "release Fire1");
		Assert.Equal(0, Ammo);
		Assert.Equal(5, All<LandMine>().Count(m => m.team == 1));
		Assert.Contains("Out of ammo.", Run("wait 1.5", "hold Fire1", "wait 0.1", "release Fire1", "screen"));
		Assert.Equal(5, All<LandMine>().Count(m => m.team == 1));
	}

	[Fact] // Job 12: the lifter takes off, fires, grabs the jeep below at a heliport's edge and carries it without landing there, drops it, then lands on the heliport once, heals and rearms.
	public void LifterCarriesJeepAndLandsOnHeliport()
	{
		Play();
		Transform lifter = Enter("Lifter");
		float y = lifter.position.y;
		Run("axis Vertical 1", "wait 0.1", "axis Vertical 0", "wait 10");
		Assert.True(lifter.position.y > y + 5);
		Run("hold Fire1", "wait 1", "release Fire1");
		Assert.True(Ammo < 60);
		lifter.SendMessage("Hit", 10f);
		Heliport port = G("Heliport").GetComponent<Heliport>();
		Transform jeep = G("Jeep").transform;
		jeep.position = port.transform.position + new Vector3(4, 1, 0);
		Run("wait 0.5");
		Vector3 p = jeep.position;
		lifter.position = p + Vector3.up * 8;
		Run("wait 0.2", "press Special", "wait 9");
		Assert.Equal(lifter, jeep.parent);
		Assert.True(jeep.position.y > p.y + 3);
		Run("axis Vertical 1", "wait 3", "axis Vertical 0");
		Assert.True(jeep.position.z > p.z + 5);
		Run("press Special", "wait 3");
		Assert.Null(jeep.parent);
		Assert.True(jeep.position.y < p.y + 0.5f);
		Run("axis Vertical -1");
		Until(() => lifter.position.z < 128, 10);
		Run("axis Vertical 0");
		Until(() => lifter.audio.clip == lifter.GetComponent<Grabber>().lifterLand, 10);
		Run("wait 1.5");
		Assert.False(lifter.audio.isPlaying);
		Run("wait 8");
		Assert.Equal(lifter, port.occupiedBy);
		Assert.True((lifter.position - port.transform.FindChild("LandingSpot").position).magnitude < 0.5f);
		Assert.Equal(100, lifter.GetComponent<FuelTank>().fuel);
		Assert.Equal(60, Ammo);
		Assert.Equal("100", Hud("healthText"));
	}

	[Fact] // Job 14: barracks soldiers patrol, each keeping one target marker, attack a player within reach and run from one too close.
	public void SoldiersPatrolAttackAndEvade()
	{
		Play();
		ManAI s = All<ManAI>().First();
		Vector3 p = s.transform.position;
		Run("wait 1");
		Assert.Equal(ManAI.AIState.Patrol, s.state);
		Assert.True((s.transform.position - p).magnitude > 0.5f);
		ManAI guard = ((GameObject)Object.Instantiate(PrefabFactory.Instance.aiSoldier, p, Quaternion.identity)).GetComponent<ManAI>();
		guard.barracks = s.barracks;
		guard.SetWaypoints(new[] { p });
		Run("wait 1");
		Assert.Equal(All<ManAI>().Length, All<Transform>().Count(t => t.name == "Target"));
		Active.position = s.transform.position + new Vector3(0, 0.5f, -15);
		Run("wait 1");
		Assert.Equal(ManAI.AIState.Attack, s.state);
		Assert.True(int.Parse(Hud("healthText")) < 100);
		Active.position = s.transform.position + new Vector3(0, 0, -2.5f);
		Run("wait 0.2");
		Assert.Equal(ManAI.AIState.Evade, s.state);
		Run("wait 0.2");
		Assert.True((s.transform.position - Active.position).magnitude > 3);
	}

	[Fact] // Job 14: a drone leaves the enemy base after the level's time, hovers, chases the player and shoots.
	public void DroneHoversChasesAndShoots()
	{
		Play();
		PlayerData.Instance.droneSpawnTimes[0] = 7;
		Active.position = new Vector3(215, 4, 425);
		Run("wait 0.5");
		Assert.Empty(All<DroneAI>());
		Run("wait 1");
		Transform d = All<DroneAI>().Single().transform;
		float dist = (d.position - Active.position).magnitude;
		Run("wait 4");
		Assert.InRange(d.position.y - Active.position.y, 6, 10);
		Assert.True((d.position - Active.position).magnitude < dist - 5);
		Until(() => (d.position - Active.position).magnitude < 25, 5);
		Run("wait 1.5");
		Assert.True(int.Parse(Hud("healthText")) < 100);
	}

	[Fact] // Job 14: the turret sweeps while the player is far and turns to fire at a player in range.
	public void TurretSweepsThenFires()
	{
		Play();
		Turret t = All<Turret>().Single();
		float yaw = t.horizontal.eulerAngles.y;
		Run("wait 1");
		Assert.InRange((t.horizontal.eulerAngles.y - yaw + 360) % 360, 9, 11);
		Active.position = t.transform.position + new Vector3(-30, 1, 0);
		Run("wait 3");
		Assert.InRange(t.horizontal.eulerAngles.y, 265, 275);
		Assert.NotEmpty(All<Projectile>());
	}

	[Fact] // Job 15: shells break the building (once, though four hit it at the same time) and a tree (on a restarted level too), an enemy mine kills the trooper.
	public void MinesBuildingsAndTreesBreak()
	{
		Play();
		Run("press Escape", "click Restart", "wait 5");
		Dismiss();
		Vector3 b = G("Building").transform.position;
		for (int i = 0; i < 4; i++) Shoot(b + new Vector3(-20, 3 + i, 0), b + Vector3.up * (3 + i));
		Run("wait 1");
		Assert.Null(G("Building"));
		Assert.Single(All<DestroyAfter>(), d => d.name == "Scorch(Clone)");
		ShootFirstTree();
		Assert.NotNull(G("Broken Tree"));
		Assert.Equal(Vector3.zero, Terrain.activeTerrain.terrainData.treeInstances[0].position);
		Transform mine = All<LandMine>().Single().transform;
		Active.position = mine.position + new Vector3(0, 0, 3);
		Run("axis Vertical -1", "wait 1", "axis Vertical 0");
		Assert.Empty(All<LandMine>());
		Assert.True(Active == null);
		Assert.NotNull(G("Player Ragdoll"));
	}

	// The MSV, four rockets fired, driven into the checkpoint: rearming gives one back.
	void RearmMsv()
	{
		Play();
		Enter("MSV");
		for (int i = 0; i < 4; i++) Run("press Fire1", "wait 1");
		Assert.Equal(8, Ammo);
		Steer(G("Checkpoint").transform.position, 2);
		Until(() => Ammo > 8, 1);
		Assert.Equal(9, Ammo);
	}

	[Fact] // Checkpoint: a vehicle driving in is rearmed, and rearming stops when it drives out.
	public void CheckpointRearmsWhileInside()
	{
		RearmMsv();
		Steer(G("Checkpoint").transform.position + new Vector3(0, 0, 12), 1);
		int ammo = Ammo;
		Assert.True(ammo < 12);
		Run("wait 2");
		Assert.Equal(ammo, Ammo);
	}

	[Fact] // Job 15: a destroyed checkpoint and fuel depot stop serving the vehicle inside; a soldier on foot passing through the checkpoint changes nothing.
	public void DestroyedCheckpointAndDepotStopServing()
	{
		RearmMsv();
		Transform soldier = All<ManAI>().First().transform;
		Vector3 s = soldier.position;
		soldier.position = Active.position + Vector3.right * 2;
		Run("wait 0.1");
		soldier.position = s;
		Run("wait 0.1");
		int ammo = Ammo;
		G("Checkpoint").SendMessage("Hit", 40f);
		Run("wait 2");
		Assert.Null(G("Checkpoint"));
		Assert.Equal(ammo, Ammo);
		FuelTank tank = Active.GetComponent<FuelTank>();
		float fuel = tank.fuel;
		Steer(G("FuelDepot").transform.position, 0.5f, () => { bool up = tank.fuel > fuel; fuel = tank.fuel; return up; });
		G("FuelDepot").SendMessage("Hit", 40f);
		fuel = tank.fuel;
		Run("wait 1");
		Assert.Null(G("FuelDepot"));
		Assert.True(fuel < 99);
		Assert.Equal(fuel, tank.fuel);
	}
}
