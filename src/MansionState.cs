/*
 * Holds mansion-wide save data: the last camera position, the newest unlocked room, story flags,
 * navigation access states and collected items. Private fields carry the JSON form, and properties
 * create missing collections and defaults on first use.
 */
using System.Collections.Generic;

using UnityEngine;

using Newtonsoft.Json;

public class MansionState
{
    /// <summary>
    /// Stored as a plain float array for JSON and exposed as a Vector2 through LastCameraPos.
    /// </summary>
    [JsonProperty("LastCameraPos")]
    private float[] lastCameraPos;

    public Theme LatestUnlockedRoom { get; set; }


    public bool WasEnlargerAccessed { get; set; }

    public bool WasLuxFreed { get; set; }

    public bool WasMonsterDefeated { get; set; }

    public bool WasFluxIntroduced { get; set; }


    [JsonProperty("AccessStates")]
    private Dictionary<NavigationAccessKey, NavigationAccessState> accessStates;

    [JsonIgnore]
    public Dictionary<NavigationAccessKey, NavigationAccessState> AccessStates
    {
        get
        {
            // Created on first read, so callers never see null even when the save had no entry.
            if (accessStates == null)
                accessStates = new Dictionary<NavigationAccessKey, NavigationAccessState>();
            return accessStates;
        }
    }


    public Dictionary<string, bool> CollectedItems { get; set; }

    [JsonIgnore]
    public Vector2 LastCameraPos
    {
        get
        {
            // A save with no position reads as (0.5, 1).
            if (lastCameraPos == null)
                lastCameraPos = new float[] { 0.5f, 1.0f };
            return new Vector2(lastCameraPos[0], lastCameraPos[1]);
        }
        set
        {
            lastCameraPos = new float[] { value.x, value.y };
        }
    }

    [JsonIgnore]
    public int CollectedCount
    {
        // Zero when nothing has ever been collected.
        get { return CollectedItems != null ? CollectedItems.Count : 0; }
    }


    public void SetAccessState(NavigationAccessKey key, NavigationAccessState state)
    {
        // The first state stored for a key wins; later calls with that key are ignored.
        if (AccessStates.ContainsKey(key))
            return;

        AccessStates[key] = state;
    }

    public void Collect(AbstractCollectable collectable)
    {
        if (CollectedItems == null)
            CollectedItems = new Dictionary<string, bool>();

        // Dictionary.Add throws on a duplicate key, so collecting the same item twice raises an
        // exception.
        CollectedItems.Add(collectable.Key, true);
    }

    public void SetCollected(AbstractCollectable collectable)
    {
        collectable.IsCollected = IsCollected(collectable.Key);
    }

    public bool IsCollected(string key)
    {
        return CollectedItems != null && CollectedItems.ContainsKey(key);
    }
}
