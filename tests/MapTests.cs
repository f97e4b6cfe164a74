/*
 * Checks the tile map that a level builds on its first frame, for both a map read from CSV and a
 * random map. Each test calls TestScene.Load, may change the Map fields, and only then runs a
 * frame, so the build uses the changed fields. MapTiles then reads every tile back as its id and
 * the cell of its centre. Those tuples are compared with counts, exact cells, a flood fill over
 * hallways and rooms, and captured console errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    [Fact]
    public void CsvMap_BuildsEachIdOfTheFile_AndPlayersStandOnTheDefaults()
    {
        Level level = TestScene.Load(false);
        TestScene.Frame();

        // The background has one child for each cell of a 40 by 35 area (1400 in all), apart from
        // the map's own tiles.
        Assert.Equal(40 * 35, GameObject.Find("BackgroundContainer").transform.childCount);
        var tiles = TestScene.MapTiles();
        // Of the 102 tiles, 66 have id 11 and 31 have ids 1 to 10, which leaves 5 room tiles such
        // as the two checked below.
        Assert.Equal(102, tiles.Count);
        Assert.Equal(66, tiles.Count(t => 11 == t.Id));
        Assert.Equal(31, tiles.Count(t => t.Id >= 1 && t.Id <= 10));
        // Room 40 (3 by 3) anchored at row 2, column 2; room 20 (2 high, 3 wide) at row 2, column 8.
        Assert.Contains((40, 3f, 3f), tiles);
        // The centre is the anchor plus half of the size less one: row 2 + (2 - 1) / 2 = 2.5 and
        // column 8 + (3 - 1) / 2 = 9.
        Assert.Contains((20, 2.5f, 9f), tiles);
        Vector3 player1 = level.Players[0].transform.position;
        // Rows run down the screen, so row 7 sits at y = -7 tiles, and column 1 sits at x = 1
        // tile.
        Assert.Equal(1 * TestScene.Tile, player1.x, 3);
        Assert.Equal(-7 * TestScene.Tile, player1.y, 3);
    }

    [Fact]
    public void CsvMapAtTheGivenPath_WithCrLfLineEndingsAndATrailingNewline_IsBuilt()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "CrLfMap.csv");
        // The second row ends in an empty field and the text ends in a CR LF. The test expects 8
        // tiles for the 9 cells, so the empty cell builds nothing.
        File.WriteAllText(file, "11,11,11\r\n11,5,\r\n11,11,11\r\n");
        try
        {
            Level level = TestScene.Load(false);
            // The path is given without an extension and relative to Resources, where the file
            // above was written. The size fields must match the 3 by 3 file.
            level.Map._pathToMapCsvFromAssets = "CrLfMap";
            level.Map._gameGridHeight = 3;
            level.Map._gameGridWidth = 3;
            TestScene.Frame();

            var tiles = TestScene.MapTiles();
            Assert.Equal(7, tiles.Count(t => 11 == t.Id));
            Assert.Contains((5, 1f, 1f), tiles);
            Assert.Equal(8, tiles.Count);
        }
        finally
        {
            // The file is deleted even when an assertion fails, so no other run can read it.
            File.Delete(file);
        }
    }

    // Each room's height and width, as the rooms are drawn.
    private static readonly Dictionary<int, (int Height, int Width)> RoomSizes = new Dictionary<int, (int, int)>
    {
        { 20, (2, 3) }, { 21, (2, 3) }, { 22, (2, 3) }, { 25, (3, 2) }, { 30, (2, 4) }, { 31, (2, 4) },
        { 35, (4, 2) }, { 40, (3, 3) }, { 45, (3, 4) }, { 46, (3, 4) }, { 50, (4, 3) },
    };

    [Fact]
    public void RandomMap_HasABorderAndRoomsJoinedByHallways_AndPlayersStandOnRoomAnchors()
    {
        Level level = TestScene.Load(true);
        string output = TestScene.Capture(TestScene.Frame);

        var tiles = TestScene.MapTiles();
        // On the default 15 by 20 grid the border holds 2 × 20 + 2 × 13 = 66 cells.
        Func<(int Id, float Row, float Column), bool> onBorder = t => 0 == t.Row || 14 == t.Row || 0 == t.Column || 19 == t.Column;
        Assert.Equal(66, tiles.Count(onBorder));
        Assert.All(tiles.Where(onBorder), t => Assert.Equal(11, t.Id));
        // Inside the border, each tile is either a hallway (id 5) or one of the room ids in
        // RoomSizes.
        Assert.All(tiles.Where(t => !onBorder(t)), t => Assert.True(5 == t.Id || RoomSizes.ContainsKey(t.Id)));
        HashSet<(int, int)> halls = tiles.Where(t => 5 == t.Id).Select(t => ((int)t.Row, (int)t.Column)).ToHashSet();
        Assert.NotEmpty(halls);

        // A room's tile is centred on its footprint, whose top-left cell is the room's anchor.
        List<(int, int)[]> rooms = new List<(int, int)[]>();
        foreach (var room in tiles.Where(t => RoomSizes.ContainsKey(t.Id)))
        {
            (int height, int width) = RoomSizes[room.Id];
            // Reverses the centring: room 20 centred at (2.5, 9) gives top 2.5 - 0.5 = 2 and left
            // 9 - 1 = 8.
            int top = (int)Math.Round(room.Row - (height - 1) / 2f);
            int left = (int)Math.Round(room.Column - (width - 1) / 2f);
            // Cell k is taken row by row, so element 0 of each array is the room's anchor.
            rooms.Add(Enumerable.Range(0, height * width).Select(k => (top + k / width, left + k % width)).ToArray());
        }
        // Turns each player's position back into a (row, column) cell, with the row taken from -y.
        var players = level.Players.Select(p => ((int)Math.Round(-p.transform.position.y / TestScene.Tile), (int)Math.Round(p.transform.position.x / TestScene.Tile)));
        Assert.Equal(4, players.Distinct().Count());
        Assert.Subset(rooms.Select(r => r[0]).ToHashSet(), players.ToHashSet());

        // Every room that a hallway touches is reached from the others through hallways and rooms.
        Func<(int Row, int Column), IEnumerable<(int, int)>> neighbours = c => new[] { (c.Row - 1, c.Column), (c.Row + 1, c.Column), (c.Row, c.Column - 1), (c.Row, c.Column + 1) };
        // Keeps only the rooms with a cell whose up, down, left or right neighbour is a hallway.
        var touched = rooms.Where(r => r.SelectMany(neighbours).Any(halls.Contains)).ToList();
        Assert.DoesNotContain("could not be joined", output);
        HashSet<(int, int)> open = halls.Concat(rooms.SelectMany(r => r)).ToHashSet();
        // Flood fills from the first touched room's anchor. Where(reached.Add) marks a cell and
        // lets it through only the first time it is seen, so each cell is queued once.
        HashSet<(int, int)> reached = new HashSet<(int, int)> { touched[0][0] };
        Queue<(int, int)> frontier = new Queue<(int, int)>(reached);
        while (0 < frontier.Count)
        {
            foreach (var next in neighbours(frontier.Dequeue()).Where(open.Contains).Where(reached.Add))
            {
                frontier.Enqueue(next);
            }
        }
        Assert.All(touched, r => Assert.Contains(r[0], reached));
    }

    [Fact]
    public void RandomMap_WhereNoRoomFits_IsBuiltWithItsBorderAlone()
    {
        // On a 4 by 4 grid the border leaves a 2 by 2 interior. Every room in RoomSizes is at
        // least 2 by 3, so none fits, and the 12 border cells are all that is built.
        Level level = TestScene.Load(true);
        level.Map._gameGridHeight = 4;
        level.Map._gameGridWidth = 4;
        TestScene.Frame();

        var tiles = TestScene.MapTiles();
        Assert.Equal(12, tiles.Count);
        Assert.All(tiles, t => Assert.Equal(11, t.Id));
    }

    /// <summary>
    /// Heights and widths outside 1 to 50 fail the range check. The default CSV has 15 rows of 20
    /// ids, so 14 rows or 19 columns fail the size match instead.
    /// </summary>
    [Theory]
    [InlineData(51, 20, "The given game height is outside legal limits. Must be between 1 and 50.")]
    [InlineData(15, 0, "The given game width is outside legal limits. Must be between 1 and 50.")]
    [InlineData(14, 20, "The number of rows in the room ids file did not match the expected 14")]
    [InlineData(15, 19, "The number of room ids in the following row did not match the expected 19")]
    public void BadGridSizeOrCsv_LogsItsErrorAndBuildsNoMap(int height, int width, string error)
    {
        Level level = TestScene.Load(false);
        level.Map._gameGridHeight = height;
        level.Map._gameGridWidth = width;

        string output = TestScene.Capture(TestScene.Frame);

        Assert.Contains("Error: " + error, output);
        // The parse failure message follows only the CSV size errors, never the range errors.
        Assert.Equal(error.StartsWith("The number"), output.Contains("Error: Failed to parse file."));
        Assert.Null(GameObject.Find("MapContainer"));
    }
}
