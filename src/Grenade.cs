/*
 * A thrown charge that spins randomly while in flight. On its first collision it hides its meshes,
 * stops its particle emitters and removes its physics. It then spawns the shared explosion prefab
 * with its own radius and force and sends Hit with its damage to whatever it struck. The object
 * itself is removed three seconds later.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
	public float damage;
	
	public float maxTorque;
	
	public float explosionForce;
	public float explosionRadius;
	
	bool exploded;
	
	// Use this for initialization
	void Start ()
	{
		// VelocityChange ignores mass. Each axis gets a spin between -maxTorque and maxTorque.
		rigidbody.AddTorque(Random.Range(-maxTorque, maxTorque), Random.Range(-maxTorque, maxTorque), Random.Range(-maxTorque, maxTorque),ForceMode.VelocityChange);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Two contacts in one step would explode twice, since the destroys below wait for the
		// end of the frame.
		if (exploded)
			return;
		exploded = true;
		Renderer[] rends = GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in rends)
		{
			// Particle renderers are kept so that particles already emitted stay visible while
			// they fade.
			if (rend is ParticleRenderer)
				continue;
			Destroy(rend);
		}
	
		ParticleEmitter[] pEmitters = GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter pe in pEmitters)
			pe.emit = false;
	
		// With the rigidbody and collider gone, the grenade stops moving and stops colliding
		// during its last three seconds.
		Destroy(rigidbody);
		Destroy(this.gameObject.collider);
		Destroy(this.gameObject, 3);
		
		GameObject go = (GameObject)Instantiate(ParticleFactory.Instance.explosion, transform.position, Quaternion.identity);
		go.GetComponent<Explosion>().explosionRadius = explosionRadius;
		go.GetComponent<Explosion>().explosionForce = explosionForce;
		// This direct-hit damage comes on top of the distance-based Hit that the spawned Explosion
		// sends.
		collision.collider.gameObject.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
	}
}
