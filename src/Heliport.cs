using UnityEngine;

/// <summary>
/// Occupancy changes only through these two calls, and VehicleTakingOff does not check which
/// vehicle leaves.
/// </summary>
public class Heliport : MonoBehaviour {
	public bool occupied;
	public Transform occupiedBy;
	
	// Some vehicle has landed on me.
	public void VehicleLanding(Transform vehicle) {
		occupied = true;
		occupiedBy = vehicle;
	}
	
	// The vehicle on me has left.
	public void VehicleTakingOff() {
		occupied = false;
		occupiedBy = null;
	}
}
