/*
 * End-to-end xUnit tests for the ninja game that drive the real scenes and prefabs. Parallel runs
 * are switched off because the tests share static state (Program, Engine,
 * NetworkManager.singleton, IonicComms and Player.players). Each test calls Start, or
 * Engine.Reset, to build the game, optionally changing the player prefab first. It then feeds
 * taps, sticks and direct calls, advances time with Engine.Frame or Program.Seconds, and checks
 * positions, HUD text and alpha, shuriken velocity and private Score fields read by reflection.
 * Rules reuses these helpers through a static import.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of ../shared/jobs.md, through the example's prefabs and scenes.</summary>
public class Jobs
{
    /// <summary>
    /// Evasion tint, compared exactly with the body's SpriteRenderer colour in the evasion test.
    /// </summary>
    static readonly Color yellow = new Color(1, 1, 0, 1);

    /// <summary>Starts the game as the example does; the player prefab can be changed first.</summary>
    internal static Player Start(System.Action<GameObject> changePrefab = null)
    {
        Program.Build();
        changePrefab?.Invoke(Program.playerPrefab);
        Program.Seconds(0.1f);
        return Program.LocalPlayer();
    }

    /// <summary>A tap on a world point, seen through the local player's camera.</summary>
    internal static void Click(float x, float y)
    {
        Vector3 camera = Program.LocalPlayer().playerCamera.transform.position;
        // Maps a world point to a screen press: the camera shows 10 world units vertically centred
        // on its position, so one unit is Screen.height / 10 pixels. With the camera at (0, 0),
        // the point (1.5, -1.5) becomes (width / 2 + 0.15 h, height / 2 - 0.15 h); the single
        // frame lets the press be handled.
        Input.Press(Screen.width / 2f + (x - camera.x) * Screen.height / 10f, Screen.height / 2f + (y - camera.y) * Screen.height / 10f);
        Engine.Frame();
    }

    internal static Player Join(float x, float y)
    {
        // Invariant formatting keeps '.' as the decimal separator in any culture, so Join(3, 0.6f)
        // sends "join 3 0.6"; the new player is taken to be the last one in Player.players.
        Program.Run(System.FormattableString.Invariant($"join {x} {y}"));
        return Player.players.Last();
    }

    internal static CanvasHandler Hud(Player player) => player.GetComponent<CanvasHandler>();

    /// <summary>
    /// Scales alpha back to 0–255 and rounds it, so 0.804 reads as 205 and 0.196 as 50.
    /// </summary>
    internal static int Alpha(UnityEngine.UI.Image image) => (int)System.Math.Round(image.color.a * 255);

    /// <summary>
    /// Any non-zero speed counts as flying, so a shuriken that has stopped or is still carried
    /// reads false.
    /// </summary>
    internal static bool Flying(Shuriken shuriken) => shuriken.GetComponent<Rigidbody2D>().velocity.magnitude > 0;

    /// <summary>
    /// Reads a private instance field by name; a wrong name makes GetField return null and GetValue
    /// throw, and a wrong T fails the cast.
    /// </summary>
    internal static T Field<T>(Component component, string name) =>
        (T)component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);

    internal static void At(float x, float y, Transform transform)
    {
        // Checks only x and y, each within 0.005; z is never checked here.
        Assert.Equal(x, transform.position.x, 0.005f);
        Assert.Equal(y, transform.position.y, 0.005f);
    }

    internal static SimpleTouchController Stick(GameObject player)
    {
        // The stick is a child of the player, so it arrives on every player spawned from a prefab
        // that Start has changed.
        GameObject stick = new GameObject("Stick");
        stick.transform.parent = player.transform;
        return stick.AddComponent<SimpleTouchController>();
    }

    [Fact]
    public void StartHostsFromTheLandingScene()
    {
        // Set to portrait first, so the assertion below shows that starting switches the screen to
        // LandscapeLeft.
        Screen.orientation = ScreenOrientation.Portrait;
        Player local = Start();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal("127.0.0.1:8888", NetworkManager.singleton.networkAddress + ":" + NetworkManager.singleton.networkPort);
        Assert.True(NetworkServer.active);
        CanvasHandler hud = Hud(local);
        Assert.Equal(new[] { "Player(Clone)", "Hit: 0", "Death: 0", "Score: 0" }, new[] { hud.userName.text, hud.hits.text, hud.deaths.text, hud.score.text });
    }

    [Fact]
    public void IonicMessagesStartClientsAndHosts()
    {
        Start();
        // Ionic messages are comma-separated as mode, address and port; a client starts for the
        // given address and port and, in scene 1, no local player exists.
        Program.Run("ionic client,10.1.2.3,9000,");
        Assert.Equal("10.1.2.3:9000", NetworkManager.singleton.clientStartedFor);
        Assert.Null(Program.LocalPlayer());    // scene 1 starts no host
        // Empty address and port fall back to game-server.example:7777.
        Program.Run("ionic client,,,");
        Assert.Equal("game-server.example:7777", NetworkManager.singleton.clientStartedFor);
        Program.Run("ionic host,anywhere,9100,");
        Assert.Equal("127.0.0.1:9100", NetworkManager.singleton.networkAddress + ":" + NetworkManager.singleton.networkPort);
        Assert.NotNull(Program.LocalPlayer());
        Program.Run("ionic hello");
        Assert.Equal("127.0.0.1:9100", NetworkManager.singleton.clientStartedFor);
        Assert.Equal("client,,,hello", IonicComms.lastIonicMessage);
        Assert.Null(Program.LocalPlayer());
        // "demo" hosts like "host": the port, 9200, is used and a local player exists again.
        Program.Run("ionic demo,x,9200,");
        Assert.Equal(9200, NetworkManager.singleton.networkPort);
        Assert.NotNull(Program.LocalPlayer());
    }

    [Fact]
    public void ReturnMessageIsHandedToIonicOnce()
    {
        Start();
        // The return message is handed over on the next frame and then cleared, so a second frame
        // hands over nothing.
        IonicComms.unityReturnMessage = "done";
        Engine.Frame();
        Assert.Equal("done", IonicComms.finishedWith);
        Assert.Null(IonicComms.unityReturnMessage);
        IonicComms.finishedWith = null;
        Engine.Frame();
        Assert.Null(IonicComms.finishedWith);
    }

    [Fact]
    public void SimpleClientStartsItsOwnClient()
    {
        // Reset instead of Start, so the only NetworkManager is this one; the client uses its
        // address and the default port 7777.
        Engine.Reset();
        GameObject client = new GameObject("Client");
        client.AddComponent<NetworkManager>().networkAddress = "10.0.0.9";
        client.AddComponent<SimpleClient>();
        Engine.Frame();
        Assert.Equal("10.0.0.9:7777", client.GetComponent<NetworkManager>().clientStartedFor);
    }

    static int[,] Generate(int seed, int percentage)
    {
        // Builds a 10×10 map from the given seed and fill percentage; it is generated during the
        // frame, and Map.GetMap returns the latest map.
        MapGenerator generator = new GameObject("Generated").AddComponent<MapGenerator>();
        generator.width = generator.height = 10;
        generator.seed = seed;
        generator.randomFillPercentage = percentage;
        generator.tilePrefab = Program.tilePrefab;
        Engine.Frame();
        return Map.GetMap();
    }

    [Fact]
    public void MapIsSeededFilledAndCentred()
    {
        Start();
        int[,] map = Map.GetMap();
        // Tiles are the children of the "Map" object, ordered column by column (index x * 10 + y).
        Transform[] tiles = Engine.objects.First(o => o.name == "Map").transform.children.ToArray();
        Assert.Equal(100, tiles.Length);
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                // Tiles are centred on the origin: index 0 sits at (-4.5, -4.5) and index 99 at
                // (4.5, 4.5).
                Assert.Equal(new Vector2(x - 4.5f, y - 4.5f), (Vector2)tiles[x * 10 + y].position);
                // A wall (1) is black and floor is white.
                Assert.Equal(map[x, y] == 1 ? Color.black : Color.white, tiles[x * 10 + y].GetComponent<SpriteRenderer>().color);
            }
        }
        Assert.Contains(0, map.Cast<int>());
        Assert.Contains(1, map.Cast<int>());
        // The scene's map must equal a fresh map with seed 7 and 30 % fill, so generation is
        // deterministic for a given seed.
        Assert.Equal(map, Generate(7, 30));
        // 0 % fill gives an all-floor map and 100 % an all-wall map.
        Assert.All(Generate(7, 0).Cast<int>(), tile => Assert.Equal(0, tile));
        Assert.All(Generate(7, 100).Cast<int>(), tile => Assert.Equal(1, tile));
    }

    [Fact]
    public void ButtonsSitInTheCameraCorners()
    {
        ButtonScaler buttons = Start().playerCamera.GetComponent<ButtonScaler>();
        // The half-width of the view in world units, minus half a unit: on a 16:9 screen, 17.78 /
        // 2 - 0.5 ≈ 8.39. Toss buttons sit top-left and bottom-right, evade buttons bottom-left
        // and top-right, half a unit in from each edge.
        float x = Screen.width / (Screen.height / 10f) / 2 - 0.5f;
        At(-x, 4.5f, buttons.leftTossButton.transform);
        At(x, -4.5f, buttons.rightTossButton.transform);
        At(-x, -4.5f, buttons.leftEvadeButton.transform);
        At(x, 4.5f, buttons.rightEvadeButton.transform);
    }

    [Fact]
    public void ClickWalksAndTurnsThePlayer()
    {
        Player local = Start();
        Player guest = Join(-3, 3);    // takes no input here
        Click(1.5f, -1.5f);
        Program.Seconds(1);
        At(1.5f, -1.5f, local.transform);
        At(-3, 3, guest.transform);
        // The player's up axis turns toward the walk direction: (1.5, -1.5) normalised is (0.7071,
        // -0.7071).
        Assert.Equal(0.7071f, local.transform.up.x, 0.001f);
        Assert.Equal(-0.7071f, local.transform.up.y, 0.001f);
    }

    [Fact]
    public void CameraKeepsItsOffset()
    {
        Player local = Start();
        local.Move(new Vector2(-3, 2));
        Program.Seconds(2);
        At(-3, 2, local.transform);
        At(-3, 2, local.playerCamera.transform);
        // The camera follows x and y but keeps z at -10.
        Assert.Equal(-10, local.playerCamera.transform.position.z);
    }

    [Fact]
    public void PickupTakesUpToTwo()
    {
        Player local = Start();
        // Walking to (2.5, 0) passes the shurikens at (2, 0) and (3, 0), and both become children
        // of the player.
        Click(2.5f, 0);
        Program.Seconds(1);
        Assert.All(Program.shurikens.Take(2), s => Assert.Equal(local.transform, s.transform.parent));
        // With shurikens carried, the toss icon's alpha is 205; with none it is 50, as checked at
        // the end of the toss test.
        Assert.Equal(205, Alpha(Hud(local).tossImage));
        local.Move(new Vector2(4.5f, 0));
        Program.Seconds(1);
        // The third shuriken stays free after another walk, so at most two are carried.
        Assert.Null(Program.shurikens[2].transform.parent);
    }

    [Fact]
    public void TossThrowsTheOldestUntilRangeOrEdge()
    {
        Player local = Start();
        // A toss with nothing carried throws nothing.
        local.Toss();
        Engine.Frame();
        Assert.DoesNotContain(Program.shurikens, Flying);
        Click(2.5f, 0);
        Program.Seconds(1);
        local.Toss();
        Program.Seconds(0.2f);
        Shuriken first = Program.shurikens[0];
        // The oldest shuriken, shurikens[0], flies first at 5 units/s along the facing direction
        // (+x after walking right), while the second stays carried.
        Assert.Equal(5, first.GetComponent<Rigidbody2D>().velocity.x, 0.001f);
        Assert.Equal(first.GetComponent<Rotator>().speed, first.GetComponent<Rigidbody2D>().angularVelocity);
        Assert.Equal(local.transform, Program.shurikens[1].transform.parent);
        Program.Seconds(1);
        // From x 2.5 at 5 units/s it reaches the edge at x 5 in 0.5 s; it then stops, its spin is
        // zeroed and Pickup is re-enabled.
        Assert.InRange(first.transform.position.x, 5, 5.2f);    // stopped at the map's edge
        Assert.False(Flying(first));
        Assert.Equal(0, first.GetComponent<Rigidbody2D>().angularVelocity);
        Assert.True(first.GetComponent<Pickup>().enabled);

        local.Move(new Vector2(-4, 4));
        Program.Seconds(3);
        local.TossInDirection(new Vector2(1, -1));
        // 2.5 s covers the 10-unit range at 5 units/s (2 s). Thrown diagonally from (-4, 4), it
        // stops near (3.07, -3.07), still inside the map.
        Program.Seconds(2.5f);
        Vector2 flown = Program.shurikens[1].transform.position - local.transform.position;
        Assert.InRange(flown.magnitude, 9.8f, 10.1f);    // stopped after its range
        Assert.False(Flying(Program.shurikens[1]));
        Assert.Equal(50, Alpha(Hud(local).tossImage));
    }

    [Fact]
    public void HitKillsTheVictimAndScoresTheThrower()
    {
        Player local = Start();
        // Waiting 2 s lets the local player's spawn evasion end, so the guest's throw can kill it.
        Program.Seconds(2);
        Player guest = Join(3, 0.6f);    // on the shuriken at (3, 0)
        guest.TossInDirection(new Vector2(-1, 0));
        Program.Seconds(1);
        Assert.Equal("Death: 1", Hud(local).deaths.text);
        Assert.Equal("You were hit by Guest1", Hud(local).lastHitInfo.text);
        Assert.True(local.IsEvasion());    // respawned
        Assert.Null(Program.shurikens[1].transform.parent);    // a flying shuriken is not picked up
        Assert.Equal(1, Field<int>(guest.GetComponent<Score>(), "hits"));

        // The local player waits out its new spawn evasion and then throws at the guest from the
        // left on the same row, y 0.6.
        Program.Seconds(1.5f);
        local.Move(new Vector2(1.5f, 0.6f));
        Program.Seconds(1);
        local.TossInDirection(new Vector2(1, 0));
        Program.Seconds(0.5f);
        Assert.Equal(new[] { "Hit: 1", "Score: 1", "You hit Guest1" }, new[] { Hud(local).hits.text, Hud(local).score.text, Hud(local).lastHitInfo.text });
        Assert.Equal(1, Field<int>(guest.GetComponent<Score>(), "deaths"));
    }

    [Fact]
    public void EvasionLastsOneSecondWithAFiveSecondCooldown()
    {
        Player local = Start();
        SpriteRenderer body = local.GetComponent<SpriteRenderer>();
        // A newly spawned player starts in evasion, shown by the yellow tint, and the evasion ends
        // within 2.1 s.
        Assert.True(local.IsEvasion());
        Assert.Equal(yellow, body.color);
        Program.Seconds(2.1f);
        Assert.False(local.IsEvasion());
        Assert.Equal(Color.white, body.color);
        local.Evade();
        Engine.Frame();
        Assert.False(local.IsEvasion());    // the spawn cooldown lasts about 6 s
        Program.Seconds(4.5f);
        // Alpha 205 marks evade as ready after about 6.7 s in total; alpha 50 marks it as used.
        Assert.Equal(205, Alpha(Hud(local).evadeImage));
        local.Evade();
        Engine.Frame();
        Assert.True(local.IsEvasion());
        Assert.Equal(yellow, body.color);
        Assert.Equal(50, Alpha(Hud(local).evadeImage));
        Program.Seconds(1.1f);
        Assert.False(local.IsEvasion());
        Assert.Equal(Color.white, body.color);
        // 1.1 s after the evasion started, the 5 s cooldown still blocks a new one; 4 s later (5.1
        // s in total) it is allowed again.
        local.Evade();
        Engine.Frame();
        Assert.False(local.IsEvasion());
        Program.Seconds(4);
        local.Evade();
        Engine.Frame();
        Assert.True(local.IsEvasion());
    }

    [Fact]
    public void StreaksAreBroadcastFromThree()
    {
        Player local = Start();
        Score score = Join(-3, 3).GetComponent<Score>();
        score.Hit();
        Engine.Frame();
        score.Hit();
        Engine.Frame();
        // The guest's streak is broadcast to the other player's HUD, and only from the third hit.
        Assert.Equal("", Hud(local).broadcastInfo.text);
        score.Hit();
        Engine.Frame();
        Assert.Equal("Guest1 is on a killing spree", Hud(local).broadcastInfo.text);
    }

    [Fact]
    public void TwoSticksMoveAndToss()
    {
        Player local = Start(prefab =>
        {
            JoyStickController added = prefab.AddComponent<JoyStickController>();
            added.leftController = Stick(prefab);
            added.rightController = Stick(prefab);
        });
        JoyStickController sticks = local.GetComponent<JoyStickController>();
        // Pushing the left stick 0.3 to the right moves the player one frame's worth, 0.02 units,
        // so speed is applied per second of game time.
        sticks.leftController.GetTouchPosition = new Vector2(0.3f, 0);
        Engine.Frame();
        At(0.02f, 0, local.transform);    // 1 unit/s, not per frame
        Program.Seconds(5);    // picks up the shurikens at (2, 0) and (3, 0) on its way
        // Over 5 s the player would pass x 5, but it is held at 4.9, just inside the map's edge.
        At(4.9f, 0, local.transform);
        sticks.leftController.GetTouchPosition = Vector2.zero;
        TossesPastHalfOncePerHalfSecond(sticks.rightController, new Vector2(-1, 0));
    }

    /// <summary>The stick, carrying two shurikens, pushed to 0.5 and then to 0.6 that way.</summary>
    static void TossesPastHalfOncePerHalfSecond(SimpleTouchController stick, Vector2 direction)
    {
        // A push of exactly 0.5 does not toss; 0.6 tosses at once. The stick stays pushed, and the
        // second toss comes only after 0.5 s: not yet at 0.4 s, done by 0.6 s.
        stick.GetTouchPosition = direction * 0.5f;
        Engine.Frame();
        Assert.DoesNotContain(Program.shurikens, Flying);
        stick.GetTouchPosition = direction * 0.6f;
        Engine.Frame();
        Assert.True(Flying(Program.shurikens[0]));
        Program.Seconds(0.4f);
        Assert.False(Flying(Program.shurikens[1]));
        Program.Seconds(0.2f);
        Assert.True(Flying(Program.shurikens[1]));
    }

    [Fact]
    public void MoveStickMovesAtItsSpeedInsideTheMap()
    {
        Player local = Start(prefab => prefab.AddComponent<JoyStickMoveController>().controller = Stick(prefab));
        local.GetComponent<JoyStickMoveController>().controller.GetTouchPosition = new Vector2(0, -0.5f);
        Program.Seconds(1);
        // Half a push down for 1 s moves the player only 0.03 units.
        At(0, -0.03f, local.transform);
        // Placed at -4.99, past the allowed -4.9; one frame pulls it back to -4.9.
        local.transform.position = new Vector2(0, -4.99f);
        Engine.Frame();
        At(0, -4.9f, local.transform);
    }

    [Fact]
    public void TossStickTossesPastHalfOncePerHalfSecond()
    {
        Player local = Start(prefab => prefab.AddComponent<JoyStickTossController>().controller = Stick(prefab));
        // Picks up the two shurikens at (2, 0) and (3, 0) first, so the stick has two to throw.
        Click(2.5f, 0);
        Program.Seconds(1);
        TossesPastHalfOncePerHalfSecond(local.GetComponent<JoyStickTossController>().controller, new Vector2(0, 1));
    }
}
