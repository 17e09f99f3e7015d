using UnityEngine;

/// <summary>
/// An HQ building. Destroying the last one reveals the flag there; enemy bases launch drones.
/// </summary>
public class Base : MonoBehaviour {
	public int team;
	public float health;
	float droneTimer;
	bool dead;
	
	void Start () {
		// Drones left from an earlier level no longer count.
		PlayerData.Instance.droneCount = 0;
	}
	
	public void SetTeam(int newTeam) {
		team = newTeam;
	}
	
	// Called when this building is shot.
	public void Hit(float damage) {
		health -= damage;
		// The dead flag keeps several hits in one frame from counting the base twice.
		if(health > 0 || dead) return;
		dead = true;
		Instantiate(ParticleFactory.Instance.buildingExplosion, transform.position, transform.rotation);
		PlayerData.Instance.hqCount--;
		if(PlayerData.Instance.hqCount <= 0) {
			GameObject flag = (GameObject)Instantiate(PrefabFactory.Instance.flagPickup, transform.position, Quaternion.identity);
			flag.GetComponent<FlagPickup>().SetTeam(team);
			SoundManager.Instance.PlayOneShot(SoundManager.Instance.foundFlag);
			MessageManager.Instance.AddMessage("Enemy flag revealed.");
		}
		Destroy(gameObject);
	}
	
	void Update () {
		// Only enemy bases launch drones, and only while a level is being played.
		if(team == 1 || GUIManager.Instance.mode != GUIManager.Mode.InGame) return;
		droneTimer += Time.deltaTime;
		int level = PlayerData.Instance.levelLoaded;
		if(droneTimer > PlayerData.Instance.droneSpawnTimes[level] && PlayerData.Instance.droneCount < PlayerData.Instance.maxDroneCounters[level]) {
			droneTimer = 0;
			PlayerData.Instance.droneCount++;
			Instantiate(PrefabFactory.Instance.aiDrone, transform.position + Vector3.up * PlayerData.Instance.flightHeight, transform.rotation);
		}
	}
}
