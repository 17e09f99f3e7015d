/*
 * Passes each Hit call and its damage on to the parent object, and no receiver is required there.
 */
using UnityEngine;

public class ForwardHitMessage : MonoBehaviour
{


    void Start()
    {

    }

    public void Hit(float damage)
    {
        transform.parent.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {

    }
}
