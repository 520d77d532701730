/*
 * Welcome window that plays an intro when opened. The first splash fades in, holds and fades out,
 * then the game splash fades in and becomes interactive only at the end. StartGame just closes the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WelcomeMenuWindow : MenuWindow<WelcomeMenuWindow>
{
  public CanvasGroup MuseumSplash;
  public CanvasGroup GameSplash;

  public override void Open()
  {
    base.Open();

    StartCoroutine(Introduce());
  }

  public void StartGame()
  {
    Close();
  }

  IEnumerator Introduce()
  {
    GameSplash.interactable = false;

    yield return GraphicUtil.Fade(MuseumSplash, 0, 1, 1f);

    yield return new WaitForSeconds(2f);

    // These two-value calls use the target-and-duration overload: the first splash fades from its
    // current alpha to 0, then the game splash fades to 1, each over one second.
    yield return GraphicUtil.Fade(MuseumSplash, 0, 1);

    yield return new WaitForSeconds(1f);

    yield return GraphicUtil.Fade(GameSplash, 1, 1);

    GameSplash.interactable = true;
  }
}
