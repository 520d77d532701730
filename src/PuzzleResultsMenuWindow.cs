/*
 * Results window for a finished puzzle. Opening it animates the performance score as stars. On
 * start it either leaves on its own or waits for the player to restart or continue.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleResultsMenuWindow : MenuWindow<PuzzleResultsMenuWindow>
{
  public Button RestartButton;
  public Button ContinueButton;
  public ScoreDisplay ScoreDisplay;

  public override void Open()
  {
    base.Open();

    ScoreDisplay.Initialize(Puzzle.Instance.PlayerPerformance, animated: true, startDelay: 0.5f);
  }

  void Start()
  {
    // A performance of 1 or more hides both buttons and exits automatically after two seconds; the
    // timer subscription ends with this component.
    var allKeys = Puzzle.Instance.PlayerPerformance >= 1;

    RestartButton.gameObject.SetActive(!allKeys);
    ContinueButton.gameObject.SetActive(!allKeys);

    if (allKeys)
    {
      Observable.Timer(TimeSpan.FromSeconds(2)).
        Subscribe(_ => OnOptionChosen(PuzzleAction.Exit)).
        AddTo(this);
    }
    else
    {
      RestartButton.onClick.AddListener(() => OnOptionChosen(PuzzleAction.Restart));
      ContinueButton.onClick.AddListener(() => OnOptionChosen(PuzzleAction.Exit));
    }
  }

  void OnOptionChosen(PuzzleAction option)
  {
    // The window closes before the puzzle is restarted or exited.
    Close();

    switch (option)
    {
      case PuzzleAction.Restart:
        Puzzle.Instance.Restart();
        break;
      case PuzzleAction.Exit:
        Puzzle.Instance.ExitWithResults();
        break;
    }
  }
}
