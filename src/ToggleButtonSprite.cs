/*
 * A toggle variant that swaps the base image's sprite instead of its color, and updates the label
 * text only when a label is assigned.
 */
using UnityEngine;

public class ToggleButtonSprite : ToggleButton 
{
    public Sprite ToggledOnSprite;
    public Sprite ToggledOffSprite;

    protected override void OnToggled(bool value)
    {
        if(value)
        {
            BaseImage.sprite = ToggledOnSprite;            
            if(Label != null) Label.text = ToggledOnText;
        }
        else
        {
            BaseImage.sprite = ToggledOffSprite;        
            if(Label != null) Label.text = ToggledOffText;    
        }
    }
}
