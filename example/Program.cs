// The host's part that Unity plays: builds in code the prefabs and scenes that Unity would load,
// registers the scenes, loads the landing scene, runs frames and delivers the user's input.
// No game logic lives here.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps the prefabs and scene builders in static fields, so Build must run before Run, Seconds or
/// Print, and a second Build starts again from an empty engine.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set by Build and kept inactive, so they run no scripts themselves; only the active copies
    /// that Object.Instantiate makes come alive.
    /// </summary>
    public static GameObject playerPrefab;
    public static GameObject shurikenPrefab;
    public static GameObject tilePrefab;
    /// <summary>
    /// Holds the four shurikens laid out by BuildGame; Print lists only those without a parent.
    /// </summary>
    public static readonly List<Shuriken> shurikens = new List<Shuriken>();
    /// <summary>
    /// Numbers the players added by "join", so the first is Guest1; Build resets it.
    /// </summary>
    private static int guests;

    public static void Main()
    {
        Build();
        // The landing scene is built only at the start of the next frame, so these five frames
        // (0.1 / 0.02) let it load and its scripts wake and start before the camera is read.
        Seconds(0.1f);
        // Needs a local player by this point, since LocalPlayer gives null when none exists.
        Camera camera = LocalPlayer().playerCamera;
        Vector2 low = camera.ScreenToWorldPoint(Vector3.zero);
        Vector2 high = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        // With the stub camera this comes to 108 pixels per unit: 1080 pixels span 10 units.
        float pixelsPerUnit = Screen.width / (high.x - low.x);
        // Example with the camera at x 0, y 0: low is about (-8.89, -5), so (-5, -5) lands at
        // pixel (420, 0) and (5, 5) at (1500, 1080).
        System.Console.WriteLine($"screen {Screen.width} x {Screen.height}; map corners (-5, -5) at pixel ({(-5 - low.x) * pixelsPerUnit:0}, {(-5 - low.y) * pixelsPerUnit:0}), (5, 5) at ({(5 - low.x) * pixelsPerUnit:0}, {(5 - low.y) * pixelsPerUnit:0}); the camera follows the player");
        Print();
        // Reads until input ends and prints the state again only after a line that was understood.
        for (string line; (line = System.Console.ReadLine()) != null;)
        {
            if (Run(line))
                Print();
        }
    }

    /// <summary>Builds the prefabs, registers the scenes and loads the landing scene for the next frame.</summary>
    public static void Build()
    {
        Engine.Reset();
        guests = 0;
        playerPrefab = BuildPlayer();
        shurikenPrefab = BuildShuriken();
        tilePrefab = new GameObject("Tile");
        tilePrefab.AddComponent<SpriteRenderer>();
        tilePrefab.SetActive(false);
        // Scene 0 is the landing scene; its NetworkManager gets playerPrefab, which StartHost
        // copies as the local player.
        SceneManager.scenes[0] = () =>
        {
            GameObject landing = new GameObject("Landing");
            landing.AddComponent<NetworkManager>().playerPrefab = playerPrefab;
            landing.AddComponent<MobileLandingManager>();
        };
        SceneManager.scenes[1] = BuildGame;
        SceneManager.scenes[2] = () =>
        {
            BuildGame();
            new GameObject("Host").AddComponent<SimpleHost>();
        };
        // Only marks the scene; nothing is built until the next Engine.Frame.
        SceneManager.LoadScene(0);
    }

    /// <summary>Carries out one line of input; false when it cannot be read.</summary>
    public static bool Run(string line)
    {
        // Splits into the command and the rest: "click 960 540" gives "click" and "960 540". A
        // one-word line has no words[1], and its IndexOutOfRangeException is caught below.
        string[] words = line.Trim().Split(' ', 2);
        try
        {
            switch (words[0])
            {
                case "click":
                    // The press lasts exactly one frame, because Engine.Frame releases it at its
                    // end.
                    Vector2 pixel = Point(words[1]);
                    Input.Press(pixel.x, pixel.y);
                    Engine.Frame();
                    return true;
                case "wait":
                    // "wait 1" runs round(1 / 0.02) = 50 frames.
                    Seconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return true;
                case "join":
                    // A guest copy is not the local player, so Player.Start turns off its input,
                    // camera and HUD.
                    GameObject guest = Object.Instantiate(playerPrefab);
                    guest.name = "Guest" + ++guests;
                    guest.transform.position = Point(words[1]);
                    Engine.Frame();
                    return true;
                case "ionic":
                    MobileLandingManager.HandleIonicMessage(words[1]);
                    Seconds(0.1f);
                    return true;
            }
        }
        catch (System.Exception e) when (e is System.FormatException || e is System.IndexOutOfRangeException)
        {
        }
        // Reached by an unknown command or by a caught parse or missing-argument error; any other
        // exception propagates.
        System.Console.WriteLine("cannot read: " + line + " (click X Y, wait S, join X Y, ionic MESSAGE)");
        return false;
    }

    /// <summary>
    /// Finds the first player whose object was spawned as the local player; gives null when there
    /// is none.
    /// </summary>
    public static Player LocalPlayer() => Player.players.FirstOrDefault(p => p.isLocalPlayer);

    public static void Seconds(float seconds)
    {
        // The bound is recomputed on each pass but stays round(seconds / 0.02), so 0.1 gives 5
        // frames and zero or a negative time gives none.
        for (int i = 0; i < System.Math.Round(seconds / Time.deltaTime); i++)
            Engine.Frame();
    }

    static Vector2 Point(string text)
    {
        // "1.5 -2" gives (1.5, -2). Extra numbers are ignored, a single number throws
        // IndexOutOfRangeException, and a double space yields an empty word that throws
        // FormatException.
        float[] numbers = text.Split(' ').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
        return new Vector2(numbers[0], numbers[1]);
    }

    static void Print()
    {
        Player local = LocalPlayer();
        // Uses Object's bool conversion, which skips the HUD line when no local player exists.
        if (local)
        {
            CanvasHandler hud = local.GetComponent<CanvasHandler>();
            System.Console.WriteLine($"HUD {hud.userName.text} | {hud.hits.text} | {hud.deaths.text} | {hud.score.text} | {hud.lastHitInfo.text} | {hud.broadcastInfo.text} | toss alpha {hud.tossImage.color.a * 255:0} | evade alpha {hud.evadeImage.color.a * 255:0}");
        }
        foreach (Player player in Player.players)
            System.Console.WriteLine($"  {player.name} at {(Vector2)player.transform.position}{(player.IsEvasion() ? ", evading" : "")}");
        // A carried shuriken is parented to its player, so this lists only unparented ones.
        foreach (Shuriken shuriken in shurikens.Where(s => s.transform.parent == null))
            System.Console.WriteLine($"  shuriken at {(Vector2)shuriken.transform.position}");
    }

    static void BuildGame()
    {
        MapGenerator map = new GameObject("Map").AddComponent<MapGenerator>();
        map.width = 10;
        map.height = 10;
        map.seed = 7;
        map.randomFillPercentage = 30;
        map.tilePrefab = tilePrefab;
        // Cleared on each game-scene load, so Print doesn't report shurikens from an earlier load.
        shurikens.Clear();
        foreach (Vector2 position in new[] { new Vector2(2, 0), new Vector2(3, 0), new Vector2(4, 0), new Vector2(-2, -2) })
        {
            GameObject shuriken = Object.Instantiate(shurikenPrefab);
            shuriken.transform.position = position;
            shurikens.Add(shuriken.GetComponent<Shuriken>());
        }
    }

    static GameObject BuildPlayer()
    {
        GameObject player = new GameObject("Player") { tag = "Player" };
        Player script = player.AddComponent<Player>();
        player.AddComponent<Score>();
        player.AddComponent<Toss>();
        player.AddComponent<Evasion>();
        CanvasHandler hud = player.AddComponent<CanvasHandler>();
        ClickController click = player.AddComponent<ClickController>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Rigidbody2D>();

        GameObject view = Child("Camera", player);
        view.transform.position = new Vector3(0, 0, -10);
        // One camera serves both Player and ClickController. As a child placed 10 units back on z,
        // it moves with the player.
        script.playerCamera = click.cm = view.AddComponent<Camera>();
        view.AddComponent<FollowingCamera>().followedGameObject = player;
        ButtonScaler buttons = view.AddComponent<ButtonScaler>();
        buttons.playerCamera = script.playerCamera;
        // Adds two buttons of each kind, each named and tagged alike, with the default 1 by 1 box
        // collider.
        buttons.leftTossButton = Button("TossButton", view);
        buttons.rightTossButton = Button("TossButton", view);
        buttons.leftEvadeButton = Button("EvadeButton", view);
        buttons.rightEvadeButton = Button("EvadeButton", view);

        hud.canvas = Child("Canvas", player);
        hud.evadeImage = Child("EvadeImage", hud.canvas).AddComponent<Image>();
        hud.tossImage = Child("TossImage", hud.canvas).AddComponent<Image>();
        hud.userName = Child("UserName", hud.canvas).AddComponent<Text>();
        hud.hits = Child("Hits", hud.canvas).AddComponent<Text>();
        hud.deaths = Child("Deaths", hud.canvas).AddComponent<Text>();
        hud.score = Child("Score", hud.canvas).AddComponent<Text>();
        hud.lastHitInfo = Child("LastHitInfo", hud.canvas).AddComponent<Text>();
        hud.broadcastInfo = Child("BroadcastInfo", hud.canvas).AddComponent<Text>();
        // Kept inactive so the prefab runs no scripts, because Engine runs only scripts on active
        // objects.
        player.SetActive(false);
        return player;
    }

    static GameObject BuildShuriken()
    {
        GameObject shuriken = new GameObject("Shuriken");
        shuriken.AddComponent<Shuriken>();
        shuriken.AddComponent<FlyForward>();
        Rigidbody2D body = shuriken.AddComponent<Rigidbody2D>();
        shuriken.AddComponent<Rotator>().rb2d = body;
        shuriken.AddComponent<Damager>();
        shuriken.AddComponent<Pickup>();
        shuriken.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        shuriken.AddComponent<SpriteRenderer>();
        shuriken.SetActive(false);
        return shuriken;
    }

    /// <summary>
    /// Sets the parent first, so any later move of the parent carries the child along.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject Button(string tag, GameObject camera)
    {
        GameObject button = Child(tag, camera);
        button.tag = tag;
        button.AddComponent<BoxCollider2D>();
        return button;
    }
}
