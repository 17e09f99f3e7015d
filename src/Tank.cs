/*
 * Player-controlled tank. While activated and the game is not paused, Update advances rearming at
 * a checkpoint and fires shells through TankCannon. It also turns the turret toward the mouse
 * target and feeds steering and throttle to TankDrive. Every frame, active or not, it kills the
 * tank below the death height and clamps its position inside the terrain border. Activate and
 * Deactivate switch player control, sounds and the GUI. Hit lowers health and calls KillSwitch at
 * zero, and OutOfFuel schedules a self-destruct.
 */
using UnityEngine;
using System.Collections;

public class Tank : MonoBehaviour
{
	public AudioClip tankCannon;
	TankDrive tankDrive;
	public int shellCount;
	int shells;
	public bool activated = false;
	public float maxHealth;
	float health;
	
	TankCannon tankGun;
	
	public Transform turretRotate;
	public Transform turretPitch;
	
	bool turretMode = false;
	public float turretRotateSpeed;
	
	
	bool playingLowAmmoSound = false;
	bool rearming = false;
	float rearmingTimer = 0f;
	public float rearmingTimeout;
	Checkpoint currentCheckpoint = null;
	Transform targetGuide;
	public float turretSpeed;
	
	bool outOfFuel = false;
	
	// Use this for initialization
	void Start ()
	{
		// This child sits at the tank's origin and is aimed at the mouse target each frame. Its
		// local Euler angles give the yaw and pitch that the turret parts ease toward.
		targetGuide = new GameObject("TargetGuide").GetComponent<Transform>();
		targetGuide.parent = this.transform;
		targetGuide.localPosition = Vector3.zero;
		
		tankDrive = this.gameObject.GetComponent<TankDrive>();
		tankGun = this.gameObject.GetComponent<TankCannon>();
		health = maxHealth;
		
		shells = shellCount;
		
		PlayerData.Instance.SetPlayerStarts((int)PlayerData.Vehicles.Tank, transform);
	}
	
	/// <summary>
	/// Rearming only advances in Update while this tank is activated and the game is not paused.
	/// </summary>
	public void RearmStart(Checkpoint checkpoint)
	{
		Debug.Log("tank received rearm start call");
		currentCheckpoint = checkpoint;
		rearming = true;
	}
	
	public void RearmStop()
	{
		rearming = false;
	}
	
	
	public void Activate()
	{
		activated = true;
		transform.FindChild("EngineSound").audio.Play();
		transform.FindChild("TiresSound").audio.Play();
		PlayerData.Instance.activePlayerTransform = this.transform;
		GUIManager.Instance.ChangeVehicle(PlayerData.Vehicles.Tank);
		GUIManager.Instance.ChangeAmmoType(PlayerData.Weapons.Shell);
		GUIManager.Instance.ChangeHealth(health/maxHealth);
		// The second value is the ammo bar fraction. For example, 3 of 10 shells gives 0.3.
		GUIManager.Instance.ChangeAmmoCount(shells, ((float)shells/shellCount));
	}
	
	/// <summary>
	/// The drive is zeroed now and kept off by the outOfFuel check in Update. The tank is destroyed
	/// five seconds later.
	/// </summary>
	public void OutOfFuel()
	{
		outOfFuel = true;
		StartCoroutine("SelfDestruct");
		tankDrive.HandleMotor(0,0);
	}

	IEnumerator SelfDestruct()
	{
		audio.PlayOneShot(SoundManager.Instance.selfDestruct);
		yield return new WaitForSeconds(5.0f);
		// Damage equal to maxHealth takes any health up to maxHealth to zero or below, so Die
		// runs.
		Hit(maxHealth);
	}
	
	
	
	public void Deactivate()
	{
		iTween.AudioTo(transform.FindChild("EngineSound").gameObject, 0, 0.3f, 1.0f);
		iTween.AudioTo(transform.FindChild("TiresSound").gameObject, 0f, 1.0f, 1.0f);
		activated = false;
		tankDrive.HandleMotor(0,0);
	}
	
