using UnityEngine;
using UnityEngine.Networking;

public class Shuriken : NetworkBehaviour
{
    /// <summary>
    /// The player who carries it or threw it last.
    /// </summary>
    public Player owner;

    private FlyForward flyForward;
    private Rotator rotator;
    private Damager damager;
    private Pickup pickup;

    void Awake()
    {
        flyForward = GetComponent<FlyForward>();
        rotator = GetComponent<Rotator>();
        damager = GetComponent<Damager>();
        pickup = GetComponent<Pickup>();
        // It starts lying on the map: it can be picked up and hurts no one.
        damager.enabled = false;
    }

    [Server]
    public void PickupBy(Player player)
    {
        // A full player leaves it lying.
        if (player.GetComponent<Toss>().GainShuriken(this))
        {
            owner = player;
            transform.parent = player.transform;
            pickup.enabled = false;
        }
    }

    public void Fly()
    {
        FlyInDirection(owner.transform.up);
    }

    public void FlyInDirection(Vector2 direction)
    {
        damager.enabled = true;
        rotator.rb2d.angularVelocity = rotator.speed;
        flyForward.Fly(owner.transform.position, direction);
    }

    /// <summary>
    /// Called by FlyForward when a flight ends: it lies where it stopped.
    /// </summary>
    public void Stop()
    {
        damager.enabled = false;
        pickup.enabled = true;
        rotator.Stop();
    }
}
