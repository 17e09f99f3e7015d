/*
 * Spawns a muzzle effect and a shell at shotPoint when at least a second has passed since the last
 * shot. Fire returns whether it shot, so the caller spends ammo only on success. Update advances
 * the cooldown timer, and TurretUp and TurretDown set the ready and raised flags.
 */
using UnityEngine;

public class TankCannon : MonoBehaviour
{
	const float fireTimeout = 1.0f;
	
	public Object shell;
	public Transform turret;
	public Transform shotPoint;
	public float turretRaisedAngle;
	float fireTimer = 0;
	
	public bool scaleTurret;
	
	bool turretReady;
	bool turretRaised;
	// Use this for initialization
	void Start ()
	{
		turretReady = true;
	}
	
	bool Fire()
	{
		// fireTimer starts at zero, so the first shot is possible only after one second.
		if (fireTimer < fireTimeout || !turretReady)
		{
			return false;
		}
		fireTimer = 0;
		Instantiate(ParticleFactory.Instance.oneShotMuzzle, shotPoint.position, shotPoint.rotation);
		GameObject projectile = (GameObject)Instantiate(shell, shotPoint.position, shotPoint.rotation);
		// Stops the new shell from colliding with the cannon's own collider as it spawns.
		Physics.IgnoreCollision(projectile.collider, this.collider);
		if (scaleTurret)
		{
			// Snaps the turret's z scale to 1 and tweens it back to 2 over half a second, giving a
			// recoil pulse.
			turret.localScale = new Vector3(3, 3, 1);
			iTween.ScaleTo(turret.gameObject, new Vector3(3,3,2),0.5f);
		}
		return true;
	}
	
	public bool ReceiveFireCommand(bool aimHigh)
	{
		return Fire();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The timer stops growing once it reaches 1.0, so it stays bounded while the cannon is
		// idle.
		if (fireTimer < 1.0f)
			fireTimer += Time.deltaTime;
	}
	
	public void TurretDown()
	{
		turretReady = true;
		turretRaised = false;
	}
	
	public void TurretUp()
	{
		turretReady = true;
		turretRaised = true;
	}
	
}
