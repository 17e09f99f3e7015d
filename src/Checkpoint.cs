using UnityEngine;

/// <summary>
/// The ammunition twin of FuelDepot: vehicles inside its trigger are rearmed.
/// </summary>
public class Checkpoint : MonoBehaviour {
	GameObject currentlyIn;
	
	void OnTriggerEnter(Collider collider) {
		if(collider.tag != "Player") return;
		// Players on foot are not rearmed.
		if(collider.gameObject.GetComponent<Player>().vehicle == PlayerData.Vehicles.OnFoot) return;
		collider.gameObject.SendMessage("RearmStart", this, SendMessageOptions.DontRequireReceiver);
		currentlyIn = collider.gameObject;
	}
	
	void OnTriggerExit(Collider collider) {
		if(collider.tag != "Player") return;
		if(collider.gameObject.GetComponent<Player>().vehicle == PlayerData.Vehicles.OnFoot) return;
		collider.gameObject.SendMessage("RearmStop", SendMessageOptions.DontRequireReceiver);
		currentlyIn = null;
	}
	
	/// <summary>
	/// Called by a full vehicle, and when the checkpoint is destroyed.
	/// </summary>
	public void DoneRearming() {
		if(currentlyIn) currentlyIn.SendMessage("RearmStop", SendMessageOptions.DontRequireReceiver);
	}
}
