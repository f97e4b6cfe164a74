using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// We want every tile to know information about itself that will be relevant to tile generation.
/// Since rooms are guaranteed to connect to halls, we will also make each room tile try to choose
/// its own doorway to the hall AND one to its neighbor halls, so that every tile can choose its
/// rotation independently of any other given tile. The result is that hallways are generated first,
/// and then rooms are made on a room by room basis, and when the map fills up, anything that is
/// close enough to the entirely fallback tile (tile 005) will be "rotated towards the nearest open
/// hallway, and reset to the origin orientation if the nearest hallway is equidistant from both
/// sides of the tile. In the case where there is no space for any tile rotation to be the neighbor
/// to a hallway, then its rotation doesn't matter.
/// </summary>
public class Spock
{
    #region variables
    private bool isHallway;
    private bool isRoom;
    private bool isLegalForRoomTile;
    private List<int> tags;
    #endregion variables

    #region constructor
    /// <summary>
    /// Creates a tile that is neither a room nor a hallway, is legal for a room, and has no tags.
    /// </summary>
    public Spock()
    {
        isHallway = false;
        isRoom = false;
        isLegalForRoomTile = true;
        tags = new List<int>();
    }
    #endregion constructor

    #region methods
    #region general functionality
    /// <summary>
    /// This "getter" exists because the act of checking all tiles, when all reasonable values have been 
    /// exhaustively checked, should not return dependent on something that is irrelevant to the tile generation
    /// process (i.e. fullness, or size of the remainder to be filled in). If there are no legal tiles to place,
    /// then give the user the flexibility to do whatever they want to do in such a case.
    /// </summary>
    public bool IsLegalForRoom
    {
        get { return isLegalForRoomTile; }
        set { isLegalForRoomTile = value; }
    }
    /// <summary>
    /// Allows a read-only evaluation of whether this tile is a room.
    /// </summary>
    public bool IsRoom
    {
        get { return isRoom; }
    }
    /// <summary>
    /// Allows a read-only evaluation of whether this tile is a hallway.
    /// </summary>
    public bool IsHall
    {
        get { return isHallway; }
    }
    /// <summary>
    /// Returns a deep copy of the tags list in this instance, to prevent accidental or otherwise 
    /// any possibility of a changing behavior by an undisclosed entity, so that the spec remains
    /// exactly as it should.
    /// </summary>
    public List<int> CloneTags()
    {
        List<int> clone = new List<int>();
        foreach (int i in tags)
        {
            clone.Add(i);
        }
        return clone;
    }
    #endregion general functionality
    #region "Constructor" methods
    //The reason that I made this the way that I did is that after those bools are set to what 
    //most accurately describes the status of the tile those will become an essential basis for
    //generation,
    /// <summary>
    /// Along with the below two methods, serves as an alternative constructor, where the
    /// only option is to only choose one of three mutually exclusive options. It also guarantees
    /// that any messing arounds wont leave it into some illegal state.
    /// </summary>
    /// <param name="roomId"></param>
    public void SetAsRoom(int roomId)
    {
        isHallway = false;
        isRoom = true;
        isLegalForRoomTile = false;
        // Tags accumulate and are never cleared, so a cell set more than once keeps every tag.
        tags.Add(roomId);
    }
    /// <summary>
    /// See above description.
    /// </summary>
    public void SetAsHallway()
    {
        isHallway = true;
        isRoom = false;
        isLegalForRoomTile = false;
    }
    /// <summary>
    /// Can be called any number of times, beginning with the alternative constructor.
    /// If the tile is not "hallway", the operation will fail.
    /// </summary>
    /// <param name="tag"></param>
    public void AddTagToHall(int tag)
    {
        // Tags are added only on hallway tiles; otherwise the call logs and changes nothing.
        if (!isHallway)
        {
            Debug.LogError("Called AddTagToHall on an non-hall object.");
            return;
        }
        tags.Add(tag);
    }
    /// <summary>
    /// Can be called any number of times, beginning with the alternative constructor.
    /// If the tile is not "hallway", the operation will fail.
    /// </summary>
    /// <param name="tags"></param>
    public void AddTagsToHall(List<int> tags)
    {
        if (!isHallway)
        {
            Debug.LogError("Called AddTagsToHall on an non-hall object.");
            return;
        }
        foreach (int i in tags)
        {
            this.tags.Add(i);
        }
    }
    #endregion "Constructor" methods
    #endregion methods
}
