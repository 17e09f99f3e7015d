// Stand-in for the game's prefabs (vehicles, soldiers, scenery, effects, projectiles): blank art, plain numbers that make each job playable.
using UnityEngine;
using PT = ParticleFactory.ParticleType;
using VT = PlayerData.Vehicles;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// These are kept static because later builders read them: Vehicle and Breakable take gibs,
		/// and GameScene's water takes splash. They must therefore be assigned before those
		/// builders run.
		/// </summary>
		static GameObject splash, gibs;

		static void Prefabs(PrefabFactory pf, ParticleFactory fx)
		{
			// Every object built up to the finally block is made with Engine.PrefabMode on. The
			// finally block switches it off even if a builder throws.
			Engine.PrefabMode = true;
			try
			{
				// Built first, because gibs is read by every later Vehicle and Breakable call.
				splash = Fx("Splash", 2);
				gibs = Gibs();
				var muzzle = Fx("Muzzle Flash", 0.3f);
				C<Light>(muzzle);
				// The flash's light fades over 0.2 s, inside the object's 0.3 s lifetime.
				C<FadeLight>(muzzle).fadeTime = 0.2f;
				fx.oneShotMuzzle = muzzle;
				fx.dirtHit = Impact("Dirt Hit", PT.Dirt);
				fx.concreteHit = Impact("Concrete Hit", PT.Concrete);
				fx.waterHit = Impact("Water Hit", PT.Water);
				fx.metalHit = Impact("Metal Hit", PT.Metal);
				// Boom's arguments are radius and then force, so this explosion has radius 6 and
				// force 15.
				fx.explosion = Boom("Explosion", 6, 15);
				fx.vehicleExplosion = Boom("Vehicle Explosion", 5, 10);
				fx.buildingExplosion = Boom("Building Explosion", 8, 10);
				fx.fuelDepotExplosion = Boom("Fuel Depot Explosion", 10, 25);

				var grenade = O("Grenade");
				grenade.tag = "Projectile";
				// Layer 2 is excluded from every soldier's firing mask (set in Soldier), so
				// soldiers' shots pass through projectiles.
				grenade.layer = 2;
				Body(grenade);
				C<SphereCollider>(grenade).radius = 0.2f;
				Art(grenade);
				var gn = C<Grenade>(grenade);
				gn.damage = 10; gn.maxTorque = 5; gn.explosionForce = 20; gn.explosionRadius = 6;
				// Shot's arguments are speed, damage, lifetime, explosion force and radius; the
				// shell moves at 40, deals 15 and is removed after 4 s.
				var shell = Shot("Shell", 40, 15, 4, 25, 6);
				var rocket = Shot("Rocket", 30, 8, 5, 12, 5);
				var missile = Shot("Missile", 50, 12, 4, 20, 5);

				var tree = O("Broken Tree");
				tree.layer = 2;
				Body(tree);
				var trunk = C<CapsuleCollider>(tree);
				// A capsule 6 tall centred 3 up, so it stands on the tree's pivot rather than
				// straddling it.
				trunk.height = 6; trunk.center = V(0, 3, 0);
				pf.trees = new Object[] { tree };
				var scorch = Art(O("Scorch"));
				scorch.layer = 2;
				// Lasts 30 s; it is given to the Building scenery further down.
				C<DestroyAfter>(scorch).delay = 30;

				// The enemy ragdoll goes to aiSoldier, and the player ragdoll goes both to pf and
				// to the trooper in playerPrefabs.
				var ragdoll = Ragdoll(false);
				pf.playerRagdoll = Ragdoll(true);
				pf.aiSoldier = Soldier(false, ragdoll);

				var mine = O("Mine");
				mine.layer = 2;
				C<PrefabProperties>(mine);
				var mc = C<SphereCollider>(mine);
				mc.radius = 1.5f; mc.isTrigger = true;
				var lm = C<LandMine>(mine);
				// This reuses the explosion and dirt hit assigned above, so those assignments must
				// stay ahead of it.
				lm.explosion = fx.explosion; lm.particle = fx.dirtHit;

				// Vehicle's arguments are layer 8, a 2 by 1 by 4 box and a box centre 0.9 up.
				var jeep = Vehicle("Jeep", VT.Jeep, 8, 2, 1, 4, 0.9f);
				var jd = Drive(jeep);
				var je = Clips(C<Jeep>(jeep));
				je.maxHealth = 30; je.grenade = grenade; je.grenadeCount = 10; je.fireTimeout = 0.8f; je.grenadeAbove = 2.5f;
				// The same FR, FL, BR, BL order in which Drive's Wheels call created them.
				je.wheels = new[] { jd.wheelFR, jd.wheelFL, jd.wheelBR, jd.wheelBL };
				je.amphibiousThrust = 6; je.amphibiousTorque = 2; je.grenadeThrowPower = 0.6f; je.rearmingTimeout = 0.5f;
				je.upPower = 6; je.maxGrenadeDistance = 18;
				C<ParticleEmitter>(O("Amphibious Idle", jeep));
				C<ParticleEmitter>(O("Amphibious Movement", jeep));
				O("flagHolder", jeep, 0, 2, -1);
				// i takes the values -1 and 1, giving two Night-tagged headlights at x = -0.6 and
				// x = 0.6.
				for (int i = -1; i <= 1; i += 2) C<Light>(O("Headlight", jeep, i * 0.6f, 1, 2)).gameObject.tag = "Night";

				var heli = Vehicle("Helicopter", VT.Helicopter, 8, 2, 2, 6, 1.2f);
				// Kinematic, with no gravity and drag 1. This is the helicopter's only Rigidbody,
				// since Vehicle adds none.
				Body(heli, 1, false, true).angularDrag = 3;
				var hc = Clips(C<Helicopter>(heli));
				hc.prop = Art("Prop", heli, 0, 2.4f, 0); hc.propBlur = Art("PropBlur", heli, 0, 2.5f, 0);
				hc.missile = missile; hc.thrust = 12; hc.torque = 2; hc.gunFireDelay = 0.11f; hc.missileDelay = 0.55f; hc.cannonDamage = 1;
				hc.rocketCount = 8; hc.cannonCount = 100; hc.maxHealth = 25; hc.healthRegain = 2; hc.rearmingTimeout = 0.3f;
				hc.guns = new[] { Gun(O("Gun L", heli, -1.3f, 0.5f, 2)), Gun(O("Gun R", heli, 1.3f, 0.5f, 2)) };
				hc.missiles = new[] { O("Missile L", heli, -1.5f, 0.8f, 1).transform, O("Missile R", heli, 1.5f, 0.8f, 1).transform };
				hc.gunSource = Snd(O("Gun", heli));
				hc.engine2Source = Snd(O("Engine2", heli), Clip("rotor"), true);

				// Tracked builds the Turret/Barrel children that the two FindChild paths below
				// look up by name.
				var tank = Tracked("Tank", VT.Tank, shell);
				var tk = Clips(C<Tank>(tank));
				tk.shellCount = 20; tk.maxHealth = 60; tk.rearmingTimeout = 0.5f; tk.turretSpeed = 0.2f;
				tk.turretRotate = tank.transform.FindChild("Turret"); tk.turretPitch = tank.transform.FindChild("Turret/Barrel");

				var msv = Tracked("MSV", VT.MSV, rocket);
				// Overrides the top speed of 10 that Tracked gives every tracked vehicle.
				msv.GetComponent<TankDrive>().maxSpeed = 8;
				var rl = Clips(C<RocketLauncher>(msv));
				rl.mineObject = mine; rl.mineCount = 5; rl.rocketCount = 12; rl.maxHealth = 80; rl.mineTimeout = 1;
				rl.rearmingTimeout = 0.5f; rl.turretSpeed = 0.2f;
				rl.turretRotate = msv.transform.FindChild("Turret"); rl.turretPitch = msv.transform.FindChild("Turret/Barrel");

				// Not on layer 8: its own sphere cast for vehicles to grab must not find itself.
				var lifter = Vehicle("Lifter", VT.Lifter, 0, 3, 2, 6, 1.2f);
				// Kinematic and without gravity, as for the helicopter.
				Body(lifter, 1, false, true).angularDrag = 3;
				var gb = Clips(C<Grabber>(lifter));
				// Both arrays have six entries, one angle and one height per index.
				gb.armAngles = new float[] { 30, 30, 30, 30, 30, 30 };
				gb.heightsAbove = new float[] { 3, 3, 3.5f, 3.5f, 3, 3 };
				gb.cannonCount = 60; gb.maxHealth = 40; gb.healthRegain = 2; gb.thrust = 8; gb.torque = 1.5f;
				gb.gunFireDelay = 0.14f; gb.cannonDamage = 1; gb.rearmingTimeout = 0.3f;
				gb.engines = new[] { Art("Engine L", lifter, -2, 2, 0), Art("Engine R", lifter, 2, 2, 0) };
				gb.grabberArms = new[] { Art("Arm L", lifter, -1, 0, 0), Art("Arm R", lifter, 1, 0, 0) };
				gb.guns = new[] { Gun(O("Gun L", lifter, -1.8f, 0.5f, 3.2f)), Gun(O("Gun R", lifter, 1.8f, 0.5f, 3.2f)) };
				gb.weaponAudio = Snd(O("Weapon", lifter));

				// Indices 0 to 5, in the order that the spawn-point loop's (VT)i cast pairs with
				// one start each.
				pf.playerPrefabs = new Object[] { jeep, heli, tank, msv, lifter, Soldier(true, pf.playerRagdoll) };
				pf.spawnPoints = new Object[6];
				for (int i = 0; i < 6; i++)
				{
					var s = O("Start" + i);
					// Start i is given vehicle (VT)i, so there are six starts, one per player
					// prefab index.
					C<PlayerStart>(s).vehicle = (VT)i;
					Art("Marker", s);
					pf.spawnPoints[i] = s;
				}

				var drone = O("Drone");
				// Unlike the helicopter this body is not kinematic: it has drag 1 and no gravity.
				Body(drone, 1, false).angularDrag = 3;
				C<SphereCollider>(drone).radius = 1;
				C<PrefabProperties>(drone);
				var ai = Clips(C<DroneAI>(drone));
				ai.gunSource = Snd(O("Gun", drone));
				ai.engines = new[] { Art("Engine L", drone, -1, 0.5f, 0).transform, Art("Engine R", drone, 1, 0.5f, 0).transform };
				// The drone attacks within 25 and retreats inside 8, and it leaves the shared gibs
				// behind.
				ai.gibs = gibs; ai.torque = 2; ai.thrust = 6; ai.health = 10; ai.attackRadius = 25; ai.retreatRadius = 8;
				ai.shootTimeout = 0.29f; ai.cannonDamage = 0.5f;
				ai.guns = new[] { Gun(O("Gun L", drone, -1.5f, -0.3f, 1)), Gun(O("Gun R", drone, 1.5f, -0.3f, 1)) };
				pf.aiDrone = drone;

				var flag = O("Flag");
				flag.layer = 2;
				Body(flag);
				// A box 3 tall centred 1.5 up, so the flag's collider starts at its pivot.
				Box(flag, 0.6f, 3, 0.6f, 1.5f);
				C<FlagPickup>(flag); C<AttachedTo>(flag); C<PrefabProperties>(flag);
				C<InteractiveCloth>(Art("InteractiveCloth", flag, 0.5f, 2.5f, 0));
				pf.flagPickup = flag;

				// Scenery, by the index the level files use.
				var hq = Scenery("HQ", 12, 8, 12, false);
				// An HQ is not a trigger, so Scenery gave it a solid box and body art.
				C<Base>(hq).health = 100;
				C<SpecialProperties>(hq).particleType = PT.Concrete;
				var depot = Scenery("FuelDepot", 8, 4, 8, true);
				Snd(depot, Clip("refueling", 2), true);
				C<FuelDepot>(depot).label = Art("Label", depot, 0, 4, 0).transform;
				// The depot's trigger box cannot take shots, so Solid below adds the 2 by 3 by 2
				// part that does and forwards the hits.
				Breakable(depot, 40, fx.fuelDepotExplosion);
				Solid(depot, 2, 3, 2, PT.Metal);
				var check = Scenery("Checkpoint", 8, 4, 8, true);
				C<Checkpoint>(check);
				Breakable(check, 40, fx.buildingExplosion);
				Solid(check, 1, 3, 1, PT.Metal);
				var port = Scenery("Heliport", 12, 30, 12, true);
				port.tag = "Heliport";
				C<Heliport>(port);
				O("LandingSpot", port, 0, 0.2f, 0);
				// The pivot is at gun height: the turret aims from it.
				var turret = Scenery("Turret", 2, 4, 2, false, -4);
				// A default AudioSource with no clip; Clips below fills the Turret's own clip
				// fields.
				Snd(turret);
				var tu = Clips(C<Turret>(turret));
				tu.health = 30; tu.weapon = rocket; tu.range = 40; tu.fireTimeout = 2.5f;
				var hz = Art("Horizontal", turret);
				var vt = Art("Vertical", hz);
				// Horizontal carries Vertical, which carries the weapon point 1.6 ahead, so each
				// aiming turn moves the muzzle with it.
				tu.horizontal = hz.transform; tu.vertical = vt.transform; tu.weaponTransform = O("WeaponPoint", vt, 0, 0, 1.6f).transform;
				Breakable(turret, 30, fx.buildingExplosion);
				C<SpecialProperties>(turret).particleType = PT.Metal;
				var barracks = Scenery("Barracks", 10, 5, 8, false);
				var br = C<Barracks>(barracks);
				br.maxTroops = 3; br.deployTimeout = 5; br.patrolRadius = 12;
				Breakable(barracks, 60, fx.buildingExplosion);
				C<SpecialProperties>(barracks).particleType = PT.Concrete;
				var home = Scenery("HomeBase", 30, 10, 24, true);
				C<PlayerBaseTrigger>(home);
				var sat = Scenery("Satellite", 3, 6, 3, false);
				sat.tag = "Satellite";
				C<Satellite>(sat).dish = Art("Dish", sat, 0, 6, 0).transform;
				var target = O("SatelliteTarget", sat, 45, 150, 250);
				target.transform.localEulerAngles = V(80, 0, 0);
				C<SatelliteTarget>(target);
				var tutorial = Scenery("TutorialTrigger", 80, 20, 10, true);
				tutorial.tag = "TutorialTrigger";
				var prop = O("FlagProp");
				C<PrefabProperties>(prop);
				C<FlagProp>(prop);
				C<InteractiveCloth>(Art("InteractiveCloth", prop, 0.5f, 3.5f, 0));
				var building = Scenery("Building", 8, 6, 8, false);
				Breakable(building, 40, fx.buildingExplosion).scorch = scorch;
				C<SpecialProperties>(building).particleType = PT.Concrete;
				// Mine is the same object as the MSV's mineObject, so both refer to one prefab.
				pf.sceneryPrefabs = new Object[] { hq, depot, check, port, turret, barracks, home, sat, mine, tutorial, prop, building };
			}
			finally { Engine.PrefabMode = false; }
		}

		static GameObject Fx(string name, float life)
		{
			var g = O(name);
			g.layer = 2;
			Snd(g);
			// A life of 0 adds no DestroyAfter; Boom relies on this.
			if (life > 0) C<DestroyAfter>(g).delay = life;
			return g;
		}

		static GameObject Impact(string name, PT type)
		{
			// Every impact is an Fx that lives 1 s, with a HitSound of the given type.
			var g = Fx(name, 1);
			C<HitSound>(g).type = type;
			return g;
		}

		// Explosion destroys itself after 5 s.
		static GameObject Boom(string name, float radius, float force)
		{
			var g = Fx(name, 0);
			var e = C<Explosion>(g);
			e.explosionRadius = radius; e.explosionForce = force;
			C<Light>(g).intensity = 2;
			C<FadeLight>(g).fadeTime = 0.5f;
			return g;
		}

		static GameObject Gibs()
		{
			var g = O("Gibs");
			g.layer = 2;
			C<ExplodeGibs>(g).force = 20;
			var f = C<FadeOutAfter>(g);
			f.delay = 3; f.fadeTime = 1; f.transparentShader = Shader.Find("Transparent/Diffuse");
			for (int i = 0; i < 3; i++)
			{
				// Three pieces at x = -1, 0 and 1, each with its own body and box.
				var p = Art("Piece" + i, g, i - 1, 1, 0);
				Body(p);
				Box(p, 0.8f, 0.8f, 0.8f);
			}
			return g;
		}

		static GameObject Shot(string name, float speed, float damage, float life, float force, float radius)
		{
			var g = O(name);
			g.tag = "Projectile";
			g.layer = 2;
			// No gravity and no drag, so the shot keeps its heading instead of dropping.
			Body(g, 0, false);
			C<SphereCollider>(g).radius = 0.2f;
			Art(g);
			var p = C<Projectile>(g);
			p.speed = speed; p.damage = damage; p.killAfter = life; p.explosionForce = force; p.explosionRadius = radius;
			var trail = O("Trail", g);
			C<ParticleEmitter>(trail);
			C<ParticleRenderer>(trail);
			return g;
		}

		static GameObject Ragdoll(bool player)
		{
			var g = O(player ? "Player Ragdoll" : "Ragdoll");
			g.layer = 2;
			Snd(g);
			// The player's ragdoll gets a RespawnAbility with a 2 s delay instead of being
			// destroyed; an enemy ragdoll is removed after 10 s.
			if (player) C<RespawnAbility>(g).delay = 2;
			else C<DestroyAfter>(g).delay = 10;
			var pelvis = Art("Bip_Pelvis", O("Bip", g), 0, 1, 0);
			Body(pelvis);
			Box(pelvis, 0.5f, 1.6f, 0.4f);
			return g;
		}

		static GunParticles Gun(GameObject g)
		{
			var flash = O("Flash", g);
			C<ParticleEmitter>(flash);
			C<Light>(flash);
			// The flash child carries the emitter and the light, while GunParticles sits on the
			// gun object itself and is returned.
			return C<GunParticles>(g);
		}

		// The trooper (player) or an enemy soldier: its hip turns 87 degrees off the aim, its muzzle turns it back.
		static GameObject Soldier(bool player, Object ragdoll)
		{
			var g = O(player ? "Trooper" : "Soldier");
			g.tag = "Player";
			// Troopers use layer 12 and enemy soldiers layer 13; the firing mask below depends on
			// this split.
			g.layer = player ? 12 : 13;
			Body(g).freezeRotation = true;
			var cap = C<CapsuleCollider>(g);
			cap.radius = 0.4f; cap.height = 2; cap.center = V(0, 1, 0);
			Snd(g);
			var an = C<Animation>(g);
			foreach (string s in new[] { "idle", "run", "walk", "gunshootbent" }) an.AddClip(new AnimationClip(), s);
			var p = C<Player>(g);
			p.team = player ? 1 : 2; p.vehicle = VT.OnFoot;
			var hip = O("Hip", g, 0, 1.2f, 0);
			hip.transform.localEulerAngles = V(0, -87, 0);
			var muzzle = O("Muzzle", hip);
			muzzle.transform.localRotation = Quaternion.Euler(0, 87, 0);
			// The +87 undoes the hip's -87, so the muzzle faces the soldier's forward. Rotating
			// the offset by the same amount puts the muzzle 0.6 ahead along that forward
			// direction.
			muzzle.transform.localPosition = muzzle.transform.localRotation * V(0, 0, 0.6f);
			var m = Clips(C<Man>(g));
			m.playerControl = player; m.hip = hip.transform; m.muzzle = Gun(muzzle); m.ragdoll = ragdoll;
			// The mask clears layer 2 and the soldier's own layer: for the trooper that is ~(4 |
			// 4096), so shots ignore layer-2 objects and soldiers of the same kind.
			m.firingLayerMask = ~(1 << 2 | 1 << g.layer);
			// Player bullets deal 2 and enemy bullets 0.15, against 10 health each.
			m.walkSpeed = 3; m.runSpeed = 6; m.bulletDamage = player ? 2 : 0.15f; m.maxHealth = 10;
			if (!player)
			{
				var ai = C<ManAI>(g);
				ai.alertRadius = 30; ai.evadeRadius = 4;
			}
			return g;
		}

		// A player vehicle's root: collider, sound, team 1, death, fuel and the way out.
		static GameObject Vehicle(string name, VT v, int layer, float sx, float sy, float sz, float cy)
		{
			var g = O(name);
			g.tag = "Player";
			g.layer = layer;
			// cy is the height of the box centre; the body art below is placed at the same height.
			Box(g, sx, sy, sz, cy);
			Snd(g, Clip(name + " engine"), true);
			var p = C<Player>(g);
			p.team = 1; p.vehicle = v;
			var k = C<KillSwitch>(g);
			k.vehicle = v; k.gib = gibs;
			var f = C<FuelTank>(g);
			// Fuel starts full at 100, drains at 1 and refills at 25.
			f.fuel = f.maxFuel = 100; f.fuelDrain = 1; f.refuelRate = 25;
			C<ExitAbility>(g);
			Art("Body", g, 0, cy, 0);
			return g;
		}

		static Transform[] Wheels(GameObject g, float x, float z, float y = 0.4f)
		{
			var t = new Transform[4];
			string[] n = { "WheelFR", "WheelFL", "WheelBR", "WheelBL" };
			// Even i gives +x and odd i gives -x, while i < 2 gives +z. So 0 is FR at (x, z), 1 is
			// FL at (-x, z), 2 is BR at (x, -z) and 3 is BL at (-x, -z).
			for (int i = 0; i < 4; i++) t[i] = Art(n[i], g, i % 2 == 0 ? x : -x, y, i < 2 ? z : -z).transform;
			return t;
		}

		// The jeep's body and wheels (also the preloader's test-drive jeep).
		static JeepDrive Drive(GameObject g)
		{
			// Drag 0.3, with gravity on and not kinematic.
			Body(g, 0.3f);
			var d = C<JeepDrive>(g);
			Transform[] w = Wheels(g, 0.9f, 1.3f);
			d.wheelFR = w[0]; d.wheelFL = w[1]; d.wheelBR = w[2]; d.wheelBL = w[3];
			d.frontWheelRadius = d.rearWheelRadius = 0.4f;
			d.torque = 4; d.brakeTorque = 8; d.maxSpeed = 18;
			d.engine = Snd(O("EngineSound", g), Clip("engine"), true);
			d.tireScrunch = Snd(O("TiresSound", g), Clip("tires"), true);
			return d;
		}

		static GameObject Tracked(string name, VT v, Object shell)
		{
			// The pivot is at turret height, so the turret's aim from the pivot at the mouse point reaches the ground.
			var g = Vehicle(name, v, 8, 3, 1.5f, 5, -0.8f);
			Body(g, 0.3f);
			var d = C<TankDrive>(g);
			// The wheels sit at y = -1.5 because the pivot is raised; the box centred at -0.8 and
			// 1.5 tall reaches down to -1.55.
			Transform[] w = Wheels(g, 1.3f, 1.8f, -1.5f);
			d.wheelFR = w[0]; d.wheelFL = w[1]; d.wheelBR = w[2]; d.wheelBL = w[3];
			// An empty array rather than null.
			d.visibleWheels = new Transform[0];
			d.tracks = Art("Tracks", g);
			d.frontWheelRadius = d.rearWheelRadius = 0.4f;
			d.torque = 4; d.steerPower = 1; d.maxSpeed = 10; d.brakeTorque = 8; d.wheelDrive = JWheelType.All;
			d.engineSource = Snd(O("EngineSound", g), Clip("engine"), true);
			d.tiresSource = Snd(O("TiresSound", g), Clip("tracks"), true);
			var barrel = Art("Barrel", Art("Turret", g), 0, 0, 0.5f);
			var c = C<TankCannon>(g);
			// The barrel sits 0.5 ahead of the turret, and shots leave 3 ahead of the barrel.
			c.shell = shell; c.turret = barrel.transform; c.shotPoint = O("ShotPoint", barrel, 0, 0, 3).transform;
			return g;
		}

		static GameObject Scenery(string name, float sx, float sy, float sz, bool trigger, float bottom = 0)
		{
			var g = O(name);
			if (trigger) g.layer = 2;
			C<PrefabProperties>(g);
			// The box spans from bottom to bottom + sy: the turret's bottom of -4 and height of 4
			// give a centre at -2, which leaves the pivot on top.
			Box(g, sx, sy, sz, bottom + sy / 2, trigger);
			// Trigger scenery gets layer 2 and no body art; only solid scenery gets art.
			if (!trigger) Art("Body", g, 0, bottom + sy / 2, 0);
			return g;
		}

		static GenericStructure Breakable(GameObject g, float health, Object explosion)
		{
			var s = C<GenericStructure>(g);
			// Reads the static gibs, so Gibs() must already have run.
			s.health = health; s.explosion = explosion; s.gib = gibs;
			return s;
		}

		// The solid part of a trigger building: shots hit it and it passes the hit on to the building.
		static void Solid(GameObject parent, float sx, float sy, float sz, PT type)
		{
			var g = Art("Building", parent);
			// Layer 0 overrides the layer 2 that O copied from a trigger parent, so shots can hit
			// this child.
			g.layer = 0;
			Box(g, sx, sy, sz, sy / 2);
			C<ForwardHitMessage>(g);
			C<SpecialProperties>(g).particleType = type;
		}
	}
}
