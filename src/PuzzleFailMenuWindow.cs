/*
 * Failure window whose retry button closes it and restarts the current puzzle.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleFailMenuWindow : MenuWindow<PuzzleFailMenuWindow>
{
	public Button RetryButton;

    void Start()
    {
        RetryButton.onClick.AddListener(() =>
        {
            Close();
            Puzzle.Instance.Restart();
        });
    }
}
