// Jobs 7-10, 13 and 24 on Host's level 0: on foot, jeep, helicopter, tank, leaving a vehicle, a vehicle's death and the camera view.
using UnityEngine;
using Xunit;

public class VehicleTests : SceneTest
{
	static Man Me() { GameObject g = G("Trooper"); return g ? g.GetComponent<Man>() : null; }

	static Vector3 Flat(Vector3 v) { return new Vector3(Mathf.Round(v.x), Mathf.Round(v.z)); }

	// The angle between two directions seen from above.
	static float Yaw(Vector3 a, Vector3 b) { a.y = b.y = 0; return Vector3.Angle(a, b); }

	// An enemy soldier standing still at p, from the level's barracks.
	static GameObject Enemy(Vector3 p)
	{
		var g = (GameObject)Object.Instantiate(PrefabFactory.Instance.aiSoldier, p, Quaternion.identity);
		g.GetComponent<ManAI>().barracks = One<Barracks>();
		g.GetComponent<ManAI>().enabled = false;
		return g;
	}

	[Fact] // Job 7: the trooper aims at the mouse and shoots an enemy dead, dies and respawns with Space, walks into the jeep and boards it with E (a friendly soldier at the tank stays out).
	public void OnFoot()
	{
		Play();
		Run("mouse 210 250", "wait 0.1");
		Vector3 p = PlayerData.Instance.mousePosTransform.position;
		GameObject enemy = Enemy(p);
		Run("hold Fire1", "wait 1.5", "release Fire1");
		Transform muzzle = Me().muzzle.transform;
		Assert.True(Yaw(muzzle.forward, p - muzzle.position) < 3);
		Assert.False(enemy);
		Assert.True(G("Ragdoll"));

		Me().SendMessage("Hit", 20f);
		Run("wait 0.1");
		Assert.False(Me());
		Assert.DoesNotContain("Press SPACE to respawn.", Run("press Special", "screen"));
		Assert.Contains("Press SPACE to respawn.", Run("wait 4.5", "screen"));
		Run("press Special", "wait 0.1");
		Assert.Equal(new Vector3(250, 80), Flat(Me().transform.position));

		Assert.Contains("Press E to enter vehicle.", Run("axis Horizontal 1", "wait 0.8", "axis Horizontal 0", "wait 0.3", "screen"));
		Assert.Equal(new Vector3(255, 80), Flat(Me().transform.position));
		GameObject friend = Enemy(G("Tank").transform.position + Vector3.right * 1.5f);
		friend.GetComponent<Player>().team = 1;
		Run("wait 0.1", "press EnterVehicle", "wait 0.1");
		Assert.True(friend);
		Assert.False(Me());
		Assert.Equal(One<Jeep>().transform, Active);
		Assert.Equal("Jeep", Hud("vehicleName"));
	}

	[Fact] // Job 8: the jeep drives forward on Vertical and shifts up, turns on Horizontal, brakes into reverse, and its grenade explodes on the ground.
	public void Jeep()
	{
		Play();
		JeepDrive d = Enter("Jeep", 1.2f).GetComponent<JeepDrive>();
		Transform t = d.transform;
		Run("axis Vertical 1", "wait 5");
		Assert.True(t.position.z > 110);
		Assert.InRange(t.position.x, 255, 258);
		Assert.Equal(2, d.CurrentGear);
		Run("axis Horizontal 1", "wait 1", "axis Horizontal 0");
		Assert.InRange(t.eulerAngles.y, 20, 120);
		Run("axis Vertical -1", "wait 2.5", "axis Vertical 0");
		Assert.Equal(0, d.CurrentGear);
		Assert.True(Vector3.Dot(t.rigidbody.velocity, t.forward) < -1);

		Run("press Fire1", "wait 0.1");
		Assert.Equal(9, Ammo);
		Assert.True(G("Grenade"));
		Assert.False(G("Explosion"));
		Run("wait 2");
		Assert.True(G("Explosion"));
	}

