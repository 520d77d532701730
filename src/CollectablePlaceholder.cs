/*
 * Stands in for a collectable at its display spot, glowing once collected and dim otherwise. It
 * can only be inspected after collection or in dev mode.
 */
using Newtonsoft.Json;


using UnityEngine;

public class CollectablePlaceholder : AbstractCollectable
{
	public CollectablePlaceholder[] LinkedPlaceHolders;


    public override bool IsCollected
    {
        get { return base.IsCollected; }
        set
        {
            base.IsCollected = value;

            Renderer rdr = GetComponentInChildren<Renderer>();
            if (rdr != null)
            {
                // Set on this renderer alone, so placeholders sharing the material each show their own state.
                var properties = new MaterialPropertyBlock();
                properties.SetFloat("_Emission", value ? 0.4f : -1f);
                rdr.SetPropertyBlock(properties);
            }
        }
    }


    public override void OnTapped()
    {
        // Uncollected placeholders ignore taps unless dev mode is on.
        if (IsCollected || Game.InDevMode)
            base.OnTapped();
    }


    private void Start()
    {
        // Re-runs the setter on the serialized value so the emission matches it at start.
        IsCollected = isCollected;
    }
}
