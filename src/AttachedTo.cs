/*
 * Each physics step, places this object at the target's position plus a world offset, optionally
 * matching its rotation.
 */
using UnityEngine;

public class AttachedTo : MonoBehaviour {

	public Transform target;
	public Vector3 positionOffset;
	public bool alsoRotate;

	void Start () {

	}

	void FixedUpdate () {
		if(target==null) return;
		transform.position = target.position + positionOffset;
		if(alsoRotate) {
			transform.rotation = target.rotation;
		}
	}
}
