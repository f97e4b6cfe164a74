using System.Collections.Generic;
using UnityEngine;

public partial class MapController
{
    #region methods
    #region random generator helpers
    /// <summary>
    /// Makes each doorway that lies inside the border, and is still a hall, a hallway, then carves
    /// hallways so that the doorways of different rooms are joined. A room's own doorways are
    /// joined through the room. Hallway cells get id 5, the fallback tile.
    /// </summary>
    /// <param name="gameSpace">The game-board matrix.</param>
    /// <param name="hallwayConnections">The doorways of every room placed.</param>
    private void GenRanHelper_InitializeDoorways(ref Spock[,] gameSpace, List<Point> hallwayConnections)
    {
        bool[,] joined = new bool[_gameGridHeight, _gameGridWidth];
        List<Point> joinedDoorways = new List<Point>();
        foreach (Point doorway in hallwayConnections)
        {
            // A doorway on the border leads nowhere, and one inside its own room was overwritten
            // by the room.
            if (11 == _gameGridIds[doorway.Y, doorway.X] || !gameSpace[doorway.Y, doorway.X].IsHall)
            {
                continue;
            }
            _gameGridIds[doorway.Y, doorway.X] = 5;
            // The first doorway starts the hallways.
            bool isJoined = 0 == joinedDoorways.Count;
            foreach (Point other in joinedDoorways)
            {
                if (!GenRanHelper_AreTagsUnique(gameSpace, doorway, other))
                {
                    isJoined = true;
                    break;
                }
            }
            if (!isJoined && !GenRanHelper_CarveHallway(ref gameSpace, doorway, joined))
            {
                Debug.LogError("The doorway at row " + doorway.Y + ", column " + doorway.X + " could not be joined to a hallway.");
                continue;
            }
            joined[doorway.Y, doorway.X] = true;
            joinedDoorways.Add(doorway);
        }
    }

    /// <summary>
    /// Searches breadth first from a doorway, through cells that are neither room nor border, for
    /// the nearest cell already joined, and carves the cells between the two into hallway.
    /// </summary>
    /// <param name="gameSpace">The game-board matrix.</param>
    /// <param name="doorway">The doorway to be joined.</param>
    /// <param name="joined">The cells already joined, which grows by the cells carved.</param>
    /// <returns>True when the doorway was joined; false when no joined cell can be reached.</returns>
    private bool GenRanHelper_CarveHallway(ref Spock[,] gameSpace, Point doorway, bool[,] joined)
    {
        Point?[,] cameFrom = new Point?[_gameGridHeight, _gameGridWidth];
        Queue<Point> frontier = new Queue<Point>();
        Point[] steps = { new Point(-1, 0), new Point(1, 0), new Point(0, -1), new Point(0, 1) };
        cameFrom[doorway.Y, doorway.X] = doorway;
        frontier.Enqueue(doorway);
        while (0 < frontier.Count)
        {
            Point current = frontier.Dequeue();
            if (joined[current.Y, current.X])
            {
                for (Point p = cameFrom[current.Y, current.X].Value; !p.Equals(doorway); p = cameFrom[p.Y, p.X].Value)
                {
                    gameSpace[p.Y, p.X].SetAsHallway();
                    gameSpace[p.Y, p.X].AddTagsToHall(GenRanHelper_GetAllAdjacentTags(gameSpace, p));
                    _gameGridIds[p.Y, p.X] = 5;
                    joined[p.Y, p.X] = true;
                }
                return true;
            }
            // The border stops the search, so every neighbour of a searched cell lies in the grid.
            foreach (Point step in steps)
            {
                Point next = new Point(current.Y + step.Y, current.X + step.X);
                if (11 != _gameGridIds[next.Y, next.X] && !gameSpace[next.Y, next.X].IsRoom && null == cameFrom[next.Y, next.X])
                {
                    cameFrom[next.Y, next.X] = current;
                    frontier.Enqueue(next);
                }
            }
        }
        return false;
    }
    #endregion random generator helpers

    #region spawns
    /// <summary>
    /// Provides the anchor cells of the first four rooms, read row by row, as player spawns.
    /// </summary>
    /// <returns>The spawn points; fewer than four when the map has fewer rooms.</returns>
    public List<Point> GetPlayerSpawns()
    {
        List<Point> spawns = new List<Point>();
        for (int i = 0; i < _gameGridHeight && spawns.Count < 4; i++)
        {
            for (int j = 0; j < _gameGridWidth && spawns.Count < 4; j++)
            {
                if (15 < _gameGridIds[i, j])
                {
                    spawns.Add(new Point(i, j));
                }
            }
        }
        return spawns;
    }
    #endregion spawns
    #endregion methods
}
