using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a level as the example does, on a clean engine and a new round.
/// </summary>
internal static class TestScene
{
    public const float Tile = 10.24f;

    public static Level Load(bool randomMap)
    {
        EngineLoop.Reset();
        GameStateController.winner = "none";
        GameStateController.Revealed = false;
        GameStateController.GamePlayIsFrozen = false;
        PlayerStats.AliveHumans = 3;
        return new Level(randomMap);
    }

    public static void Frame()
    {
        EngineLoop.Step(1 / 60f);
    }

    /// <summary>
    /// The map's tiles, each as its id and the grid cell (row, column) of its centre.
    /// </summary>
    public static List<(int Id, float Row, float Column)> MapTiles()
    {
        Transform map = GameObject.Find("MapContainer").transform;
        List<(int, float, float)> tiles = new List<(int, float, float)>();
        for (int i = 0; i < map.childCount; i++)
        {
            Transform tile = map.GetChild(i);
            int id = int.Parse(tile.gameObject.name.Replace("Tile", "").Replace("(Clone)", ""));
            // Rounded to the half cell, where a room's tile may be centred.
            tiles.Add((id, (float)Math.Round(-tile.position.y / Tile * 2) / 2, (float)Math.Round(tile.position.x / Tile * 2) / 2));
        }
        return tiles;
    }

    public static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
