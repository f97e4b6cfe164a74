using System.Diagnostics;
using UnityEngine;

public class PlayerSpawnController : MonoBehaviour
{
    #region variables
    public GameObject _mapController;

    public GameObject _player1;
    public GameObject _player2;
    public GameObject _player3;
    public GameObject _player4;

    public int _defaultP1X;
    public int _defaultP1Y;
    public int _defaultP2X;
    public int _defaultP2Y;
    public int _defaultP3X;
    public int _defaultP3Y;
    public int _defaultP4X;
    public int _defaultP4Y;

    private Point _p1Spawn;
    private Point _p2Spawn;
    private Point _p3Spawn;
    private Point _p4Spawn;
    #endregion variables
    #region methods
    private void OnEnable()
    {
        UnityEngine.Debug.Log("Entered OnEnable");
        if (null == _mapController)
        {
            UnityEngine.Debug.LogError("Map Controller was null.");
            // Point's constructor takes (y, x), so the Y default comes first.
            _p1Spawn = new Point(_defaultP1Y, _defaultP1X);
            _p2Spawn = new Point(_defaultP2Y, _defaultP2X);
            _p3Spawn = new Point(_defaultP3Y, _defaultP3X);
            _p4Spawn = new Point(_defaultP4Y, _defaultP4X);
            return;
        }
        if(!_mapController.GetComponent<MapController>()._generateMapAuto)
        {
            _p1Spawn = new Point(_defaultP1Y, _defaultP1X);
            _p2Spawn = new Point(_defaultP2Y, _defaultP2X);
            _p3Spawn = new Point(_defaultP3Y, _defaultP3X);
            _p4Spawn = new Point(_defaultP4Y, _defaultP4X);
            return;
        }
        System.Collections.Generic.List<Point> spawns = _mapController.GetComponent<MapController>().GetPlayerSpawns();
        // On any count other than four, the method returns without assigning, so every spawn stays
        // at default(Point), the cell (0,0).
        if(4 != spawns.Count)
        {
            UnityEngine.Debug.LogError("Number of generated spawns was not 4.");
            return;
        }
        Point[] points = spawns.ToArray();
        System.Random rand = new System.Random();
        // This draws without replacement: an index from 4 points, then from 3, then 2, and the
        // last point remaining goes to player 4. List.Remove deletes the first point equal to the
        // chosen one.
        _p1Spawn = points[rand.Next(0, 4)];
        UnityEngine.Debug.Log(_p1Spawn);
        spawns.Remove(_p1Spawn);
        points = spawns.ToArray();
        _p2Spawn = points[rand.Next(0, 3)];
        UnityEngine.Debug.Log(_p2Spawn);
        spawns.Remove(_p2Spawn);
        points = spawns.ToArray();
        _p3Spawn = points[rand.Next(0, 2)];
        UnityEngine.Debug.Log(_p3Spawn);
        spawns.Remove(_p3Spawn);
        points = spawns.ToArray();
        _p4Spawn = points[0];
        UnityEngine.Debug.Log(_p4Spawn);
    }

    // Use this for initialization
    private void Start()
    {
        // Rows go down the negative y axis, as in MapController.
        _player1.GetComponent<Rigidbody2D>().transform.position =
            new Vector2(_p1Spawn.X * MapController._tileSize, _p1Spawn.Y * -MapController._tileSize);
        // X is the column times the tile size, matching the tile layout in MapController. For
        // example, cell row 2, column 3 maps to (30.72, -20.48).
        _player2.GetComponent<Rigidbody2D>().transform.position =
            new Vector2(_p2Spawn.X * MapController._tileSize, _p2Spawn.Y * -MapController._tileSize);
        _player3.GetComponent<Rigidbody2D>().transform.position =
            new Vector2(_p3Spawn.X * MapController._tileSize, _p3Spawn.Y * -MapController._tileSize);
        _player4.GetComponent<Rigidbody2D>().transform.position =
            new Vector2(_p4Spawn.X * MapController._tileSize, _p4Spawn.Y * -MapController._tileSize);


    }
    #endregion methods
}
