/*
 * Covers and uncovers the screen by tweening maskValue of the ScreenTransitionImageEffect on the
 * same object between 0 and 1 over 1.25 s, with a sound for each animated step. Initialize must
 * run before either transition. The transition camera is enabled while covering and disabled only
 * when an uncovering tween completes. Both methods return how long to wait, or 0 when the screen
 * is already in the requested state.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
	public const float TransitionDurationIn = 1.25f; // seconds
	public const float TransitionDurationOut = 1.25f; // seconds

	public static SceneTransition Instance { get; private set; }

	ScreenTransitionImageEffect transitionEffect;
	Camera transitionCamera;

	/// <summary>
	/// 1 while covering and -1 while uncovering; read by the completion callback.
	/// </summary>
	int transitionDirection;

	void Awake()
	{
		Instance = this;
	}

	public void Initialize()
	{
		this.transitionEffect = this.GetComponent<ScreenTransitionImageEffect>();
		this.transitionCamera = this.GetComponent<Camera>();
		this.transitionCamera.enabled = false;
	}

	public float TransitionIn(bool animate = true)
	{
		if (transitionEffect.maskValue >= 1f)
			return 0f;

		this.transitionCamera.enabled = true;
		this.transitionDirection = 1;

		if (animate)
		{
			// Always animates from 0, whatever the current mask value.
			LeanTween.value(base.gameObject, OnUpdateTransition, 0f, 1f, TransitionDurationIn).setOnComplete(OnTransitionComplete).setEase(LeanTweenType.linear);

			AudioManager.PlaySound("museum/transition_B");
		}
		else
		{
			transitionEffect.maskValue = 1f;
		}

		// Also returned after an instant cover.
		return TransitionDurationIn;
	}

	public float TransitionOut(float delay = 0)
	{
		if (transitionEffect.maskValue <= 0f)
			return 0f;

		this.transitionDirection = -1;

		// The delay postpones the start of the tween but is not part of the returned duration.
		LeanTween.value(base.gameObject, OnUpdateTransition, 1f, 0f, TransitionDurationIn).setOnComplete(OnTransitionComplete).setEase(LeanTweenType.linear).setDelay(delay);

		AudioManager.PlaySound("museum/transition_A");

		return TransitionDurationOut;
	}

	void OnUpdateTransition(float f)
	{
		this.transitionEffect.maskValue = f;
	}

	void OnTransitionComplete()
	{
		if (transitionDirection == -1)
			this.transitionCamera.enabled = false;
	}
}
