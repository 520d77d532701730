/*
 * Credits window that auto-scrolls its list in one of two modes. Default mode is stopped by the
 * first touch. Ending mode is reached through a scene transition; it hides the back button, locks
 * manual scrolling, and restarts the game once the scroll reaches the bottom. The mode is static:
 * Show sets it before Open reads it, and Close resets it to default.
 */
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CreditsMenuWindow : MenuWindow<CreditsMenuWindow>
{
    public enum CreditsMode
    {
        Default,
        Ending
    }

    public ScrollRect ScrollRect;
    public GameObject BackButton;
    public LayoutElement Spacer;
    public RectTransform LogoContainer;
    public RectTransform ThankYouContainer;

    private static CreditsMode mode;

    public static void Show(CreditsMode _mode)
    {
        mode = _mode;

        if (mode == CreditsMode.Ending)
        {
            // The empty subscriber is needed because a UniRx coroutine observable runs only once
            // subscribed.
            Observable.FromCoroutine(ShowAsEnding).Subscribe((x) => { });
        }       

        else
        {
            Show();
        }
    }

    /// <summary>
    /// Opens a fixed external page per key; any other key does nothing.
    /// </summary>
    public void OpenLink(string key)
    {
        switch (key)
        {
            case "fmp":
                Application.OpenURL("http://www.photo-gallery.example/en");
                break;
            case "nba":
                Application.OpenURL("http://www.heritage-board.example/en");
                break;
        }
    }

    public override void Open()
    {
        base.Open();

        var coroutine = Observable.FromCoroutine(AutoScroll);
        
        ThankYouContainer.gameObject.SetActive(mode == CreditsMode.Ending);

        if (mode != CreditsMode.Ending)
        {
            coroutine = coroutine.TakeUntil(TouchController.OnTouch);
        }

        else
        {
            ScrollRect.vertical = false;
        }

        // AddTo ties the subscription to this component, so scrolling stops when the window is
        // destroyed.
        coroutine.Subscribe().AddTo(this);
    }

    private static IEnumerator ShowAsEnding()
    {
        yield return new WaitForSeconds(SceneTransition.Instance.TransitionIn(true));

        Mansion.Enabled = false;
        Show();
        Instance.BackButton.SetActive(false);
        yield return new WaitForSeconds(SceneTransition.Instance.TransitionOut());
    }

    public override void Close()
    {
        base.Close();

        mode = CreditsMode.Default;
    }

    private IEnumerator AutoScroll()
    {
        // Waits for the end of the frame so that layout heights are final.
        yield return new WaitForEndOfFrame();

        // This is the canvas height in reference units at the current aspect; e.g. reference width
        // 1080 on a 1080x1920 screen gives 1920.
        Spacer.minHeight = GetComponent<CanvasScaler>().referenceResolution.x * Screen.height / Screen.width;

        if (mode != CreditsMode.Ending)
        {
            // Default mode keeps half of what remains after the logo, e.g. (1920 - 400) * 0.5 =
            // 760.
            Spacer.minHeight = (Spacer.minHeight - LogoContainer.rect.height) * 0.5f;
        }

        yield return new WaitForSeconds(0.5f);

        while (ScrollRect.normalizedPosition.y > 0)
        {
            // At 0.0003 per frame, a full scroll from top to bottom takes about 3334 frames.
            ScrollRect.normalizedPosition += Vector2.down * 0.0003f;
            yield return null;
        }

        if (mode == CreditsMode.Ending)
        {
            AudioManager.StopTrack("music/ending");
            yield return new WaitForSeconds(1);
            // The scale effect is switched off so the closing fade changes only alpha.
            UseScaleEffect = false;
            Close();
            Game.Instance.Restart();
        }
    }
}
