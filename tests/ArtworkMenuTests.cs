/*
 * Runs the player from a save where artwork adv_0 is complete and checks its menu, the Info text,
 * a replay whose results score low, and narration on closing. It then runs from a save with adv_0
 * at 0.7 and checks that Info is gone and closing narrates nothing. Each Screens entry is the
 * screen printed by one "screen" command, in script order.
 */
using Xunit;

public class ArtworkMenuTests
{
    [Fact]
    public void CompleteArtworkShowsInfoReplaysWithoutLosingCompletionAndNarratesOnceOnClose()
    {
        using (var player = new PlayerRun())
        {
            player.WriteSave(Saves.LuxFreed("3,2", "1", "null", ",\"adv_0\":{\"Completion\":1.0}"));
            // The replay exposes one spot and develops one zone: a sixth of the halides.
            var output = player.Run(PlayerRun.Script("wait 4", "tap 622 439", "wait 3", "screen", "press ShowInfo", "wait 8", "screen",
                "press Close", "wait 1", "press Replay", "wait 5", "swipe 368 240 0 -150", "wait 27", "swipe 176 336 0 -150", "wait 0.6",
                "swipe 176 144 150 0", "wait 10", "screen", "press Continue", "wait 6", "screen", "press Close", "wait 3", "screen",
                "tap 512 384", "wait 2", "tap 622 439", "wait 3", "press Close", "wait 3", "screen"));
            // Indexes: 0 is the menu, 1 the Info window, 2 the replay results, 3 the menu after
            // Continue, 4 the narration after Close, and 5 the mansion after opening and closing
            // the menu a second time.
            var screens = PlayerRun.Screens(output);
            const string menu = "window ArtworkMenuWindow\n  text \"Open Road – Unknown\"\n  stars 3/3\n  button Replay\n  button ShowInfo \"Info\"\n  button Close";
            Assert.Contains(menu, screens[0]);
            Assert.Contains("window GenericInfoMenuWindow\n  text \"Open Road Unknown Contact print 1948  A placeholder view of a dusty road leading out of town.\"", screens[1]);
            // The replay scored a sixth of the halides, and a sixth of three stars is 0.5.
            Assert.Contains("window PuzzleResultsMenuWindow\n  text \"Results\"\n  stars 0.5/3", screens[2]);
            Assert.Contains(menu, screens[3]);
            Assert.Contains("text \"A road out of town. I always wondered where it led.\"", screens[4]);
            Assert.Contains("camera (56, 30, -24) fov 28.07", screens[4]);
            Assert.DoesNotContain("StorySlateMenuWindow", screens[5]);
            Assert.DoesNotContain("(locked)", screens[5]);

            // Completion stays 1.0 despite the 0.5-star replay, and WasNarrated is true, which is
            // why screens[5] shows no story slate.
            Assert.Contains("\"adv_0\":{\"Completion\":1.0,\"Mask\":null,\"WidthInBoard\":0,\"WasNarrated\":true,\"HasBeenAccessed\":true", player.SavedText());

            // Partly done: no Info, and closing narrates nothing.
            player.WriteSave(Saves.LuxFreed("3,2", "1", "null", ",\"adv_0\":{\"Completion\":0.7}"));
            screens = PlayerRun.Screens(player.Run(PlayerRun.Script("wait 4", "tap 622 439", "wait 3", "screen", "press Close", "wait 3", "screen")));
            Assert.Contains("window ArtworkMenuWindow\n  text \"Open Road – Unknown\"\n  stars 2/3\n  button Replay\n  button Close", screens[0]);
            Assert.DoesNotContain("StorySlateMenuWindow", screens[1]);
            Assert.Contains("mansion room Adventure\ncamera (56, 30, -24) fov 28.07", screens[1]);
        }
    }
}
