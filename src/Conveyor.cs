/*
 * Pushes each rigidbody touching this belt along the belt's forward axis by speed units per
 * physics step.
 */
using UnityEngine;

public class Conveyor : MonoBehaviour
{

    public float speed = 1.0f;

    void OnCollisionStay(Collision collision)
    {
        var obj = collision.rigidbody;
        obj.MovePosition(obj.transform.position + transform.forward * speed);
    }
}
