// Stand-in for the Standard Assets' SmoothFollow camera script: keeps the camera distance behind and height above its target, damping yaw and height, looking at the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10, height = 5, heightDamping = 2, rotationDamping = 3;

	void LateUpdate()
	{
		if (!target) return;
		float yaw = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		float y = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);
		Vector3 p = target.position - Quaternion.Euler(0, yaw, 0) * Vector3.forward * distance;
		transform.position = new Vector3(p.x, y, p.z);
		transform.LookAt(target);
	}
}