	[Fact] // Job 8: in the pond the jeep rests on the bottom until Special inflates its tyres, then it floats and sails.
	public void JeepFloats()
	{
		Play();
		Transform t = Enter("Jeep", 1.2f);
		t.position = new Vector3(180, 3, 170);
		Run("wait 3");
		Assert.True(t.position.y < 0.5f);
		WheelCollider wheel = t.GetComponentInChildren<WheelCollider>();
		float r = wheel.radius;
		Run("press Special", "wait 3");
		Assert.Equal(r * 1.4f, wheel.radius, 3);
		Assert.InRange(t.position.y, 1.5f, 2.5f);
		float z = t.position.z;
		Run("axis Vertical 1", "wait 2", "axis Vertical 0");
		Assert.True(t.position.z > z + 3);
	}

	[Fact] // Job 8: the checkpoint gives back thrown grenades; the depot fills the tank, then refuelling ends there and throttle drains it again.
	public void JeepRearmsAndRefuels()
	{
		Play();
		Jeep j = Enter("Jeep", 1.2f).GetComponent<Jeep>();
		Transform t = j.transform;
		Run("hold Fire1", "wait 2.5", "release Fire1", "wait 0.1");
		Assert.Equal(7, Ammo);
		t.position = new Vector3(300, 3.6f, 110);
		Run("wait 1.2");
		Assert.Equal(9, Ammo);
		Run("wait 1");
		Assert.Equal(10, Ammo);

		FuelTank tank = j.GetComponent<FuelTank>();
		tank.fuel = 50;
		t.position = new Vector3(297.5f, 3.6f, 80);
		Run("wait 1");
		Assert.InRange(tank.fuel, 70, 80);
		AudioSource pump = One<FuelDepot>().audio;
		Assert.True(pump.isPlaying);
		Run("wait 1.5");
		Assert.Equal(100, tank.fuel);
		Assert.False(pump.isPlaying);
		Run("axis Vertical 1", "wait 0.3", "axis Vertical 0");
		Assert.Same(j.gameObject, One<FuelDepot>().currentlyIn);
		Assert.True(tank.fuel < 99.8f);
	}

	[Fact] // Job 8: throttle drains fuel; an empty tank stops the engine and the jeep destroys itself 5 s later.
	public void JeepSelfDestructs()
	{
		Play();
		Jeep j = Enter("Jeep", 1.2f).GetComponent<Jeep>();
		FuelTank tank = j.GetComponent<FuelTank>();
		tank.fuel = 0.5f;
		Run("axis Vertical 1", "wait 0.25");
		Assert.InRange(tank.fuel, 0.2f, 0.3f);
		Run("wait 0.5");
		Assert.Equal(0, tank.fuel);
		Vector3 v = j.rigidbody.velocity;
		Run("wait 4.5");
		Assert.True(j.rigidbody.velocity.magnitude < v.magnitude);
		Assert.True(j);
		Run("wait 0.5", "axis Vertical 0");
		Assert.False(j);
		Assert.True(G("Vehicle Explosion"));
	}

	[Fact] // Job 9: the helicopter takes off, hovers flightHeight over the ground, flies, strafes, fires cannon and rockets, lands on the heliport with Space, rearms and heals there; E works only once landed.
	public void Helicopter()
	{
		Play();
		Helicopter h = Enter("Helicopter").GetComponent<Helicopter>();
		Transform t = h.transform;
		Run("axis Vertical 1", "wait 0.1", "axis Vertical 0", "wait 12");
		RaycastHit ground;
		Physics.Raycast(t.position, -Vector3.up, out ground, 50, 1 << 9);
		Assert.Equal(ground.point.y + PlayerData.Instance.flightHeight, t.position.y, 1);
		Run("press EnterVehicle", "wait 0.1");
		Assert.False(Me());
		Vector3 p = t.position;
		Run("axis Vertical 1", "wait 2", "axis Vertical 0");
		Assert.True(t.position.z > p.z + 8);
		p = t.position;
		Run("hold StrafeLeft", "wait 1", "release StrafeLeft");
		Assert.True(t.position.x < p.x - 1);

		Run("hold Fire1", "wait 1", "release Fire1");
		Assert.InRange(Ammo, 85, 95);
		Assert.Contains("Rockets", Run("press Special", "wait 0.6", "press Fire1", "wait 0.1", "screen"));
		Assert.Equal(7, Ammo);
		Assert.True(G("Missile"));
		h.SendMessage("Hit", 10f);
		Assert.Equal("60", Hud("healthText"));

		t.position = new Vector3(220, t.position.y, 125);
		Assert.Contains("Press SPACE to land.", Run("wait 4.5", "screen"));
		Run("press Special", "wait 8");
		Assert.Equal(GameObject.Find("LandingSpot").transform.position, t.position);
		Assert.Equal(h.rocketCount, Ammo);
		Run("press EnterVehicle", "wait 0.1");
		Assert.True(Me());
		Enter("Helicopter");
		Assert.True(int.Parse(Hud("healthText")) > 70);
	}

