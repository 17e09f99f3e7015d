/*
 * Spins the dish 12 degrees per second, one turn every 30 seconds.
 */
using UnityEngine;

public class Satellite : MonoBehaviour {
	public Transform dish;
	
	void Update () {
		dish.Rotate(0, Time.deltaTime*12, 0);
	}
}
