/*
 * Info window that feeds formatted text into its label through a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericInfoMenuWindow : MenuWindow<GenericInfoMenuWindow>
{
    public GameObject InfoSlate;

    public Text InfoText;

    public static void Show(string content)
    {
        Show();

        Instance.StartCoroutine(TextFormatter.FeedContent(content, Instance.InfoText));
    }

    public override void Close()
    {
        // Stops the feed before the fade so the text no longer changes while closing.
        StopAllCoroutines();
        base.Close();
    }
}