	[Fact] // Job 10: the tank drives (its odometer counts the path at 60 frames a second), its turret turns to the mouse point, and its shell's explosion kills within its radius only.
	public void Tank()
	{
		Play();
		Tank k = Enter("Tank").GetComponent<Tank>();
		Transform t = k.transform;
		Vector3 start = t.position;
		Run("axis Vertical 1", "wait 2", "axis Vertical 0", "wait 1");
		Assert.True(t.position.z > 105);
		Assert.InRange(k.GetComponent<TankDrive>().TotalDistance / (t.position - start).magnitude, 0.95f, 1.05f);
		Run("mouse 200 300", "wait 1");
		Vector3 p = PlayerData.Instance.mousePosTransform.position;
		Assert.True(Yaw(k.turretRotate.forward, p - k.turretRotate.position) < 3);
		GameObject near = Enemy(p + new Vector3(0, 0, 3)), far = Enemy(p + new Vector3(0, 0, -9));
		Run("press Fire1", "wait 1");
		Assert.Equal(19, Ammo);
		Assert.True((G("Explosion").transform.position - p).magnitude < 1.5f);
		Assert.False(near);
		Assert.True(far);
	}

	[Fact] // Job 13: E right after boarding does nothing, later it puts the trooper beside the jeep; the jeep's death explodes it, lowers its counter and respawns it at its start 10 s later.
	public void LeaveAndDeath()
	{
		Play();
		Jeep j = Enter("Jeep").GetComponent<Jeep>();
		Run("press EnterVehicle", "wait 0.1");
		Assert.False(Me());
		Run("wait 1", "press EnterVehicle", "wait 0.1");
		Assert.Equal(new Vector3(254, 80), Flat(Me().transform.position));
		Assert.Equal("On Foot", Hud("vehicleName"));
		Assert.False(j.activated);

		j.SendMessage("Hit", 40f);
		Run("wait 0.1");
		Assert.False(j);
		Assert.True(G("Vehicle Explosion"));
		Assert.Equal(1, PlayerData.Instance.currentVehicleCounts[0]);
		Assert.Contains("text 44,6 1", Run("screen"));
		Run("wait 9.5");
		Assert.False(One<Jeep>());
		Assert.Contains("Jeep respawned.", Run("wait 0.8", "screen"));
		Assert.Equal(new Vector3(256, 80), Flat(One<Jeep>().transform.position));
	}

	[Fact] // Job 24: ChangeCamera zooms the follow camera out on foot, the jeep keeps it out, a second press zooms back in.
	public void CameraViewToggles()
	{
		Play();
		SmoothFollow sm = Camera.main.GetComponent<SmoothFollow>();
		Run("press ChangeCamera", "wait 1.5");
		Assert.Equal(new Vector2(22, 18), new Vector2(sm.height, sm.distance));
		Enter("Jeep", 1.5f);
		Assert.Equal(new Vector2(22, 18), new Vector2(sm.height, sm.distance));
		Run("press ChangeCamera", "wait 1.5");
		Assert.Equal(new Vector2(14, 12), new Vector2(sm.height, sm.distance));
	}
}
