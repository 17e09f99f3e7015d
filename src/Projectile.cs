/*
 * A shot that flies straight along its local z axis by moving its transform each frame, not
 * through physics. Start schedules its removal after killAfter seconds in any case. On collision
 * it stops moving and tells TerrainTreeManager about hits on terrain so trees can be checked. It
 * then tears down its visuals and physics the same way Grenade does, spawns the explosion prefab
 * with its radius and force, and sends Hit with its damage to what it struck.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public float speed;
	public float damage;
	public float killAfter;
	
	public float explosionForce;
	public float explosionRadius;
	
	bool alive;
	
	// Use this for initialization
	void Start ()
	{
		alive = true;
		// This timed removal also clears shots that never hit anything.
		Destroy(this.gameObject, killAfter);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Trees on a terrain belong to the terrain collider itself, so the impact position is
		// passed on for a separate tree check.
		if (collision.collider is TerrainCollider)
		{
			// we hit a terrain, check for trees
			Debug.Log("Hit terrain, check for trees");
			TerrainTreeManager.Instance.CheckTreeHit(transform.position, damage);		
		}
		
		// Clearing alive stops Update from moving the transform during the three seconds before
		// removal.
		alive = false;
		
		ParticleEmitter[] pEmitters = GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter pe in pEmitters)
			pe.emit = false;
	
		Renderer[] rends = GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in rends)
		{
			if (rend is ParticleRenderer)
				continue;
			Destroy(rend);
		}
		
		Destroy(rigidbody);
		Destroy(this.gameObject.collider);
		Destroy(this.gameObject, 3);
		
		
		GameObject go = (GameObject)Instantiate(ParticleFactory.Instance.explosion, transform.position, Quaternion.identity);
		go.GetComponent<Explosion>().explosionRadius = explosionRadius;
		go.GetComponent<Explosion>().explosionForce = explosionForce;
		collision.collider.gameObject.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Movement is speed units per second along the shot's own forward axis.
		if (alive)
			transform.Translate(0,0,speed*Time.deltaTime);
	}
}
