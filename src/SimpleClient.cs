/*
 * Starts a network client at startup. It uses the NetworkManager on the same object when none is
 * assigned.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class SimpleClient : MonoBehaviour
{
    NetworkManager networkManager;

    // Use this for initialization
    void Start()
    {
        if (!networkManager)
        {
            networkManager = GetComponent<NetworkManager>();
        }
        StartClient();
    }

    public void StartClient()
    {
        networkManager.StartClient();
    }


}
