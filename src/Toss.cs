/*
 * Holds a player's shurikens on the server in a first-in, first-out queue capped at shurikenCap,
 * and throws the oldest one on request. Client calls go through Commands to the server, which
 * dequeues and launches a shuriken and then copies the queue size into the shurikenCount SyncVar.
 * The hook on that SyncVar switches the local HUD between having and not having a shuriken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Toss : NetworkBehaviour {

    [SerializeField] private int shurikenCap = 2;

    [SyncVar(hook = "OnShurikenCountChanged")]
    private int shurikenCount;

    private Queue<Shuriken> shurikens;

    private Player player;
    private CanvasHandler canvasHandler;

    private void Awake()
    {
        shurikens = new Queue<Shuriken>();
        player = GetComponent<Player>();
        canvasHandler = GetComponent<CanvasHandler>();
    }

    public void TossShuriken()
    {
        CmdTossShuriken();
    }

    public void TossShurikenInDirection(Vector2 direction)
    {
        CmdTossShurikenInDirection(direction);
    }

    [Server]
    public bool GainShuriken(Shuriken shuriken)
    {
        // When full, returns false without changing the queue or the shuriken; with the default
        // cap of 2, a third pickup is refused.
        if (shurikenCount < shurikenCap)
        {
            shurikens.Enqueue(shuriken);
            shuriken.transform.position = player.transform.position;
            shurikenCount = shurikens.Count;
            return true;
        }

        return false;
    }

    [Command]
    private void CmdTossShuriken()
    {
        if (shurikens.Count > 0)
        {
            // Dequeue takes the shuriken gained earliest, and the count is synced again afterwards
            // so clients see the new size.
            shurikens.Dequeue().Fly();
            shurikenCount = shurikens.Count;
        }
        else
        {
            Debug.Log("no shurikens");
        }
    }

    [Command]
    private void CmdTossShurikenInDirection(Vector2 direction)
    {
        // Unlike the plain toss, an empty queue is ignored here without logging.
        if (shurikens.Count > 0)
        {
            shurikens.Dequeue().FlyInDirection(direction);
            shurikenCount = shurikens.Count;
        }
    }

    void OnShurikenCountChanged (int value)
    {
        if (isLocalPlayer && shurikenCount != value)
        {
            shurikenCount = value;
            if (value > 0)
                canvasHandler.HasShuriken();
            else
                canvasHandler.NoShuriken();
        }
    }
}
