/*
 * Shows the details window for an artwork in the mansion. It first pans and zooms the camera onto
 * the frame, then opens this window, hands over to photo shooting, tells a story sequence, or
 * enters the puzzle. The artwork, the user-artwork flag and the camera position to return to are
 * static, so every Show overload, button handler and Close acts on the last artwork passed to
 * Show. Close zooms back to the recorded position and later returns the artwork key, while Replay
 * and RetakePhoto use the base Close and skip both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArtworkMenuWindow : MenuWindow<ArtworkMenuWindow>
{
    /// <summary>
    /// The focus target sits 0.2 units below the artwork's position, and it is used only once the
    /// artwork has some completion.
    /// </summary>
    private static readonly Vector3 focusOffset = Vector3.down * 0.2f;

    public Text Title;

    public GameObject InfoButton;
    public GameObject RetakePhotoButton;
    public GameObject ContinueButton;
    public GameObject CloseButton;

    public ScoreDisplay ScoreDisplay;

    private static AbstractArtwork artwork;
    private static bool isUserArtwork;
    private static Vector3 originalCameraPos;

    /// <summary>
    /// Reopens the window for the stored artwork. When continuing from a puzzle, Continue replaces
    /// Close and the camera position recorded earlier is kept, not overwritten.
    /// </summary>
    public static void Show(bool shouldContinueFromPuzzle)
    {
        Show();

        if (artwork.Completion > 0)
        {
            Instance.ContinueButton.SetActive(shouldContinueFromPuzzle);
            Instance.CloseButton.SetActive(!shouldContinueFromPuzzle);

            FocusArtwork(artwork.transform.position + focusOffset, null, artwork.Size, !shouldContinueFromPuzzle);
        }
    }

    public static void Show(AbstractArtwork _artwork)
    {
        Show(_artwork, false);
    }

    public static void Show(AbstractArtwork _artwork, bool shouldGoStraightToPuzzle)
    {
        artwork = _artwork;
        isUserArtwork = artwork is UserArtwork;

        Action accessCallback = () =>
        {
            // Example: with completion 0 and dev mode off, this goes straight to the puzzle. With
            // completion above 0, it shows this window unless the caller asked to go straight in.
            if (!shouldGoStraightToPuzzle && (artwork.Completion > 0 || Game.DevModeEnabled.Value))
            {
                Show();
            }
            else
            {
                EnterPuzzle();
            }
        };

        // The mansion stays locked through the focus; the story branch unlocks it when its
        // sequence ends.
        Mansion.Lock(0);

        if (isUserArtwork)
        {
            UserArtwork userArtwork = artwork as UserArtwork;
            bool isCameraCollected = SaveManager.MansionState.IsCollected("camera");

            // A zoom area is passed only once the camera item is collected; otherwise null is
            // passed.
            FocusArtwork(artwork.transform.position, () =>
            {
                if (!isCameraCollected)
                {
                    // The teller is placed at a random side, x 0.25 or 0.75, halfway up.
                    StoryManager.TellSequence(new LuxSequenceDescriptor("intro_user_frame", new TellerOptions(new Vector2(UnityEngine.Random.value > 0.5f ? 0.25f : 0.75f, 0.5f)), null, () =>
                    {
                        NavigationCamera.ZoomOutToDefault(originalCameraPos, true, 1);
                        Mansion.Unlock(0);
                    }));
                }

                else if (!userArtwork.HasArt)
                {
                    PhotoShootingMenuWindow.Show(artwork as UserArtwork);
                }

                else
                {
                    accessCallback();
                }
            }, isCameraCollected ? artwork.Size : (Vector2?)null, true);
        }

        else
        {
            FocusArtwork(artwork.transform.position + (artwork.Completion > 0 ? focusOffset : Vector3.zero), accessCallback, artwork.Size);
        }
    }

    public override void Open()
    {
        // Opened with no completion outside dev mode, the window closes at once, which also zooms
        // out and schedules the artwork return.
        if (artwork.Completion <= 0 && !Game.InDevMode)
        {
            Close();
            return;
        }

        base.Open();

        if (!isUserArtwork)
        {
            // Unplayed artworks, and those with no repository entry, show a placeholder title.
            string title = artwork.Completion > 0 && ArtHelper.Repository[artwork.Key] != null ? ArtHelper.Repository[artwork.Key].FullTitle : "**[y]? ? ?**";
            TextFormatter.SetRichHighlightFormat(ref title);
            Title.text = title;
        }

        else
        {
            Title.gameObject.SetActive(false);
        }

        // The repository and description checks gate ShowInfo, which reads the entry without
        // checking it.
        InfoButton.SetActive(!isUserArtwork && artwork.IsComplete && ArtHelper.Repository[artwork.Key] != null && !string.IsNullOrEmpty(ArtHelper.Repository[artwork.Key].Description));
        RetakePhotoButton.SetActive(isUserArtwork);

        ScoreDisplay.Initialize(artwork.Completion, false);
    }

    public override void Close()
    {
        base.Close();

        NavigationCamera.ZoomOutToDefault(originalCameraPos, true, 1);

        // The plot return runs one second after closing, through LeanTween.
        LeanTween.delayedCall(1, () => PlotManager.Instance.Return(artwork.Key));
    }

    public void Replay()
    {
        // The base Close fades and destroys the window without zooming out or returning the
        // artwork, because the puzzle takes over.
        base.Close();
        EnterPuzzle();
    }

    public void ShowInfo()
    {
        GenericInfoMenuWindow.Show(ArtHelper.Repository[artwork.Key].GetFullFormatted());
    }

    public void RetakePhoto()
    {
        base.Close();
        PhotoShootingMenuWindow.Show(artwork as UserArtwork);
    }

    protected static void EnterPuzzle()
    {
        // Key "dar_0" enters guided mode and every other key enters default mode; both start at
        // the exposure phase.
        switch (artwork.Key)
        {
            case "dar_0":
                Game.Instance.EnterPuzzle(artwork, PuzzlePhase.Exposure, PuzzleMode.Guided);
                break;

            default:
                Game.Instance.EnterPuzzle(artwork, PuzzlePhase.Exposure, PuzzleMode.Default);
                break;
        }
    }

    private static void FocusArtwork(Vector2 targetPos, Action inCallback, Vector2? zoomArea, bool recordOriginalCameraPos = true)
    {
        if (recordOriginalCameraPos)
        {
            originalCameraPos = NavigationCamera.Position;
        }

        NavigationController.Instance.FocusTarget(targetPos, inCallback, zoomArea);
    }
}
