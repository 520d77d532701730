/*
 * Popup with a message and one button per option string; it reports the chosen option's index to a
 * statically stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GenericChoicePopupMenuWindow : MenuWindow<GenericChoicePopupMenuWindow>
{
    public Text MessageText;

    public ChoiceButton ChoiceButton;
    public RectTransform ChoiceWrapper;

    private static Action<int> choiceCallback;

    public static void Show(string message, Action<int> _choiceCallback, params string[] options)
    {
        choiceCallback = _choiceCallback;

        // Buttons from a window still alive are removed so options do not pile up; Destroy takes
        // effect at the end of the frame.
        if (Instance != null)
        {
            foreach (Transform child in Instance.ChoiceWrapper.transform)
            {
                Destroy(child.gameObject);
            }
        }

        Show();

        Instance.MessageText.text = message;

        for (int i = 0; i < options.Length; i++)
        {
            // Each button's id is its index, e.g. options "No" and "Yes" give ids 0 and 1.
            ChoiceButton choice = Instantiate(Instance.ChoiceButton);
            choice.Initialize(options[i], i);
            choice.Button.onClick.AddListener(() =>
            {
                // The popup closes before the callback runs, so the callback may show another popup.
                Instance.Close();
                // The callback is read at click time, so a later Show replaces it for these
                // buttons too.
                choiceCallback(choice.ChoiceId);
            });

            choice.RectTransform.SetParent(Instance.ChoiceWrapper, false);
        }
    }
}
