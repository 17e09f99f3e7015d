/*
 * Orbits the scene's PlayerStart at a fixed pitch and distance once Init has set the target.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour {
	public Transform target;
	float x;
	public float y = 25.0f;
	public float xSpeed = 10.0f;
	public float distance = 10.0f;

	public void Init () {
		PlayerStart ps = (PlayerStart)FindObjectOfType(typeof(PlayerStart));
		target = ps.transform;
	}
	
	void LateUpdate () {
		if(!target) return;
		
	    // Yaw grows by xSpeed degrees per second; at 10, one orbit takes 36 seconds.
	    x += xSpeed * Time.deltaTime;

	    Quaternion rotation = Quaternion.Euler(y, x, 0);
	    Vector3 position = rotation * new Vector3 (0.0f, 0.0f, -distance) + target.position;
		
		transform.rotation = rotation;
		transform.position = position;
    }
}
