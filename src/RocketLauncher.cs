/*
 * Controls a player vehicle while activated: fire buttons launch rockets through TankCannon or
 * drop mines, Special switches weapon, the turret eases toward the mouse target and the axes go to
 * TankDrive. A Checkpoint starts rearming through RearmStart, which restocks until both counts are
 * full. Hit and falling below deathYZone both end in KillSwitch.Die. Every frame, activated or
 * not, the position is clamped inside the terrain minus edgeBorder.
 */
using UnityEngine;
using System.Collections;

public class RocketLauncher : MonoBehaviour
{
	TankDrive tankDrive;
	public Object mineObject;
	public AudioClip rocketClip;
	public int mineCount;
	/// <summary>
	/// mines and rockets are the current stock; mineCount and rocketCount are the full stock and
	/// the denominator of the HUD fraction, so 3 rockets of 4 shows 0.75.
	/// </summary>
	int mines;
	public int rocketCount;
	int rockets;
	public Transform turretRotate;
	public Transform turretPitch;
	public bool activated;
	public float maxHealth;
	float health;
	TankCannon tankGun; 
	PlayerData.Weapons weaponArmed;
	float mineTimer;
	public float mineTimeout;
	bool playingLowAmmoSound;
	bool rearming;
	float rearmingTimer;
	public float rearmingTimeout;
	Checkpoint currentCheckpoint;
	/// <summary>
	/// A child at the vehicle's origin that only turns toward the mouse; its local angles give the
	/// turret its targets.
	/// </summary>
	Transform targetGuide;
    /// <summary>
    /// Lerp factor per frame: 0.1 closes a tenth of the remaining angle each frame.
    /// </summary>
    public float turretSpeed;
	bool outOfFuel;

	void Start ()
	{
		targetGuide = new GameObject ("TargetGuide").GetComponent<Transform> ();
		targetGuide.parent = transform;
		targetGuide.localPosition = Vector3.zero;
		weaponArmed = PlayerData.Weapons.Rocket;
		tankDrive = gameObject.GetComponent<TankDrive> ();
		tankGun = gameObject.GetComponent<TankCannon> ();
		health = maxHealth;
		rockets = rocketCount;
		mines = mineCount;
		PlayerData.Instance.SetPlayerStarts (3, transform);
	} 
	
	/// <summary>
	/// Stops the motor at once, and outOfFuel keeps Update from driving it again; the vehicle
	/// destroys itself 5 s later.
	/// </summary>
	public void OutOfFuel ()
	{
		outOfFuel = true;
		StartCoroutine(SelfDestruct());
		tankDrive.HandleMotor (0, 0);
	}

	IEnumerator SelfDestruct(){
		audio.PlayOneShot (SoundManager.Instance.selfDestruct);
		yield return new WaitForSeconds(5);
		// Damage of maxHealth brings any health at or below full to zero or less.
		Hit (maxHealth);
	}

	public void RearmStart (Checkpoint checkpoint)
	{
		// Kept so it can be told when both stocks are full.
		currentCheckpoint = checkpoint; 
		Debug.Log ("msv received rearm start call");
		rearming = true;
	}
	
	public void RearmStop ()
	{
		rearming = false;
	}
	
	public void Activate ()
	{
		activated = true;
		transform.FindChild ("EngineSound").audio.Play ();
		transform.FindChild ("TiresSound").audio.Play ();
		PlayerData.Instance.activePlayerTransform = transform;
		GUIManager.Instance.ChangeVehicle (PlayerData.Vehicles.MSV);
		GUIManager.Instance.ChangeAmmoType (weaponArmed);
		GUIManager.Instance.ChangeHealth (health / maxHealth);
		if (weaponArmed == PlayerData.Weapons.Rocket) {
			GUIManager.Instance.ChangeAmmoCount (rockets, (float)rockets / (float)rocketCount);
		} else {
			GUIManager.Instance.ChangeAmmoCount (mines, (float)mines / (float)mineCount);
		}
	}
	
	public void Deactivate ()
	{
		// iTween fades the volume of both sounds to zero over one second.
		iTween.AudioTo (transform.FindChild ("EngineSound").gameObject, 0, 0.3f, 1);  
		iTween.AudioTo (transform.FindChild ("TiresSound").gameObject, 0, 1, 1);  
		activated = false;
	}
	
