/*
 * Fades highlight objects in and out over transforms, keeping one instance per target name
 * together with the alpha tween currently driving it. Turning a highlight on creates or reuses the
 * instance and tweens its alpha up from its present value. Turning it off tweens the alpha to
 * zero, and the completion callback then destroys the instance and drops both dictionary entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaHighlighter : MonoBehaviour
{
	public GameObject highlightArea;
	public float highlightOnTime = 1.0f;
	public float highlightOffTime = 0.5f;
	public float highlightSpread = 1.0f;
	public float maxIntensity = 0.5f;

	/// <summary>
	/// Keyed by target.name, so two targets with the same name share one highlight.
	/// </summary>
	protected Dictionary<string, GameObject> activeHighlights = new Dictionary<string, GameObject>();
	protected Dictionary<string, LTDescr> activeHighlightTweens = new Dictionary<string, LTDescr>();

	protected void Start()
	{
	}

	public void Highlight(Transform target, bool on)
	{
		Highlight(target, on, Vector3.zero, target.localScale);
	}

	public void Highlight(Transform target, bool on, Vector3 posOffset)
	{
		Highlight(target, on, posOffset, target.localScale);
	}

	public void Highlight(Transform target, bool on, Vector3 posOffset, Vector3 scale)
	{
		if (on)
		{
			GameObject h;
			float curIntensity = 0f;
			if (activeHighlights.ContainsKey(target.name))
			{
				h = activeHighlights[target.name];
				// Starting from the current alpha lets a highlight caught mid-fade-out rise again
				// without jumping.
				curIntensity = h.GetComponent<MeshRenderer>().material.color.a;
			}
			else
			{
				h = Instantiate(highlightArea);
				h.transform.parent = this.transform;
				// The target's world position is used as a local position under this object.
				h.transform.localPosition = target.position + posOffset;
				// Widens x and y by highlightSpread only; e.g. scale (2, 3, 1) with spread 1 gives
				// (3, 4, 1).
				h.transform.localScale = scale + (Vector3)Vector2.one * highlightSpread;
				
				activeHighlights[target.name] = h;
			}

			// Cancelling the running tween, which may be a fade-out, keeps its completion callback
			// from destroying the highlight being turned back on.
			if (activeHighlightTweens.ContainsKey(target.name) && activeHighlightTweens[target.name] != null)
				LeanTween.cancel(h, activeHighlightTweens[target.name].id);
			
			activeHighlightTweens[target.name] = LeanTween.alpha(h, this.maxIntensity, highlightOnTime).setFrom(curIntensity).setEase(LeanTweenType.easeOutCubic);
		}
		else if (activeHighlights.ContainsKey(target.name))
		{
			// Turning off a target with no highlight does nothing; otherwise the fade-out replaces
			// any running tween.
			if (activeHighlightTweens[target.name] != null)
				LeanTween.cancel(this.activeHighlights[target.name], activeHighlightTweens[target.name].id);

			this.activeHighlightTweens[target.name] = LeanTween.alpha(this.activeHighlights[target.name], 0, highlightOffTime)
					.setEase(LeanTweenType.easeInCubic)
					.setOnComplete(this.OnCompleteTurnOff)
					.setOnCompleteParam(target.name);
		}
	}
	
	/// <summary>
	/// Receives the target name passed through setOnCompleteParam.
	/// </summary>
	protected void OnCompleteTurnOff(object _targetName)
	{
		var targetName = (string)_targetName;
		this.activeHighlightTweens.Remove(targetName);
		Destroy(this.activeHighlights[targetName].gameObject);
		this.activeHighlights.Remove(targetName);
	}
}
