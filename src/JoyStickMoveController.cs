using UnityEngine;

public class JoyStickMoveController : MonoBehaviour
{
    public SimpleTouchController controller;

    //Store the attatched Rigidbody component
    private Rigidbody2D rb2d;

    //Move speed in units per second
    [SerializeField] private float moveSpeed = 0.03f;

    static float mapWidth = 10;//10x10の範囲のみ移動可能に
    static float mapHeight = 10;
    static float margin = 0.1f;

    // Use this for initialization
    void Start()
    {
        //Get attached Rigidbody component
        rb2d = GetComponent<Rigidbody2D>();

    }

    // Update is called once per frame
    void Update()
    {
        Vector2 position = transform.position;
        // Normalizing keeps the step size fixed whatever the stick tilt; a zero input stays zero,
        // so the character stops.
        Vector2 newPosition = position + controller.GetTouchPosition.normalized * moveSpeed * Time.deltaTime;
        rb2d.MovePosition(BoundNewPositionInMap(newPosition));

    }

    Vector2 BoundNewPositionInMap(Vector2 newPosition)
    {
        // Clamp into a square centred on the origin; with width 10 and margin 0.1, x stays within
        // -4.9 to 4.9.
        float newPositionX = Mathf.Min(Mathf.Max(-mapWidth / 2 + margin, newPosition.x), mapWidth / 2 - margin);
        float newPositionY = Mathf.Min(Mathf.Max(-mapHeight / 2 + margin, newPosition.y), mapHeight / 2 - margin);
        return new Vector2(newPositionX, newPositionY);
    }






}
