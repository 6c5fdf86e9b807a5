/*
 * Spins the assigned body at speed degrees per second from Start until Stop sets its spin to zero.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

    public Rigidbody2D rb2d;
    public float speed = 454f;

    private void Start ()
    {
        rb2d.angularVelocity = speed;
    }

    public void Stop()
    {
        rb2d.angularVelocity = 0;
    }
}
