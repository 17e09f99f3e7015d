using UnityEngine;

/// Marker object which indicates where and which player to spawn at the beginning of the round.
public class PlayerStart : MonoBehaviour {

	public PlayerData.Vehicles vehicle;
	/// <summary>
	/// Any int is accepted here; nothing in this class limits the team range.
	/// </summary>
	public int team;
	
}
