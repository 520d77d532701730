/*
 * Tests of the user photo frame: a PNG written to the data directory is passed to the run as the
 * camera image, and the photo taken is read back as a JPG from UserCollection. Saves.LuxFreed
 * builds a save with the camera collected, and the frame then opens the camera, the artwork menu
 * or the puzzle depending on whether a photo exists and has completion.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class UserFrameTests
{
    /// <summary>
    /// Marks the camera as collected, which the frame needs before it offers to shoot.
    /// </summary>
    const string Collected = "{\"camera\":true}";

    [Fact]
    public void PhotoFromTheCameraIsSavedAsJpgAndPlayedAsThePuzzle()
    {
        using (var player = new PlayerRun())
        {
            // The camera's frames: red rising from left to right.
            var image = new Texture2D(160, 90, TextureFormat.RGB24, false);
            // Red goes from 0 at x 0 to 1 at x 159, so a crop and resample keeps red rising left
            // to right, which the checks below rely on.
            for (int x = 0; x < 160; x++)
                for (int y = 0; y < 90; y++)
                    image.SetPixel(x, y, new Color(x / 159f, 0f, 0f));
            var cameraImage = Path.Combine(player.DataDir, "camera.png");
            Directory.CreateDirectory(player.DataDir);
            File.WriteAllBytes(cameraImage, image.EncodeToPNG());

            player.WriteSave(Saves.LuxFreed("2,2", "1", Collected));
            // The first photo is declined, which closes the popup and turns the shutter back on;
            // the second is accepted and leads into the puzzle. The third argument of Run is the
            // camera image file.
            var output = player.Run(PlayerRun.Script("wait 4", "tap 760 439", "wait 3", "screen", "press TakePhoto", "wait 1", "screen",
                "press No, take another", "wait 1", "screen", "press TakePhoto", "wait 1", "press Yes, continue", "wait 5", "screen"), null, cameraImage);
            var screens = PlayerRun.Screens(output);
            Assert.Contains("window PhotoShootingMenuWindow\n  button TakePhoto \"Shutter\"\n", screens[0]);
            Assert.Contains("text \"Do you want to proceed and develop this photograph in the Darkroom?\"", screens[1]);
            Assert.Contains("\"No, take another\"", screens[1]);
            Assert.Contains("button TakePhoto \"Shutter\" (off)", screens[1]);
            Assert.DoesNotContain("GenericChoicePopupMenuWindow", screens[2]);
            Assert.Contains("button TakePhoto \"Shutter\"\n", screens[2]);
            Assert.Contains("puzzle Default phase Exposure", screens[3]);

            // Cropped to the square frame from the middle of the stream, resampled to twice the viewport.
            var photo = new Texture2D(2, 2);
            // LoadImage replaces the 2 by 2 size with the decoded one.
            Assert.True(photo.LoadImage(File.ReadAllBytes(player.SaveFile("UserCollection/dar_u.jpg"))));
            Assert.Equal(600, photo.width);
            Assert.Equal(800, photo.height);
            float left = photo.GetPixel(2, 400).r, middle = photo.GetPixel(300, 400).r, right = photo.GetPixel(597, 400).r;
            // Samples near both edges and the middle of one row: red must still rise and stay
            // clear of 0 and 1, since only the middle of the stream is kept.
            Assert.True(left > 0.15f && left < middle && middle < right && right < 0.95f, left + " " + middle + " " + right);
        }
    }

    [Fact]
    public void FrameTellsItsIntroWithoutCameraThenOpensMenuOrPuzzleByItsArt()
    {
        using (var player = new PlayerRun())
        {
            // Its intro without a camera: StoryTests.LuxTellsTheUserFrameLinesAndTheSlateWaitsForTapsWithAHint.
            // A photo with some completion: the menu, whose retake reopens the camera (none here).
            Directory.CreateDirectory(player.SaveFile("UserCollection"));
            // A blank 60 by 80 JPG is enough for the frame to find a photo.
            File.WriteAllBytes(player.SaveFile("UserCollection/dar_u.jpg"), new Texture2D(60, 80).EncodeToJPG());
            player.WriteSave(Saves.LuxFreed("2,2", "1", Collected, ",\"dar_u\":{\"Completion\":0.5}"));
            var output = player.Run(PlayerRun.Script("wait 4", "tap 760 439", "wait 3", "screen", "press RetakePhoto", "wait 2", "screen"));
            var screens = PlayerRun.Screens(output);
            Assert.Contains("window ArtworkMenuWindow\n  stars 1.5/3\n  button Replay\n  button RetakePhoto \"Retake photo\"\n  button Close", screens[0]);
            Assert.Contains("window PhotoShootingMenuWindow", screens[1]);
            // No camera device is available in this run, so the stream logs that none was found.
            Assert.Contains("[CameraStream] No devices were found", output);

            // A photo not yet played: straight into its puzzle.
            player.WriteSave(Saves.LuxFreed("2,2", "1", Collected));
            screens = PlayerRun.Screens(player.Run(PlayerRun.Script("wait 4", "tap 760 439", "wait 6", "screen")));
            Assert.Contains("puzzle Default phase Exposure", screens[0]);
        }
    }
}
