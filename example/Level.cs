using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that a level holds, every field set as an inspector would set it.
/// </summary>
public class Level
{
    public readonly MapController Map;
    public readonly GameObject[] Players = new GameObject[4];
    public readonly GameObject Reveal;
    public readonly GameObject AndWin;
    public readonly GameObject HumWin;
    public readonly SplashScreenCam SplashCam;
    public readonly Text Timer;

    public Level(bool randomMap)
    {
        GameObject map = new GameObject("MapController");
        Map = map.AddComponent<MapController>();
        Map._generateMapAuto = randomMap;
        Map._pathToMapCsvFromAssets = "map3_15x20";

        PlayerStats[] stats = new PlayerStats[4];
        for (int i = 0; i < 4; i++)
        {
            Players[i] = new GameObject("Player" + (i + 1));
            // Each player's tag equals its name, "Player1" to "Player4".
            Players[i].tag = Players[i].name;
            Players[i].AddComponent<Rigidbody2D>();
            Players[i].AddComponent<Animator>();
            Players[i].AddComponent<Movement>();
            stats[i] = Players[i].AddComponent<PlayerStats>();
            // The legs object is each player's only child, so Program.Print reads it back as child
            // 0.
            GameObject legs = new GameObject(Players[i].name + "Legs");
            legs.transform.parent = Players[i].transform;
            legs.AddComponent<Animator>();
            legs.AddComponent<AudioSource>();
            legs.AddComponent<legsmove>();
        }

        PlayerSpawnController spawns = new GameObject("PlayerSpawnController").AddComponent<PlayerSpawnController>();
        spawns._mapController = map;
        spawns._player1 = Players[0];
        spawns._player2 = Players[1];
        spawns._player3 = Players[2];
        spawns._player4 = Players[3];
        // Hallway cells of the CSV map.
        spawns._defaultP1X = 1;
        spawns._defaultP1Y = 7;
        spawns._defaultP2X = 18;
        spawns._defaultP2Y = 7;
        spawns._defaultP3X = 7;
        spawns._defaultP3Y = 4;
        spawns._defaultP4X = 6;
        spawns._defaultP4Y = 9;

        // Players must be set before the first EngineLoop.Step, because GameStateController.Awake
        // picks the android from this array.
        new GameObject("GameStateController").AddComponent<GameStateController>().Players = stats;

        // The markers sit at x 0, 100 and 200, all at y 200.
        Reveal = Marker("Reveal", 0);
        AndWin = Marker("AndWin", 100);
        HumWin = Marker("HumWin", 200);
        GameObject camera = new GameObject("SplashCamera");
        camera.AddComponent<Camera>();
        SplashCam = camera.AddComponent<SplashScreenCam>();
        SplashCam.Camera = camera;
        SplashCam.Reveal = Reveal;
        SplashCam.AndWin = AndWin;
        SplashCam.HumWin = HumWin;

        GameObject text = new GameObject("Timer");
        Timer = text.AddComponent<Text>();
        text.AddComponent<timer>().splashcam = SplashCam;
    }

    /// <summary>
    /// Runs frames at about 60 a second of real time for the given seconds.
    /// </summary>
    public static void Run(double seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        // The clock is checked before each sleep, so the last frame can end a little past the
        // given seconds; a value of zero or less runs no frame.
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            Thread.Sleep(16);
            double now = clock.Elapsed.TotalSeconds;
            // Each frame's time is measured rather than fixed, so a slow frame moves bodies
            // further; at about 16 ms a frame, two seconds give roughly 120 frames.
            EngineLoop.Step((float)(now - last));
            last = now;
        }
    }

    private static GameObject Marker(string name, float x)
    {
        GameObject marker = new GameObject(name);
        marker.transform.position = new Vector3(x, 200, 0);
        return marker;
    }
}
