/*
 * Controls the player's lifter through a state machine in Update that moves it from Landed through
 * TakingOff and InAir to Landing. Update spins the engines, eases height over the ground, and
 * reads steer and thrust input that FixedUpdate applies as torque and force; it also fires the
 * cannons, lands on heliports, rearms and regains health. Grab reuses the Landing descent to lower
 * onto a highlighted same-team vehicle and parent it. Input is handled only while activated and
 * unpaused. Death goes through KillSwitch.
 */
using UnityEngine;
using System.Collections;

public class Grabber : MonoBehaviour {

	public enum 	State
	{
		Landed 		= 0,
		TakingOff	= 1, 
		InAir		= 2,
		Landing		= 3,
	}
	
	private State 	state;
	
	public float[] 	armAngles;
	public float[] 	heightsAbove;

	public bool 	carrying;
	public bool 	activated;
	public bool 	inHeliport;
	
	public int 		cannonCount;	// reference
	private int 	cannons;			// actual cannons
	
	public float 	maxHealth;
	public float 	healthRegain;
	private float 	health;

	private float 	maxEngineSpeed = 40.0f;
	public 	GameObject[] engines;
	public 	GameObject[] grabberArms;
	private float 	engineSpeed;
	private float 	engineIncrement;
	
	public float 	thrust;
	public float 	torque;
	private float 	steer;
	private float 	accel;
	
	private bool 	aimHigh = true;
	public float 	lowShootingAngle;
	public float 	gunFireDelay;
	private float 	shootTimer;
	public float 	cannonDamage;
	private float 	shootTimeout;
	private int 	currentGun;
	public GunParticles[] guns;
	
	public AudioSource weaponAudio;
	public AudioClip lifterTakeOff;
	public AudioClip lifterFly;
	public AudioClip lifterLand;
	public AudioClip gunLoop;
	public AudioClip gunEnd;

	private bool	noFuel;
	
	private float	landingTimer;
	/// <summary>
	/// Seconds the lifter must stay inside a heliport trigger while InAir before it starts landing.
	/// </summary>
	private float	landingTimeout = 4f;
	private Transform	landingSpot;
	private float	landingIteration;
	private GameObject  potentialTarget;
	private Color	oldColor;
	
	private bool 	firing;

	private bool 	playingLowAmmoSound;

	private float 	rearmingTimer;
	public float 	rearmingTimeout;

	private Transform	targetGuide;

	void Start()
	{
		shootTimeout  = gunFireDelay;
		targetGuide = new GameObject("TargetGuide").GetComponent<Transform>();
		targetGuide.parent = transform;
		targetGuide.localPosition = Vector3.zero;
		health = maxHealth;
		cannons	= cannonCount;
		PlayerData.Instance.SetPlayerStarts(4, transform);
	}
	
	public void Activate()
	{
		activated = true;
		PlayerData.Instance.activePlayerTransform = transform;
		GUIManager.Instance.ChangeAmmoType(PlayerData.Weapons.Cannon);
		GUIManager.Instance.ChangeVehicle(PlayerData.Vehicles.Lifter);
		GUIManager.Instance.ChangeHealth(health/maxHealth);
		// Ammo is sent as a count and as a fraction of capacity: 15 of 60 gives 0.25.
		GUIManager.Instance.ChangeAmmoCount(cannons, (float)cannons/(float)cannonCount);
	}
	
	public void Deactivate()
	{
		activated = false;
	}


	void OnCollisionEnter (Collision collision) 
	{
		if(noFuel)
		{
			gameObject.GetComponent<KillSwitch>().Die(activated, true);
		}
	}
	
	void	OnTriggerExit(Collider collider)
	{
		if(collider.tag == "Heliport")
		{
			inHeliport = false;
			if(collider.gameObject.GetComponent<Heliport>().occupiedBy == transform)
			{
				collider.gameObject.GetComponent<Heliport>().VehicleTakingOff();
			}
		}
	}
	
