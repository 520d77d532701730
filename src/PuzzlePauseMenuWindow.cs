/*
 * Pause window whose four buttons close it and then resume, restart or exit the puzzle; Back and
 * Resume both resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzlePauseMenuWindow : MenuWindow<PuzzlePauseMenuWindow>
{
    public Button BackButton;
    public Button RestartButton;
    public Button ResumeButton;
    public Button ExitButton;

    void Start()
    {
        BackButton.onClick.AddListener(() => OnOptionChosen(PuzzleAction.Resume));
        ResumeButton.onClick.AddListener(() => OnOptionChosen(PuzzleAction.Resume));
        RestartButton.onClick.AddListener(() => OnOptionChosen(PuzzleAction.Restart));
        ExitButton.onClick.AddListener(() => OnOptionChosen(PuzzleAction.Exit));
    }

    private void OnOptionChosen(PuzzleAction option)
    {
        // The window starts fading out before the chosen action is passed to the puzzle.
        Close();

        switch (option)
        {
            case PuzzleAction.Resume:
                Puzzle.Instance.Resume();
                break;
            case PuzzleAction.Restart:
                Puzzle.Instance.Restart();
                break;
            case PuzzleAction.Exit:
                Puzzle.Instance.Exit(null);
                break;
        }
    }
}
