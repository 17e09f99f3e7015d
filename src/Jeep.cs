/*
 * Drives the player's jeep on top of JeepDrive. Update turns input into gear shifts and motor
 * calls, throws grenades, refills them while a checkpoint rearms it, and toggles inflated tires;
 * FixedUpdate adds buoyancy and steering on water while inflated. Activate plays a one-second
 * start clip before setting activated, and the input handling waits on that flag; Deactivate and
 * GameFinished clear it. Damage goes through Hit, which hands death to KillSwitch.Die; running out
 * of fuel and falling below the death height both end in Hit with full damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Jeep : MonoBehaviour {
    public float maxHealth;
    float health;
	
	public AudioClip jeepStart;
	public AudioClip jeepMotor;
	public AudioClip jeepEnd;
    
	public AudioClip inflateTires;
    public AudioClip deflateTires;
    
	public AudioClip throwGrenade;

	JeepDrive carScript;
	public bool activated = false;
	
	public Object grenade;
	public int grenadeCount;
	int grenades;
	public float fireTimeout;
	public float grenadeAbove;
	
	public Transform[] wheels;
	WheelCollider[] wheelColliders;
	float[] wheelSizes;
	bool amphibious = false;
	
	float fireTimer;
	bool outOfFuel = false;
	
	public float amphibiousThrust;
	public float amphibiousTorque;
	
	ParticleEmitter[] amphibiousMovement;
	ParticleEmitter[] amphibiousIdle;
	bool amphibiousEmittersOn = false;
	
	public float grenadeThrowPower;
	
	Light[] nightLights;
	
	bool rearming;
	float rearmingTimer;
	public float rearmingTimeout;
	Checkpoint currentCheckpoint;
	
	// Shifting params
	const float shiftDownRPM = 1500f;
	const float shiftUpRPM   = 2700f;
	
	bool playingLowAmmoSound = false;
	
	public float upPower;
	public float maxGrenadeDistance;
	float sqrMaxGrenadeDistance;
	
	FlagPickup holdingFlag;

	void Start() {
		sqrMaxGrenadeDistance = maxGrenadeDistance * maxGrenadeDistance;
		// Counts the lights tagged Night in one pass to size the array, then fills it and switches
		// each one off in a second pass; Activate and Deactivate toggle them at night.
		Light[] lights = gameObject.GetComponentsInChildren<Light>();
		
		int nightLightCount = 0;
		
		foreach(Light l in lights) {
			if (l.tag == "Night") nightLightCount++;
		}
		
		nightLights = new Light[nightLightCount];
		
		int c = 0;
		foreach (Light l in lights) {
			if (l.tag == "Night") {
				l.enabled = false;
				nightLights[c++] = l;
			}
		}
		
		amphibiousIdle = transform.FindChild("Amphibious Idle").gameObject.GetComponentsInChildren<ParticleEmitter>();
		amphibiousMovement = transform.FindChild("Amphibious Movement").gameObject.GetComponentsInChildren<ParticleEmitter>();
		
		grenades = grenadeCount;
		
		health = maxHealth;
        carScript= gameObject.GetComponent<JeepDrive>();
		
		PlayerData.Instance.SetPlayerStarts(0,transform);
	}
	
	public void RearmStart(Checkpoint checkpoint) {
		currentCheckpoint = checkpoint;
		
		Debug.Log("Jeep received rearm start call");
		rearming = true;
	}
	public void RearmStop() {		
		rearming = false;
	}
	
	/// <summary>
	/// Plays the start clip once and waits one second before setting activated, so driving, firing
	/// and buoyancy begin only after the clip; then the looping engine and tire sounds on child
	/// objects take over.
	/// </summary>
	IEnumerator CarStarted() {
        audio.clip = jeepStart;
        audio.loop = false;
		audio.Play();
		yield return new WaitForSeconds(1);
		activated = true;
		
		audio.Stop();
		transform.FindChild("EngineSound").audio.Play();
		transform.FindChild("TiresSound").audio.Play();
	}
	
	public void FlagPickedUp(FlagPickup flag) {
		holdingFlag = flag;
	}

	public void Activate() {
		PlayerData.Instance.activePlayerTransform = transform as Transform;
		GUIManager.Instance.ChangeAmmoType(PlayerData.Weapons.Grenade);
		GUIManager.Instance.ChangeVehicle(PlayerData.Vehicles.Jeep);
        GUIManager.Instance.ChangeHealth(health / maxHealth);
        GUIManager.Instance.ChangeAmmoCount(grenades, (float)grenades / (float)grenadeCount);
		
		if (TimeOfDayManager.Instance.type == TimeOfDayManager.Type.Night) {
			foreach (Light l in nightLights) {
				l.enabled = true;
			}
		}
		
		if (!activated) {
			StartCoroutine("CarStarted");
		}  
	}
	
	/// <summary>
	/// Health has no floor and can go negative, and the GUI is updated only while the player
	/// drives. At zero or below, any carried flag is dropped first; passing activated lets
	/// KillSwitch spawn the driver's ragdoll.
	/// </summary>
	public void Hit(float damage) {
		health -= damage;
		if (activated)
            GUIManager.Instance.ChangeHealth(health / maxHealth);
		if (health <= 0) {
			if (holdingFlag != null) holdingFlag.Detach();
			gameObject.GetComponent<KillSwitch>().Die(activated, true);
		}
	}
	
	public void OnCollisionEnter(Collision collision) {
		if (collision.collider.name.IndexOf("Bridge") != -1) {
			return;
		}
	    // Volume rises with the squared impact force, capped at 1: f = 250 plays a big crash at
	    // about 0.92, f = 150 a small crash at full volume, f = 25 an impact at 0.5.
	    float f = collision.impactForceSum.sqrMagnitude;
		if (f > 200) {			
			audio.PlayOneShot(SoundManager.Instance.crashBig[Random.Range(0,SoundManager.Instance.crashBig.Length)],Mathf.Min(1f,f*0.00367f));
		} else if (f > 100) {
			audio.PlayOneShot(SoundManager.Instance.crashSmall[Random.Range(0,SoundManager.Instance.crashSmall.Length)],Mathf.Min(1f,f*0.01f));
		} else {
			audio.PlayOneShot(SoundManager.Instance.impacts[Random.Range(0,SoundManager.Instance.impacts.Length)],Mathf.Min(1f,f*0.02f));
		}
	}
	
	public void Deactivate() {
		// A start clip still playing is cut short, so the jeep is not activated after leaving it.
		StopCoroutine("CarStarted");
		activated = false;
		transform.FindChild("EngineSound").audio.Stop();
		transform.FindChild("TiresSound").audio.Stop();
		audio.clip = jeepEnd;
		audio.Play();
		carScript.HandleMotor(0,0);
		if (TimeOfDayManager.Instance.type == TimeOfDayManager.Type.Night) {
			foreach (Light l in nightLights) {
				l.enabled = false;
			}
		}
	}
	
	public void GameFinished() {
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.isKinematic = true;
		Deactivate();
	}
	
	/// <summary>
	/// Wheel meshes tween to 1.4 times scale over one second, while each collider radius jumps at
	/// once to 1.4 times its stored size, e.g. 0.40 becomes 0.56. Needs SetWheelColliders to have
	/// run first.
	/// </summary>
	void InflateTires() {
		amphibious = true;
	    rigidbody.drag = 1;
		rigidbody.angularDrag = 1;
		
		foreach (Transform t in wheels) {
			iTween.ScaleTo(t.gameObject, new Vector3(1.4f,1.4f,1.4f),1);
		}
		
		for (int i = 0; i < wheelColliders.Length; ++i) {
			wheelColliders[i].radius = wheelSizes[i]*1.4f;
		}
	}
	
	void DeflateTires() {
		amphibious = false;
	
		rigidbody.drag = 0.3f;
		rigidbody.angularDrag = 0.05f;
		
		foreach (Transform t in wheels) {
			iTween.ScaleTo(t.gameObject, new Vector3(1f,1f,1f),1);
		}
		
		for (int i = 0; i < wheelColliders.Length; ++i) {
			wheelColliders[i].radius = wheelSizes[i];
		}
	}
	
	public void SetWheelColliders(JeepDrive.WheelData[] wheelDatas) {
		wheelColliders = new WheelCollider[wheelDatas.Length];
		wheelSizes = new float[wheelDatas.Length];
		for (int i = 0; i < wheelDatas.Length; ++i) {
			wheelColliders[i] = wheelDatas[i].col;
			wheelSizes[i] = wheelDatas[i].col.radius;
		}
	}
	
	/// <summary>
	/// The flag stops throttle input in Update and water thrust in FixedUpdate, while steering
	/// input still reaches the motor.
	/// </summary>
	public void OutOfFuel() {
		outOfFuel = true;
		StartCoroutine(SelfDestruct());
		carScript.HandleMotor(0,0);
	}
	
	/// <summary>
	/// From full health, the maxHealth damage leaves exactly 0, which Hit treats as death.
	/// </summary>
	IEnumerator SelfDestruct() {
		audio.PlayOneShot(SoundManager.Instance.selfDestruct);
		yield return new WaitForSeconds(5);
		Hit(maxHealth);
	}
	
	void Update() {
		if (activated && !PlayerData.Instance.gamePaused) {
			if (rearming) {
				// Adds one grenade per rearmingTimeout; with 0.5 s, 2 of 5 grenades reach 5 after
				// 1.5 s, and rearming ends at the next tick, at 2.0 s.
				rearmingTimer += Time.deltaTime;
				if (rearmingTimer > rearmingTimeout) {
					rearmingTimer = 0;
					if (grenades < grenadeCount) {
						grenades++;
                        GUIManager.Instance.ChangeAmmoCount(grenades, (float)grenades / (float)grenadeCount);
					} else {
						currentCheckpoint.DoneRearming();
						SoundManager.Instance.PlayOneShot(SoundManager.Instance.chime);
						RearmStop();
					}
				}
			}
	        float h = 0f;
	        float v = 0f;
			
			h = InputManager.GetAxis(InputManager.Axis.Horizontal);
			
			if (!outOfFuel) {
				v = InputManager.GetAxis(InputManager.Axis.Vertical);
			}

			// Gear 0 drives backward and index 1 is the lowest forward gear. Pulling back in gear
			// 1 drops to gear 0, and pushing forward in gear 0 goes up to 1; otherwise the gear
			// rises above shiftUpRPM under throttle and falls below shiftDownRPM above gear 1.
			// JeepDrive's shift delay can block a shift for that frame.
			if (carScript.CurrentGear == 1 && v < 0) {
				carScript.ShiftDown();
			} else if (carScript.CurrentGear == 0 && v > 0) {
				carScript.ShiftUp();
			} else if (carScript.MotorRPM > shiftUpRPM && v > 0) {
				carScript.ShiftUp();
			} else if (carScript.MotorRPM < shiftDownRPM && carScript.CurrentGear > 1) {
				carScript.ShiftDown();
			}
			
			// CalcPower already returns negative power in gear 0, so pulling back becomes positive
			// accel and the jeep backs up. Pushing forward while the shift delay holds gear 0
			// becomes negative accel, which HandleMotor treats as braking.
			if (carScript.CurrentGear == 0) {
				v = -v;
			}
			
			carScript.HandleMotor(h,v);
			
			if (fireTimer < fireTimeout) fireTimer += Time.deltaTime;
			if (InputManager.GetButton(InputManager.ButtonAction.Fire1) && fireTimer >= fireTimeout) {
				if (grenades > 0) {
					// The grenade spawns grenadeAbove units over the jeep. Its impulse aims at the
					// mouse target, is scaled by grenadeThrowPower and gets a fixed upward part; a
					// longer impulse is cut to maxGrenadeDistance.
					GameObject g = Object.Instantiate(grenade, transform.position + Vector3.up * grenadeAbove, transform.rotation) as GameObject;
					Vector3 bomb = (PlayerData.Instance.mousePosTransform.position - transform.position) * grenadeThrowPower + Vector3.up*upPower;
					if (bomb.sqrMagnitude > sqrMaxGrenadeDistance) {
						bomb = bomb.normalized * maxGrenadeDistance;
					}
					g.rigidbody.AddForce(bomb,ForceMode.Impulse);
					
					fireTimer = 0;
					grenades--;
					GUIManager.Instance.ChangeAmmoCount(grenades, (float)grenades / (float)grenadeCount);
					audio.PlayOneShot(throwGrenade);
				} else if (!playingLowAmmoSound) {
					playingLowAmmoSound = true;
					SoundManager.Instance.PlayOneShot(SoundManager.Instance.lowAmmo);
					// Show notification bubble
					MessageManager.Instance.AddMessage("Out of ammo.");
					StartCoroutine(ResetPlayingLowAmmoSound());
				}
			}
			
			if (InputManager.GetButtonDown(InputManager.ButtonAction.Special)) {
				if (!amphibious) {
					InflateTires();
					audio.PlayOneShot(inflateTires);
				} else {
					DeflateTires();
					audio.PlayOneShot(deflateTires);
				}
			}
		}
		
		// Idle splash emitters switch on once the jeep drops below the water level. Movement
		// emitters run only above a squared speed of 9, i.e. faster than 3 units per second.
		// Leaving the water switches both off once.
		if (transform.position.y < PlayerData.Instance.currentWaterLevel) {
			float velocitySqr = rigidbody.velocity.sqrMagnitude;
			if (!amphibiousEmittersOn) {
				amphibiousEmittersOn = true;
				foreach (ParticleEmitter pe in amphibiousIdle) {
					pe.emit = true;
				}
			}
			foreach (ParticleEmitter pe in amphibiousMovement) {
				pe.emit = velocitySqr > 9;
			}
		} else if (amphibiousEmittersOn) {
			amphibiousEmittersOn = false;
			foreach (ParticleEmitter pe in amphibiousIdle) {
				pe.emit = false;
			}
			foreach (ParticleEmitter pe in amphibiousMovement) {
				pe.emit = false;
			}
		}
		
		// Keeps x and z edgeBorder inside the terrain size, measured from world origin, even while
		// the jeep is not activated.
		Vector3 pos = transform.position;
		if (pos.x < PlayerData.Instance.edgeBorder) {
			pos.x = PlayerData.Instance.edgeBorder;
		}
		if (pos.x > Terrain.activeTerrain.terrainData.size.x - PlayerData.Instance.edgeBorder) {
			pos.x = Terrain.activeTerrain.terrainData.size.x - PlayerData.Instance.edgeBorder;
		}
		if (pos.z < PlayerData.Instance.edgeBorder) {
			pos.z = PlayerData.Instance.edgeBorder;
		}
		if (pos.z > Terrain.activeTerrain.terrainData.size.z - PlayerData.Instance.edgeBorder) {
			pos.z = Terrain.activeTerrain.terrainData.size.z - PlayerData.Instance.edgeBorder;
		}
		transform.position = pos;
	    if (transform.position.y < PlayerData.Instance.deathYZone) {
	        Hit(maxHealth);
	    }
	}

	void FixedUpdate() {
		if (activated) {
			if (amphibious) {
                float floatingSpots = 1f;
				float floatiness = 25f;
				foreach (Transform t in wheels) {
					Vector3 start = t.position;
					// A wheel starts pushing up one unit above the water, and the push grows as it
					// sinks. With four wheels, a wheel 0.5 above the water gives (1 − 0.5) / 4 =
					// 0.125, and one at the surface gives 0.25, times gravity. Subtracting
					// vertical velocity × 25 / wheel count × step damps bobbing.
					float force = (1f - (start.y - PlayerData.Instance.currentWaterLevel)/floatingSpots) / wheels.Length;
					if (force > 0) {
						Vector3 floatForce = -Physics.gravity*(force - rigidbody.velocity.y*(floatiness/wheels.Length*Time.deltaTime));
						rigidbody.AddForceAtPosition(floatForce,start);
					}
				}

				if (transform.position.y < PlayerData.Instance.currentWaterLevel && !outOfFuel) {
					// Thrust follows the yaw heading flattened to the horizontal plane and scales
					// with vertical input; it acts only under water with fuel left.
					rigidbody.AddTorque(0, InputManager.GetAxis(InputManager.Axis.Horizontal) * amphibiousTorque, 0);
				    
					Vector3 sail = new Vector3(Mathf.Sin(transform.eulerAngles.y* Mathf.Deg2Rad),0,Mathf.Cos(transform.eulerAngles.y* Mathf.Deg2Rad));
					
					rigidbody.AddForce(sail * amphibiousThrust * InputManager.GetAxis(InputManager.Axis.Vertical));
				}
			}
		}
	}
	
	IEnumerator ResetPlayingLowAmmoSound() {
		yield return new WaitForSeconds(1);
		playingLowAmmoSound = false;
	}
}
