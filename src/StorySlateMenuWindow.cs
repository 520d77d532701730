/*
 * Full-screen story text slate. Show opens it and types the content in through the text formatter.
 * It then waits until the player taps or Continue is called, hides itself and runs the optional
 * callback. While enabled it listens for the first touch. After 2.5 seconds of waiting it shows a
 * tap hint, which Close removes again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UniRx;
using System;

public class StorySlateMenuWindow : MenuWindow<StorySlateMenuWindow>
{
  public Text ContentText;

  bool userTouched;

  public static void Show(string content, Action callback = null)
  {
    MenuWindow<StorySlateMenuWindow>.Show();

    // The coroutine runs as an observable tied to the window instance; when it completes, after
    // the text and the touch, it hides the window and invokes the callback.
    Observable.FromCoroutine(_ => MenuWindow<StorySlateMenuWindow>.Instance.SetContent(content)).
      Subscribe(_ =>
      {
        MenuWindow<StorySlateMenuWindow>.Hide();

        if (callback != null)
          callback();
      }).AddTo(MenuWindow<StorySlateMenuWindow>.Instance);
  }

  public override void Open()
  {
    // Clearing the text before the base open means the window never appears with an earlier
    // slate's text.
    ContentText.text = string.Empty;

    base.Open();
  }

  public IEnumerator SetContent(string content, bool autoContinue = false)
  {
    yield return TextFormatter.FeedContent(content, ContentText);

    if (!autoContinue)
    {
      userTouched = false;

      float timeSinceContentSet = 0;

      while (!userTouched)
      {
        // Once past 2.5 seconds the timer stops growing, so the hint is shown again on any frame
        // where it is not visible.
        if (timeSinceContentSet > 2.5f && !MenuWindow<GestureHintsMenuWindow>.Visible)
        {
          GestureHintsMenuWindow.Show(GestureHint.Type.Tap);

          SaveManager.GameState.PlayerContinuedStorySequence = true;
        }
        else
          timeSinceContentSet += Time.deltaTime;

        yield return null;
      }
    }
  }

  public void Continue()
  {
    userTouched = true;
  }

  void OnEnable()
  {
    TouchController.FirstTouchEvent += TouchController_FirstTouchEvent;
  }

  void OnDisable()
  {
    TouchController.FirstTouchEvent -= TouchController_FirstTouchEvent;
  }

  void TouchController_FirstTouchEvent(Vector2 pos)
  {
    userTouched = true;
  }

  public override void Close()
  {
    base.Close();

    StopAllCoroutines();

    // Only a tap hint is hidden; other gesture hints are left alone.
    if (MenuWindow<GestureHintsMenuWindow>.Visible &&
        MenuWindow<GestureHintsMenuWindow>.Instance.CurGestureType == GestureHint.Type.Tap)
    {
      GestureHintsMenuWindow.Hide();
    }
  }
}
