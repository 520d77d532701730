/*
 * Marks a collected item with its own collected look and hides it once collected, mirroring the
 * state onto its linked placeholder. Its starting state comes from the saved mansion state in
 * Start.
 */
using UnityEngine;

public class Collectable : AbstractCollectable
{
    public CollectablePlaceholder Placeholder;


    public override bool IsCollected
    {
        get { return base.IsCollected; }
        set
        {
            // Setting true also deactivates this object and marks the placeholder, if any, as
            // collected.
            base.IsCollected = value;

            if (Placeholder != null)
                Placeholder.IsCollected = value;

            gameObject.SetActive(!value);
        }
    }


    private void Start()
    {
        // Loads the saved flag through the setter, so an item already collected is hidden at
        // start.
        SaveManager.GameState.MansionState.SetCollected(this);

        ShowAsCollected(IsCollected);
    }


    public override void OnTapped()
    {
        ShowAsCollected(true);
        // putBack is false, so the item is not returned after inspection.
        Inspect(null, false);
    }

    private void ShowAsCollected(bool value)
    {
        Renderer rdr = GetComponentInChildren<Renderer>();
        if (rdr != null)
        {
            // Set on this renderer alone, so items sharing the material keep their own look.
            var properties = new MaterialPropertyBlock();
            properties.SetFloat("_RimIntensity", value ? 0f : 2f);
            properties.SetFloat("_Emission", value ? 0.5f : 0f);
            rdr.SetPropertyBlock(properties);
        }
    }
}
