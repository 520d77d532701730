/*
 * When the object starts, its alpha is pulsed from the current value to zero and back with
 * LeanTween, ping-ponging LoopCount times over TweenDuration. If a CanvasGroup is present, its
 * alpha is driven through an update callback; otherwise LeanTween.alpha acts on the object itself.
 */
using UnityEngine;

public class TypicalTweens : MonoBehaviour
{
  
	public enum TypicalTween { AlphaPulsate };

    public TypicalTween TweenType;

	public float TweenDuration = 1.0f;

	public int LoopCount = -1;

	void Start ()
	{
		var cg = GetComponent<CanvasGroup> ();
        if (cg != null) {
			if (TweenType == TypicalTween.AlphaPulsate) {
				LeanTween.value (gameObject, cg.alpha, 0.0f, TweenDuration)
				 .setLoopPingPong (LoopCount)
				 .setOnUpdate ((float value) => {
					cg.alpha = value;
				});
			}
        } else {
            if (TweenType == TypicalTween.AlphaPulsate) {
				LeanTween.alpha (gameObject, 0.0f, TweenDuration)
				 .setLoopPingPong (LoopCount);
            }
        }
	}
}
