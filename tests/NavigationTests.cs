/*
 * Two xunit tests of mansion navigation. The first builds three areas and a map in memory and
 * links two of them by a locked passage. It then checks the tile grid and each area's side limits
 * as the passage's key is unlocked, locked and unlocked again through its routine. The second
 * writes a save and runs the game with scripted input, once at artwork completion 0.5 and once at
 * 0.45. It then reads the printed output to see whether the Adventure room opens.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class NavigationTests
{
    /// <summary>
    /// Builds an area whose bounds start at tile (col, row) and span w by h tiles, with four edges
    /// indexed 0 to 3 in the order the limits use (top, right, bottom, left).
    /// </summary>
    static NavigationArea Area(int id, Theme theme, int col, int row, int w, int h)
    {
        var area = new GameObject("Area" + id).AddComponent<NavigationArea>();
        Scenes.Set(area, "id", id);
        Scenes.Set(area, "theme", theme);
        Scenes.Set(area, "bounds", new NavigationBounds { Pos = new Vector2(col, row), Size = new Vector2(w, h) });
        for (int i = 0; i < 4; i++)
            area.Edges[i] = new NavigationEdge { Index = i };
        return area;
    }

    /// <summary>
    /// Joins one side of from to the matching side of to, and locks both edges with the same key.
    /// The assertions show that side 1 (right) pairs with side 3 (left).
    /// </summary>
    static void Link(NavigationArea from, int side, NavigationArea to, NavigationAccessKey key)
    {
        var a = from.Edges[side];
        var b = to.Edges[NavigationEdge.CounterpartIndices[side]];
        a.AdjacentArea = to;
        b.AdjacentArea = from;
        foreach (var edge in new[] { a, b })
        {
            Scenes.Set(edge, "accessKey", key);
            Scenes.Set(edge, "isLocked", true);
        }
    }

    [Fact]
    public void MapCoversEachAreaAndAPassageLocksOnBothSides()
    {
        // A 2x1 area at row 1, a 1x2 area right of it behind a locked passage, and one nothing reaches.
        var lobby = Area(0, Theme.Lobby, 0, 1, 2, 1);
        var darkroom = Area(1, Theme.Darkroom, 2, 0, 1, 2);
        var lone = Area(2, Theme.Winter, 5, 5, 1, 1);
        Link(lobby, 1, darkroom, NavigationAccessKey.DarkroomEntrance);
        var mapGo = new GameObject("Map");
        // The map stays inactive while its areas are set, so it is only activated once they are in
        // place.
        mapGo.SetActive(false);
        Scenes.Set(mapGo.AddComponent<NavigationMap>(), "areas", new[] { lobby, darkroom, lone });
        mapGo.SetActive(true);
        var manager = new GameObject("AccessManager").AddComponent<AccessManager>();
        // An empty setup list means no setup is listed for any key, which the routine check below
        // relies on.
        manager.AccessPropSets = new List<AccessSetup>();

        var map = NavigationMap.Map;
        // The map is indexed [row, column]. Lobby at row 1, columns 0 to 1, gives 0 at [1,0] and
        // [1,1]. Darkroom at column 2, rows 0 to 1, gives 1 at [0,2] and [1,2]. Tile [0,0] holds
        // no area and reads -1.
        Assert.Equal(new[] { 0, 0, 1, 1, -1, -1 }, new[] { map[1, 0], map[1, 1], map[0, 2], map[1, 2], map[0, 0], map[5, 5] });
        Assert.Equal(Theme.Darkroom, NavigationMap.GetThemeForTile(0, 2));
        Assert.Equal(0, NavigationMap.GetBoundsForTile(1, 1).NavigationAreaId);

        // Limits (top, right, bottom, left): a side without a neighbour or with a locked passage holds.
        Assert.Equal(new[] { true, true, true, true }, NavigationMap.GetBoundsForArea(0).Limits);
        AccessManager.UnlockAccess(NavigationAccessKey.DarkroomEntrance);
        Assert.Equal(new[] { true, false, true, true }, NavigationMap.GetBoundsForArea(0).Limits);
        Assert.Equal(new[] { true, true, true, false }, NavigationMap.GetBoundsForArea(1).Limits);
        AccessManager.LockAccess(NavigationAccessKey.DarkroomEntrance);
        Assert.Equal(new[] { true, true, true, true }, NavigationMap.GetBoundsForArea(1).Limits);
        // Unlocked with focus, a passage with no setup listed opens without the camera's move.
        var routine = AccessManager.UnlockAccessRoutine(NavigationAccessKey.DarkroomEntrance);
        // Runs every step of the routine at once, with no frames between its yields.
        while (routine.MoveNext()) { }
        Assert.Equal(new[] { true, true, true, false }, NavigationMap.GetBoundsForArea(1).Limits);

        foreach (var c in new Component[] { lobby, darkroom, lone, manager })
            Object.DestroyImmediate(c.gameObject);
        Object.DestroyImmediate(mapGo);
    }

    [Fact]
    public void PassagesOpenAsTheRoomBeforeIsPassedOrLuxFreed()
    {
        // Lux freed opens the second floor; the Darkroom's one artwork at 0.5 passes the room and opens
        // the Adventure, whose own exit stays shut; just under 0.5 the Adventure stays shut.
        foreach (var completion in new[] { "0.5", "0.45" })
        {
            using (var player = new PlayerRun())
            {
                // Lux is freed, Lobby and Darkroom are already accessed, and artwork dar_0 holds
                // the completion under test. The camera starts at [2.0, 1.0].
                player.WriteSave("{\"IsNew\":false,\"AudioToggledOn\":true,\"MansionState\":{\"LastCameraPos\":[2.0,1.0],\"WasLuxFreed\":true}," +
                    "\"RoomStates\":{\"Lobby\":{\"HasBeenAccessed\":true},\"Darkroom\":{\"HasBeenAccessed\":true}}," +
                    "\"ArtworkStates\":{\"dar_0\":{\"Completion\":" + completion + "}}}");
                // Waits, drags twice between waits, prints the screen state with "screen", then
                // quits.
                var output = player.Run("wait 3\ndrag 500 600 0 -600 1\nwait 2\ndrag 1000 400 -1200 0 1\nwait 3\nscreen\nquit\n");
                Assert.Contains("window MansionGameplayMenuWindow", output);
                if (completion == "0.5")
                {
                    Assert.Contains("[Room] Accessed first-time: Adventure", output);
                    Assert.Contains("Fabric: music/adventure", output);
                    // At 0.5 the camera ends in the Adventure at x 72. At 0.45 it stays in the
                    // Darkroom at x 40.
                    Assert.Contains("mansion room Adventure\ncamera (72, 30,", output);
                }
                else
                {
                    Assert.Contains("mansion room Darkroom\ncamera (40, 30,", output);
                }
            }
        }
    }
}
