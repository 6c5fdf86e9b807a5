using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

///<summary>
/// The difference here is that JoyStickTossController's position is decided by JoyStickMoveController, which move or Rotate triggers Player's Network message.
/// JoyStickController is decided by its own movement while JoyStickMoveController triggers Player.Network message.
/// </summary>
public class JoyStickController : MonoBehaviour
{
    public SimpleTouchController leftController;
    public SimpleTouchController rightController;

    [SerializeField] private float moveSpeed = 1;
    private Player player;
    private Rigidbody2D rb2d;
    private bool isTossInCd;
    private float timeSinceLastToss;
    [SerializeField] private float tossCd = .5f;

    private Coroutine tossCdCoroutine;

    private static float mapWidth = 10;
    private static float mapHeight = 10;
    private static float margin = 0.1f;


    void Start()
    {
        player = GetComponent<Player>();
        rb2d = GetComponent<Rigidbody2D>();
        tossCdCoroutine = StartCoroutine(TossCd());
    }

    void Update()
    {
        // Normalizing makes any stick deflection move a full moveSpeed per second. With no touch
        // the vector is zero, so the player stays put.
        Vector2 newPosition = (Vector2)transform.position + leftController.GetTouchPosition.normalized * moveSpeed * Time.deltaTime;
        rb2d.MovePosition(BoundNewPositionInMap(newPosition));

        // Pushes of 0.5 or less are ignored, so a light touch does not toss. A toss also needs the
        // cooldown to have ended.
        if (rightController.GetTouchPosition.magnitude > 0.5 && !isTossInCd)
        {
            player.TossInDirection(rightController.GetTouchPosition.normalized);
            isTossInCd = true;
            timeSinceLastToss = 0;
        }
    }

    /// <summary>
    /// Keeps the player margin inside the 10 by 10 map, e.g. x = 6 becomes 4.9 and x = -7 becomes
    /// -4.9.
    /// </summary>
    private Vector2 BoundNewPositionInMap(Vector2 newPosition)
    {
        float newX = Mathf.Min(Mathf.Max(-mapWidth / 2 + margin, newPosition.x), mapWidth / 2 - margin);
        float newY = Mathf.Min(Mathf.Max(-mapHeight / 2 + margin, newPosition.y), mapHeight / 2 - margin);
        return new Vector2(newX, newY);

    }

    /// <summary>
    /// Runs for the life of the component. It counts only while in cooldown and clears the flag
    /// once more than tossCd has passed since the toss.
    /// </summary>
    private IEnumerator TossCd()
    {
        while (true)
        {
            if (isTossInCd)
            {
                timeSinceLastToss += Time.deltaTime;
                isTossInCd = timeSinceLastToss <= tossCd;
            }
            yield return null;
        }
    }
}
