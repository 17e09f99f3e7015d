using UnityEngine;

/// <summary>
/// Foam waves; TimeOfDayManager tints them for the time of day.
/// </summary>
public class WaveAnimation : MonoBehaviour {
	public void SetColor(Color color) {
		renderer.material.SetColor("_Color", color);
	}
}
