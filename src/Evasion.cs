/*
 * Runs a server-side evasion timer with a cooldown and syncs two flags to clients. Those flags
 * recolour the sprite and the local player's HUD. The server starts a per-frame coroutine on
 * enable, CmdEvade restarts the timer, and SyncVar hooks apply changes on clients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Evasion : NetworkBehaviour
{
    private static Color evasionColor = new Color(1, 1, 0, 1);         // yellow

    [SyncVar(hook = "OnIsEvasionChanged")] private bool isEvasion;
    [SyncVar(hook = "OnCanEvadeChanged")] private bool canEvade;

    private float evasionTimeElapsed;

    [SerializeField] private float maxEvasionTime = 1f;
    [SerializeField] private float evasionCd = 5f;

    private Color playerColor = Color.white;

    private Player player;
    private SpriteRenderer playerRender;

    private Coroutine evasionCoroutine;
    private CanvasHandler canvasHandler;

    void Awake()
    {
        player = GetComponent<Player>();
        playerRender = GetComponent<SpriteRenderer>();
        canvasHandler = GetComponent<CanvasHandler>();
    }

    [ServerCallback]
    void OnEnable()
    {
        if (!NetworkServer.active)
        {
            return;
        }

        isEvasion = true;
        canEvade = false;
        // Starting at -1 instead of 0 lengthens the initial phase by one second. With defaults,
        // evasion lasts about 2 s after enabling and evading is allowed after about 6 s.
        evasionTimeElapsed = -1;
        evasionCoroutine = StartCoroutine(EvasionCd());
    }

    [ServerCallback]
    void OnDisable()
    {
        if (!NetworkServer.active)
        {
            return;
        }
        if (evasionCoroutine != null)
        {
            StopCoroutine(evasionCoroutine);
        }

    }

    public bool IsEvasion()
    {
        return isEvasion;
    }

    public void Evade()
    {
        CmdEvade();
    }

    [Command]
    void CmdEvade()
    {
        if (canEvade)
        {
            isEvasion = true;
            canEvade = false;                // avoids cheating.
            // Resetting to 0 gives a fresh 1 s evasion and a 5 s cooldown with the default
            // settings.
            evasionTimeElapsed = 0;
        }
        else
        {
            Debug.Log("evasion in CD");
        }
    }

    private IEnumerator EvasionCd()
    {
        while (true)
        {
            // Time only accumulates during cooldown, so the counter stays frozen once evading is
            // allowed again.
            if (!canEvade)
            {
                evasionTimeElapsed += Time.deltaTime;
                // The AND means evasion can only switch off here. It comes back on only through
                // CmdEvade or OnEnable.
                isEvasion = isEvasion && evasionTimeElapsed < maxEvasionTime;
                canEvade = evasionTimeElapsed > evasionCd;
            }

            yield return null;
        }
    }

    void OnIsEvasionChanged(bool value)
    {
        if (isEvasion != value)
        {
            isEvasion = value;
            // When evasion starts, the current sprite colour is saved. When it ends, that saved
            // colour is restored in place of the yellow.
            playerColor = value ? playerRender.color : playerColor;
            playerRender.color = value ? evasionColor : playerColor;
        }
    }

    void OnCanEvadeChanged(bool value)
    {
        // With a hook, UNET does not write the field itself, so the hook assigns it. The HUD
        // update is limited to the local player's object.
        if (isLocalPlayer && canEvade != value)
        {
            canEvade = value;
            if (value)
            {
                canvasHandler.CanEvade();
            }
            else
            {
                canvasHandler.EvadeInCd();
            }
        }
    }
}
