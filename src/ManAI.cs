/*
 * Steers an enemy trooper by writing Man's firing flag, shot direction and Control axes each
 * frame. After a random delay of 0.1 to 0.3 s it picks a waypoint, so SetWaypoints needs a
 * non-empty array by then. Patrol walks to random waypoints, Attack stands and fires at the active
 * player, and Evade runs straight away from that player. The enemy's distance, checked at the end
 * of each frame, sets the next state.
 */
using UnityEngine;
using System.Collections;

public class ManAI : MonoBehaviour
{
	public Barracks barracks;
	public enum AIState
	{
		Patrol,
		Attack,
		Evade,
		Return
	}
	
	public AIState state;
	Man trooperScript;
	Vector3 target, startPoint, currentTarget;
	GameObject marker;
	public float targetCheckTime;
	bool ready;
	
	public Transform enemy;
	public float alertRadius, evadeRadius;
	/// <summary>
	/// Squared so the distance checks can use sqrMagnitude without a square root.
	/// </summary>
	float sqrAlertRadius, sqrEvadeRadius;
	
	Vector3[] waypoints;
	
	void Start ()
	{
		state = AIState.Patrol;
		sqrAlertRadius = alertRadius * alertRadius;
		sqrEvadeRadius = evadeRadius * evadeRadius;
		trooperScript = gameObject.GetComponent<Man> ();
		StartCoroutine (SetupAI ());
		GUIManager.Instance.radar.AddBlip (transform, new Rect (295, 160, 2, 2));
	} 
	
	public void SetWaypoints (Vector3[] waypoints)
	{
		this.waypoints = waypoints;
	}
	
	void NewTarget ()
	{
		// Range excludes the upper bound, and the same waypoint can be picked again.
		target = waypoints [Random.Range (0, waypoints.Length)];
		// One marker a soldier, moved to each new target.
		if (marker == null) marker = new GameObject ("Target");
		marker.transform.position = target;
		currentTarget = target;
	}
	
	IEnumerator SetupAI ()
	{
		yield return new WaitForSeconds (Random.Range (0.1f, 0.3f));
		NewTarget ();
		ready = true;
	}
	
	
	void Update ()
	{ 
		if (ready) {
			enemy = PlayerData.Instance.activePlayerTransform;
			switch (state) {
			case AIState.Patrol:
				trooperScript.firing = false;
				transform.LookAt (currentTarget);
				trooperScript.Control (0, 0.25f);
				// Squared 0.5 means arriving within about 0.71 units.
				if ((transform.position - currentTarget).sqrMagnitude < 0.5f) {
					NewTarget ();
				}
				break;
			case AIState.Attack:
				trooperScript.Control (0, 0);
				if (enemy == null) {
					state = AIState.Patrol;
				} else {
					// Aims shots straight at the enemy, bypassing the muzzle's random spread.
					trooperScript.overrideShotDir = (enemy.transform.position - transform.position).normalized;					
					transform.rotation = Quaternion.Lerp (transform.rotation, 
					                                    Quaternion.LookRotation (new Vector3 (enemy.transform.position.x - transform.position.x, 
					                                                                    0, 
					                                                                    enemy.transform.position.z - transform.position.z), 
					                                                           Vector3.up), 
					                                  0.1f);
					trooperScript.firing = true;
				}
				break;
			case AIState.Evade:
				if (enemy == null) {
					state = AIState.Patrol;
				} else {
					trooperScript.firing = false;
					transform.rotation = Quaternion.LookRotation (new Vector3 (transform.position.x - enemy.transform.position.x, 
					                                                         0, 
					                                                         transform.position.z - enemy.transform.position.z), 
					                                            Vector3.up);
					trooperScript.Control (0, 1f);
				}
				break;
			}
			// Evade is checked first, so it wins inside both radii. With evadeRadius 5 and
			// alertRadius 20, an enemy 10 away (100 squared) triggers Attack. With no enemy, the
			// state is left as it is.
			if (enemy != null) {
				if ((enemy.transform.position - transform.position).sqrMagnitude < sqrEvadeRadius) {
					state = AIState.Evade;
				} else if ((enemy.transform.position - transform.position).sqrMagnitude < sqrAlertRadius) {
					state = AIState.Attack;
				} else {
					state = AIState.Patrol;
				}
			}
		}
	}
}
