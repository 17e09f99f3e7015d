/*
 * On start, pushes every rigidbody on this object and its children outward with an explosion force
 * centred on this object's position.
 */
using UnityEngine;

public class ExplodeGibs : MonoBehaviour
{

    public float force;

    void Start()
    {
        Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody r in rigidbodies)
        {
            r.AddExplosionForce(force, transform.position, 10f, -1f);

        }
    }

    void Update()
    {

    }
}
