using UnityEngine;

public class ClickController : MonoBehaviour
{
    public Camera cm;
    private Player player;
    private BoxCollider2D playerCollider;
    private Vector2 lastClickedPosition;
    private static float mapWidth = 10;
    private static float mapHeight = 10;

    void Start()
    {
        player = GetComponent<Player>();
        playerCollider = GetComponent<BoxCollider2D>();
    }


    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastClickedPosition = cm.ScreenToWorldPoint(Input.mousePosition);
            // A zero-direction, zero-distance raycast works as a point test that returns the
            // collider under the click, if any.
            RaycastHit2D hit = Physics2D.Raycast(lastClickedPosition, Vector2.zero, 0f);
            if (hit)
            {
                if (hit.collider.Equals(playerCollider))    // if click own character, then stop?
                {
                    player.Stop();
                }
                else if (hit.collider.CompareTag("TossButton")) // if click the toss button, then toss!
                {
                    player.Toss();
                }
                else if (hit.collider.CompareTag("EvadeButton")) // if click the evade button, then evade!
                {
                    player.Evade();
                }
            }
            else
            {
                // The map spans -5 to 5 on both axes. Hits on the player or the buttons are
                // handled above, so this bound only limits move clicks.
                if (lastClickedPosition.x < -mapWidth / 2 || lastClickedPosition.x > mapWidth / 2 || lastClickedPosition.y < -mapHeight / 2 || lastClickedPosition.y > mapHeight / 2)
                {
                    return; // if clicked out of map, then do nothing
                }
                player.Move(lastClickedPosition);
                // The direction is the click point minus the current position, taken in the same
                // frame as the move request.
                player.Rotate((Vector3)lastClickedPosition - transform.position);  // look at the clicked direction
            }
        }
    }

}
