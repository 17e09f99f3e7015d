using UnityEngine;

/// <summary>
/// The home zone for one team. Only the other team's flag entering it triggers HitHomeBase.
/// </summary>
public class PlayerBaseTrigger : MonoBehaviour {
	public int team;
	
	public void SetTeam (int newTeam) {
		team = newTeam;
	}
	
	// Blue on screen.
	void OnDrawGizmos () {
		// This is an editor-only box the size of localScale, used to see the zone.
		Gizmos.color = new Color(0f, 0f, 1, 0.2f);
		Gizmos.DrawWireCube(transform.position, transform.localScale);
	}
	
	// Let the flag know to end.
	void OnTriggerEnter (Collider collider) {
		
		// Make sure it's the flag.
		if(collider.GetComponent<FlagPickup>() == null) return;
		
		// Make sure it's the enemy flag.
		if(collider.GetComponent<FlagPickup>().team != team) {
			
			// Tell the flag that this is a win.
			collider.SendMessage("HitHomeBase", SendMessageOptions.DontRequireReceiver);
		}
	}
}
