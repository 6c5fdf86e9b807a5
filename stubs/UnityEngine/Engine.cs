// Stand-in for Unity (UnityEngine): the frame loop, scenes, time, input and screen that the engine
// gives the game's scripts. Not an engine.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]

namespace UnityEngine
{
    /// <summary>The part Unity plays: one call of Frame runs one frame of every active object.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int sceneToLoad = -1;

        public static void Frame()
        {
            if (sceneToLoad >= 0)
            {
                Drop(o => !Root(o).kept);
                int index = sceneToLoad;
                sceneToLoad = -1;
                SceneManager.scenes[index]();
            }
            // In this stub Awake runs only at the next Frame, unlike Unity, which calls it at once
            // when an active object is created or instantiated.
            List<MonoBehaviour> woken = Scripts().Where(s => !s.awake).ToList();
            foreach (MonoBehaviour script in woken)
            {
                script.awake = true;
                (script as NetworkBehaviour)?.TakeSnapshot();
                Send(script, "Awake");
            }
            foreach (MonoBehaviour script in woken.Where(s => s.enabled))
                Send(script, "OnEnable");
            foreach (MonoBehaviour script in Scripts().Where(s => s.awake && s.enabled && !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.started && s.enabled))
                Send(script, "Update");
            foreach (MonoBehaviour script in Scripts())
                script.StepCoroutines();
            Physics2D.Step();
            foreach (NetworkBehaviour script in Scripts().OfType<NetworkBehaviour>().Where(s => s.awake))
                script.RunHooks();
            Input.Release();
        }

        /// <summary>Starts anew: every object is dropped and no network runs.</summary>
        public static void Reset()
        {
            Drop(o => true);
            sceneToLoad = -1;
            NetworkServer.active = false;
            NetworkManager.singleton = null;
        }

        internal static IEnumerable<T> Active<T>() where T : Component =>
            objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>().ToList());

        static IEnumerable<MonoBehaviour> Scripts() => Active<MonoBehaviour>();

        internal static void Send(MonoBehaviour script, string message, params object[] args) =>
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);

        static GameObject Root(GameObject o) => o.transform.parent ? Root(o.transform.parent.gameObject) : o;

        static void Drop(System.Func<GameObject, bool> dropped)
        {
            foreach (GameObject o in objects.Where(dropped).ToList())
            {
                objects.Remove(o);
                foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().Where(s => s.awake))
                    Send(script, "OnDestroy");
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds in this stub; in Unity it is the measured length of the last
        /// frame.
        /// </summary>
        public static readonly float deltaTime = 0.02f;
    }

    public static class Input
    {
        private static bool pressed;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => pressed && button == 0;

        /// <summary>For the host: the mouse is pressed at this screen point in the next frame.</summary>
        public static void Press(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            pressed = true;
        }

        internal static void Release() => pressed = false;
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static ScreenOrientation orientation { get; set; }
    }

    /// <summary>An orthographic camera of half-height 5, centred on its position.</summary>
    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float pixelsPerUnit = Screen.height / 10f;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (point.x - Screen.width / 2f) / pixelsPerUnit, centre.y + (point.y - Screen.height / 2f) / pixelsPerUnit, centre.z + point.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => System.Math.Min(a, b);
        public static float Max(float a, float b) => System.Math.Max(a, b);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build's scenes by index: the host registers what builds each one.</summary>
        public static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();

        /// <summary>Loads at the start of the next frame, dropping the objects of the scene before.</summary>
        public static void LoadScene(int index) => Engine.sceneToLoad = index;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