	void	OnTriggerEnter(Collider collider)
	{
		if(collider.tag == "Heliport")
		{
			// The pad is reserved only when the lifter carries nothing and the pad is free; its
			// LandingSpot child then becomes the descent target.
			if(carrying)
			{
				MessageManager.Instance.AddMessage("Cannot land while holding a vehicle");
			}
			else if(collider.gameObject.GetComponent<Heliport>().occupied)
			{
				MessageManager.Instance.AddMessage("Cannot land while Helipad occupied.");
			}
			else
			{
				collider.gameObject.GetComponent<Heliport>().VehicleLanding(transform);
				landingSpot = collider.gameObject.transform.FindChild("LandingSpot");
				inHeliport = true;
			}
		}
	}
	
	public void OutOfFuel()
	{
		// The engines drop to a fifth and gravity takes over; noFuel then stops input and height
		// easing, tips the lifter each frame, and makes any collision fatal.
		engineSpeed *= 0.2f;
		rigidbody.useGravity = true;
		noFuel = true;
	}
	
	public void TakeOff()
	{
		audio.clip = lifterTakeOff;
		audio.loop = false;
		audio.Play();
		
		StartCoroutine(SwitchToLoopClip());
		// engineIncrement restarts at zero, so the spin-up in Update begins slowly.
		state = State.TakingOff;
		engineIncrement = 0;
		inHeliport = false;
		rigidbody.isKinematic = false;
	}
	
	IEnumerator	SwitchToLoopClip()
	{
		// The wait should match the take-off clip length so the flight loop follows it; a landing
		// since then keeps its own clip.
		yield return new WaitForSeconds(11.2f);
		if(audio.clip == lifterTakeOff)
		{
			audio.clip = lifterFly;
			audio.loop = true;
			audio.Play();
		}
	}
	
