/*
 * Moves a shuriken in a straight line, ending the flight after range divided by speed seconds or
 * once it leaves a 10 by 10 area centred on the origin. Fly starts a flight, and a per-frame
 * coroutine started in Awake checks these limits, zeroes the velocity and calls the shuriken's
 * Stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyForward : MonoBehaviour {

    private static float mapWidth = 10f;
    private static float mapHeight = 10f;

    private Shuriken shuriken;
    private Rigidbody2D rb2d;
    public float speed = 5f;
    public float range = 10f;

    private Coroutine flyForwardCoroutine;
    private float remainingTime;
    private bool isFlying;

    private void Awake()
    {
        shuriken = GetComponent<Shuriken>();
        rb2d = GetComponent<Rigidbody2D>();
        Stop();
        flyForwardCoroutine = StartCoroutine(StopWhenTimeElapsed());
    }

    private void Start () {
		
	}

    public void Fly(Vector2 startPosition, Vector2 direction)
    {
        // Detaching keeps the flight from following whatever object held the shuriken.
        transform.parent = null;
        // Flight time in seconds: with the defaults, 10 / 5 gives 2 seconds.
        remainingTime = range / speed;
        isFlying = true;

        rb2d.transform.position = startPosition;
        rb2d.velocity = direction.normalized * speed;
    }

    public void Stop()
    {
        // Zeroing the time makes the coroutine end a flight in progress on its next frame.
        remainingTime = 0;
    }

    IEnumerator StopWhenTimeElapsed()
    {
        while (true)
        {
            if (isFlying)
            {
                remainingTime -= Time.deltaTime;

                // Each bound is half the map size either way, so with 10 the x and y limits are -5
                // and 5.
                if (remainingTime < float.Epsilon || transform.position.x < -mapWidth / 2 || transform.position.x > mapWidth / 2 || transform.position.y < -mapHeight / 2 || transform.position.y > mapHeight / 2)
                {
                    rb2d.velocity = Vector2.zero;
                    isFlying = false;
                    shuriken.Stop();
                }
            }
            yield return null;
        }
    }
}
