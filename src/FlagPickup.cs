/*
 * Lets a jeep of the other team pick up this flag and carry it home, drops it, or resets it to
 * where it started. When the flag reaches the carrier's base, it ends the level with victory and
 * records the time if it is a new best.
 */
using UnityEngine;

public class FlagPickup : MonoBehaviour {
	private Vector3 startPosition;
	public int team;

	void Start () {
		// Save down the original position.
		startPosition = transform.position;
	}

	void OnCollisionEnter (Collision collision) {
		// Already carried: further collisions are ignored.
		if(GetComponent<AttachedTo>().target != null) return;
		if(collision.collider.tag != "Player") return;
		if(collision.collider.GetComponent<Jeep>() == null) return;
		
		// Only pickups for the other team.
		if(collision.collider.GetComponent<Player>().team != team) {
			// Freeze the flag.
			rigidbody.isKinematic = true;
			// As a kinematic trigger, the carried flag stops reacting to physics and no longer
			// pushes against its carrier.
			collider.isTrigger = true;
			SoundManager.Instance.PlayOneShot(SoundManager.Instance.pickupFlag);
			MessageManager.Instance.AddMessage("Flag retreived... Return to base.");
			GetComponent<AttachedTo>().target = collision.collider.transform.FindChild("flagHolder");
			collision.collider.transform.SendMessage("FlagPickedUp", this);
		}
	}
	
	public void Respawn() {
		MessageManager.Instance.AddMessage("Enemy flag returned.");
		transform.position = startPosition;
		transform.rotation = Quaternion.identity;
		rigidbody.isKinematic = true;
		collider.isTrigger = false;
	}
	
	public void Detach() {
		GetComponent<AttachedTo>().target = null;
		rigidbody.isKinematic = false;
		collider.isTrigger = false;
	}
	
	public void HitHomeBase() {
		// Report to playerdata that the game is over.
		PlayerData.Instance.activePlayerTransform.SendMessage("GameFinished", SendMessageOptions.DontRequireReceiver);
		SoundManager.Instance.PlayOneShot(SoundManager.Instance.victory);
		CameraManager.Instance.DeathEffect();
		
		// Stop all time.
		Time.timeScale = 0.04f;
		// Set after DeathEffect, overriding its 0.5 time scale; the fixed step scales too, with
		// 0.04 times 0.02 giving 0.0008.
		Time.fixedDeltaTime = Time.timeScale * 0.02f;
		CameraManager.Instance.BlurCam(true);
		
		MusicManager.Instance.StopMusic();
		
		// Add the time to big numbers.
		if(PlayerData.Instance.levelScores[PlayerData.Instance.levelLoaded] == 0 || PlayerData.Instance.levelScores[PlayerData.Instance.levelLoaded] > TimeManager.Instance.timer) {
			PlayerData.Instance.levelScores[PlayerData.Instance.levelLoaded] = TimeManager.Instance.timer;
			GameManager.Instance.SaveData();
			// Submitted in thousandths, e.g. a timer of 42.3456 becomes 42346.
			KongregateAPI.instance.SubmitScoreToKong(PlayerData.Instance.levelLoaded, Mathf.RoundToInt(PlayerData.Instance.levelScores[PlayerData.Instance.levelLoaded]*1000));
		}
		
		GUIManager.Instance.Init(GUIManager.Mode.Victory);
	}
	
	public void SetTeam (int newTeam) {
		team = newTeam;
		Transform cloth = transform.FindChild("InteractiveCloth");
		cloth.renderer.material.SetColor("_Color", PlayerData.Instance.teamColors[newTeam]);
	}
	
	void Update () {
		// Falling below the death height sends the flag back to its start.
		if(transform.position.y < PlayerData.Instance.deathYZone) Respawn();
	}
}
