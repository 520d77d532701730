/*
 * Opens the credits from the settings and checks that they scroll until a tap stops them, that a
 * button logs an OpenURL call, and that Back returns to the settings window.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class CreditsTests
{
    static float Scroll(string screen)
    {
        // Reads the number after "scroll" in the credits window's printed lines; the pattern takes
        // only digits and dots, so a negative value would not match.
        return float.Parse(Regex.Match(screen, @"window CreditsMenuWindow\n  scroll ([0-9.]+)\n").Groups[1].Value, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void CreditsScrollUntilATouchAndBackCloses()
    {
        using (var player = new PlayerRun())
        {
            player.WriteSave(Saves.AdventureOpen());
            var output = player.Run("wait 3\npress ShowSettings\nwait 0.5\npress ShowCredits\nwait 2\nscreen\nwait 1\ntap 500 400\nscreen\nwait 2\nscreen\npress Photo gallery\npress Back\nwait 1\nscreen\nquit\n");
            // Splitting on the echoed command and skipping the text before the first one leaves
            // one chunk per screen, each running up to the next screen command, so screens[2] also
            // holds the Photo gallery press's log.
            var screens = output.Split("> screen").Skip(1).ToArray();
            Assert.Contains("window CreditsMenuWindow\n  scroll", screens[0]);
            Assert.Contains("button Close \"Back\"", screens[0]);
            Assert.DoesNotContain("Thank you", screens[0]);
            Assert.True(Scroll(screens[0]) < 1f);
            Assert.True(Scroll(screens[1]) < Scroll(screens[0]));
            // The tap stopped the scroll: two seconds later the value is unchanged.
            Assert.Equal(Scroll(screens[1]), Scroll(screens[2]));
            Assert.Contains("OpenURL: http://www.photo-gallery.example/en", screens[2]);
            Assert.DoesNotContain("CreditsMenuWindow", screens[3]);
            Assert.Contains("window SettingsMenuWindow", screens[3]);
        }
    }
}
