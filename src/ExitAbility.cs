using UnityEngine;
using System.Collections;

/// <summary>
/// Lets the player leave the vehicle by spawning a player on foot next to it.
/// </summary>
public class ExitAbility : MonoBehaviour {

	void Start () {
	
	}

	private 	bool 	activated;
	public		Vector3	getOutPosition;
	
	public void		Activate()
	{
		StartCoroutine(Enable());
	}
	
	private IEnumerator Enable() // delayed so we don't exit instantly when we enter the vehicle
	{
		// The wait must outlast the press that entered the vehicle, or that press would exit right
		// away.
		yield return new WaitForSeconds(1.1f);
		activated =  true;
	}
	
	public void		Deactivate()
	{
		activated =  false;
	}

	void	Update()
	{
		if(activated && InputManager.GetButtonDown(InputManager.ButtonAction.EnterVehicle))
		{
			// A zero offset means unset; it then is two units to the side as the vehicle now
			// stands, and the player spawns at position minus that offset.
			Vector3 offset = getOutPosition;
			if(offset == Vector3.zero) // Default
			{
				offset = transform.right.normalized * 2.0f;
			}
			GameObject newPlayer = (GameObject)Instantiate(PrefabFactory.Instance.playerPrefabs[5], transform.position - offset, Quaternion.identity);
			// Sends Deactivate to every component on this object, including this one, so a second
			// press does nothing.
			gameObject.SendMessage("Deactivate");
			SoundManager.Instance.PlayOneShot(SoundManager.Instance.intoVehicle);
			CameraManager.Instance.NewTarget(newPlayer.transform);
			CameraManager.Instance.GetOutVehicle();
		}
	}
}