	public void Hit(float damage)
	{
		health -= damage;
		Debug.Log("Grabber hit by force : " + damage);
		if(activated) GUIManager.Instance.ChangeHealth(health/maxHealth);
		if(health <= 0) 
		{
			gameObject.GetComponent<KillSwitch>().Die(activated, true);
			// A carried vehicle goes down with the lifter, taking float.MaxValue damage.
			if(carrying) potentialTarget.SendMessage("Hit", float.MaxValue, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void	Fire()
	{
		shootTimer  = 0;
		if(cannons>0)
		{
			guns[currentGun].ChangeState();
	
			RaycastHit hit;
			Physics.Raycast(guns[currentGun].transform.position, guns[currentGun].transform.forward + new Vector3(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f, 0.01f), Random.Range(-0.01f, 0.01f)), out hit, 80);
			if(hit.collider != null)
			{
				SpecialProperties props = hit.collider.gameObject.GetComponent<SpecialProperties>();
				hit.collider.gameObject.SendMessage("Hit", cannonDamage, SendMessageOptions.DontRequireReceiver);
				if(props == null) Instantiate(ParticleFactory.Instance.dirtHit, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
				else Instantiate(ParticleFactory.Instance.GetPrefab(props.particleType), hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
			}
			currentGun  = (currentGun + 1) % guns.Length;
			cannons--;
			GUIManager.Instance.ChangeAmmoCount(cannons, (float)cannons/(float)cannonCount);
		}
		else
		{
			foreach(GunParticles gun in guns)
			{
				gun.ChangeState(false);
			}
			// The flag and a one-second coroutine limit the sound and the message to once a second
			// while fire is held.
			if(!playingLowAmmoSound)
			{
				playingLowAmmoSound = true;
				SoundManager.Instance.PlayOneShot(SoundManager.Instance.lowAmmo);
				MessageManager.Instance.AddMessage("Out of ammo.");
				StartCoroutine(ResetPlayingLowAmmoSound());
			}
		}
	}
	
	void Update ()
	{
		foreach(GameObject g in engines)
		{
			g.transform.Rotate(0f, engineSpeed, 0f);
		}
		if(activated && !PlayerData.Instance.gamePaused)
		{
			// Exiting is allowed only when Landed or InAir, never mid take-off or mid descent.
			gameObject.GetComponent<ExitAbility>().enabled = (state == State.Landed || state == State.InAir);
			targetGuide.LookAt(PlayerData.Instance.mousePosTransform);
			
			float angle = Vector3.Angle(transform.forward, PlayerData.Instance.mousePosTransform.position - transform.position);
			// The guns follow the mouse only within 45 degrees of the nose; outside that they keep
			// their last aim.
			if(angle<45)
				foreach(GunParticles gun in guns)
				{
					gun.transform.LookAt(PlayerData.Instance.mousePosTransform);
				}
		
			if(shootTimer<shootTimeout) shootTimer += Time.deltaTime;
	
			RaycastHit mouseHit;
			Physics.Raycast(transform.position, -Vector3.up, out mouseHit, 20, 528);
			
			if(state == State.TakingOff)
			{
				// Speed grows with elapsed time squared: after t seconds engineIncrement is about
				// t and engineSpeed about t²/2, so reaching 40 takes about 9 seconds.
				engineSpeed += Time.deltaTime*engineIncrement;
				engineIncrement += Time.deltaTime;
	 			if(engineSpeed >= maxEngineSpeed)
				{
					engineSpeed = maxEngineSpeed;
					state = State.InAir;
					// ExitAbility subtracts this offset, so leaving in the air spawns the player
					// two units below the lifter.
					gameObject.GetComponent<ExitAbility>().getOutPosition = new Vector3(0, 2, 0);
				}
			}
			if(state == State.Landing)
			{
				// landingIteration reaches 0.15 after three seconds and then jumps to 1; until
				// then each frame's Slerp closes that fraction of the remaining gap, so the
				// approach eases in and then snaps onto the spot.
				landingIteration += Time.deltaTime/20;
				if(landingIteration > 0.15f) landingIteration = 1;
				transform.rotation = Quaternion.Slerp(transform.rotation, landingSpot.rotation, landingIteration);
				transform.position = Vector3.Slerp(transform.position, landingSpot.position, landingIteration);
				if(landingIteration >= 1)
				{
					if(carrying)
					{
						// For a grab, the temporary spot is destroyed, the vehicle is parented
						// under the lifter and flight resumes instead of landing.
						Destroy(landingSpot.gameObject);
						potentialTarget.transform.parent = transform;
						state = State.InAir;
					} else if(audio.clip != lifterLand)
					{
						audio.clip = lifterLand;
						audio.loop = false;
						audio.Play();
	
					}
					// Once on the spot the engines wind down 2% per frame; from 40, reaching 1
					// takes about 183 frames.
					engineSpeed *= 0.98f;
					if(engineSpeed <= 1)
					{
						state = State.Landed;
						gameObject.GetComponent<FuelTank>().RefuelStart(null);
					}
				}
	
			}
			
			// Landed
	
			if(state == State.Landed)
			{
				if(health < maxHealth) 
				{
					health = Mathf.Min(health + healthRegain * Time.deltaTime, maxHealth);
					GUIManager.Instance.ChangeHealth(health/maxHealth);
				}
				rearmingTimer += Time.deltaTime;
				// Every rearmingTimeout seconds five rounds come back, capped at capacity: 58 of
				// 60 becomes 60, not 63.
				if(rearmingTimer > rearmingTimeout)
				{
					rearmingTimer = 0;
					if(cannons<cannonCount) 
					{
						cannons+=5;
						if(cannons>cannonCount)
						{
							cannons = cannonCount;
						}
						GUIManager.Instance.ChangeAmmoCount(cannons, (float)cannons/(float)cannonCount);
					}
				}
				if(InputManager.GetAxis(InputManager.Axis.Vertical) == 1)
				{
					TakeOff();
				}
				
			}
			
			if(state == State.InAir)
			{
				if(inHeliport) 
				{
					landingTimer += Time.deltaTime;
					// Staying in the pad's trigger past landingTimeout starts the descent;
					// kinematic mode lets Update move the transform directly, and a zero
					// getOutPosition restores ExitAbility's default side exit.
					if(landingTimer > landingTimeout)
					{
						gameObject.GetComponent<ExitAbility>().getOutPosition = Vector3.zero;
						state = State.Landing;
						landingTimer = 0;
						landingIteration = 0;
						rigidbody.isKinematic = true;
					}
				}
				if(!noFuel)
				{
					steer = InputManager.GetAxis(InputManager.Axis.Horizontal);
					accel = InputManager.GetAxis(InputManager.Axis.Vertical);
					Vector3 newPos = transform.position;
					// Eases 2.8% per frame toward flightHeight above the ground point hit by the
					// downward ray (20 units, layer mask 528).
					newPos.y = Mathf.Lerp(transform.position.y, PlayerData.Instance.flightHeight + mouseHit.point.y, 0.028f);
					transform.position = newPos;
				}
				// oops out of fuel
				else
				{
					// With no fuel there is no input; a constant pitch torque tips the falling
					// lifter.
					rigidbody.AddTorque(10, 0, 0);
				}
				
				if(InputManager.GetButton(InputManager.ButtonAction.Fire1))
				{
					// The loop clip starts only on the first held frame with ammo; with no ammo
					// the gun audio stops.
					if(!firing && cannons>0)
					{
						weaponAudio.loop = true;
						weaponAudio.clip = gunLoop;
						weaponAudio.Play();
					}
					else if(cannons<=0) weaponAudio.Stop();
					firing = true;	
					if(shootTimer > shootTimeout)
					{
						Fire();
					}
				}
				else if(InputManager.GetButton(InputManager.ButtonAction.Fire2))
				{
					if(!firing && cannons>0)
					{
						weaponAudio.loop = true;
						weaponAudio.clip = gunLoop;
						weaponAudio.Play();
					}
					else if(cannons<=0) weaponAudio.Stop();
					firing = true;	
					if(shootTimer > shootTimeout)
					{
						Fire();
					}
				}
				else
				{
					
					// Releasing fire plays the end clip once if firing had begun with ammo, then
					// every gun effect is switched off.
					if(firing && cannons>0)
					{
						weaponAudio.loop = false;
						weaponAudio.clip = gunEnd;
						weaponAudio.Play();
						
					}
					else if(cannons<=0) weaponAudio.Stop();
					firing = false;
					foreach(GunParticles gun in guns)
					{
						gun.ChangeState(false);
					}
				}
				if(InputManager.GetButtonDown(InputManager.ButtonAction.Special))
				{
					Grab();
				}
				// While carrying, the target search is skipped, so potentialTarget stays the
				// carried vehicle that Grab later drops.
				if(carrying) return;
				RaycastHit hit;
				// A radius-1 sphere cast up to 50 units down, with layer mask 256, looks for a
				// vehicle to pick up.
				Physics.SphereCast(transform.position, 1, -Vector3.up, out hit, 50, 256);
				// Nothing below, or another object than the target: the target's colour goes back.
				if(hit.collider == null || potentialTarget != null && hit.collider.gameObject != potentialTarget)
				{
					if(potentialTarget !=  null)
					{
						foreach(Renderer r in potentialTarget.GetComponentsInChildren<Renderer>())
						{
							r.material.SetColor("_Color", oldColor);
						}
						potentialTarget = null;
					}
					return;
				}
				if(hit.collider.gameObject == potentialTarget) return;
				if(hit.collider.gameObject.GetComponent<KillSwitch>().vehicle == PlayerData.Vehicles.Helicopter) return;
				// Only a vehicle of the lifter's own team becomes the target and turns red.
				if(hit.collider.gameObject.GetComponent<Player>().team == GetComponent<Player>().team)
				{
					potentialTarget = hit.collider.gameObject;
					foreach(Renderer r in potentialTarget.GetComponentsInChildren<Renderer>())
					{
						if(r.material.HasProperty("_Color"))
						{
							// oldColor keeps the colour of the last renderer read, and that one
							// value is later written back to all of its renderers.
							oldColor = r.material.GetColor("_Color");
							r.material.SetColor("_Color", new Color(1, 0, 0));
						}
					}
				}
			}
		}
		else
		{
			if(state == State.InAir)
			{
				// An inactive lifter left in the air loses one fuel unit per frame until FuelTank
				// reports OutOfFuel at zero.
				GetComponent<FuelTank>().fuel -= 1f;
			}
		}
	}
	
	/// <summary>
	/// Toggles carrying: with a load it drops it and opens the arms; otherwise it needs a
	/// highlighted target and starts a Landing descent onto a spot above that target.
	/// </summary>
	private void	Grab()
	{
		if(carrying)
		{
			carrying = false;
			if(potentialTarget != null)
			{
				// The dropped vehicle gets physics back and takes on the lifter's velocities, so
				// it falls with the lifter's momentum.
				potentialTarget.rigidbody.isKinematic = false;
				potentialTarget.collider.isTrigger = false;
				potentialTarget.rigidbody.velocity = rigidbody.velocity;
				potentialTarget.rigidbody.angularVelocity = rigidbody.angularVelocity;
				potentialTarget.transform.parent = null;
				potentialTarget = null;
			}
			foreach(GameObject g in grabberArms)
			{
				iTween.RotateTo(g, iTween.Hash("x", 0f, "time", 1f, "islocal", true));
			}
		}
		else
		{
			float angle = 44;
			float delay = 0;
			if(potentialTarget != null)
			{
				delay = 1.7f;
				// armAngles and heightsAbove are indexed by the vehicle enum value, so each needs
				// an entry for every vehicle type that can be grabbed.
				angle = armAngles[(int)potentialTarget.GetComponent<KillSwitch>().vehicle];
				landingSpot = new GameObject("TEMP LANDING TRANSFORM").transform;
				landingIteration = 0;
				steer = 0;
				accel = 0;
				
				landingSpot.position = potentialTarget.transform.position + Vector3.up *heightsAbove[(int)potentialTarget.GetComponent<KillSwitch>().vehicle];
				landingSpot.rotation = potentialTarget.transform.rotation;
				// While carried the vehicle is kinematic and a trigger, so physics neither moves
				// it nor pushes it against the lifter.
				potentialTarget.rigidbody.isKinematic = true;
				potentialTarget.collider.isTrigger = true;
				// The descent uses landingSpot, so a heliport entered before cannot land the lifter
				// while it carries.
				inHeliport = false;
				foreach(TireTrack track in potentialTarget.transform.GetComponentsInChildren<TireTrack>())
				{
					track.emit = false;
				}
				carrying = true;
				foreach(Renderer r in potentialTarget.GetComponentsInChildren<Renderer>())
				{
					if(r.material.HasProperty("_Color"))
					{
						r.material.SetColor("_Color", oldColor);
					}
				}
				state = State.Landing;
				foreach(GameObject g in grabberArms)
				{
					// The arms close after a 1.7-second delay, during the descent onto the
					// vehicle.
					iTween.RotateTo(g, iTween.Hash("x", angle, "time", 1f, "islocal", true, "delay", delay));
				}
			}
		}
	}
	
	void	FixedUpdate()
	{
		rigidbody.AddTorque(0, steer*torque, 0);
		Vector3 dir = new Vector3(Mathf.Sin(transform.eulerAngles.y*Mathf.Deg2Rad), 0f, Mathf.Cos(transform.eulerAngles.y*Mathf.Deg2Rad));
		rigidbody.AddForce(dir*thrust*accel);
		// Pitch is cleared and roll banks with turn rate: a yaw rate of 0.5 rad/s gives a roll of
		// -10 degrees.
		transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y, rigidbody.angularVelocity.y * -20);
		if(transform.position.y < PlayerData.Instance.currentWaterLevel)
		{
			gameObject.GetComponent<KillSwitch>().Die(activated, true);
		}
	}
	
	private IEnumerator ResetPlayingLowAmmoSound()
	{
		yield return new WaitForSeconds(1.0f);
		playingLowAmmoSound = false;
	}
}
