/*
 * Details window showing a title and fed text, with a static callback invoked once closing starts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemDetailsMenuWindow : MenuWindow<ItemDetailsMenuWindow>
{
    public GameObject InfoSlate;

    public Text TitleText;
    public Text InfoText;

    private static Action closingCallback;

    public static void Show(string title, string content, Action _closingCallback)
    {
        Show();

        // The callback is stored after Show opens the window, which is still before any close.
        closingCallback = _closingCallback;

        Instance.TitleText.text = title;
        Instance.StartCoroutine(TextFormatter.FeedContent(content, Instance.InfoText));
    }

    public override void Close()
    {
        // Stops the text feed before fading out.
        StopAllCoroutines();
        base.Close();

        if (closingCallback != null)
        {
            closingCallback();
        }
    }
}
