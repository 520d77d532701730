/*
 * Camera window for photographing a user artwork. Start sizes a live camera stream to the
 * artwork's aspect ratio, and the shutter takes a snapshot. A choice popup then either saves the
 * snapshot and enters the puzzle, or discards it and resumes the stream. The mansion is locked
 * while the window is open and unlocked on Close.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PhotoShootingMenuWindow : MenuWindow<PhotoShootingMenuWindow>
{
    public GameObject CloseButton;

    public RawImage InputViewport;
    public Image ViewportFrame;

    public Button ShutterButton;

    private UserArtwork artwork;
    private CameraStream stream;

    public static void Show(UserArtwork artwork)
    {
        Show();
        // Set after Show, but before Start runs and reads it.
        Instance.artwork = artwork;
    }

    public override void Open()
    {
        base.Open();

        Mansion.Lock();
        AudioManager.PlaySound("room/tray_pick");
    }

    public override void Close()
    {
        stream.Stop();

        base.Close();

        NavigationCamera.ZoomOutToDefault(true, 1);
        Mansion.Unlock(1);
    }

    private void Start()
    {
        ShutterButton.interactable = false;

        stream = InputViewport.gameObject.AddComponent<CameraStream>();
        // The aspect ratio comes from the artwork scale, e.g. scale 2 by 1 gives 2.
        stream.Initialize(artwork.scale.x / artwork.scale.y);

        InputViewport.rectTransform.sizeDelta = stream.ViewportRect.size;
        // The frame is 200 units larger in each dimension, 100 on each side.
        ViewportFrame.rectTransform.sizeDelta = stream.ViewportRect.size + Vector2.one * 200;

        Resume();
    }

    public void TakePhoto()
    {
        StartCoroutine(Shoot());
    }

    private IEnumerator Shoot()
    {
        ShutterButton.interactable = false;
        AudioManager.PlaySound("ui/shutter");

        yield return stream.TakeSnapshot();
        stream.Stop();

        yield return new WaitForSeconds(0.25f);

        GenericChoicePopupMenuWindow.Show("Do you want to proceed and develop this photograph in the Darkroom?", SavePhoto, "No, take another", "Yes, continue");
    }

    private void SavePhoto(int choice)
    {
        // Index 1 is the "Yes, continue" option.
        if (choice == 1)
        {
            SaveManager.SaveSnapshot(artwork.Key, stream.Snapshot);

            artwork.Clear();
            artwork.UpdateArt();

            // The base Close skips the stream stop, zoom-out and unlock, because the puzzle
            // follows.
            base.Close();
            Game.Instance.EnterPuzzle(artwork, PuzzlePhase.Exposure, PuzzleMode.Default);
        }

        else
        {
            stream.ClearSnapshot();

            Resume();
        }
    }

    private void Resume()
    {
        stream.Play(() => 
        {
            // The shutter stays disabled until the stream reports that it is playing.
            ShutterButton.interactable = true;
        });
    }
}