	public void Hit(float damage)
	{
		health = health - damage;
		// Only the active tank updates the GUI health bar.
		if (activated)
		{
			GUIManager.Instance.ChangeHealth(health/maxHealth);
		}
		if (health <=0 )
		{
			this.gameObject.GetComponent<KillSwitch>().Die(activated, true);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if (activated && !PlayerData.Instance.gamePaused)
		{
			if (rearming)
			{
				
				rearmingTimer += Time.deltaTime;
				// Adds one shell every rearmingTimeout seconds. Once the tank is full, it notifies
				// the checkpoint, plays a chime and stops rearming.
				if (rearmingTimer > rearmingTimeout)
				{
					rearmingTimer = 0f;
					if (shells < shellCount)					
					{	
						shells +=1;
						GUIManager.Instance.ChangeAmmoCount(shells, ((float)shells/shellCount));
					}
					else
					{
						if (currentCheckpoint)
							currentCheckpoint.DoneRearming();
						SoundManager.Instance.PlayOneShot(SoundManager.Instance.chime);
						RearmStop();
					}
				}
				
			}
			
			if (InputManager.GetButton(InputManager.ButtonAction.Fire1))
			{
				if (shells > 0)
				{
					// Ammo is spent only when the cannon reports a shot, so presses during its
					// cooldown cost nothing.
					if (tankGun.ReceiveFireCommand(false))
					{
						shells--;
						audio.PlayOneShot(tankCannon);
						GUIManager.Instance.ChangeAmmoCount(shells, ((float)shells/shellCount));
					}
				}
				else if (!playingLowAmmoSound)
				{
					playingLowAmmoSound = true;
					SoundManager.Instance.PlayOneShot(SoundManager.Instance.lowAmmo);
					MessageManager.Instance.AddMessage("Out of ammo.");
					StartCoroutine("ResetPlayingLowAmmoSound");
				}
			}
			
			if (InputManager.GetButton(InputManager.ButtonAction.Fire2))
			{
				if (shells > 0)
				{
					if (tankGun.ReceiveFireCommand(true))
					{
						shells--;
						audio.PlayOneShot(tankCannon);
						GUIManager.Instance.ChangeAmmoCount(shells, ((float)shells/shellCount));
					}
				}
				else if (!playingLowAmmoSound)
				{
					playingLowAmmoSound = true;
					SoundManager.Instance.PlayOneShot(SoundManager.Instance.lowAmmo);
					MessageManager.Instance.AddMessage("Out of ammo.");
					StartCoroutine("ResetPlayingLowAmmoSound");
				}
			}
			
			float steer = InputManager.GetAxis(InputManager.Axis.Horizontal);
			float accel = InputManager.GetAxis(InputManager.Axis.Vertical);
			
			targetGuide.LookAt(PlayerData.Instance.mousePosTransform);
			// LerpAngle takes the short way around 360 degrees. turretSpeed is the fraction of the
			// remaining angle covered each frame; for example, 0.1 closes 10 percent.
			turretRotate.localEulerAngles = new Vector3(0, Mathf.LerpAngle(turretRotate.localEulerAngles.y, targetGuide.localEulerAngles.y,  turretSpeed), 0);
			turretPitch.localEulerAngles = new Vector3(Mathf.LerpAngle(turretPitch.localEulerAngles.x, targetGuide.localEulerAngles.x, turretSpeed), 0, 0);
			
			// After OutOfFuel the drive is no longer fed, so it keeps the zero torque set there.
			if (!outOfFuel)
				tankDrive.HandleMotor(steer, accel);
		}
		
		// This check runs even when the tank is not active. It passes false as the second argument
		// to Die, where Hit passes true.
		if (transform.position.y < PlayerData.Instance.deathYZone)
		{
		   this.gameObject.GetComponent<KillSwitch>().Die(activated, false);
		}
		
		Vector3 newPlayerPos = transform.position;
		// Clamps x and z to the terrain size minus edgeBorder on each side, measured from world
		// zero. For example, a 1000-wide terrain with a border of 20 keeps x between 20 and 980.
		if (newPlayerPos.x < PlayerData.Instance.edgeBorder)
			newPlayerPos.x = PlayerData.Instance.edgeBorder;
		if (newPlayerPos.x > Terrain.activeTerrain.terrainData.size.x - PlayerData.Instance.edgeBorder)
			newPlayerPos.x = Terrain.activeTerrain.terrainData.size.x - PlayerData.Instance.edgeBorder;
		
		if (newPlayerPos.z < PlayerData.Instance.edgeBorder)
			newPlayerPos.z = PlayerData.Instance.edgeBorder;
		if (newPlayerPos.z > Terrain.activeTerrain.terrainData.size.z - PlayerData.Instance.edgeBorder)
			newPlayerPos.z = Terrain.activeTerrain.terrainData.size.z - PlayerData.Instance.edgeBorder;
	
		transform.position = newPlayerPos;
	}
	
	/// <summary>
	/// Re-enables the out-of-ammo warning one second after it was given.
	/// </summary>
	IEnumerator ResetPlayingLowAmmoSound()
	{
		yield return new WaitForSeconds(1f);
		playingLowAmmoSound = false;
	}
}
