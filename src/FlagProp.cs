/*
 * Decorative flag that only takes a team colour on its cloth child; it stores no team.
 */
using UnityEngine;

public class FlagProp : MonoBehaviour {

	void Start () {
	
	}
	
	public void SetTeam (int newTeam) {
		Transform cloth = transform.FindChild("InteractiveCloth");
		cloth.renderer.material.SetColor("_Color", PlayerData.Instance.teamColors[newTeam]);
	}
	
	void Update () {
	
	}
}
