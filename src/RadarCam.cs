using UnityEngine;

public class RadarCam : MonoBehaviour {
	public Transform target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Only the position follows, kept 20 units above. The rotation is left as set.
		if(target) transform.position = target.position+Vector3.up*20;
	}
}
