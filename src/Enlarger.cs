/*
 * Collectable placeholder whose taps, until Lux is freed, go to the plot manager and mark the
 * enlarger as accessed; after that it behaves like its base. While Lux is still held, its
 * material's rim pulses through FlashingEffect. Disabling it unflashes and clears the rim.
 */
using UnityEngine;

[RequireComponent(typeof(FlashingEffect))]
public class Enlarger : CollectablePlaceholder {

    public Color RimColor;
    public Material Material;

    private FlashingEffect flashingEffect;

    public override void OnTapped() {
        if (!SaveManager.GameState.MansionState.WasLuxFreed) {
            Singleton<PlotManager>.Instance.Yield(this);
            // This flag is set on every tap made before Lux is freed, not only on the first.
            SaveManager.GameState.MansionState.WasEnlargerAccessed = true;
        }
        else {
            base.OnTapped();
        }
    }

    protected override void Awake() {
        base.Awake();
        flashingEffect = GetComponent<FlashingEffect>();
    }

    /// <summary>
    /// The rim only flashes, between 0 and 0.25 alpha over one second, while Lux is still held.
    /// </summary>
    void OnEnable() {
        if (SaveManager.GameState.MansionState.WasLuxFreed) { 
            return; 
        }

        flashingEffect.Flash(valueFrom: 0, valueTo: 0.25f,
            onUpdate: (value) => {
                // Only the alpha changes; the rim's RGB stays as set on the field.
                RimColor.a = value; 
                Material.SetColor("_RimColor", RimColor);
            
            }, time: 1
        );
    }

    private void OnDisable() {
		flashingEffect.Unflash(() => { 
            // The rim is set to clear once unflashing completes.
            Material.SetColor("_RimColor", Color.clear); 
        });
    }
}
