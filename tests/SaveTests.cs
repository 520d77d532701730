using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void StateChangedInOneRunIsThereInTheNext()
    {
        using (var player = new PlayerRun())
        {
            // dar_0 two-thirds done with its processing mask, the camera in the Adventure, an unknown field.
            player.WriteSave("{\"IsNew\":false,\"AudioToggledOn\":true,\"Unknown\":1,"
                + "\"MansionState\":{\"LastCameraPos\":[4.0,2.0],\"WasLuxFreed\":true},"
                + "\"RoomStates\":{\"Darkroom\":{\"HasBeenAccessed\":true},\"Lobby\":{\"HasBeenAccessed\":true}},"
                + "\"ArtworkStates\":{\"dar_0\":{\"Completion\":0.7,\"WidthInBoard\":6,"
                + "\"Mask\":[0,1,2,0,1,2,0,1,2,0,1,2,0,1,2,0,1,2,0,1,2,0,1,2,0,1,2,0,1,2]}}}");

            // Sound off, the camera collected (the view moves to its placeholder in the Darkroom), quit.
            var output = player.Run("wait 3\npress ShowSettings\nwait 1\npress SoundToggle\npress Close\nwait 1\n"
                + "tap 630 177\nwait 3\ntap 512 384\nwait 2\nquit\n");
            Assert.Contains("[Room] Accessed first-time: Adventure", output);
            Assert.Contains("AudioMixer: snapshot Off", output);
            var saved = player.SavedText();
            Assert.Contains("\"CollectedItems\":{\"camera\":true}", saved);
            Assert.Contains("\"AudioToggledOn\":false", saved);

            output = player.Run("wait 3\nscreen\npress ShowSettings\nwait 1\nscreen\npause\nquit\n");
            Assert.DoesNotContain("WelcomeMenuWindow", output);
            Assert.DoesNotContain("Accessed first-time", output);
            Assert.DoesNotContain("snapshot On", output);
            Assert.Contains("mansion room Darkroom\ncamera (44.5, 26.5, -24) fov 28.07\nlight saturation 0.67", output);
            Assert.Contains("Artwork dar_0 stars 2 at 44 632 art overlay 6x5", output);
            Assert.Contains("Collectable camera placeholder (collected)", output);
            Assert.Contains("map Darkroom stars 2", output);
            Assert.Contains("text \"2/27\"", output);
            Assert.Contains("button SoundToggle \"Sound off\"", output);
            Assert.Contains("> pause\n[SaveManager] GameState saved", output);
        }
    }

    // In process: missing fields take their defaults, unknown ones are skipped, Initialize keeps what was loaded, and an
    // access key keeps its first state.
    // The round trip of the rest is the job test's above (and PuzzleJobTests', ExploreTests', CollectableTests' saves).
    [Fact]
    public void SaveLacksFieldsStillLoadsAndRoundTripKeepsPrivateState()
    {
        var state = JsonConvert.DeserializeObject<GameState>("{\"IsNew\":false,\"AudioToggledOn\":false,\"Later\":{\"x\":1},\"MansionState\":{}}");
        state.Initialize();
        Assert.False(state.IsNew);
        Assert.False(state.AudioToggledOn);
        Assert.Equal(0f, state.GetArtworkState("adv_0").Completion);
        var mansion = state.MansionState;
        Assert.Equal(new Vector2(0.5f, 1f), mansion.LastCameraPos);
        Assert.Empty(mansion.AccessStates);
        Assert.False(mansion.IsCollected("camera"));
        mansion.SetAccessState(NavigationAccessKey.SummerEntrance, NavigationAccessState.Open);
        mansion.SetAccessState(NavigationAccessKey.SummerEntrance, NavigationAccessState.Locked);
        var back = JsonConvert.DeserializeObject<GameState>(JsonConvert.SerializeObject(state));
        Assert.Equal(NavigationAccessState.Open, back.MansionState.AccessStates[NavigationAccessKey.SummerEntrance]);
    }
}
