/*
 * Positions four on-screen buttons at the corners of the camera's visible area once, at startup.
 * It converts the screen corners to world space, shrinks the area by a margin on every side, and
 * places each button relative to the camera position.
 */
using UnityEngine;

public class ButtonScaler : MonoBehaviour
{
    public Camera playerCamera;
    public GameObject leftTossButton;
    public GameObject rightTossButton;
    public GameObject leftEvadeButton;
    public GameObject rightEvadeButton;

    private float cameraWidthAfterMargin;
    private float cameraHeightAfterMargin;
    private static float margin = .5f;  // extra space for toss button

    void Start()
    {
        Vector2 bottomLeftPoint = playerCamera.ScreenToWorldPoint(Vector3.zero);
        Vector2 topRightPoint = playerCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        // With a visible area of 10 by 6 world units, subtracting the 0.5 margin twice gives 9 by
        // 5. The buttons then land 4.5 and 2.5 units from the camera centre.
        cameraWidthAfterMargin = topRightPoint.x - bottomLeftPoint.x - margin * 2;
        cameraHeightAfterMargin = topRightPoint.y - bottomLeftPoint.y - margin * 2;

        // The buttons are placed around the camera rather than the world origin. They are only
        // placed once here, so they do not follow later camera movement.
        Vector2 playerPos = playerCamera.transform.position;

        leftTossButton.transform.position = new Vector3(-cameraWidthAfterMargin / 2 + playerPos.x, cameraHeightAfterMargin / 2 + playerPos.y, 0);   // upper left corner
        rightTossButton.transform.position = new Vector3(cameraWidthAfterMargin / 2 + playerPos.x, -cameraHeightAfterMargin / 2 + playerPos.y, 0);    // lower right corner 
        leftEvadeButton.transform.position = new Vector3(-cameraWidthAfterMargin / 2 + playerPos.x, -cameraHeightAfterMargin / 2 + playerPos.y, 0);   // lower left corner
        rightEvadeButton.transform.position = new Vector3(cameraWidthAfterMargin / 2 + playerPos.x, cameraHeightAfterMargin / 2 + playerPos.y, 0); // upper right corner
    }
}
