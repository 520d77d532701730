/*
 * Adds a colored implosion to the character system. On each update, the particles' color over
 * lifetime is set from a gradient that is white at 0, yellow from 0.7 on, and fully transparent at
 * 1.
 */
using System.Collections;
using UnityEngine;

public class MonsterSystem : CharacterSystem
{
	public IEnumerator Implode()
	{
		// Implodes toward this object's own position with no delay.
		yield return this.Implode(Vector3.zero, 0f);
	}

	public IEnumerator Implode(Vector3 gravityCenterOffset, float delay = 0)
	{
		var colorModule = this.particleSystem.colorOverLifetime;
		var grad = new Gradient();
		grad.alphaKeys = new GradientAlphaKey[] {
			new GradientAlphaKey(1, 0),
			new GradientAlphaKey(1, 0.7f),
			new GradientAlphaKey(0, 1)
		};
		grad.colorKeys = new GradientColorKey[] {
			new GradientColorKey(Color.white, 0.0f),
			new GradientColorKey(GameColors.Yellow, 0.7f),
			new GradientColorKey(GameColors.Yellow, 1f)
		};
		
		// The gradient is sampled at the t the base routine passes to the callback.
		yield return base.Implode(this.transform.position + gravityCenterOffset, delay, (p, t) => {
			colorModule.color = grad.Evaluate(t);
		});
	}
}
