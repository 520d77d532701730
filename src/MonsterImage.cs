/*
 * Drives a _MaskValue float on its renderer's material with linear tweens: 0 reveals the image and
 * 2 conceals it, and it starts concealed. Reveal and Conceal return how long their animation runs,
 * so callers can wait for it.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MonsterImage : MonoBehaviour
{
	public const float TransitionDurationIn = 2.0f; // seconds
	public const float TransitionDurationOut = 2.0f; // seconds

	private const float MaxEffectValue = 2f;

	public MonsterImage Instance { get; private set; }

	private MeshRenderer meshRenderer;
	private RenderTexture renderTexture;

	public float Reveal(bool animated = true)
	{
		if (animated)
		{
			// Tweens from the current mask value, so a reveal started mid-conceal continues from
			// there.
			LeanTween.value(base.gameObject, OnUpdateTransition, meshRenderer.material.GetFloat("_MaskValue"), 0f, TransitionDurationIn).setEase(LeanTweenType.linear);
			return TransitionDurationIn;
		}
		else OnUpdateTransition(0f);

		// An unanimated reveal sets 0 at once and reports no wait.
		return 0f;
	}

	public float Conceal()
	{
		LeanTween.value(base.gameObject, OnUpdateTransition, meshRenderer.material.GetFloat("_MaskValue"), MaxEffectValue, TransitionDurationOut).setEase(LeanTweenType.linear);

		return TransitionDurationOut;
	}

	void Awake()
	{
		this.Instance = this;
		this.meshRenderer = GetComponent<MeshRenderer>();
		// Null when the main texture is not a RenderTexture; OnDestroy then has nothing to release.
		this.renderTexture = this.meshRenderer.material.mainTexture as RenderTexture;

		OnUpdateTransition(MaxEffectValue);
	}
	
	void OnDestroy()
	{
		// Releases the render texture's GPU memory when the object is destroyed.
		if (renderTexture != null)
			renderTexture.Release();
	}

	void OnUpdateTransition(float value)
	{
		meshRenderer.material.SetFloat("_MaskValue", value);
	}
}
