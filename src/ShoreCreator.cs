using UnityEngine;

/// <summary>
/// A foam strip along the shore, laid against the terrain it was made for.
/// </summary>
public class ShoreCreator : MonoBehaviour {
	public GameObject mainTerrain;
}
