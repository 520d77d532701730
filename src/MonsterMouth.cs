/*
 * Plays mouth gestures. Do stops any running sprite sequence, then for a grunt sets the animator
 * trigger and plays the grunt sound. PlaySequence steps through a sprite array forward or backward
 * at a fixed interval.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Animator))]
public class MonsterMouth : MonoBehaviour
{
	public enum Gesture
	{
		Grunt,
		Roar,
		Laughter
	}

	public Sprite[] GruntSequence;
	
	private Animator animator;
	private SpriteRenderer spriteRenderer;

	public void Do(Gesture gesture)
	{
		this.StopAllCoroutines();
		switch (gesture)
		{
			case Gesture.Grunt:
				this.animator.SetTrigger("grunt");

				AudioManager.PlaySound("vox/grunt");

				break;
			case Gesture.Roar:
				break;
			case Gesture.Laughter:
				break;
		}
	}

	void Awake()
	{
		this.animator = this.GetComponent<Animator>();
		this.spriteRenderer = this.GetComponent<SpriteRenderer>();
	}

	IEnumerator GruntRoutine()
	{
		yield return this.PlaySequence(this.GruntSequence, 1, 0.1f, 0);
		// The backward pass skips the last frame, which the forward pass has just shown.
		yield return this.PlaySequence(this.GruntSequence, -1, 0.1f, 1);
	}

	IEnumerator PlaySequence(Sprite[] spriteSequence, int dir = 1, float interval = 0.1f, int skip = 0)
	{
		// Skip drops frames from the start of the walk; e.g. with 5 sprites, dir -1 and skip 1, it
		// starts at index 3 and shows 3, 2, 1, 0.
		int i = dir > 0 ? skip : spriteSequence.Length - skip - 1;
		// The lambdas capture i, so each check sees the index after the last step.
		var cond = dir > 0 ? new System.Func<bool>(() => i < spriteSequence.Length) : new System.Func<bool>(() => i >= 0);
		while (cond())
		{
			// Each frame waits interval before it is shown.
			yield return new WaitForSeconds(interval);
			this.spriteRenderer.sprite = spriteSequence[i];
			i += dir;
		}
	}
}
