/*
 * Modal window with an optional close button and a static callback invoked on close.
 */
using System;
using UnityEngine;

public class GenericModalMenuWindow : MenuWindow<GenericModalMenuWindow>
{
    public GameObject CloseButton;

    private static Action closingCallback;

    public static bool EnableClosing
    {
        set
        {
            // With no window open, the setter does nothing.
            if (Instance != null)
            {
                Instance.CloseButton.SetActive(value);
            }
        }
    }

    public static void Show(Action _closingCallback, bool enableClosing = true)
    {
        closingCallback = _closingCallback;

        Show();

        Instance.CloseButton.SetActive(enableClosing);
    }

    public override void Close()
    {
        base.Close();

        if (closingCallback != null)
        {
            // The callback runs after the fade-out starts, and it stays stored until the next
            // Show.
            closingCallback();
        }
    }
}
