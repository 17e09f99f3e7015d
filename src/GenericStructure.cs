using UnityEngine;

/// <summary>
/// A breakable piece: each Hit lowers health, and at zero or below it is replaced by its gib,
/// explosion and scorch.
/// </summary>
public class GenericStructure : MonoBehaviour {
	public float health;
	public Object explosion;
	public Object gib;
	public GameObject destroyMe;
	public GenericStructure[] othersToGib;
	public Object scorch;
	bool gibbed = false;
	
	// Called when this surface is shot.
	public void Hit(float damage) {
		
		// Remove the health.
		health = health - damage;
		
		// If out of health, do gib and vanish, once: a second hit or a link back does nothing.
		if(health <= 0 && !gibbed) {
			gibbed = true;
			
			// Instance on a gib.
			if(gib) {
				GameObject instance = (GameObject)Instantiate(gib, transform.position, transform.rotation);
				// lossyScale makes the gib match the piece's world size even when it is parented
				// under scaled objects.
				instance.transform.localScale = transform.lossyScale;
				instance.AddComponent<AudioSource>();
				instance.audio.minDistance = 30;
				instance.audio.clip = SoundManager.Instance.structureDestroyed[Random.Range(0, SoundManager.Instance.structureDestroyed.Length)];
				instance.audio.Play();
			}
			
			// Stop fuelling noises.
			if(GetComponent<FuelDepot>() != null) GetComponent<FuelDepot>().DoneFuelling();
			if(GetComponent<Checkpoint>() != null) GetComponent<Checkpoint>().DoneRearming();
			
			// Add an explosion.
			if(explosion) Instantiate(explosion, transform.position, transform.rotation);
			if(scorch) {
				RaycastHit h;
				// This casts down from 10 above over 20 units on layer 9 only. The 0.08 lift keeps
				// the scorch from z-fighting with the ground.
				if(Physics.Raycast (transform.position+Vector3.up*10, Vector3.down, out h, 20, 1<<9))
					Instantiate(scorch, h.point+Vector3.up*0.08f, transform.rotation);
			}
			
			// Get rid of this brick.
			Destroy(gameObject);
			
			// Get rid of associated things.
			if(destroyMe != null) Destroy(destroyMe);
			
			// Gib others if needed.
			if(othersToGib != null) {
				foreach(GenericStructure temp in othersToGib) {
					// Infinite damage always brings each linked piece to zero health, and those
					// pieces gib their own links in turn.
					if(temp != null) temp.Hit(Mathf.Infinity);
				}
			}
		}
	}
}
