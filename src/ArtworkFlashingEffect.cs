/*
 * Pulses a float property of the sibling artwork's frame material while a game condition holds,
 * and restores the value read at Awake once the component is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(AbstractArtwork))]
public class ArtworkFlashingEffect : FlashingEffect
{
	public GameCondition Condition;
	public string ShaderProperty = "_Emission";
	public float ShaderPropertyOffset = 0.25f;
	public bool ShouldDestroyIfNoConditionIsMet = true;

	AbstractArtwork artwork;
	float defaultShaderPropertyValue;

	void Awake()
	{
		this.artwork = this.GetComponent<AbstractArtwork>();
		this.defaultShaderPropertyValue = this.artwork.FrameMaterial.GetFloat(this.ShaderProperty);
	}

	void OnEnable()
	{
		// If the condition fails, the component removes itself unless
		// ShouldDestroyIfNoConditionIsMet is cleared.
		if (InteractionHelper.IsGameConditionMet(this.Condition))
		{
			var curProperty = this.artwork.FrameMaterial.GetFloat(this.ShaderProperty);
			// With the default offset, the property pulses between its current value v and v +
			// 0.25.
			this.Flash(curProperty, curProperty + this.ShaderPropertyOffset, (value) => this.artwork.FrameMaterial.SetFloat(this.ShaderProperty, value));
		}
		else if (ShouldDestroyIfNoConditionIsMet)
			Destroy(this);
	}

	void OnDisable()
	{
		// Unity's overloaded equality makes this true for a destroyed component.
		if (this == null)
			return;

		this.Unflash(() => this.artwork.FrameMaterial.SetFloat(this.ShaderProperty, this.defaultShaderPropertyValue));
	}
}
