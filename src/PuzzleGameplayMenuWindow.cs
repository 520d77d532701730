/*
 * In-puzzle overlay with a pause button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleGameplayMenuWindow : MenuWindow<PuzzleGameplayMenuWindow>
{
    public Button PauseButton;

    void Start()
    {
        // The method group binds to the Puzzle instance present at Start.
        PauseButton.onClick.AddListener(Puzzle.Instance.Pause);
    }
}
