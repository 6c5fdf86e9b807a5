using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Player : NetworkBehaviour
{
    /// <summary>
    /// Every player in the game, so the server can reach each of them (Score's streak broadcast).
    /// </summary>
    public static List<Player> players = new List<Player>();

    public Camera playerCamera;

    [SerializeField] private float speed = 3f;    // units per second

    private Rigidbody2D rb2d;
    private Toss toss;
    private Evasion evasion;
    private Score score;
    private CanvasHandler canvasHandler;

    private Vector2 destination;
    private bool isMoving;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        toss = GetComponent<Toss>();
        evasion = GetComponent<Evasion>();
        score = GetComponent<Score>();
        canvasHandler = GetComponent<CanvasHandler>();
    }

    void Start()
    {
        players.Add(this);
        if (isLocalPlayer)
        {
            canvasHandler.SetUserName(name);
            return;
        }
        // Another player's object takes no input here and shows no camera or HUD of its own.
        foreach (MonoBehaviour input in new MonoBehaviour[] { GetComponent<ClickController>(), GetComponent<JoyStickController>(), GetComponent<JoyStickMoveController>(), GetComponent<JoyStickTossController>() })
        {
            if (input)
                input.enabled = false;
        }
        playerCamera.gameObject.SetActive(false);
        canvasHandler.canvas.SetActive(false);
    }

    void OnDestroy()
    {
        players.Remove(this);
    }

    void Update()
    {
        if (!isMoving)
            return;
        Vector2 position = transform.position;
        Vector2 toDestination = destination - position;
        float step = speed * Time.deltaTime;
        // Arrives on the frame whose step would reach the destination.
        isMoving = toDestination.magnitude > step;
        rb2d.MovePosition(isMoving ? position + toDestination.normalized * step : destination);
    }

    public void Move(Vector2 target)
    {
        destination = target;
        isMoving = true;
    }

    public void Stop()
    {
        isMoving = false;
    }

    public void Rotate(Vector3 direction)
    {
        transform.up = direction;
    }

    public void Toss()
    {
        toss.TossShuriken();
    }

    public void TossInDirection(Vector2 direction)
    {
        toss.TossShurikenInDirection(direction);
    }

    public void Evade()
    {
        evasion.Evade();
    }

    public bool IsEvasion()
    {
        return evasion.IsEvasion();
    }

    /// <summary>
    /// One hit kills. The player respawns where it stands: enabling Evasion again starts its spawn
    /// evasion.
    /// </summary>
    [Server]
    public void TakeDamage(Player attacker)
    {
        score.Die();
        RpcShowLastHit(attacker.name, false);
        attacker.RpcShowLastHit(name, true);
        evasion.enabled = false;
        evasion.enabled = true;
    }

    [ClientRpc]
    void RpcShowLastHit(string otherName, bool isActive)
    {
        if (isLocalPlayer)
            canvasHandler.UpdateLastHitInfo(otherName, isActive);
    }

    [ClientRpc]
    public void RpcStreakBroadcast(string message)
    {
        if (isLocalPlayer)
            canvasHandler.UpdateBroadcastInfo(message);
    }
}
