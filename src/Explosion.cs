/*
 * Plays a random explosion sound and pushes and damages the physics bodies around the spot where
 * it is spawned. Grenade and Projectile set its radius and force before its Start runs.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public float explosionRadius;
	public float explosionForce;
	
	// Use this for initialization
	void Start ()
	{
		// An AudioSource is added when none exists. minDistance 40 keeps the sound at full volume
		// within 40 units.
		if (!audio)
		{
			
			this.gameObject.AddComponent<AudioSource>();
			audio.minDistance = 40;
		}
		audio.clip = SoundManager.Instance.explosions[Random.Range(0, SoundManager.Instance.explosions.Length)];
		audio.Play();
		Collider[] c = Physics.OverlapSphere(transform.position,explosionRadius);
		foreach (Collider col in c)
		{
			if (col.rigidbody!=null)
			{
				// Only colliders with a rigidbody and without the Projectile tag are affected.
				// Bodies of 0.01 mass or less receive Hit but no push.
				if (col.tag != "Projectile")
				{
				if (col.rigidbody.mass > 0.01f)
				{
					col.rigidbody.AddExplosionForce(explosionForce, transform.position, explosionRadius, 2.0f);
				}
				// Hit receives the force value minus the distance. For example, force 50 at 10
				// units away sends 40.
				col.gameObject.SendMessage("Hit",(explosionForce - (transform.position - col.gameObject.transform.position).magnitude),SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		// The object lives five seconds so the sound can finish.
		Destroy(this.gameObject,5);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
