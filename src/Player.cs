/*
 * Holds a player's team and vehicle and shows a tutorial message when the player enters a trigger
 * tagged TutorialTrigger.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	
	public int team;
	public PlayerData.Vehicles vehicle;
	
	public void OnTriggerEnter( Collider other )
	{
		if(other.tag == "TutorialTrigger")
		{
			MessageManager.Instance.ShowTutorialMessage("The Enemy Base.","This is an enemy base. Each one has an HQ building. (The large building with RED).\n\nDestroy all of these to reveal the flag.\n\nOn this level this is the only enemy base.");
			// Destroying the trigger keeps the message from showing again.
			Destroy (other.gameObject);
		}
	}
	
	public void SetTeam(int newTeam)
	{
		team = newTeam;
	}
}
