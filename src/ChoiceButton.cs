/*
 * Pairs a UI button with its text label and an integer choice id, which Initialize sets together.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoiceButton : MonoBehaviour 
{
    public int ChoiceId { get; private set; }
    public Text Label;
    public Button Button;

    public RectTransform RectTransform
    {
        get
        {
            // The RectTransform is looked up with GetComponent on every read, not cached.
            return GetComponent<RectTransform>();
        }
    }

    public void Initialize(string label, int choiceId)
    {
        Label.text = label;
        ChoiceId = choiceId;
    }
}
