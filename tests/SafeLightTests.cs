/*
 * Checks the safe light switch through the player and a room's completion effects in process.
 * RunInDarkroom rewrites the save before each run, with dar_0 at the given completion, and taps
 * the switch twice. The room test builds an inactive Winter room by hand, sets its private fields
 * through Scenes.Set and activates it so it reads its artworks' saved states.
 */
using UnityEngine;
using Xunit;

public class SafeLightTests
{
    static string RunInDarkroom(PlayerRun player, float dar0Completion)
    {
        player.WriteSave("{\"IsNew\":false,\"MansionState\":{\"LastCameraPos\":[2.0,1.0]},"
            + "\"RoomStates\":{\"Darkroom\":{\"HasBeenAccessed\":true},\"Lobby\":{\"HasBeenAccessed\":true}},"
            + "\"ArtworkStates\":{\"dar_0\":{\"Completion\":" + dar0Completion.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}}}");
        // Three screens: before any tap, after the first and after the second.
        return player.Run("wait 3\nscreen\ntap 787 439\nwait 1\nscreen\ntap 787 439\nwait 1\nscreen\nquit\n");
    }

    [Fact]
    public void SwitchTogglesTheSafeLightOnlyOnceTheDarkroomIsPassed()
    {
        const string Regular = "tint (1, 1, 1) bulb bulb_regular emission 0.75";
        const string Safe = "tint (0.96, 0.26, 0.3) bulb bulb_safe emission 0.75";
        using (var player = new PlayerRun())
        {
            var output = RunInDarkroom(player, 0.4f);
            Assert.Contains("InteractiveObject SafeLightSwitch at 787 439", output);
            // At 0.4 the switch is shown, but the bulb stays regular across both taps.
            Assert.Contains("light saturation 0.38 emission -0.45 " + Regular, output);
            Assert.DoesNotContain("bulb_safe", output);

            output = RunInDarkroom(player, 1f);
            var screens = PlayerRun.Screens(output);
            Assert.Contains("light saturation 0.95 emission 0 " + Regular, screens[0]);
            // At completion 1, the first tap turns the safe bulb on and the second turns it off.
            Assert.Contains("light saturation 0.95 emission 0 " + Safe, screens[1]);
            Assert.Contains(Regular, screens[2]);
        }
    }

    static Artwork MakeArtwork(Transform room, int id)
    {
        var artwork = Scenes.Obj("Artwork" + id, room).AddComponent<Artwork>();
        artwork.Id = id;
        artwork.ArtHolder = Scenes.Obj("ArtHolder", artwork.transform).AddComponent<MeshRenderer>();
        artwork.ProcessingOverlay = Scenes.Obj("Overlay", artwork.transform).AddComponent<MeshRenderer>();
        artwork.ProcessingOverlay.sharedMaterial = new Material(Shader.Find("Standard"));
        return artwork;
    }

    [Fact]
    public void RoomShowsItsCompletionAndDropsMonsterHolesWhenFull()
    {
        // Only win_0 has a saved state, at completion 1.
        SaveManager.GameState.SetArtworkState("win_0", new ArtworkState(1f, null, 0));
        var go = new GameObject("Winter");
        // The object stays inactive while its fields are set, so the components' startup runs only
        // when SetActive(true) is reached.
        go.SetActive(false);
        var room = go.AddComponent<Winter>();
        room.Theme = Theme.Winter;
        var material = new Material(Shader.Find("Standard"));
        var hole = Scenes.Obj("Hole", go.transform).AddComponent<MonsterHole>();
        var second = MakeArtwork(go.transform, 1);
        Scenes.Set(room, "artworks", new[] { MakeArtwork(go.transform, 0), second });
        Scenes.Set(room, "sections", new RoomSection[0]);
        Scenes.Set(room, "monsterHoles", new[] { hole });
        Scenes.Set(room, "dynamicMaterials", new System.Collections.Generic.List<Material> { material });
        go.SetActive(true);
        EngineHost.Step();

        Assert.Equal(0.5f, room.Completion);
        Assert.Equal(3, room.EarnedStars);
        Assert.Equal(6, room.TotalStars);
        Assert.True(room.HasBeenPassed);
        // The second read is false: reading WasJustPassed clears it.
        Assert.True(room.WasJustPassed);
        Assert.False(room.WasJustPassed);
        Assert.Equal(0.475f, material.GetFloat("_Saturation"), 4);
        Assert.Equal(-0.125f, material.GetFloat("_Emission"), 4);
        Assert.True(hole != null);

        // 0.7 brings the second artwork to 2 stars, 5 in all; the hole survives because the room
        // is not yet full.
        second.UpdateCompletion(0.7f, new[] { 0, 1, 2, 1, 0, 2 }, 3, false);
        Assert.Equal(5, room.EarnedStars);
        Assert.Equal(0.8075f, material.GetFloat("_Saturation"), 4);
        EngineHost.Step();
        Assert.True(hole != null);

        second.UpdateCompletion(1f, null, -1, false);
        Assert.Equal(0f, material.GetFloat("_Emission"), 4);
        EngineHost.Step();
        // A destroyed object compares equal to null in Unity, so this shows the full room removed
        // its hole.
        Assert.True(hole == null);
        Object.DestroyImmediate(go);
    }
}
