/*
 * On the server, turns a shuriken's trigger contact with any player but its owner into an evasion
 * for that player, or into damage to them plus a hit for the owner's Score.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Damager : NetworkBehaviour {

    private Shuriken shuriken;

	void Awake ()
    {
        shuriken = GetComponent<Shuriken>();
    }
	
	private void Start () {
		
	}

    [Server]
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Unity still delivers trigger messages to a disabled component, so this check is what
        // switches damage off.
        if (!enabled)
            return;

        if (collision.gameObject.CompareTag("Player"))
        {
            Player player = collision.gameObject.GetComponent<Player>();

            if (player.Equals(shuriken.owner))
                return;

            if (player.IsEvasion())
            {
                player.GetComponent<Score>().Evade();
            }
            else
            {
                player.TakeDamage(shuriken.owner);

                shuriken.owner.GetComponent<Score>().Hit();
            }
        }
    }
}
