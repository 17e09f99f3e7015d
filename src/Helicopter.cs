using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Helicopter : MonoBehaviour {
	public enum State {Landed, TakingOff, InAir, Landing};
	
	public bool activated;
	public bool inHeliport;
	public int rocketCount, cannonCount;
	private int rockets, cannons;
	
	public float maxHealth, healthRegain;
	private float health;

	public GameObject prop, propBlur;
	public UnityEngine.Object missile;

	public float thrust;
	public float torque;
	
	public float lowShootingAngle;
	public float gunFireDelay, missileDelay;
	

	public float cannonDamage;
	
	public GunParticles[] guns;
	public Transform[] missiles;
	
	public AudioClip gunLoop, gunEnd, rocketFire;
	public AudioSource gunSource, engine2Source;
	
	private float maxPropSpeed = 40, propSpeed, propSpeedIncrement;
	
	private float steer;
	private float accel;
	
	private State state;
	private float shootTimer, shootTimeout;
	private int currentGun;
	
	private PlayerData.Weapons weaponArmed = PlayerData.Weapons.Cannon;
	
	private bool aimHigh = true;
	
	private bool noFuel;
	
	private float landingTimer = 0, landingTimeout = 4;
	private Transform landingSpot;
	private float landingIteration;
	
	private float rearmingTimer;
	public float rearmingTimeout;
	
	private bool firing;
	
	private bool playingLowAmmoSound;
	
	private Transform targetGuide;
	
	private Heliport currentHeliport;
	
	private bool heliportMessageDisplayed;
	
	void Start () {
		// instantiates a transform that aims at the current mouse pointer location
		targetGuide = new GameObject("TargetGuide").GetComponent<Transform>();
		// parent the target guide to this helicopter
		targetGuide.parent = transform;
		// set the local position of the target guide to zero
		targetGuide.localPosition = Vector3.zero;
		
		// Matches the default cannon weapon; SwitchWeapon keeps it in step afterwards.
		shootTimeout = gunFireDelay;
		
		// set the color tint for the propeller blur
		propBlur.renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0));
		
		// reset health
		health = maxHealth;
		
		// set ammo counts to max
		cannons = cannonCount;
		rockets = rocketCount;
		
		// register with PlayerData as inactive player
		PlayerData.Instance.SetPlayerStarts(1, transform);
	}
	
	// makes this helicopter the vehicle controlled by the player
	public void Activate(){
		activated = true;
		PlayerData.Instance.activePlayerTransform = transform;
		
		// updates ammo counter
		GUIManager.Instance.ChangeAmmoType(weaponArmed);
		// changes the in-game vehicle instrument to a helicopter
		GUIManager.Instance.ChangeVehicle(PlayerData.Vehicles.Helicopter);
		// updates health display
		GUIManager.Instance.ChangeHealth(health / maxHealth);
		
		// checks whether we are carrying rockets or normal gun ammunition, and refreshes our ammo on the GUI
		if(weaponArmed == PlayerData.Weapons.Rocket)
			GUIManager.Instance.ChangeAmmoCount(rockets, rockets / (float)rocketCount);
		else
			GUIManager.Instance.ChangeAmmoCount(cannons, cannons / (float)cannonCount);
	}
	
	// Called when the player has relocated to another vehicle.
	public void Deactivate(){
		audio.Stop();
		engine2Source.Stop();
		activated = false;
	}
	
	// Called when the helicopter has hit a collider
	void OnCollisionEnter(Collision collision) {
		// if we are dry and run out of fuel, we just destroy ourselves upon crashing
		if(noFuel)
			gameObject.GetComponent<KillSwitch>().Die(activated, true);
	}
	
	// called when something exits our colliders
	void OnTriggerExit(Collider collider) {
		// if we just left a Heliport collider
		if(collider.tag == "Heliport"){
			// we are no loner in a heliport
			inHeliport = false;
			// reset our landing timer (so if we land inside a heliport again, we know for how long we've been in there)
			landingTimer = 0;
			// indicates whether the helicopter is in the ready-for-landing message has been shown already
			heliportMessageDisplayed = false;
			// resets our reference to the current heliport
			currentHeliport = null;
			// if we are parked on it
			if(collider.gameObject.GetComponent<Heliport>().occupiedBy == transform)
			{
				// we announce the departure to the Heliport
				collider.gameObject.GetComponent<Heliport>().VehicleTakingOff();
			}
		}
	}
	
	// called when we enter a collider
	void OnTriggerEnter(Collider collider) {
		// if we enter the Heliport
		if(collider.tag == "Heliport"){
			// save a reference so we can invoke parking-methods on the Heliport
			currentHeliport = collider.gameObject.GetComponent<Heliport>();
			
			// retrieve the landing spot the Heliport is keeping for us
			landingSpot = collider.gameObject.transform.FindChild("LandingSpot");
			
			// we are now in the heliport, yeah
			inHeliport = true;
		}
	}
	
	// disables engine animations and makes the heli crash-land
	public void OutOfFuel () {
		// Gravity is enabled so the helicopter falls; the collision handler then destroys it on
		// first contact.
		propSpeed *= 0.2f;
		propBlur.renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0));
		rigidbody.useGravity = true;
		noFuel = true;
	}
	
	// puts the helicopter in flight
	public void TakeOff () {
		// ahead full!
		state = State.TakingOff;
		
		// no longer in heliport
		inHeliport = false;
		
		// call engine noises!
		audio.Play();
		engine2Source.Play();
		
		// stop being kinematic. We want physics maaan
		rigidbody.isKinematic = false;
		
		// the engine spins up from rest again
		propSpeedIncrement = 0;
		
		// clear up previous controlls
		steer = 0;
		accel = 0;
	}
	
	// executed whenever we are hit.
	public void Hit(float damage){
		health -= damage;
		
		if(activated)
			GUIManager.Instance.ChangeHealth(health / maxHealth);
		
		// if health is zero or less, destroy helicopter
		if(health <= 0)
			gameObject.GetComponent<KillSwitch>().Die(activated, true);
	}
	
	// generates a shot with the armed weapon
	void Fire () {
		shootTimer = 0;
		
		if(weaponArmed == PlayerData.Weapons.Cannon){
			if(cannons > 0){
				guns[currentGun].ChangeState();
				
				RaycastHit hit;
				
				// checks whether there is anything in front of us
				if(Physics.Raycast(guns[currentGun].transform.position, guns[currentGun].transform.forward 
					+ new Vector3(UnityEngine.Random.Range(-0.01f, 0.01f),UnityEngine.Random.Range(-0.01f, 0.01f), UnityEngine.Random.Range(-0.01f, 0.01f)), out hit, 80)){
					SpecialProperties so = hit.collider.gameObject.GetComponent<SpecialProperties>();
					
					// damage the object
					hit.collider.gameObject.SendMessage("Hit", cannonDamage, SendMessageOptions.DontRequireReceiver);
					
					if(so == null){
						Instantiate(ParticleFactory.Instance.dirtHit, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
					}else{
						// instantiate special impact prefab
						Instantiate(ParticleFactory.Instance.GetPrefab(so.particleType), hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
					}
				}
				
				// switches the current barrel
				currentGun = (currentGun + 1) % guns.Length;
				
				// decrement ammo counter
				cannons--;
				
				// update ammo counter display
				GUIManager.Instance.ChangeAmmoCount(cannons, cannons / (float)cannonCount);
			}else{
				// kill all particles doing crazy stuff
				foreach(GunParticles p in guns){
					p.ChangeState(false);
				}
				
				// plays a sound that tells us we don't have anything to fire
				if(!playingLowAmmoSound)
				{
					playingLowAmmoSound = true;
					SoundManager.Instance.PlayOneShot(SoundManager.Instance.lowAmmo);
					MessageManager.Instance.AddMessage("Out of ammo.");
					StartCoroutine(ResetPlayingLowAmmoSound());
				}
				
				// depict that we have stopped firing
				firing = false;
			}
		// rocket fire
		}else if(weaponArmed == PlayerData.Weapons.Rocket){
			if(rockets > 0){
				gunSource.PlayOneShot(rocketFire);
				
				// instantiates an exploding missile
				GameObject missileIns = (GameObject)Instantiate(missile, missiles[currentGun].transform.position, missiles[currentGun].transform.rotation);
				
				// the missile must not collide with ourselves
				Physics.IgnoreCollision(missileIns.collider, collider);
				
				// shows a muzzle flash at the firing point
				Instantiate(ParticleFactory.Instance.oneShotMuzzle, missiles[currentGun].transform.position, missiles[currentGun].transform.rotation);
				
				// switches the current launcher
				currentGun = (currentGun + 1) % missiles.Length;
				
				// update counters etc.
				rockets--;
				GUIManager.Instance.ChangeAmmoCount(rockets, rockets / (float)rocketCount);
			}else{
				if(!playingLowAmmoSound)
				{
					playingLowAmmoSound = true;
					SoundManager.Instance.PlayOneShot(SoundManager.Instance.lowAmmo);
					MessageManager.Instance.AddMessage("Out of ammo.");
					StartCoroutine(ResetPlayingLowAmmoSound());
				}
			}
		}
	}
	
	// switches between cannon and rockets
	void SwitchWeapon () {
		// change the ammutype flag
		weaponArmed = (weaponArmed == PlayerData.Weapons.Cannon) ? PlayerData.Weapons.Rocket : PlayerData.Weapons.Cannon;
		
		// also set one global shot delay time since the gun and rocket intervals are different
		shootTimeout = weaponArmed == PlayerData.Weapons.Cannon ? gunFireDelay : missileDelay;
		
		// and just update ammo counter
		GUIManager.Instance.ChangeAmmoType(weaponArmed);
		
		if(weaponArmed == PlayerData.Weapons.Rocket)
			GUIManager.Instance.ChangeAmmoCount(rockets, rockets / (float)rocketCount);
		else
			GUIManager.Instance.ChangeAmmoCount(cannons, cannons / (float)cannonCount);
	}
	
	// Update is called once per frame
	void Update () {
		// rotates the propeller
		prop.transform.Rotate(0, propSpeed, 0);
		
		// sets the volume and pitch of engines
		audio.volume = Mathf.Clamp(propSpeed / maxPropSpeed * 2, 0, 1);
		engine2Source.volume = Mathf.Clamp(propSpeed / maxPropSpeed * 2, 0, 1);
		audio.pitch = Mathf.Clamp(propSpeed / maxPropSpeed, 0, 1);
		engine2Source.pitch = Mathf.Clamp(propSpeed / maxPropSpeed * 2, 0, 1);
		
		// activate the target guide in the mouse direction/coord (z = 100, somewhere in the ground)
		targetGuide.LookAt(PlayerData.Instance.mousePosTransform);
		
		// calculates the angle between the model's forward direction and the direction of the mouse target
		float angleBetween = Vector3.Angle(transform.forward, PlayerData.Instance.mousePosTransform.position - transform.position);
		
		// the cannons will point in the direction of the mouse - as long as the angle isn't too steep.
		if(angleBetween < 45){
			foreach(GunParticles p in guns)
				p.transform.LookAt(PlayerData.Instance.mousePosTransform);
			
			foreach(Transform m in missiles)
				m.transform.LookAt(PlayerData.Instance.mousePosTransform);
		}
		
		if(activated && !PlayerData.Instance.gamePaused){
			// the vehicle can only be exited while landed
			gameObject.GetComponent<ExitAbility>().enabled = state == State.Landed;
			
			// keep track of shooting frequency
			if(shootTimer < shootTimeout)
				shootTimer += Time.deltaTime;
			
			// rotates the propeller blur
			propBlur.transform.Rotate(0, -propSpeed * 0.1f, 0);
			
			RaycastHit heliportHit;
			// shoot a raycast beneath this thing
			Physics.Raycast(transform.position, -Vector3.up,
					out heliportHit, 20, (1 << 4) | (1 << 9));
			
			// when taking off
			if(state == State.TakingOff){
				// accelerate engine
				propSpeed += Time.deltaTime * propSpeedIncrement;
				// The increment itself grows each frame, so the prop spins up ever faster; TakeOff
				// resets it, so every take-off follows the same ramp.
				propSpeedIncrement += Time.deltaTime;
				
				// update propeller blur material intensity with regards to vehicle's speed
				propBlur.renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f, propSpeed / maxPropSpeed));
				
				// is the engine at max?
				if(propSpeed >= maxPropSpeed){
					propSpeed = maxPropSpeed;
					state = State.InAir;
				}
			}
			// when landing
			if(state == State.Landing){
				if(firing)
					StopFiring();
				
				// interpolate with landing spot rotation and position
				landingIteration += (Time.deltaTime / 20);
				// Past 0.15 the factor jumps straight to 1, so the final frame snaps onto the
				// spot; at 60 fps the ramp takes about 0.15 * 20 * 60 = 180 frames, roughly three
				// seconds, before that snap.
				if(landingIteration > 0.15f) landingIteration = 1;
				
				// Each frame moves a fraction of the remaining distance, so with a growing factor
				// the approach eases in and lands exactly once landingIteration reaches 1.
				transform.rotation = Quaternion.Slerp(transform.rotation, landingSpot.rotation, landingIteration);
				transform.position = Vector3.Slerp(transform.position, landingSpot.position, landingIteration);
				
				// when the interation has maxed out
				if(landingIteration >= 1){
					// stop the rotation of the propeller
					propSpeed *= 0.98f;
					
					// update propeller blur material intensity with regards to vehicle's speed
					propBlur.renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f, propSpeed / maxPropSpeed));
					
					// if the propeller has stopped completely, we are fully landed and ready for business
					if(propSpeed <= 1)
					{
						state = State.Landed;
						// start our pretty poor refueling
						gameObject.GetComponent<FuelTank>().RefuelStart(null);
					}
				}
			}
			// while we are grounded
			if(state == State.Landed){
				// slowly regain health
				if(health < maxHealth){
					health = Mathf.Min(health + healthRegain * Time.deltaTime, maxHealth);
					GUIManager.Instance.ChangeHealth(health / maxHealth);
				}
				
				// slowly regain ammo count
				rearmingTimer += Time.deltaTime;
				// Each rearm tick restores up to 5 cannon rounds, capped at cannonCount, and one
				// rocket; e.g. with 98 of 100 cannon rounds one tick gives 100.
				if(rearmingTimer > rearmingTimeout)
				{
					rearmingTimer = 0;
					// fairly slow rearming of guns
					if(cannons < cannonCount)
					{
						// get 5 rounds back per iteration
						cannons += 5;
						if(cannons > cannonCount)
							cannons = cannonCount;
					}
					// even more slowly so, rearming of the rockets
					if(rockets < rocketCount)
						rockets ++;
				}
				
				// The GUI is refreshed every landed frame, not only when ammo changes.
				if(weaponArmed == PlayerData.Weapons.Cannon)
					GUIManager.Instance.ChangeAmmoCount(cannons, cannons / (float)cannonCount);
				else
					GUIManager.Instance.ChangeAmmoCount(rockets, rockets / (float)rocketCount);
				
				// if we press up, then TAKE OFF
				if(InputManager.GetAxis(InputManager.Axis.Vertical) == 1)
					TakeOff();
			}
			// in the air
			if(state == State.InAir){
				// if we still are in a heliport, we can land at the SPC key
				if(inHeliport)
				{
					// update landing timer
					landingTimer += Time.deltaTime;
					
					// if we have enough time to justify the helicopter is not just there for taking off
					if(landingTimer > landingTimeout){
						// show a message to know we are ready for landing, only once per heliport visit
						if(!heliportMessageDisplayed)
						{
							heliportMessageDisplayed = true;
							// if this heliport is in use by another helicopter,
							// show a different message
							if(currentHeliport.occupied)
								MessageManager.Instance.AddMessage("Cannot land while Helipad occupied.");
							else
								MessageManager.Instance.AddMessage("Press SPACE to land.");
						}
						
						// SPC-key-activated landing as long as this heliport is not in use by another helicopter
						if(!currentHeliport.occupied && 
							InputManager.GetButtonDown(InputManager.ButtonAction.Special))
						{		
							// ahead.. LAAAAAAAAAND
							state = State.Landing;
							
							// reserve this landingSpot in the heliport
							currentHeliport.VehicleLanding(transform);
							
							// reset relevant variables
							landingTimer = 0;
							landingIteration = 0;
							
							// so we can't bump into rocks etc while landing!
							rigidbody.isKinematic = true;
						}
					}
				}
				
				// if we are still fuel-wielding (our tank isnt empty ha ha)
				if(!noFuel){
					// control steering and acceleration
					steer = InputManager.GetAxis(InputManager.Axis.Horizontal);
					accel = InputManager.GetAxis(InputManager.Axis.Vertical);
					
					// let the helicopter rise or drop depending on the PlayerData.Instance.flightHeight setting and the ground height beneath
					Vector3 temp = transform.position;
					// Moves 2.8% of the gap to the target height each frame, so hover height
					// follows the ground smoothly rather than snapping; the rate depends on frame
					// rate.
					temp.y = Mathf.Lerp(transform.position.y, PlayerData.Instance.flightHeight + heliportHit.point.y, 0.028f);
					transform.position = temp;
				}else{
					// tip the helicopter over while it falls
					rigidbody.AddTorque(10, 0, 0);
				}
			
				// handle firing
				if(InputManager.GetButton(InputManager.ButtonAction.Fire1))
				{
					if(weaponArmed == PlayerData.Weapons.Cannon)
					{
						// the barrel has to have cooled down by now
						if(!firing && cannons > 0){
							gunSource.loop = true;
							gunSource.clip = gunLoop;
							gunSource.Play();
						}else if(cannons <= 0)
							gunSource.Stop();
					}
					
					// we we are firing regardless
					firing = true;
					
					// shoot when the shoot interval has succeeded.
					if(shootTimer > shootTimeout)
						Fire();
				}else if(firing){
					StopFiring();
				}
				
				// the press that starts a landing does not also switch weapons
				if(state == State.InAir && InputManager.GetButtonDown(InputManager.ButtonAction.Special))
				{
					// stop firing if the user switches weapons between shots
					if(firing) StopFiring();
					
					// switch weapons
					SwitchWeapon();
				}
			}
		}
		
		// ensure we are still within the worldBorders
		Vector3 pos = transform.position;
		if(pos.x < PlayerData.Instance.edgeBorder)
			pos.x = PlayerData.Instance.edgeBorder;
		// The terrain is assumed to start at the world origin, since the clamp uses its size as
		// the far edge; this runs even when not activated, so parked helicopters are clamped too.
		if(pos.x > Terrain.activeTerrain.terrainData.size.x - PlayerData.Instance.edgeBorder)
			pos.x = Terrain.activeTerrain.terrainData.size.x - PlayerData.Instance.edgeBorder;
		if(pos.z < PlayerData.Instance.edgeBorder)
			pos.z = PlayerData.Instance.edgeBorder;
		if(pos.z > Terrain.activeTerrain.terrainData.size.z - PlayerData.Instance.edgeBorder)
			pos.z = Terrain.activeTerrain.terrainData.size.z - PlayerData.Instance.edgeBorder;
		transform.position = pos;
	}
	
	private void StopFiring(){
		if(weaponArmed == PlayerData.Weapons.Cannon)
		{
			// The end clip plays only if a burst with ammo was running; an empty gun just
			// silences.
			if(firing && cannons > 0){
				gunSource.loop = false;
				gunSource.clip = gunEnd;
				gunSource.Play();
			}else if(cannons <= 0)
				gunSource.Stop();
		}
		foreach(GunParticles p in guns)
			p.ChangeState(false);
		
		// no longer firing
		firing = false;
	}
	
	void FixedUpdate () {
		// apply yaw torque based on input (for rotation along the y axis)
		rigidbody.AddTorque(0, steer * torque, 0);
		
		// create forward vector to come up with something to multiply with the thrust
		Vector3 forwardVector = new Vector3(Mathf.Sin(transform.eulerAngles.y * Mathf.PI/180.0f), 0, 
			Mathf.Cos(transform.eulerAngles.y * Mathf.PI/180.0f));
		
		// create the sideways vector used for strafing
		Vector3 rightVector = new Vector3(Mathf.Sin((transform.eulerAngles.y - 90) * Mathf.PI/180.0f), 0,
			Mathf.Cos((transform.eulerAngles.y - 90) * Mathf.PI/180.0f));
		
		float strafe = Mathf.Abs(InputManager.GetAxis(InputManager.Axis.Strafe));
		
		// With no strafe input the forward force is kept at full strength; with strafe held,
		// forward thrust is scaled by the strafe amount.
		if(strafe == 0)
			strafe = 1;
		
		// add force to the forward (where the model is looking) direction
		rigidbody.AddForce(forwardVector * thrust * accel * strafe);
		
		// if we are no longer landed nor taking off, we can strafe sideeways
		if(state == State.InAir)
			rigidbody.AddForce(rightVector * -InputManager.GetAxis(InputManager.Axis.Strafe) * thrust * 0.5f);

		// set local euler angles to tilt the helicopter when cornering
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, rigidbody.angularVelocity.y * -20.0f);
		
		// if the helicopter flies too low, destroy it
		if(transform.position.y < PlayerData.Instance.currentWaterLevel)
		{
			gameObject.GetComponent<KillSwitch>().Die(activated, true);
		}
	}
	
	// coroutine code for freeing the block by setting playingLowAmmoSound false in 1 second
	private IEnumerator ResetPlayingLowAmmoSound()
	{
		// Limits the out-of-ammo sound and message to at most once per second while the trigger is
		// held.
		yield return new WaitForSeconds(1.0f);
		playingLowAmmoSound = false;
	}
	
}
