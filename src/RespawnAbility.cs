/*
 * Once delay has passed, and unless the game is over, offers one respawn on the Special button. A
 * respawn resets the saved trooper health to 10, spawns player prefab 5 at start slot 5, moves the
 * camera to the new trooper and removes this object 15 s later.
 */
using UnityEngine;
using System.Collections;

public class RespawnAbility : MonoBehaviour
{
	public float delay;
	bool allowed;

	void Start ()
	{
		StartCoroutine (Ready ());
	}

	IEnumerator Ready ()
	{
		yield return new WaitForSeconds (delay);
		if (!PlayerData.Instance.gameOver) {
			MessageManager.Instance.AddMessage ("Press SPACE to respawn.");
			allowed = true;
		}
	}

	void Update ()
	{
		if (InputManager.GetButtonDown (InputManager.ButtonAction.Special) && allowed) {
			PlayerData.Instance.currentPlayerTrooperHealth = 10f;
			GameObject trooper = (GameObject)GameObject.Instantiate (PrefabFactory.Instance.playerPrefabs [5],
	                    PlayerData.Instance.playerStartPositions [5],
			            PlayerData.Instance.playerStartRotations [5]);
			CameraManager.Instance.ClearDeathEffect ();
			CameraManager.Instance.NewTarget (trooper.transform);
			CameraManager.Instance.GetOutVehicle ();
			gameObject.AddComponent<DestroyAfter>().delay = 15;
			SoundManager.Instance.PlayOneShot (SoundManager.Instance.respawnPlayer); 
			allowed = false;
		}
	}
}
