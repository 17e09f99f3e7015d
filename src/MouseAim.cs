/*
 * Each frame, moves this object to where a ray from the main camera through the mouse cursor hits
 * a collider, plus offset.
 */
using UnityEngine;

public class MouseAim : MonoBehaviour
{

    public Vector3 offset;

    void Start()
    {

    }

    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        Physics.Raycast(ray, out hit, 200);

        transform.position = hit.point + offset;
    }
}
