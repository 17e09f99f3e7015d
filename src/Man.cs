/*
 * Drives one trooper, either from player input or from axis values and flags that ManAI writes
 * into it. Each Update turns the stored axes into a move state for the leg clips and moves and
 * turns the body. While firing, it also blends a hip-masked shooting clip, loops rifle audio and
 * casts a ray on a timer. Collisions offer vehicle entry or deal impact damage; Hit lowers health
 * and Die swaps in a ragdoll. targetGuide exists only if playerControl was true when Start ran.
 */
using UnityEngine;

public class Man : MonoBehaviour
{

	public AudioClip[] footSteps;
	public AudioClip rifleFire, rifleEnd;
	public UnityEngine.Object ragdoll;
	public GunParticles muzzle;
	public Transform hip;
	public LayerMask firingLayerMask;
	public float walkSpeed = 5f, runSpeed = -0.05f;
	public float bulletDamage;
	public float maxHealth = 10;
	Transform targetGuide;
	float moveAxis, strafeAxis;
	public bool firing, playingFireSound;
	public bool playerControl;
	float health;
	bool dead = false;
	GameObject vehicleToEnter;
	/// <summary>
	/// fireTimer counts up to fireTimeout and a shot fires only once it gets there, so the default
	/// 0.15 allows about 6.7 rays a second.
	/// </summary>
	float fireTimer, fireTimeout = 0.15f;
	public enum MoveState
	{
		Run,
		Idle,
		Walk
	}
	bool firingAnimation;
	public Vector3 overrideShotDir;
	Vector3 movement;
	bool inSatellite;
	
	public void Start ()
	{
		if (playerControl) {
			targetGuide = new GameObject ("TargetGuide").GetComponent<Transform> ();
			targetGuide.parent = transform;
			targetGuide.localPosition = Vector3.zero;
			// Takes the health EnterVehicle saved before destroying the previous trooper, or the
			// value RespawnAbility sets.
			health = PlayerData.Instance.currentPlayerTrooperHealth;
			Activate ();
			// Slot 5 is the start that RespawnAbility spawns the next player trooper at.
			PlayerData.Instance.SetPlayerStarts (5, transform);
			PlayerData.Instance.activePlayerTransform = transform;
		}
		SetupAnimations ();		
	}
	
