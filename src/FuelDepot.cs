/*
 * Starts and stops refuelling for players in vehicles who enter or leave this trigger, tracking
 * the one current occupant and playing the depot sound meanwhile.
 */
using UnityEngine;

public class FuelDepot : MonoBehaviour {
	public GameObject currentlyIn;
	public Transform label;
	
	void Start () {
		// Lays the label flat and turns it against the depot's yaw, e.g. a yaw of 30 gives 150.
		label.localRotation = Quaternion.Euler(90, -transform.eulerAngles.y+180, 0);
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.tag != "Player") return;
		if(collider.gameObject.GetComponent<Player>().vehicle == PlayerData.Vehicles.OnFoot) return;
		collider.gameObject.SendMessage ("RefuelStart", this, SendMessageOptions.DontRequireReceiver);
		currentlyIn = collider.gameObject;
		audio.Play();
	}
	
	void OnTriggerExit(Collider collider) {
		if(collider.tag != "Player") return;
		if(collider.gameObject.GetComponent<Player>().vehicle == PlayerData.Vehicles.OnFoot) return;
		
		collider.gameObject.SendMessage ("RefuelStop", this, SendMessageOptions.DontRequireReceiver);
		currentlyIn = null;
		audio.Stop();
	}
	
	public void DoneFuelling() {
		// Lets the depot end fuelling from outside, as GenericStructure does when the depot is
		// destroyed.
		if(currentlyIn) currentlyIn.SendMessage ("RefuelStop", this, SendMessageOptions.DontRequireReceiver);
		audio.Stop();
	}
	
	void Update () {
	
	}
}
