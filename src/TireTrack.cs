using UnityEngine;

/// <summary>
/// A wheel's track mark; the drive scripts set emit while the wheel is on the ground.
/// </summary>
public class TireTrack : MonoBehaviour {
	public bool emit;
}
