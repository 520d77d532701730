/*
 * Plays scripted runs around the camera collectable: inspecting and collecting it in the
 * Adventure, seeing it on its stand in a later run, and reading CollectedItems from the save. It
 * then checks that an empty stand ignores taps until developer mode is on. Finally, in process, it
 * checks that stands sharing one material keep their own emission values. A later Run on the same
 * PlayerRun starts from the save the previous run left.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CollectableTests
{
    // Ten quick taps on the settings' hidden corner open the developer window.
    static readonly string DevModeOn = "press ShowSettings\nwait 1\n" + PlayerRun.Times(10, "press DevModeTrigger") + "wait 1\npress Close\nwait 2";

    [Fact]
    public void CameraIsInspectedCollectedSavedAndShownOnItsStandInALaterRun()
    {
        using (var player = new PlayerRun())
        {
            player.WriteSave(Saves.LuxFreed("4,2", "1"));
            var output = player.Run(PlayerRun.Script("wait 4", "tap 630 177", "wait 3", "screen", "tap 500 400", "wait 4", "screen",
                "tap 500 400", "wait 2", "tap 500 400", "wait 3", "screen"));
            // Screens: 0 after tapping the camera (room still locked), 1 after the first tap on
            // the message, 2 once the room has unlocked.
            var screens = PlayerRun.Screens(output);
            Assert.Contains("text \"You found a camera!\"", screens[0]);
            Assert.Contains("mansion room Adventure (locked)", screens[0]);
            Assert.Contains("text \"A new find! Collected items wait for you on their stands.\"", screens[1]);
            Assert.Contains("Collectable camera placeholder (collected)", screens[1]);
            Assert.Contains("Fabric: museum/unlock", output);
            Assert.DoesNotContain("(locked)", screens[2]);
            // The collected flag is written to the save, which the next run reads back.
            Assert.Contains("\"CollectedItems\":{\"camera\":true}", player.SavedText());

            output = player.Run(PlayerRun.Script("wait 4", "tap 512 384", "wait 3", "screen", "press Close", "wait 3", "screen"));
            screens = PlayerRun.Screens(output);
            // Tapping the stand at the screen centre opens the item's details; Close returns to
            // the mansion with the stand showing the collected camera.
            Assert.Contains("window ItemDetailsMenuWindow\n  text \"Camera\"\n  text \"A small folding camera.", screens[0]);
            Assert.DoesNotContain("ItemDetailsMenuWindow", screens[1]);
            Assert.DoesNotContain("(locked)", screens[1]);
            Assert.Contains("Collectable camera placeholder (collected)", screens[1]);

            // Back in the Adventure, the camera is no longer on its table.
            player.WriteSave(Regex.Replace(player.SavedText(), "\"LastCameraPos\":\\[[^\\]]*\\]", "\"LastCameraPos\":[4,2]"));
            // The rewritten LastCameraPos starts this run with the camera on the Adventure section
            // [4,2].
            screens = PlayerRun.Screens(player.Run(PlayerRun.Script("wait 4", "screen")));
            Assert.Contains("mansion room Adventure", screens[0]);
            Assert.DoesNotContain("Collectable camera", screens[0]);
        }
    }

    [Fact]
    public void EmptyStandIgnoresTapsUntilDevModeWhichAlsoOpensAnUnplayedArtworksMenu()
    {
        using (var player = new PlayerRun())
        {
            player.WriteSave(Saves.LuxFreed("2,2", "0"));
            var screens = PlayerRun.Screens(player.Run(PlayerRun.Script("wait 4", "tap 768 185", "wait 3", "screen", DevModeOn,
                "tap 768 185", "wait 3", "screen", "press Close", "wait 3", "tap 292 439", "wait 3", "screen")));
            // Screens: 0 the stand tapped before developer mode, 1 the same tap after it, 2 the
            // artwork at 292 439 tapped after closing the details.
            Assert.DoesNotContain("ItemDetailsMenuWindow", screens[0]);
            Assert.Contains("mansion room Darkroom\n", screens[0]);
            Assert.Contains("window ItemDetailsMenuWindow\n  text \"Camera\"", screens[1]);
            Assert.Contains("window ArtworkMenuWindow\n  text \"? ? ?\"\n  stars 0/3\n  button Replay\n  button Close", screens[2]);
        }
    }

    // In process: stands that share one material each show their own state.
    [Fact]
    public void StandsSharingAMaterialShowTheirOwnState()
    {
        // One Material object serves both renderers, so each stand's state must live in its own
        // renderer's property block rather than in the shared material.
        var shared = new Material(Shader.Find("Standard"));
        var stands = new[] { true, false }.Select(collected =>
        {
            var go = new GameObject("Stand");
            go.AddComponent<MeshRenderer>().sharedMaterial = shared;
            var stand = go.AddComponent<CollectablePlaceholder>();
            stand.IsCollected = collected;
            return stand;
        }).ToArray();
        var properties = new MaterialPropertyBlock();
        // Expected _Emission per stand in creation order: 0.4 for the collected one, -1 for the
        // other.
        Assert.Equal(new[] { 0.4f, -1f }, stands.Select(s =>
        {
            s.GetComponent<Renderer>().GetPropertyBlock(properties);
            return properties.GetFloat("_Emission");
        }));
        // Destroyed at once so the stands don't stay in the scene for later tests.
        foreach (var stand in stands)
            Object.DestroyImmediate(stand.gameObject);
    }
}
