/*
 * Main either imports a Spriter file or runs a level. To run one, it parses the arguments into a
 * map choice, a run length, held axis values and hits. It builds the Level and steps one frame so
 * Awake and Start have run. It then applies each hit, runs the level for the given seconds and
 * prints the result. Print rebuilds the map grid from the tiles' positions and then reports each
 * player, the splash camera and the timer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using SpriterDotNetUnity;
using UnityEditor;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the scene that a level holds, runs its frames, feeds the
/// input, prints the screen; or plays the editor's part for the Spriter import hook.
/// </summary>
public static class Program
{
    private const string Usage = "usage: Example [random] [seconds=N] [AXIS=VALUE ...] [hit=PlayerN|android ...]\n"
        + "       Example import FILE.scml";

    public static int Main(string[] args)
    {
        // Import is chosen only when there are exactly two arguments and the first is "import".
        if (2 == args.Length && "import" == args[0])
        {
            Import(args[1]);
            return 0;
        }
        bool randomMap = false;
        double seconds = 2;
        List<string> hits = new List<string>();
        foreach (string arg in args)
        {
            // Every argument except "random" must hold exactly one '=', so "seconds=3" splits into
            // two parts, while "seconds" or "a=b=c" prints the usage.
            string[] pair = arg.Split('=');
            if ("random" == arg)
            {
                randomMap = true;
            }
            else if (2 != pair.Length)
            {
                Console.Error.WriteLine(Usage);
                return 1;
            }
            else if ("seconds" == pair[0])
            {
                seconds = double.Parse(pair[1], CultureInfo.InvariantCulture);
            }
            else if ("hit" == pair[0])
            {
                hits.Add(pair[1]);
            }
            else
            {
                // Any other key names an input axis, and Input holds that value for the whole run;
                // "Horizontal=1", for example, keeps the axis at 1.
                Input.SetAxis(pair[0], float.Parse(pair[1], CultureInfo.InvariantCulture));
            }
        }

        Level level = new Level(randomMap);
        // This first frame runs GameStateController.Awake, so GameStateController.Android is set
        // before any hit names "android".
        EngineLoop.Step(1 / 60f);
        foreach (string hit in hits)
        {
            GameObject player = Array.Find(level.Players, p => p.name == hit);
            // "android" means whichever player Awake chose; any other value must match a player's
            // name exactly.
            PlayerStats target = "android" == hit ? GameStateController.Android : player?.GetComponent<PlayerStats>();
            if (null == target)
            {
                // Hits before a bad one have already been applied when this returns 1.
                Console.Error.WriteLine(Usage);
                return 1;
            }
            // Each hit argument deals one damage, so naming a player twice deals two.
            target.TakeDamage(1);
        }
        Level.Run(seconds);
        Print(level);
        return 0;
    }

    /// <summary>
    /// The editor's part: runs the static constructor of each [InitializeOnLoad] class, as the
    /// editor does when it loads the scripts, then imports the Spriter file.
    /// </summary>
    public static void Import(string scmlPath)
    {
        // Type constructors run at most once, so a class that has already been initialised is not
        // initialised again.
        foreach (Type type in typeof(MapController).Assembly.GetTypes())
        {
            if (type.IsDefined(typeof(InitializeOnLoadAttribute), false))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
        }
        SpriterImporter.Import(scmlPath);
    }

    private static void Print(Level level)
    {
        Console.WriteLine();
        GameObject map = GameObject.Find("MapContainer");
        GameObject background = GameObject.Find("BackgroundContainer");
        if (null == map)
        {
            Console.WriteLine("No map was built.");
        }
        else
        {
            // Each tile's id at the grid cell under its centre; rows run down the negative y axis.
            string[,] cells = new string[level.Map._gameGridHeight, level.Map._gameGridWidth];
            for (int i = 0; i < map.transform.childCount; i++)
            {
                Transform tile = map.transform.GetChild(i);
                // Rows count down from zero, so a tile centred at y equal to -3 times _tileSize
                // lands in row 3.
                int row = (int)Math.Round(-tile.position.y / MapController._tileSize);
                int column = (int)Math.Round(tile.position.x / MapController._tileSize);
                // A tile named "Tile5(Clone)" prints as "5".
                cells[row, column] = tile.gameObject.name.Replace("Tile", "").Replace("(Clone)", "");
            }
            Console.WriteLine("Map, " + map.transform.childCount + " tiles, each id at the grid cell under its centre:");
            for (int row = 0; row < cells.GetLength(0); row++)
            {
                for (int column = 0; column < cells.GetLength(1); column++)
                {
                    // Cells with no tile print as ".", and every cell is padded to three
                    // characters.
                    Console.Write((cells[row, column] ?? ".").PadLeft(3));
                }
                Console.WriteLine();
            }
            Console.WriteLine("Background tiles: " + background.transform.childCount);
        }
        foreach (GameObject player in level.Players)
        {
            // Find looks only at the scene, so a player that was destroyed, and left the scene at
            // the end of its frame, is reported as removed.
            if (null == GameObject.Find(player.name))
            {
                Console.WriteLine(player.name + ": removed");
                continue;
            }
            PlayerStats stats = player.GetComponent<PlayerStats>();
            Animator body = player.GetComponent<Animator>();
            // Child 0 is the legs object that Level adds to each player.
            Animator legs = player.transform.GetChild(0).GetComponent<Animator>();
            Console.WriteLine(player.name + ": at " + Format(player.transform.position)
                + ", rotation " + Format(player.transform.eulerAngles.z) + ", health " + stats.Health
                + ", android " + stats.Android + ", " + Flags(body, "moving", "strafing", "scanner", "gun", "trap")
                + "; legs " + Flags(legs, "walking", "strafing"));
        }
        Transform camera = level.SplashCam.transform;
        Console.WriteLine("Splash camera: " + (camera.GetComponent<Camera>().enabled ? "on" : "off")
            + " at " + Format(camera.position));
        Console.WriteLine("Timer: " + level.Timer.text);
    }

    private static string Flags(Animator animator, params string[] names)
    {
        // A flag the animator never set reads as False.
        return string.Join(", ", Array.ConvertAll(names, name => name + " " + animator.GetBool(name)));
    }

    private static string Format(Vector3 v)
    {
        return "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")";
    }

    private static string Format(float f)
    {
        // The invariant culture always uses '.', and at most two decimals are kept, so 2.5 prints
        // "2.5" and 3 prints "3".
        return f.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
