/*
 * A spot sprite used by WorthDecorator. Awake caches its SpriteRenderer for subclasses, and the
 * base DoIdle does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class WorthSpot : MonoBehaviour
{
	protected SpriteRenderer renderer;

	public virtual void DoIdle (params float[] delays)
	{
	}

	protected virtual void Awake ()
	{
		renderer = GetComponent<SpriteRenderer> ();
	}
}