	public void GameFinished ()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.isKinematic = true;
		playerControl = false;
	}
	
	public void Activate ()
	{
		GUIManager.Instance.ChangeHealth (health / maxHealth);
		GUIManager.Instance.ChangeVehicle (PlayerData.Vehicles.OnFoot);
		GUIManager.Instance.ChangeAmmoType (PlayerData.Weapons.Rifle);
		GUIManager.Instance.ChangeAmmoCount (-1, 1);
	}

	void SetupAnimations ()
	{
		// The shooting clip on layer 1 is masked to the hip and the bones under it, so it overlays
		// the layer 0 leg clips.
		animation ["idle"].wrapMode = WrapMode.Loop;
		animation ["run"].wrapMode = WrapMode.Loop;
		animation ["walk"].wrapMode = WrapMode.Loop;
		animation ["gunshootbent"].wrapMode = WrapMode.Loop;
		animation ["gunshootbent"].AddMixingTransform (hip, true);
		animation ["gunshootbent"].layer = 1;
		animation ["run"].layer = 0;
		animation ["walk"].layer = 0;
	}

	void ChangeState (MoveState newState)
	{
		switch (newState) {
		case MoveState.Run:
			animation.Blend ("gunshootbent", 1f);
			animation.CrossFade ("run");
			break;
		case MoveState.Idle:
			if (!firing)
				animation.Blend ("gunshootbent", 0f);
			animation.CrossFade ("idle");
			break;
		case MoveState.Walk:
			animation.Blend ("gunshootbent", 1f);
			animation.CrossFade ("walk");
			break;
		}
	}
	
	public void OnCollisionEnter (Collision collision)
	{
		// Only team 1 gets the entry offer; any other Player-tagged contact deals the squared
		// magnitude of the impact force, so a force of (3, 0, 4) deals 25.
		if (collision.collider.tag == "Player") {
			if (collision.collider.gameObject.GetComponent<Player> ().team == GetComponent<Player> ().team
			    && GetComponent<Player> ().team == 1) {
				vehicleToEnter = collision.collider.gameObject;
				MessageManager.Instance.AddMessage ("Press E to enter vehicle.");
			} else {	
				Hit (collision.impactForceSum.sqrMagnitude);
			}
		}
		if (collision.collider.tag == "Satellite") {
			MessageManager.Instance.AddMessage ("Press SPACE to toggle satellite feed.");
			inSatellite = true;
		}
	}

	public void OnCollisionExit (Collision collision)
	{
		if (collision.collider.tag == "Player"
		    && collision.collider.gameObject.GetComponent<Player> ().team == GetComponent<Player> ().team) {	
			vehicleToEnter = null;
		}
		if (collision.collider.tag == "Satellite") {
			if (CameraManager.Instance.satelliteView) {
				CameraManager.Instance.DisableSatelliteView ();
			}
			inSatellite = false;
		}
	}
	
	/// <summary>
	/// Rifle rays reach this through SendMessage. Damage under 0.01 is ignored; health 10 minus a
	/// hit of 3 leaves 7, shown on the HUD as 0.7.
	/// </summary>
	public void Hit (float damage)
	{
		if (damage < 0.01f) {
			return;
		}
		health -= damage;
		if (playerControl)
			GUIManager.Instance.ChangeHealth (health / maxHealth);
		if (health <= 0f) {
			Die ();
		}
	}
	
	void Die ()
	{
		// The flag stops a second call in the same frame, such as a hit plus a fall below
		// deathYZone, from spawning a second ragdoll.
		if (!dead) {
			dead = true;
			if (!playerControl)
				GetComponent<ManAI> ().barracks.troopsDeployed--;
			GameObject ragdollInstance = (GameObject)UnityEngine.Object.Instantiate (ragdoll, transform.position, transform.rotation);
			ragdollInstance.GetComponentInChildren<Rigidbody> ().AddForce (rigidbody.velocity, ForceMode.VelocityChange);
			ragdollInstance.audio.PlayOneShot (SoundManager.Instance.screams [Random.Range (0, SoundManager.Instance.screams.Length)]);
			Rigidbody[] ragdollRigidbodies = ragdollInstance.GetComponentsInChildren<Rigidbody> ();
			foreach (Rigidbody r in ragdollRigidbodies) {
				r.velocity = rigidbody.velocity;
				r.interpolation = RigidbodyInterpolation.None;
				r.AddForce (Random.Range (-5f, 5f), Random.Range (1f, 5f), Random.Range (-5f, 5f), ForceMode.VelocityChange);
			}
			UnityEngine.Object.Destroy (gameObject);
			if (playerControl) {
				CameraManager.Instance.DeathEffect ();
				CameraManager.Instance.NewTarget (ragdollInstance.transform.FindChild ("Bip/Bip_Pelvis"));
			}
		}
	}
	
	public void FootstepSound ()
	{
		audio.PlayOneShot (footSteps [Random.Range (0, footSteps.Length)]);
	}
	
	public void LateUpdate ()
	{
		// Runs after animation has posed the skeleton, so the hip yaw set here overrides the clip
		// and aims the upper body at the mouse apart from the legs.
		if (playerControl)
			hip.eulerAngles = new Vector3 (hip.eulerAngles.x, targetGuide.eulerAngles.y, hip.eulerAngles.z);
	}
	
	public void Update ()
	{
		if (PlayerData.Instance.gamePaused)
			return;
		if (playerControl) {
			if (CameraManager.Instance.satelliteView) {
				if (InputManager.GetButtonDown (InputManager.ButtonAction.Special)) {
					CameraManager.Instance.DisableSatelliteView ();
				}
			} else {
				targetGuide.LookAt (PlayerData.Instance.mousePosTransform);
				// The idle turn below adds the same 87 degrees back.
				targetGuide.eulerAngles -= Vector3.up * 87;
				Control (InputManager.GetAxis (InputManager.Axis.Horizontal), InputManager.GetAxis (InputManager.Axis.Vertical));
				if (InputManager.GetButton (InputManager.ButtonAction.Fire1)) {
					firing = true;
				} else {
					firing = false;
				}
				if (inSatellite && InputManager.GetButtonDown (InputManager.ButtonAction.Special) && !CameraManager.Instance.satelliteView) {
					CameraManager.Instance.EnableSatelliteView ();
				}
			}
		}
		if (fireTimer < fireTimeout) {
			fireTimer += Time.deltaTime;
		}
		float newStrafe = 0, newMove;
		newStrafe = (strafeAxis) * Time.deltaTime * runSpeed;
		newMove = (moveAxis) * Time.deltaTime * runSpeed;
		if (firing) {
			newMove = Mathf.Clamp (newMove, -walkSpeed * Time.deltaTime, walkSpeed * Time.deltaTime);
			newStrafe = Mathf.Clamp (newStrafe, -walkSpeed * Time.deltaTime, walkSpeed * Time.deltaTime);
		}
		MoveState newState;
		// With runSpeed 10, walkSpeed 5 and a 0.02 s frame, a full axis gives 0.2 against the 0.1
		// threshold and runs, while an axis of 0.4 gives 0.08 and walks. Firing always walks.
		if (newMove == 0 && newStrafe == 0) {
			newState = MoveState.Idle;
		} else if (firing || Mathf.Max (Mathf.Abs (newMove), Mathf.Abs (newStrafe)) <= walkSpeed * Time.deltaTime) {
			newState = MoveState.Walk;
		} else {
			newState = MoveState.Run;
		}
		ChangeState (newState);
		if (playerControl) {
			// Normalized, so diagonals are not faster and any nonzero input steps at full speed.
			movement = new Vector3 (newStrafe, 0, newMove).normalized;
			Vector3 movementStep;
			if (firing) {
				movementStep = movement * Time.deltaTime * walkSpeed;
			} else {
				movementStep = movement * Time.deltaTime * runSpeed;
			}
			transform.Translate (movementStep.x, 0, movementStep.z, Space.World);
			if (movement.sqrMagnitude > 0.1f) {
				// When the movement lies on the negative side of the aim direction, the body faces
				// away from it and the leg clips play backward.
				Vector3 cross = Vector3.Cross (targetGuide.forward.normalized, movement);
				float rotDir = Vector3.Dot (cross, Vector3.up);
				Quaternion newRot = Quaternion.LookRotation (Mathf.Sign (rotDir) * movement, Vector3.up);
				transform.rotation = Quaternion.Slerp (transform.rotation, newRot, 0.1f);
				animation ["run"].speed = Mathf.Sign (rotDir) * 1.1f;
				animation ["walk"].speed = Mathf.Sign (rotDir);
			} else {
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x, Mathf.LerpAngle (transform.eulerAngles.y, hip.eulerAngles.y + 87, 0.1f), transform.eulerAngles.z);
			} 

			
		} else {
			// AI troopers move only along their local forward; ManAI steers by rotating the body,
			// and strafe is ignored.
			transform.Translate (0, 0, newMove);
		} 
		if (firing) { 
			if (!firingAnimation) {
				animation.Blend ("gunshootbent", 1f, 0.1f);
				firingAnimation = true;
			}
			// Sound and shots wait until the blend reaches exactly full weight; the first such
			// frame only sets the looping clip, and later frames start it.
			if (animation ["gunshootbent"].weight == 1f) {
				if (!playingFireSound) {
					playingFireSound = true;
					audio.loop = true;
					audio.clip = rifleFire;
					firing = true;
				} else if (!audio.isPlaying) {
					audio.Play ();
				}
				muzzle.ChangeState ();
				if (fireTimer >= fireTimeout) {
					fireTimer = 0;
					RaycastHit hit;
					Vector3 shotDir = muzzle.transform.forward + new Vector3 (Random.Range (-0.01f, 0.01f), Random.Range (-0.01f, 0.01f), Random.Range (-0.01f, 0.01f));
					if (overrideShotDir != Vector3.zero)
						shotDir = overrideShotDir;
					Physics.Raycast (muzzle.transform.position, shotDir, out hit, 80, firingLayerMask.value);
					if (hit.collider != null) {
						// The impact effect comes from SpecialProperties when present, else dirt,
						// with its up axis along the surface normal.
						hit.collider.SendMessage ("Hit", bulletDamage, SendMessageOptions.DontRequireReceiver);
						SpecialProperties prop = hit.collider.gameObject.GetComponent<SpecialProperties> ();
						if (prop != null) {
							UnityEngine.Object.Instantiate (ParticleFactory.Instance.GetPrefab (prop.particleType), hit.point, Quaternion.FromToRotation (Vector3.up, hit.normal));
						} else {
							UnityEngine.Object.Instantiate (ParticleFactory.Instance.dirtHit, hit.point, Quaternion.FromToRotation (Vector3.up, hit.normal));
						}
					}
				}
			}
		} else {
			// Runs once on release: the end clip plays and the shooting clip drops to zero weight.
			if (firingAnimation) {
				audio.clip = rifleEnd;
				audio.loop = false;
				audio.Play ();
				playingFireSound = false;
				firingAnimation = false;
				muzzle.ChangeState (false);
				animation.Blend ("gunshootbent", 0);
			}
		}
		if (playerControl && InputManager.GetButtonDown (InputManager.ButtonAction.EnterVehicle) && vehicleToEnter != null)
			EnterVehicle ();
		if (transform.position.y < PlayerData.Instance.deathYZone) {
			Die ();
		}
	}
	
	void EnterVehicle ()
	{
		// Saved first so the next player trooper's Start reads it; Destroy is deferred, so the
		// lines after it still run.
		PlayerData.Instance.currentPlayerTrooperHealth = health;
		vehicleToEnter.SendMessage ("Activate", SendMessageOptions.DontRequireReceiver);
		SoundManager.Instance.PlayOneShot (SoundManager.Instance.intoVehicle);
		UnityEngine.Object.Destroy (gameObject);
		CameraManager.Instance.NewTarget (vehicleToEnter.transform);
		CameraManager.Instance.GetInVehicle ();
	}
	
	/// <summary>
	/// Only stores the axes; they persist until the next call.
	/// </summary>
	public void Control (float strafe, float move)
	{
		strafeAxis = strafe;
		moveAxis = move;
	}
}
