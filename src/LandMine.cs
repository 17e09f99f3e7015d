/*
 * Destroys itself when its trigger is entered. The exception is a Player of the same team, which
 * leaves the mine untouched.
 */
using UnityEngine;

public class LandMine : MonoBehaviour
{
	public int team;
	public Object explosion;
	public Object particle;
	
	// Use this for initialization
	void Start ()
	{
		
	}

	public void SetTeam(int team)
	{
		this.team = team;
	}
	
	void OnTriggerEnter(Collider collider)
	{
		
		// An enemy Player takes 100 damage. Any other collider still sets off the mine, but
		// without a Hit call.
		if (collider.tag=="Player")
		{
			// The collider must carry a Player component, or reading its team fails.
			if (collider.gameObject.GetComponent<Player>().team == team) return;
			collider.gameObject.SendMessage("Hit", 100f);
		}		
		// Both prefabs are optional. Each one is spawned only when assigned.
		if (explosion != null)
		{
			Instantiate(explosion, transform.position, Quaternion.identity);
		}
		
		
		if (particle != null)
		{
			Instantiate(particle, transform.position, Quaternion.identity);
		}
	
		
		Destroy(this.gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
