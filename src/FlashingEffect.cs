/*
 * Runs one looping ping-pong value tween per component and cancels it on request, calling back so
 * the caller can restore its value.
 */
using UnityEngine;

public class FlashingEffect : MonoBehaviour
{
	protected LTDescr flashingTween;

	public void Flash(float valueFrom, float valueTo, System.Action<float> onUpdate, float time = 1f)
	{
		// Each leg takes time seconds with cubic easing, so a full cycle takes 2 × time.
		flashingTween = LeanTween.value(base.gameObject, valueFrom, valueTo, time)
				.setOnUpdate(onUpdate)
				.setEase(LeanTweenType.easeInOutCubic)
				.setLoopPingPong();
	}

	public void Unflash(System.Action onCancel)
	{
		// With no flash running, onCancel is not called.
		if (flashingTween == null)
			return;

		LeanTween.cancel(base.gameObject, flashingTween.id);
		flashingTween = null;

		onCancel();
	}
}