	public void Hit (float damage)
	{
		// Health 100 minus a hit of 30 leaves 70, shown as 0.7; at zero or below, KillSwitch.Die
		// runs.
		health -= damage;
		if (activated) {
			GUIManager.Instance.ChangeHealth (health / maxHealth);
		}
		if (health <= 0) {
			gameObject.GetComponent<KillSwitch>().Die(activated, true);
		}
	}
	
	
	void Update ()
	{
		if (activated && !PlayerData.Instance.gamePaused) {
			if (rearming) {
				rearmingTimer += Time.deltaTime;
				// Each time the timer passes rearmingTimeout, one rocket and one mine are added,
				// each only if short; with 3 rockets missing and a 2 s timeout, restocking takes
				// about 6 s.
				if (rearmingTimer > rearmingTimeout) {
					rearmingTimer = 0;
					if (rockets < rocketCount) {
						rockets++;
						if (weaponArmed == PlayerData.Weapons.Rocket) {
							GUIManager.Instance.ChangeAmmoCount (rockets, (float)rockets / (float)rocketCount);
						}
					}
					if (mines < mineCount) { 
						mines++;
						if (weaponArmed == PlayerData.Weapons.LandMine) {
							GUIManager.Instance.ChangeAmmoCount (mines, (float)mines / (float)mineCount);
						}
					}
					// Full on both counts ends rearming and notifies the checkpoint if one was
					// given.
					if (rockets >= rocketCount && mines >= mineCount) {
						if (currentCheckpoint) {
							currentCheckpoint.DoneRearming ();
						}
						SoundManager.Instance.PlayOneShot (SoundManager.Instance.chime);
						RearmStop ();
					}
				}
			} 
			if (mineTimer < mineTimeout)
				mineTimer += Time.deltaTime;
			if (InputManager.GetButton (InputManager.ButtonAction.Fire1)) {
				if (weaponArmed == PlayerData.Weapons.Rocket) {
					
					if (rockets > 0) {
						// Ammo is spent only when the cannon accepts the command.
						if (tankGun.ReceiveFireCommand (false)) {
							audio.PlayOneShot (rocketClip);
							rockets--;
							GUIManager.Instance.ChangeAmmoCount (rockets, (float)rockets / (float)rocketCount);
						}
					} else { 
						// The flag, cleared one second later, limits the Out of ammo sound and
						// message to one per second.
						if (!playingLowAmmoSound) {
							playingLowAmmoSound = true; 
							SoundManager.Instance.PlayOneShot (SoundManager.Instance.lowAmmo);
							MessageManager.Instance.AddMessage ("Out of ammo.");
							StartCoroutine (ResetPlayingLowAmmoSound ());
						}
					}
				} else if (weaponArmed == PlayerData.Weapons.LandMine) {
					if (mines > 0) {
						// DropMine has its own timeout, so holding the button drops at most one
						// mine per mineTimeout.
						DropMine ();
					} else { 
						if (!playingLowAmmoSound) {
							playingLowAmmoSound = true; 
							SoundManager.Instance.PlayOneShot (SoundManager.Instance.lowAmmo);
							MessageManager.Instance.AddMessage ("Out of ammo.");
							StartCoroutine (ResetPlayingLowAmmoSound ());
						}
					} 
				} 
				
			} 
			// Same as Fire1, but passes true to the cannon.
			if (InputManager.GetButton (InputManager.ButtonAction.Fire2)) {
				if (weaponArmed == PlayerData.Weapons.Rocket) {
					if (rockets > 0) {
						if (tankGun.ReceiveFireCommand (true)) {
							rockets--;
							audio.PlayOneShot (rocketClip);
							GUIManager.Instance.ChangeAmmoCount (rockets, (float)rockets / (float)rocketCount);
						}
					} else if (!playingLowAmmoSound) {
						playingLowAmmoSound = true; 
						SoundManager.Instance.PlayOneShot (SoundManager.Instance.lowAmmo);
						MessageManager.Instance.AddMessage ("Out of Ammo.");
						StartCoroutine (ResetPlayingLowAmmoSound ());
					}
				} else if (weaponArmed == PlayerData.Weapons.LandMine) {
					if(mines>0)
						DropMine ();
					else if (!playingLowAmmoSound) {
						playingLowAmmoSound = true; 
						SoundManager.Instance.PlayOneShot (SoundManager.Instance.lowAmmo);
						MessageManager.Instance.AddMessage ("Out of Ammo.");
						StartCoroutine (ResetPlayingLowAmmoSound ());
					}
				}
			}
			if (InputManager.GetButtonDown (InputManager.ButtonAction.Special)) SwitchWeapon ();
			float strafe = InputManager.GetAxis (InputManager.Axis.Horizontal);
			float move = InputManager.GetAxis (InputManager.Axis.Vertical);
			targetGuide.LookAt (PlayerData.Instance.mousePosTransform);
			// LerpAngle takes the short way round, so a turn from 350 to 10 degrees passes through
			// 0.
			turretRotate.localEulerAngles = new Vector3 (0, Mathf.LerpAngle (turretRotate.localEulerAngles.y, targetGuide.localEulerAngles.y, turretSpeed), 0);
			turretPitch.localEulerAngles = new Vector3 (Mathf.LerpAngle (turretPitch.localEulerAngles.x, targetGuide.localEulerAngles.x, turretSpeed), 0, 0);
			if (!outOfFuel)
				tankDrive.HandleMotor (strafe, move);
		}
		// Checked even when not activated, so a vehicle that falls also goes to KillSwitch.Die.
		if (transform.position.y < PlayerData.Instance.deathYZone) {
			gameObject.GetComponent<KillSwitch> ().Die (activated, false);
		}
		Vector3 position = transform.position;
		if (position.x < PlayerData.Instance.edgeBorder)
			position.x = PlayerData.Instance.edgeBorder;
		// Keeps the vehicle edgeBorder in from each side of the active terrain; with a 500-unit
		// terrain and a border of 10, x is held between 10 and 490.
		if (position.x > Terrain.activeTerrain.terrainData.size.x - PlayerData.Instance.edgeBorder)
			position.x = Terrain.activeTerrain.terrainData.size.x - PlayerData.Instance.edgeBorder;
		if (position.z < PlayerData.Instance.edgeBorder)
			position.z = PlayerData.Instance.edgeBorder;
		if (position.z > Terrain.activeTerrain.terrainData.size.z - PlayerData.Instance.edgeBorder)
			position.z = Terrain.activeTerrain.terrainData.size.z - PlayerData.Instance.edgeBorder;
		transform.position = position;
	}
	
