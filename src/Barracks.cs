using UnityEngine;

/// <summary>
/// Deploys a soldier every deployTimeout seconds while fewer than maxTroops of its own are alive.
/// Each one patrols four points patrolRadius around the barracks.
/// </summary>
public class Barracks : MonoBehaviour {
	public int team;
	public int maxTroops;
	public float deployTimeout;
	public float patrolRadius;
	public int troopsDeployed;
	float deployTimer;
	
	public void SetTeam(int newTeam) {
		team = newTeam;
	}
	
	void Update () {
		if(troopsDeployed >= maxTroops || GUIManager.Instance.mode != GUIManager.Mode.InGame) return;
		deployTimer += Time.deltaTime;
		if(deployTimer < deployTimeout) return;
		deployTimer = 0;
		Vector3[] waypoints = new Vector3[4];
		for(int i = 0; i < 4; i++) {
			waypoints[i] = transform.position + Quaternion.Euler(0, 90 * i, 0) * transform.forward * patrolRadius;
			// Points sit on the ground (layer 9), so a soldier can reach them on a slope.
			RaycastHit h;
			if(Physics.Raycast(waypoints[i] + Vector3.up * 50, Vector3.down, out h, 100, 1<<9)) waypoints[i] = h.point;
		}
		// The soldier walks out at the first point.
		GameObject soldier = (GameObject)Instantiate(PrefabFactory.Instance.aiSoldier, waypoints[0], transform.rotation);
		soldier.GetComponent<Player>().team = team;
		ManAI ai = soldier.GetComponent<ManAI>();
		ai.barracks = this;
		ai.SetWaypoints(waypoints);
		troopsDeployed++;
	}
}
