/*
 * A UI toggle on a Button: each click flips the state, and every set runs OnToggled for the
 * visuals, then the callback, then stores the value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ToggleButton : MonoBehaviour 
{
    public bool ToggledOn
    {
        get
        {
            return toggledOn;
        }
        private set
        {
            // Runs before toggledOn is updated, so OnToggled and the callback receive the new
            // value while the field still holds the old one.
            OnToggled(value);
            toggleCallback(value);
            toggledOn = value;
        }
    }
    public Image BaseImage;
    public Text Label;
    public Color ToggledOnColor;
    public Color ToggledOffColor;
    public string ToggledOnText;
    public string ToggledOffText;

    private bool toggledOn;
    private Action<bool> toggleCallback;

    public void Initialize(bool toggledOn, Action<bool> toggleCallback)
    {
        this.toggleCallback = toggleCallback;
        // The callback must be assigned first, because this set fires it once with the initial
        // state.
        ToggledOn = toggledOn;

        GetComponent<Button>().onClick.AddListener(() => ToggledOn = !this.toggledOn);
    }

    protected virtual void OnToggled(bool value)
    {
        if(value)
        {
            BaseImage.color = ToggledOnColor;
            Label.text = ToggledOnText;
        }
        else
        {
            BaseImage.color = ToggledOffColor;
            Label.text = ToggledOffText;
        }
    }
}
