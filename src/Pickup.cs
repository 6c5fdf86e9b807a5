/*
 * On the server, hands this shuriken to the Player on any Player-tagged object whose collider
 * enters its trigger, as long as the component is enabled.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Pickup : NetworkBehaviour {

    private Shuriken shuriken;

    private void Awake()
    {
        shuriken = GetComponent<Shuriken>();
    }

    private void Start()
    {

    }

    [Server]
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!enabled)
            return;

        if (collision.gameObject.CompareTag("Player"))
        {
            Player player = collision.gameObject.GetComponent<Player>();
            shuriken.PickupBy(player);
        }
    }
}
