/*
 * Switches an eye's lid sprite between its starting sprite and a closed-lids sprite.
 */
using UnityEngine;

public class MonsterEye : MonoBehaviour
{
	public Sprite ClosedLidsSprite;
	public Sprite DefaultLidsSprite;

	public SpriteRenderer LidsRenderer;

	void Awake()
	{
		// Replaces any sprite set in the inspector with the renderer's initial one.
		this.DefaultLidsSprite = this.LidsRenderer.sprite;
	}

	public void ToggleOpen(bool value)
	{
		this.LidsRenderer.sprite = value ? this.DefaultLidsSprite : this.ClosedLidsSprite;
	}
}