	void DropMine ()
	{
		// mineTimeout limits how often mines drop; each placed mine lowers the mines count.
		if (mineTimer >= mineTimeout) {
			mineTimer = 0; 
			// Mines are placed at the vehicle's position with a random spin and take their team
			// from its Player component.
			GameObject mine = (GameObject)GameObject.Instantiate (mineObject,
		                                                      transform.position,
		                                                      Quaternion.Euler (270, 0, Random.Range (0, 360)));
			mine.GetComponent<LandMine> ().team = GetComponent<Player> ().team;
			mines--;
			GUIManager.Instance.ChangeAmmoCount (mines, (float)mines / (float)mineCount);
		}
	}
	
	void SwitchWeapon ()
	{
		// Toggles between the two weapons and refreshes the HUD with the new weapon's stock.
		weaponArmed = (weaponArmed == PlayerData.Weapons.Rocket) ? PlayerData.Weapons.LandMine : PlayerData.Weapons.Rocket;
		GUIManager.Instance.ChangeAmmoType (weaponArmed);
		if (weaponArmed == PlayerData.Weapons.Rocket) {
			GUIManager.Instance.ChangeAmmoCount (rockets, (float)rockets / (float)rocketCount);
		} else {
			GUIManager.Instance.ChangeAmmoCount (mines, (float)mines / (float)mineCount);
		}
	}
	IEnumerator ResetPlayingLowAmmoSound ()
	{
		yield return new WaitForSeconds (1f);
		playingLowAmmoSound = false;
	}
}
