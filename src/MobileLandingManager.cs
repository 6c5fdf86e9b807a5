using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MobileLandingManager : MonoBehaviour
{
    private static string serverAddress = "game-server.example";
    private static int serverPort = 7777;

    void Start()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        HandleIonicMessage("host,localhost,8888,");
    }

    void Update()
    {
        // The pending message is copied and cleared before it is passed on, so FinishActivity gets
        // each message once.
        if (IonicComms.unityReturnMessage != null)
        {
            string temp = IonicComms.unityReturnMessage;
            IonicComms.unityReturnMessage = null;
            IonicComms.FinishActivity(temp);
        }
    }

    // With input Example: ionicMessage = "host,localhost,8888,"  
    public static void HandleIonicMessage(string ionicMessage)
    {
        // The message reads command,address,port. Any unknown command falls back to StartDemo,
        // which hosts, so it still needs a numeric third field.
        var commandString = ionicMessage.Split(',')[0];
        if (commandString.Equals("client"))
        {
            StartClient(ionicMessage);
        }
        else if (commandString.Equals("host"))    // host game w/ certain IP address and port
        {
            StartHost(ionicMessage);
        }
        else if (commandString.Equals("hello"))   // connect Ionic
        {
            // hello connects with whatever address and port NetworkManager already holds.
            IonicComms.lastIonicMessage = "client,,,hello";  // ionicMessageString = "client,,,hello"
            StartHello();
        }
        else
        {
            StartDemo(ionicMessage);
        }
    }

    public static void StartClient(string ionicMessage)
    {
        // An empty address field means the default address and port 7777, and the port field is
        // not read. Otherwise the third field must parse as an int, or int.Parse throws.
        string ip = ionicMessage.Split(',')[1];
        int port = serverPort;
        if (ip != string.Empty)
        {
            port = int.Parse(ionicMessage.Split(',')[2]);
        }
        else  // use default port
        {
            ip = serverAddress;
        }
        NetworkManager.singleton.networkAddress = ip;
        NetworkManager.singleton.networkPort = port;

        NetworkManager.singleton.StartClient();   // triggers OnClientConnect which adds a Player. Then scene change.
        SceneManager.LoadScene(1);   // Player prefab must exist in the NetworkManager
    }

    public static void StartHost(string ionicMessage)
    {
        // The address field is ignored, and the host always binds to loopback with the given port.
        int port = int.Parse(ionicMessage.Split(',')[2]);   // in case demo two players in host
        NetworkManager.singleton.networkAddress = "127.0.0.1";
        NetworkManager.singleton.networkPort = port;

        SceneManager.LoadScene(2);
    }

    public static void StartDemo(string ionicMessage)
    {
        StartHost(ionicMessage);
    }

    public static void StartHello()
    {
        NetworkManager.singleton.StartClient();   // triggers OnClientConnect which adds a Player. Then scene change.
        SceneManager.LoadScene(1);   // Player prefab must exist in the NetworkManager
    }
}
