// Stand-in for Unity's UNet (UnityEngine.Networking): host and players in one process, no sockets.
// Commands and RPCs run in place, as on a host; SyncVar hooks run at the end of each frame.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        public static bool active;
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;

        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public GameObject playerPrefab;
        /// <summary>address:port of the last client started, for the host to read.</summary>
        public string clientStartedFor;

        void Awake()
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>Serves and spawns a copy of playerPrefab as the local player.</summary>
        public void StartHost()
        {
            NetworkServer.active = true;
            Instantiate(playerPrefab).isLocalPlayer = true;
        }

        /// <summary>No game server exists here, so no player spawns.</summary>
        public void StartClient()
        {
            clientStartedFor = networkAddress + ":" + networkPort;
            Debug.Log("client started for " + clientStartedFor);
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        private Dictionary<FieldInfo, object> synced;

        public bool isServer => NetworkServer.active;
        public bool isLocalPlayer => gameObject.isLocalPlayer;

        internal void TakeSnapshot() =>
            synced = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.GetCustomAttribute<SyncVarAttribute>()?.hook != null).ToDictionary(f => f, f => f.GetValue(this));

        /// <summary>
        /// For each SyncVar changed since the last frame: the old value is put back and the hook is
        /// called with the new one, as UNet does; then the field holds the new value.
        /// </summary>
        internal void RunHooks()
        {
            foreach (FieldInfo field in synced.Keys.ToList())
            {
                object value = field.GetValue(this);
                if (Equals(value, synced[field]))
                    continue;
                field.SetValue(this, synced[field]);
                Engine.Send(this, field.GetCustomAttribute<SyncVarAttribute>().hook, value);
                field.SetValue(this, value);
                synced[field] = value;
            }
        }
    }

    public class SyncVarAttribute : System.Attribute
    {
        public string hook;
    }

    public class CommandAttribute : System.Attribute { }
    public class ClientRpcAttribute : System.Attribute { }
    public class ServerAttribute : System.Attribute { }
    public class ServerCallbackAttribute : System.Attribute { }
}
