using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ExploreTests
{
    // The camera line of the screen printed after the given command: x, y and fov.
    static float[] CameraAfter(string output, string command)
    {
        var m = Regex.Match(PlayerRun.After(output, command), @"camera \(([-\d.]+), ([-\d.]+), [-\d.]+\) fov ([\d.]+)");
        return new[] { Parse(m.Groups[1].Value), Parse(m.Groups[2].Value), Parse(m.Groups[3].Value) };
    }

    static float Parse(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void DragIntoTheDarkroomHeldByItsLockedFloorThenPinchAndSwipe()
    {
        using (var player = new PlayerRun())
        {
            var output = player.Run(
                "wait 6\npress StartGame\nwait 5\n" +
                "drag 300 400 600 0 1\nwait 2\nscreen\n" +    // pans left: the Lobby has no neighbour there
                "drag 700 400 -900 0 1\nwait 3\nscreen\n" +   // into the Darkroom
                "drag 500 600 0 -600 1\nwait 3\nscreen\n" +   // up: the second floor is locked
                "swipe 500 400 200 0\npinch 512 384 20\nwait 1\nscreen\n" +
                "drag 500 400 300 0 1\nwait 2\nscreen\nquit\n");

            Assert.Equal(new[] { 8f, 18f, 28.07f }, CameraAfter(output, "> drag 300"));
            Assert.Single(Regex.Matches(output, @"Accessed first-time: Darkroom"));
            var entered = PlayerRun.After(output, "[Room] Accessed: Darkroom");
            Assert.Contains("Fabric: museum/door_close", PlayerRun.Before(entered, "> screen"));
            Assert.Contains("mansion room Darkroom", PlayerRun.After(output, "> drag 500 600"));
            Assert.Equal(new[] { 40f, 18f, 28.07f }, CameraAfter(output, "> drag 700"));
            Assert.Equal(new[] { 40f, 18f, 28.07f }, CameraAfter(output, "> drag 500 600"));
            Assert.Contains("Fabric: museum/footstep", PlayerRun.After(output, "> swipe"));

            // Zoomed in, the view is smaller than the area: the camera pans, but not past its left wall.
            var zoomed = CameraAfter(output, "> pinch");
            Assert.InRange(zoomed[2], 2f, 27f);
            var panned = CameraAfter(output, "> drag 500 400");
            Assert.InRange(panned[0], 33f, 39f);

            var state = player.Saved();
            Assert.True((bool)state["RoomStates"]["Darkroom"]["HasBeenAccessed"]);
            var pos = state["MansionState"]["LastCameraPos"];
            Assert.Equal((panned[0] - 8) / 16, (float)pos[0], 2);
            Assert.Equal(1f, (float)pos[1], 2);
        }
    }

    // In process: a stroke to the right, then the same stroke back in one frame at half the frame rate, pans back to the start.
    [Fact]
    public void APanFollowsTheFingerWhateverTheFrameRate()
    {
        var go = new GameObject("NavigationController");
        go.SetActive(false);
        var controller = go.AddComponent<NavigationController>();
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(NavigationController).GetField("bounds", flags).SetValue(controller, new NavigationBounds { Limits = new bool[4] });
        typeof(NavigationController).GetField("limits", flags).SetValue(controller, new float[4]);
        var drag = typeof(NavigationController).GetMethod("NewTouchController_DragEvent", flags);
        drag.Invoke(controller, new object[] { new Vector2(51.2f, 0), 1f / 60 });
        drag.Invoke(controller, new object[] { new Vector2(51.2f, 0), 1f / 60 });
        drag.Invoke(controller, new object[] { new Vector2(-102.4f, 0), 1f / 30 });
        Assert.Equal(0f, ((Vector3)typeof(NavigationController).GetField("targetPos", flags).GetValue(controller)).x, 3);
        Object.DestroyImmediate(go);
    }
}
