/*
 * Keeps per-player combat statistics as SyncVars that Hit, Die and Evade change on the server.
 * Each hook copies the new value into its field and, for the local player, refreshes the HUD where
 * one is shown. A hit earns past evasions times the current streak, a death halves the score, and
 * streak changes seen on the server send an announcement to all players.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Score : NetworkBehaviour {

    private CanvasHandler canvasHandler;

    /// <summary>
    /// Each hook assigns its own field because UNET does not set a hooked SyncVar itself when it
    /// calls the hook.
    /// </summary>
    [SyncVar(hook = "OnScoreChanged")]
    private int score = 0;

    [SyncVar(hook = "OnHitsChanged")]
    private int hits = 0;

    [SyncVar(hook = "OnDeathsChanged")]
    private int deaths = 0;

    [SyncVar(hook = "OnStreakChanged")]
    private int streak = 0;

    [SyncVar(hook = "OnLongestStreakChanged")]
    private int longestStreak = 0;

    [SyncVar(hook = "OnEvasionsChanged")]
    private int evasions = 0;

    private void Awake()
    {
        canvasHandler = GetComponent<CanvasHandler>();
    }

    // Use this for initialization
    void Start() {
        // update HUD, player behaviour is instantiated at the last
        if (isLocalPlayer)
        {
            canvasHandler.UpdateHits(hits);
            canvasHandler.UpdateDeaths(deaths);
            canvasHandler.UpdateScore(score);
        }
    }

    [Server]
    public void Hit()
    {
        hits = hits + 1;

        streak = streak + 1;

        // The streak has already been incremented, so the record includes this hit.
        longestStreak = (longestStreak > streak) ? longestStreak : streak;

        // Evasions are never reset, so they multiply every later hit: with 3 evasions and a streak
        // of 2, the hit adds 1 + 3*2 = 7.
        score = score + (1+(evasions*streak)); 
    }

    [Server]
    public void Die()
    {
        deaths = deaths + 1;

        streak = 0;

        // Integer division rounds down, so a score of 7 becomes 3 and a score of 1 becomes 0.
        score = score / 2;
    }

    [Server]
    public void Evade()
    {
        evasions = evasions + 1;
    }

    void OnScoreChanged (int value)
    {
        if (score != value)
        {
            score = value;
            if (isLocalPlayer)
                canvasHandler.UpdateScore(score);
        }
    }

    void OnHitsChanged(int value)
    {
        if (hits != value)
        {
            hits = value;
            if (isLocalPlayer)
                canvasHandler.UpdateHits(value);
        }
    }

    void OnDeathsChanged(int value)
    {
        if (deaths != value)
        {
            deaths = value;
            if (isLocalPlayer)
                canvasHandler.UpdateDeaths(value);
        }
    }

    void OnStreakChanged(int value)
    {
        if (streak != value)
        {
            streak = value;
            // Only an instance that is the server builds the announcement and sends it through the
            // players' RPC.
            if (isServer)
            {
                string message;

                switch (streak)
                {
                    // Streaks below 3 return without announcing; 3 to 9 each have their own text,
                    // and 10 or more share the last one.
                    case 0:
                    case 1:
                    case 2:
                        return;
                    case 3:
                        message = name + " is on a killing spree";
                        break;
                    case 4:
                        message = name + " is dominating";
                        break;
                    case 5:
                        message = name + " is rampage";
                        break;
                    case 6:
                        message = name + " is unstoppable";
                        break;
                    case 7:
                        message = name + " is wicked sick";
                        break;
                    case 8:
                        message = name + " is monster";
                        break;
                    case 9:
                        message = name + " is godlike";
                        break;
                    default:
                        message = name + " is beyond godlike";
                        break;
                }

                // name is this GameObject's name; the same message goes through every entry in
                // Player.players.
                foreach (Player player in Player.players)
                {
                    player.RpcStreakBroadcast(message);
                }
            }
        }
    }

    void OnLongestStreakChanged(int value)
    {
        if (longestStreak != value)
        {
            longestStreak = value;
        }
    }

    void OnEvasionsChanged (int value)
    {
        if (evasions != value)
        {
            evasions = value;
        }
    }
}
