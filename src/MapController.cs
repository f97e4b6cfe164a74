using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MapController : MonoBehaviour
{
    #region variables
    #region consts
    /// <summary>
    /// The absolute minimum dimension for map height.
    /// </summary>
    private const int _minHeight = 1;
    /// <summary>
    /// The absolute maximum dimension for map height.
    /// </summary>
    private const int _maxHeight = 50;
    /// <summary>
    /// The absolute minimum dimension for map width.
    /// </summary>
    private const int _minWidth = 1;
    /// <summary>
    /// The absolute maximum dimension for map width.
    /// </summary>
    private const int _maxWidth = 50;
    /// <summary>
    /// The side length of a square tile
    /// </summary>
    public const float _tileSize = 10.24f;
    #endregion consts
    #region public fields
    /// <summary>
    /// Grid dimensions in tiles; Awake rejects values outside 1 to 50 before anything is built.
    /// </summary>
    public int _gameGridWidth = 20;
    public int _gameGridHeight = 15;
    public bool _generateMapAuto;
    public string _pathToMapCsvFromAssets = "Insert Path Here";
    /// <summary>
    /// Compared against areaTotal divided by the grid area, so it acts as a fraction of 1; any
    /// value at or above 1 leaves the fill check always true, and generation then stops only on
    /// trials or room count.
    /// </summary>
    public float _percentageOfRoomsAsFloat = 0.2f;
    public int _backGroundEdgeBuffer = 10;
    /// <summary>
    /// Serves twice: as the count of failed placements before random generation stops, and as the
    /// number of random positions tried for each single room.
    /// </summary>
    public int _numTrialsAllowed = 25;
    public int _maxNumRooms = 10;
    #endregion public fields
    #region private fields
    private GameObject _gameGridParent;
    private GameObject[,] _gameGridObjectArray;
    private int[,] _gameGridIds;
    private bool _gameGridReady;
    private string _fullPathToMapCsv = String.Empty;
    private Dictionary<int, GameObject> _tilePrefabDictionary;
    private GameObject _tilePrefabWall;
    //Make sure that this array does not contain the ids 1-11
    private int[] _validRoomTiles = { 20, 21, 22, 25, 30, 31, 35, 40, 45, 46, 50 };
    #endregion private fields
    #endregion variables

    #region methods
    /// <summary>
    /// Steps run in this order because background generation needs the wall prefab loaded by
    /// InitializeTileDictionary, and the id grid must be allocated before random generation or the
    /// CSV parse writes into it.
    /// </summary>
    private void Awake()
    {
        InitializeTileDictionary();

        // An out-of-range size logs an error and returns, leaving the map unbuilt and _gameGridIds
        // null.
        if (_minHeight > _gameGridHeight || _maxHeight < _gameGridHeight)
        {
            Debug.LogError("The given game height is outside legal limits. Must be between " + _minHeight + " and " + _maxHeight + ".");
            return;
        }
        if (_minWidth > _gameGridWidth || _maxWidth < _gameGridWidth)
        {
            Debug.LogError("The given game width is outside legal limits. Must be between " + _minWidth + " and " + _maxWidth + ".");
            return;
        }
        if (!GenerateBackground())
        {
            Debug.LogError("Failed to generate background.");
            return;
        }

        _gameGridIds = new int[_gameGridHeight, _gameGridWidth];
        if (_generateMapAuto)
        {
            if (!GenerateRandomMap())
            {
                Debug.LogError("The random map generation failed.");
                _gameGridReady = false;
                return;
            }
            _gameGridReady = true;
        }
        else
        {
            if (!ParseCsv())
            {
                Debug.LogError("Failed to parse file.");
                _gameGridReady = false;
                return;
            }
            _gameGridReady = true;
        }
        // This still runs when an earlier branch returned false, but it refuses to build while
        // _gameGridReady is false.
        if (!GenerateMapFromIdArray())
        {
            Debug.LogError("Map generation failed.");
            return;
        }
    }
    #region initializers
    /// <summary>
    /// Generates the fringe of empty space surrounding the map playing field, such that
    /// the edges of the window when zoomed in are filled with this space.
    /// </summary>
    private bool GenerateBackground()
    {
        if (null == _tilePrefabWall)
        {
            Debug.LogError("Wall prefab was not initialized.");
            return false;
        }
        // The buffer extends the loops below past the grid on every side, so a negative value
        // would shrink or skip the fill.
        if (0 > _backGroundEdgeBuffer)
        {
            Debug.LogError("The background buffer given is negative, which is illegal.");
            return false;
        }
        GameObject bkgContainer = new GameObject("BackgroundContainer");
        // Rows map to negative y and columns to positive x, so row i sits at y = -10.24 * i; with
        // a buffer of 10 on a 20 by 15 grid this places 40 by 35 wall tiles.
        for (int i = 0 - _backGroundEdgeBuffer; i < (_gameGridHeight + _backGroundEdgeBuffer); i++)
        {
            for (int j = 0 - _backGroundEdgeBuffer; j < (_gameGridWidth + _backGroundEdgeBuffer); j++)
            {
                Vector3 position = new Vector3(_tileSize * j, _tileSize * i * -1, 0);
                Quaternion rotation = _tilePrefabWall.transform.rotation;
                GameObject thisTile = Instantiate(_tilePrefabWall, position, rotation) as GameObject;
                thisTile.transform.parent = bkgContainer.transform;
            }
        }
        return true;
    }
    private void InitializeTileDictionary()
    {
        _tilePrefabDictionary = new Dictionary<int, GameObject>();

        //load the prefabs staticly
        for (int i = 1; i <= 11; i++)
        {
            GameObject tilePrefab = Resources.Load("Prefabs/Tile" + i) as GameObject;
            _tilePrefabDictionary.Add(i, tilePrefab);
        }

        foreach (int valid in _validRoomTiles)
        {
            _tilePrefabDictionary.Add(valid, Resources.Load("Prefabs/Tile" + valid) as GameObject);
        }
        _tilePrefabWall = Resources.Load("Prefabs/TileWall") as GameObject;
    }
    /// <summary>
    /// Reads in the contents of a csv file and interprets the contents as room ids. The first
    /// goal of this function is to verify the legality of the csv file. 
    /// </summary>
    /// <returns>
    /// A boolean value that is TRUE if the file is legal. Otherwise, false.
    /// </returns>
    private bool ParseCsv()
    {
        //Load a csv file into a string.
        TextAsset mapData = Resources.Load(_pathToMapCsvFromAssets) as TextAsset;
        // Rows may end in any platform's line ending, and a trailing newline adds no row.
        string mapDataAsString = mapData.text.TrimEnd('\r', '\n');
        string[] rowSplit = { "\r\n", "\n", "\r" };
        string[] columnSplit = { ",", " " };
        //Parse key elements into a data structure.
        //String.Split() on the large string, at new lines.
        string[] rows = mapDataAsString.Split(rowSplit, StringSplitOptions.None);

        if (_gameGridHeight != rows.Length)
        {
            //Check the height of the set of rows, to make sure that it equals the set height.
            //If it does not, then report error, and return false.
            Debug.LogError("The number of rows in the room ids file did not match the expected " + _gameGridHeight);
            return false;
        }
        for (int i = 0; i < _gameGridHeight; i++)
        {
            //For each of the rows, iterate over the returned strings.
            //String.Split() on each of the rows, at non-csv characters, i.e. space and comma.
            string currRow = rows[i];
            // Both comma and space are separators with empty entries kept, so ", " between values
            // yields an extra empty column and fails the width check.
            string[] columns = currRow.Split(columnSplit, StringSplitOptions.None);

            //For each of the returned strings, verify that it is a valid room tile id.

            if (_gameGridWidth != columns.Length)
            {
                //Check the width of the set of column values, which we know defines the row, to make sure 
                //the ids correspond to the expected dimension. If they do not, report and error and return false.
                Debug.LogError("The number of room ids in the following row did not match the expected " + _gameGridWidth + ": " +
                    System.Environment.NewLine + currRow);
                return false;
            }
            for (int j = 0; j < _gameGridWidth; j++)
            {

                //If the tile id is not valid, then report the line and column of the string.
                if (string.Empty == columns[j])
                {
                    // An empty cell becomes -1, which GenerateMapFromIdArray skips and so places
                    // no tile.
                    _gameGridIds[i, j] = -1;
                    continue;
                }
                int number;
                bool success = Int32.TryParse(columns[j], out number);
                if (!success)
                {
                    Debug.LogError("Failed to convert '" + columns[j] + "' into an integer when examining line:" + System.Environment.NewLine + currRow);
                    return false;
                }
                _gameGridIds[i, j] = number;
            }
        }
        return true;
    }
    #endregion initializers
    #region map generators
    private bool GenerateMapFromIdArray()
    {
        _gameGridParent = new GameObject("MapContainer");
        _gameGridObjectArray = new GameObject[_gameGridHeight, _gameGridWidth];
        if (!_gameGridReady)
        {
            Debug.LogError("Cannot generate map because ready flag is false.");
            return false;
        }
        for (int i = 0; i < _gameGridHeight; i++)
        {
            for (int j = 0; j < _gameGridWidth; j++)
            {
                int id = _gameGridIds[i, j];
                bool isPotentiallyLargeTile = false;
                List<Point> connectionPoints = new List<Point>();
                int roomHeight = -1;
                int roomWidth = -1;
                
                //if there is nothing to be created here
                if (id == -1)
                {
                    continue;
                }
                // Ids above 15 are treated as multi-tile rooms and must appear in _validRoomTiles,
                // otherwise GetRoomData fails and the whole build stops.
                if (15 < id)
                {
                    isPotentiallyLargeTile = true;
                    if (!GetRoomData(id, ref connectionPoints, out roomHeight, out roomWidth))
                    {
                        Debug.LogError("Attempted to get room data for tile " + id + ", but the call failed.");
                        return false;
                    }
                }

                if (!_tilePrefabDictionary.ContainsKey(id))
                {
                    Debug.LogError("Could not generate the map, because the id " + id + " does not exist in the dictionary.");
                    return false;
                }
                //centering large tiles.
                float halfX_offset = 0;
                float halfY_offset = 0;
                if (isPotentiallyLargeTile)
                {
                    // A room's prefab is centred on its footprint: for a 3 wide, 2 high room the
                    // offsets are 1 and 0.5 tiles from the anchor cell at its top-left corner.
                    halfX_offset = (roomWidth / 2f) - 0.5f;
                    halfY_offset = (roomHeight / 2f) - 0.5f;
                }
                // The z value of 5 places map tiles at a different depth from the background
                // tiles, which sit at z 0.
                Vector3 position = new Vector3(_tileSize * (j + halfX_offset), (0 - _tileSize) * (i + halfY_offset), 5);
                Quaternion rotation = _tilePrefabDictionary[id].transform.rotation;
                GameObject thisTile = Instantiate(_tilePrefabDictionary[id], position, rotation) as GameObject;
                thisTile.transform.parent = _gameGridParent.transform;
                _gameGridObjectArray[i, j] = thisTile;
            }
        }
        return true;
    }

    /// <summary>
    /// Provides the connections for a given room, as well as the master tile dimensions.
    /// </summary>
    /// <param name="roomId">The map id for the room to be analyzed.</param>
    /// <param name="connectionPoints">The list of potential doorway connections for the requested room.</param>
    /// <param name="roomHeight">The height of the room at its default, north-south rotation.</param>
    /// <param name="roomWidth">The width of the room at its default, north-south rotation.</param>
    /// <returns>A boolean success flag. True indicates a successful call.</returns>
    private bool GetRoomData(int roomId, ref List<Point> connectionPoints, out int roomHeight, out int roomWidth)
    {
        //This verifies that these are the only implemented rooms.
        bool isLegalId = false;
        foreach (int i in _validRoomTiles)
        {
            if (roomId == i)
            {
                isLegalId = true;
                break;
            }
        }
        if (!isLegalId)
        {
            Debug.LogError("GetRoomData was givin a room id that is not in the valid ids list. The id was: " + roomId);
            roomHeight = -1;
            roomWidth = -1;
            return false;
        }
        if (roomId == 20)
        {
            connectionPoints.Add(new Point(-1, 1));
            connectionPoints.Add(new Point(1, -1));
            roomHeight = 2;
            roomWidth = 3;
        }
        else if (roomId == 21)
        {
            connectionPoints.Add(new Point(0, -1));
            connectionPoints.Add(new Point(-1, 2));
            roomHeight = 2;
            roomWidth = 3;
        }
        else if (roomId == 22)
        {
            connectionPoints.Add(new Point(0, -1));
            connectionPoints.Add(new Point(2, 2));
            roomHeight = 2;
            roomWidth = 3;
        }
        else if (roomId == 25)
        {
            connectionPoints.Add(new Point(3, 0));
            connectionPoints.Add(new Point(0, 2));
            roomHeight = 3;
            roomWidth = 2;
        }
        else if (roomId == 30)
        {
            connectionPoints.Add(new Point(-1, 2));
            connectionPoints.Add(new Point(1, 4));
            roomHeight = 2;
            roomWidth = 4;
        }
        else if (roomId == 31)
        {
            connectionPoints.Add(new Point(0, -1));
            connectionPoints.Add(new Point(-1, 2));
            connectionPoints.Add(new Point(1, 4));
            roomHeight = 2;
            roomWidth = 4;
        }
        else if (roomId == 35)
        {
            connectionPoints.Add(new Point(-1, 0));
            connectionPoints.Add(new Point(3, 2));
            roomHeight = 4;
            roomWidth = 2;
        }
        else if (roomId == 40)
        {
            connectionPoints.Add(new Point(-1, 1));
            connectionPoints.Add(new Point(1, -1));
            connectionPoints.Add(new Point(3, 1));
            connectionPoints.Add(new Point(1, 3));
            roomHeight = 3;
            roomWidth = 3;
        }
        else if (roomId == 45)
        {
            connectionPoints.Add(new Point(-1, 0));
            connectionPoints.Add(new Point(1, 3));
            roomHeight = 3;
            roomWidth = 4;
        }
        else if (roomId == 46)
        {
            connectionPoints.Add(new Point(0, -1));
            connectionPoints.Add(new Point(3, 1));
            connectionPoints.Add(new Point(1, 4));
            roomHeight = 3;
            roomWidth = 4;
        }
        else if (roomId == 50)
        {
            connectionPoints.Add(new Point(4, 0));
            connectionPoints.Add(new Point(1, 3));
            roomHeight = 4;
            roomWidth = 3;
        }
        else
        {
            //This prevents the fail-case where we have included a new id in the array
            //but forgotten to add it the the code right above.
            Debug.LogError("A room id was passed into GetRoomData that was in the valid list, but no statement delt with it.");
            roomHeight = -1;
            roomWidth = -1;
            return false;
        }
        return true;
    }
    #endregion map generators

    #region random generator helpers
    /// <summary>
    /// This method randomly generates a map, and is the entry point for random map generation
    /// every other method associated with this functionality exists to support this method.
    /// </summary>
    private bool GenerateRandomMap()
    {
        // Seeded from the clock, so every run produces a different map.
        System.Random rand = new System.Random();
        //Initialize the Spock array, and mark all the "walling" as not legal for rooms.
        Spock[,] gameSpace = GenRanHelper_InitializeSpock();

        for (int i = 0; i < _gameGridHeight; i++)
        {
            for (int j = 0; j < _gameGridWidth; j++)
            {
                // Border cells get id 11, and interior cells start empty at -1 until rooms are
                // placed.
                if (gameSpace[i, j].IsLegalForRoom)
                {
                    _gameGridIds[i, j] = -1;
                }
                else
                {
                    _gameGridIds[i, j] = 11;
                }
            }
        }

        int tagValueCurrent = 0;
        int areaTotal = 0;
        List<Point> hallwayConnections = new List<Point>();
        int roomsCurrent = 0;
        float percentageFloat = (float)areaTotal / (_gameGridHeight * _gameGridWidth);
        int trialsFailed = 0;
        //Generate rooms until the percentage of the map is filled.
        while (percentageFloat < _percentageOfRoomsAsFloat
            && trialsFailed < _numTrialsAllowed
            && roomsCurrent < _maxNumRooms)
        {
            //Determine which room will be placed.
            int roomId = GenRanHelper_GetRoomId(rand);

            //Get a valid location for the room
            Point location;
            bool roomLocFound = GenRanHelper_GetRoomLocation(gameSpace, rand, roomId, out location);
            if (!roomLocFound)
            {
                trialsFailed++;
                continue;
            }
            //Place the room at the location found
            GenRanHelper_PlaceRoom(ref gameSpace, roomId, location, ref tagValueCurrent, ref areaTotal, ref hallwayConnections);
            roomsCurrent++;


            //Recalculate the percentage
            percentageFloat = (float)areaTotal / (_gameGridHeight * _gameGridWidth);

        }
        // Debug view: when enabled, it overwrites the ids with room, border and hallway markers.
        bool showRooms = false;
        if (showRooms)
        {
            for (int i = 0; i < _gameGridHeight; i++)
            {
                for (int j = 0; j < _gameGridWidth; j++)
                {
                    if (gameSpace[i, j].IsRoom)
                    {
                        _gameGridIds[i, j] = 11;
                    }
                    else if (!gameSpace[i, j].IsLegalForRoom)
                    {
                        _gameGridIds[i, j] = 1;
                    }
                    else
                    {
                        _gameGridIds[i, j] = -1;
                    }
                }
            }
            foreach (Point p in hallwayConnections)
            {
                _gameGridIds[p.Y, p.X] = 4;
            }
        }
        //Initialize doorways
        GenRanHelper_InitializeDoorways(ref gameSpace, hallwayConnections);
        if (0 < hallwayConnections.Count)
        {
            Debug.Log(hallwayConnections[0]);
        }
        Debug.Log("Area is " + areaTotal);
        Debug.Log("Percentage of map as room is: " + (float)areaTotal / (_gameGridHeight * _gameGridWidth));
        return true;
    }

    private Spock[,] GenRanHelper_InitializeSpock()
    {
        Spock[,] genMap = new Spock[_gameGridHeight, _gameGridWidth];
        for (int i = 0; i < _gameGridHeight; i++)
        {
            for (int j = 0; j < _gameGridWidth; j++)
            {
                genMap[i, j] = new Spock();
                if (0 == i
                    || 0 == j
                    || (_gameGridHeight - 1) == i
                    || (_gameGridWidth - 1) == j)
                {
                    genMap[i, j].IsLegalForRoom = false;
                }
            }
        }
        return genMap;
    }

    /// <summary>
    /// Picks uniformly among the room ids.
    /// </summary>
    private int GenRanHelper_GetRoomId(System.Random rand)
    {
        int intInRange = rand.Next(0, _validRoomTiles.Length);
        return _validRoomTiles[intInRange];
    }

    /// <summary>
    /// This method determines whether a room of a provided type could be legally placed at a location.
    /// </summary>
    /// <param name="gameSpace">The game-board matrix.</param>
    /// <param name="proposedLocation">The initial point used to attempt to place the room.</param>
    /// <param name="tileKey">The room type to be selected.</param>
    /// <returns>A boolean that is true if the selected room can be placed.</returns>
    private bool GenRanHelper_CheckIfRoomFits(Spock[,] gameSpace, Point proposedLocation, int tileKey)
    {
        //Gets the room height and width
        int roomHeight;
        int roomWidth;
        List<Point> junk = new List<Point>();
        if (!GetRoomData(tileKey, ref junk, out roomHeight, out roomWidth))
        {
            return false;
        }
        // Reads cells from proposedLocation up to location plus size with no bounds check, so a
        // proposal near the far edge can index past the array instead of returning false.
        for (int i = proposedLocation.Y; i < (proposedLocation.Y + roomHeight); i++)
        {
            for (int j = proposedLocation.X; j < (proposedLocation.X + roomWidth); j++)
            {
                if (!gameSpace[i, j].IsLegalForRoom)
                {
                    return false;
                }
            }
        }
        return true;
    }

    private bool GenRanHelper_GetRoomLocation(Spock[,] gameSpace, System.Random rand, int tileKey, out Point resultLocation)
    {
        for(int i = 0; i < _numTrialsAllowed; i++)
        {
            // Point takes (y, x), so the row is drawn from the height and the column from the
            // width.
            Point proposal = new Point(rand.Next(_gameGridHeight), rand.Next(_gameGridWidth));
            if(GenRanHelper_CheckIfRoomFits(gameSpace, proposal, tileKey))
            {
                resultLocation = proposal;
                return true;
            }
        }
        resultLocation = new Point(-1, -1);
        return false;
    }

    /// <summary>
    /// Places the room tile of the given type at the given location, adjusting all the
    /// appropriate bools. Tags the space based on the input tag value.
    /// </summary>
    /// <param name="gameSpace">The game-board matrix.</param>
    /// <param name="tileKey">The room type to be selected.</param>
    /// <param name="currTag">The current tag value, which will increment as tags are used.</param>
    /// <param name="roomArea">The current area of the game map that is taken up by room tiles.</param>
    private bool GenRanHelper_PlaceRoom(ref Spock[,] gameSpace, int tileKey, Point location, ref int currTag, ref int roomArea, ref List<Point> hallwayConnections)
    {
        int roomHeight;
        int roomWidth;
        List<Point> connectionPoints = new List<Point>();
        if (!GetRoomData(tileKey, ref connectionPoints, out roomHeight, out roomWidth))
        {
            Debug.LogError("GenRanHelper_PlaceRoom failed at GetRoomData call, even though it should have been legal.");
            return false;
        }
        foreach (Point p in connectionPoints)
        {
            // Connection offsets are added to the anchor without a bounds check, so a door at -1
            // on row or column 0 would index outside the grid.
            Point absA = new Point(p.Y + location.Y, p.X + location.X);
            hallwayConnections.Add(absA);
            gameSpace[absA.Y, absA.X].SetAsHallway();
            gameSpace[absA.Y, absA.X].AddTagToHall(currTag);
        }
        // Only the anchor cell gets the room id; the other cells of the room stay at their
        // previous id, so GenerateMapFromIdArray instantiates one prefab per room.
        _gameGridIds[location.Y, location.X] = tileKey;

        // The loop covers a one-cell ring around the room, which marks the ring as illegal for
        // other rooms and keeps rooms from touching; this also overwrites the hallway flags just
        // set on connection cells.
        for (int i = -1; i <= roomHeight; i++)
        {
            for (int j = -1; j <= roomWidth; j++)
            {
                int y = i + location.Y;
                int x = j + location.X;
                gameSpace[y, x].IsLegalForRoom = false;
                if (-1 == i || roomHeight == i || -1 == j || roomWidth == j)
                {
                    //This is intended to do nothing, and just leave the space as not legal for room
                }
                else
                {
                    gameSpace[y, x].SetAsRoom(currTag);
                    // The tag increments for every cell, not once per room, so each room cell
                    // carries a distinct tag.
                    currTag++;
                }
            }
        }
        roomArea += roomHeight * roomWidth;
        return true;
    }

    /// <summary>
    /// Tags are collected from the four orthogonal neighbours that lie inside the grid; duplicates
    /// are kept.
    /// </summary>
    private List<int> GenRanHelper_GetAllAdjacentTags(Spock[,] gameSpace, Point location)
    {
        List<int> tags = new List<int>();
        //look up
        if(0 < location.Y)
        {
            foreach(int i in gameSpace[location.Y-1, location.X].CloneTags())
            {
                tags.Add(i);
            }
        } 
        //look down
        if((_gameGridHeight-1) > location.Y)
        {
            foreach (int i in gameSpace[location.Y + 1, location.X].CloneTags())
            {
                tags.Add(i);
            }
        }
        //look left
        if(0 < location.X)
        {
            foreach(int i in gameSpace[location.Y, location.X-1].CloneTags())
            {
                tags.Add(i);
            }
        }
        //look right
        if((_gameGridWidth-1) > location.X)
        {
            foreach (int i in gameSpace[location.Y , location.X + 1].CloneTags())
            {
                tags.Add(i);
            }
        }
        return tags;
    }

    /// <summary>
    /// Returns false as soon as the two cells share any tag; a cell with no tags counts as unique
    /// against anything.
    /// </summary>
    private bool GenRanHelper_AreTagsUnique(Spock[,] gameSpace, Point a, Point b)
    {
        foreach(int i in gameSpace[a.Y, a.X].CloneTags())
        {
            foreach(int j in gameSpace[b.Y, b.X].CloneTags())
            {
                if(j == i)
                {
                    return false;
                }
            }
        }
        return true;
    }
    #endregion randomGenerator
    #endregion methods
}
