/*
 * Holds a room's progress flags: whether it has been passed and whether it has been accessed.
 */
using UnityEngine;

public class RoomState
{
    public bool HasBeenPassed { get; set; }
    public bool HasBeenAccessed { get; set; }
}
