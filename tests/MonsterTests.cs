using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterTests
{
    // Every passage up to Dreams open, every artwork but dre_10 complete, the camera on dre_10 (section (6,4)).
    static string Save()
    {
        string[] keys = { "DarkroomEntrance", "DarkroomSecondFloor", "AdventureEntrance", "SummerEntrance", "SummerExit", "HairEntrance", "SolitudeEntrance", "SolitudeExit", "WinterEntrance", "DreamsEntrance" };
        string[] rooms = { "Lobby", "Darkroom", "Adventure", "SummerOfLove", "Hair", "Solitude", "Winter", "Dreams" };
        string[] arts = { "lob_0", "dar_0", "adv_0", "sum_0", "hai_0", "sol_0", "win_0" };
        return "{\"IsNew\":false,\"TutorialCompleted\":true,\"AudioToggledOn\":true,\"MansionState\":{\"LastCameraPos\":[6.0,4.0],\"AccessStates\":{"
            + string.Join(",", keys.Select(k => "\"" + k + "\":1")) + "},\"LatestUnlockedRoom\":7,\"WasEnlargerAccessed\":true,\"WasLuxFreed\":true,"
            + "\"CollectedItems\":{\"camera\":true}},\"RoomStates\":{" + string.Join(",", rooms.Select(r => "\"" + r + "\":{\"HasBeenPassed\":true,\"HasBeenAccessed\":true}"))
            + "},\"ArtworkStates\":{" + string.Join(",", arts.Select(a => "\"" + a + "\":{\"Completion\":1.0,\"WasNarrated\":true,\"HasBeenAccessed\":true}")) + "}}";
    }

    // The boss fight won, found once for this seeded puzzle (tile moves for PlayerRun.Moves): exposure, then the development twice.
    const string BossFightWon = "15R 24L 64L 63R 40L 30U 00U 20U 10U 50R 70U w3 22U 24L 52L 42U 43L 34D 31L 44U 45D 41L 21U 24L 51L "
        + "53D 11R 40U 41L 11U 03U 10U 13R 63L 03D 55R 62U 64L 65D 70L 60U 61R 20R 30U 54D 33R 53U 55L 51L 05R 15D 12R 41U 42U 43R "
        + "63U 64R 74D w0.5 34L 24D 44U 43U 44R 54L 52U 55D 53L 42U 62L 20U 22U 25L 05D 64L 54D 72L 52U 55L 45L 10R 00R 10U 11R 61U "
        + "62L 21U 22L 51U 65L 74L 54U 55D 51R 60U 61R 50R 41R 70U 71U 22U 72L 02D 44D 41R 51U 55R 65D 63L 20U 03D 01R 21U 23R w2.5";

    static string Presses(int count)
    {
        return PlayerRun.Times(count, "press Continue\nwait 3");
    }

    const string ToHole = "drag 512 384 142 0 1\nwait 1.5\n", FromHole = "drag 512 384 -142 0 1\nwait 1.5\n";

    [Fact]
    public void ShadowsIntroBossFightWonAndTheEndingToTheRestartedMansion()
    {
        using (var player = new PlayerRun())
        {
            player.WriteSave(Save());
            var output = player.Run("wait 3\n" + ToHole + FromHole + ToHole + FromHole + ToHole + "screen\n" + FromHole + "screen\n" + ToHole + "screen\n"
                + "tap 511 301\nwait 0.3\nscreen\nwait 1.5\nscreen\n" + FromHole + "tap 512 439\nwait 1.5\nscreen\nwait 7.5\nscreen\n"
                + PlayerRun.Moves(BossFightWon) + "wait 6\nscreen\n" + Presses(3) + "screen\n" + Presses(4) + "screen\n" + Presses(4) + "screen\n"
                + Presses(2) + "screen\nwait 62\nscreen\n" + Presses(2) + "screen\nquit\n");
            var screens = PlayerRun.Screens(output);
            Assert.DoesNotContain("Exception", output);
            // The third pass over the hole brings the shadow out, leaving hides it, the fourth brings it out again.
            Assert.Contains("  MonsterShadow MonsterShadow at 511 301\n", screens[0]);
            Assert.DoesNotContain("MonsterShadow", screens[1]);
            Assert.Contains("  MonsterShadow MonsterShadow at 511 301\n", screens[2]);
            // Tapped: a grunt, the field of view shakes, the shadow leaves.
            Assert.Contains("> tap 511 301\nFabric: vox/grunt\n", output);
            Assert.Contains("fov 27.65\n", screens[3]);
            Assert.DoesNotContain("MonsterShadow", screens[4]);
            // dre_10: the intro episode, the monster revealing itself, then its puzzle as the boss fight.
            Assert.Contains("Fabric: music/dreams_stop\nFabric: music/monster\nFabric: museum/monster_shake\nFabric: vox/grunt\n", output);
            Assert.Contains("mansion room Dreams (locked)\n", screens[5]);
            Assert.Contains("monster on stage, image 1.55\n", screens[5]);
            Assert.Contains("puzzle BossFight phase Exposure timer 0:27\n", screens[6]);
            // The first development won: a roar and the development again; all developed, the fight is won.
            Assert.Single(output.Split("Fabric: vox/roar").Skip(1));
            Assert.Contains("[Puzzle] Player performance: 1 (unprocessed: 0, total: 9)", output);
            Assert.Contains("Fabric: vox/scream\n", output);
            // The ending: the monster leaving, Flux, Lux brought out, the slideshow's memory, the credits.
            Assert.Contains("Fabric: music/monster_stop\nFabric: music/ending\n", output);
            Assert.Contains("monster on stage, image 1.72\n", screens[7]);
            Assert.Contains("\"Lux, are you there?\"", screens[8]);
            Assert.Contains("teller Flux at 512 346\n", screens[8]);
            Assert.Contains("slideshow slide_", screens[9]);
            Assert.Contains("teller Lux at 256 346\n  teller Flux at 768 346\n", screens[10]);
            Assert.Contains("window CreditsMenuWindow\n  scroll 0.92 (fixed)\n", screens[11]);
            // The credits end, the game restarts and Flux tells the closing lines once; the mansion is unlocked.
            Assert.Contains("Fabric: music/ending_stop\n", output);
            Assert.Contains("\"The shadows are gone and every room is lit again.\"", screens[12]);
            Assert.Contains("teller Flux at 768 384\n", screens[12]);
            Assert.Contains("mansion room Dreams\n", screens[13]);
            var state = player.Saved();
            Assert.True((bool)state["MansionState"]["WasMonsterDefeated"]);
            Assert.True((bool)state["MansionState"]["WasFluxIntroduced"]);
            Assert.True((bool)state["ArtworkStates"]["dre_10"]["WasNarrated"]);
        }
    }

    [Fact]
    public void LostBossFightLeavesTheMonsterOnStageAndItsPuzzleOpensStraightAway()
    {
        using (var player = new PlayerRun())
        {
            player.WriteSave(Save());
            var output = player.Run("wait 3\ntap 512 439\nwait 9\npress Pause\nwait 0.5\npress Exit\nwait 4\nscreen\ntap 512 439\nwait 4\nscreen\nquit\n");
            var screens = PlayerRun.Screens(output);
            // Back from the abandoned fight: the monster laughs and stays, the camera zooms out, the mansion unlocks.
            Assert.Contains("Fabric: vox/laughter_", output);
            Assert.Contains("mansion room Dreams\ncamera (104, 55, -24) fov 28.07\n", screens[0]);
            Assert.Contains("monster on stage, image 0\n", screens[0]);
            // With the monster on stage, dre_10 roars and goes straight to the boss fight.
            Assert.Contains("> tap 512 439\nFabric: vox/roar\n", output);
            Assert.Contains("puzzle BossFight phase Exposure", screens[1]);
            Assert.False((bool)player.Saved()["MansionState"]["WasMonsterDefeated"]);
        }
    }

    // The Mansion scene alone on the stand-in engine: a shadow's coming out, blink, leaving, and the holes' removal.
    [Fact]
    public void ShadowComesOutBlinkingLeavesAndGoesWithItsCompletedRoom()
    {
        EngineHost.SetScreen(1024, 768);
        Scenes.Register();
        EngineHost.LoadScene("Mansion");
        EngineHost.RunSeconds(1);
        try
        {
            MonsterHole hole = Object.FindObjectsOfType<MonsterHole>().First();
            MonsterShadow shadow = hole.Shadow;
            MonsterEye eye = shadow.Eyes[0];
            Assert.False(shadow.gameObject.activeSelf);
            shadow.ComeOut();
            Assert.True(shadow.IsOut && shadow.gameObject.activeSelf);
            // It comes out blinking: lids closed at once, open again 0.05 s later.
            Assert.Same(eye.ClosedLidsSprite, eye.LidsRenderer.sprite);
            EngineHost.RunSeconds(0.1f);
            Assert.Same(eye.DefaultLidsSprite, eye.LidsRenderer.sprite);
            shadow.Leave();
            EngineHost.RunSeconds(0.1f);
            Assert.True(shadow.gameObject.activeSelf);
            EngineHost.RunSeconds(0.2f);
            Assert.False(shadow.IsOut || shadow.gameObject.activeSelf);
            // Gone, it can come out again.
            shadow.ComeOut();
            Assert.True(shadow.IsOut);

            // dre_10 complete: the Dreams room's holes are removed.
            Dreams.Instance.Artworks["dre_10"].SetFullCompletion(false);
            EngineHost.RunSeconds(0.1f);
            Assert.Empty(Object.FindObjectsOfType<MonsterHole>());
        }
        finally
        {
            EngineHost.RegisterScene("Empty", () => { });
            EngineHost.LoadScene("Empty");
        }
    }
}
