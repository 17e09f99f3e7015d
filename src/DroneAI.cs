/*
 * Drives an enemy drone that hovers at a set height over the ground, turns toward the active
 * player and closes in, stopping or backing off when near and firing its guns in turn. Update
 * works out steer and accel, handles the gun audio and calls Fire; FixedUpdate turns steer and
 * accel into torque and force on the rigidbody. Hit subtracts damage, and Die, guarded by the dead
 * flag, lowers the drone count, spawns gibs and destroys the drone; sinking below the water level
 * also kills it.
 */
using UnityEngine;

public class DroneAI : MonoBehaviour {

	public AudioClip gunLoop;
	public AudioClip gunEnd;
	public AudioSource gunSource;
	public Transform[] 	engines;
	public Object 	gibs;
	public float 	steer;
	public float 	torque;
	public float 	thrust;
	public float 	accel;
	public float 	health;
	public float 	attackRadius;
	public float 	retreatRadius;
	private float 	sqrAttackRadius;
	public GunParticles[] 	guns;
	public float 	lowShootingAngle;
	private float 	shootTimer;
	public float 	shootTimeout;
	private int 	currentGun;
	public float 	cannonDamage;
	
	private float 	sqrRetreatRadius;
	private bool 	dead;
	private bool 	firing;

	private bool aimHigh = true;

	void	Start()
	{
		// Squared radii let Update compare against sqrMagnitude without a square root; an
		// attackRadius of 30 gives 900.
		sqrAttackRadius  = attackRadius*attackRadius;
		sqrRetreatRadius = retreatRadius*retreatRadius;
		GUIManager.Instance.radar.AddBlip(transform, new Rect(304, 161, 4, 4)); 
	}

	public void Hit(float damage)
	{
		health -= damage;
		if(health <= 0) Die();
	}

	void	Update()
	{
		// The timer only grows while below shootTimeout, so it stops at or just past it; firing
		// needs it strictly greater.
		if(shootTimer<shootTimeout) shootTimer += Time.deltaTime;
		foreach(Transform t in engines)
		{
			t.Rotate(0, 20, 0);
		}
		RaycastHit mouseHit;
		Physics.Raycast(transform.position, -Vector3.up, out mouseHit, 20, 528);
		Vector3 newPos = transform.position;
		// Eases 1% per frame toward flightHeight above the ground point under the drone (20-unit
		// ray, layer mask 528).
		newPos.y = Mathf.Lerp(transform.position.y, PlayerData.Instance.flightHeight + mouseHit.point.y, 0.01f);
		transform.position = newPos;
		
		if(PlayerData.Instance.activePlayerTransform != null)
		{
			Transform target = PlayerData.Instance.activePlayerTransform;
			float sqrDist = (target.position - transform.position).sqrMagnitude;
			// steer is the dot product of the flat direction to the target and the drone's flat
			// right vector: 1 with the target straight to the right, -1 straight left, 0 dead
			// ahead or behind.
			steer = Vector2.Dot(new Vector2(target.position.x - transform.position.x, target.position.z - transform.position.z).normalized, (new Vector2(transform.right.x, transform.right.z)).normalized);
			if(sqrDist < sqrAttackRadius)
			{
				if(shootTimer > shootTimeout)
				{
					Fire();
				}
				// Inside attack range the drone stops pushing forward; inside the retreat range
				// accel -1 backs it away.
				accel = 0;
				if(sqrDist < sqrRetreatRadius)
				{
					accel = -1;
				}
				if(!firing)
				{
					firing = true;
					gunSource.loop = true;
					gunSource.clip = gunLoop;
					gunSource.Play();
				}

				foreach(GunParticles gun in guns)
				{
					gun.transform.LookAt(PlayerData.Instance.activePlayerTransform);
				}
			}
			else
			{
				if(firing)
				{
					firing = false;
					gunSource.loop = false;
					gunSource.clip = gunEnd;
					gunSource.Play();
				}
				foreach(GunParticles gun in guns)
				{
					gun.ChangeState(false);
				}
				accel = 1;
			}
		}
	}

	private void	Fire()
	{
		shootTimer  = 0;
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
		// Guns take turns: with three guns currentGun runs 0, 1, 2, 0.
		currentGun  = (currentGun + 1) % guns.Length;
		
	}

	private void	Die()
	{
		if(!dead)
		{
			dead = true;
			PlayerData.Instance.droneCount--;
			Instantiate(gibs, transform.position, transform.rotation);
			Destroy(gameObject);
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
		if(transform.position.y < PlayerData.Instance.currentWaterLevel) Die();
	}
}
