/*
 * Starts the shared NetworkManager as host when the scene starts.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SimpleHost : MonoBehaviour
{
    void Start()
    {
        NetworkManager.singleton.StartHost();
    }
}
