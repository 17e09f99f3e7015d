/*
 * Stores an editable float interval and returns a fresh random number from it on every read.
 */
using UnityEngine;

[System.Serializable]
public class RandomRange {
	
	public float min;
	public float max;
	
	public RandomRange() {
		
	}
	
	public float Value {
		get {
			// Unity's float overload includes both min and max.
			return (UnityEngine.Random.Range(min, max));
		}
	}
}
