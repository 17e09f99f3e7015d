using UnityEngine;

/// Just destroys the object after a certain amount of time has passed
public class DestroyAfter : MonoBehaviour {

	public float delay;
	
	// The gameObject registeres a delayed destruction:
	void Start () {
		// Delay is in seconds, counted from Start; changing delay afterwards has no effect.
		Destroy(gameObject, delay);
	}

}
