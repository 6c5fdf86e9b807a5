using UnityEngine;

public class FollowingCamera : MonoBehaviour
{
    public GameObject followedGameObject;
    private Vector3 offset;

    void Start()
    {
        // Detached so the camera follows only through the offset, not through parent movement or
        // rotation.
        transform.parent = null;
        // The offset is captured once, e.g. camera (0,0,-10) and target at the origin keeps the
        // camera 10 units behind.
        offset = transform.position - followedGameObject.transform.position;
    }

    void Update()
    {   // Template code. fine since followedGameObject is a NetworkObject on another client.
        transform.position = followedGameObject.transform.position + offset;
    }
}
