/*
 * Draws a yellow frustum gizmo in the editor that follows this object's position, rotation and
 * scale.
 */
using UnityEngine;

public class SatelliteTarget : MonoBehaviour {
	
	void Start () {
	
	}

	void Update () {

   }

    void OnDrawGizmos()
    {
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = new Color(1f, 1f, 0f);
        Gizmos.DrawFrustum(Vector3.zero, 60f, 100f, 10f, 1f);
    }
}
