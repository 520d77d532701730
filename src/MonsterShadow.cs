/*
 * Controls the monster shadow's appearance. It starts hidden; ComeOut activates it with open eyes
 * and an endless blink loop. Leave plays a grunt, shakes the camera and hides it 0.2 s later.
 * IsOut guards both calls and clears when the object is disabled.
 */
using System;
using System.Collections;
using UnityEngine;

public class MonsterShadow : MonoBehaviour
{
	public MonsterEye[] Eyes;
	
	public bool IsOut { get; private set; }

	void Awake()
	{
		this.gameObject.SetActive(false);
	}

	void OnDisable()
	{
		this.IsOut = false;
	}

	public void ComeOut()
	{
		if (this.IsOut)
			return;

		this.SetEyesState(true);
		// The object must be active before StartIdle, since coroutines cannot start on an inactive
		// object.
		this.gameObject.SetActive(true);
		this.StartIdle();
		
		this.IsOut = true;
	}

	public void Leave()
	{
		if (!this.IsOut)
			return;

		AudioManager.PlaySound("vox/grunt");

		NavigationCamera.Instance.Shake(1f, CameraShakingMode.FOV, 1.2f, 1f, 0.15f);
		
		// Stops the blink loop, and any earlier leaving routine, before hiding.
		this.StopAllCoroutines();

		this.StartCoroutine(this.LeavingRoutine());
	}

	void StartIdle()
	{
		this.StartCoroutine(this.Blink());
	}

	IEnumerator Blink()
	{
		while (true)
		{
			this.SetEyesState(false);
			yield return new WaitForSeconds(0.05f);
			this.SetEyesState(true);

			// Eyes stay open for a random 2 to 5 s between 0.05 s blinks.
			yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f));
		}
	}

	void SetEyesState(bool opened)
	{
		// Needs at least two eyes; only the first two are set.
		this.Eyes[0].ToggleOpen(opened);
		this.Eyes[1].ToggleOpen(opened);
	}

	IEnumerator LeavingRoutine()
	{
		yield return new WaitForSeconds(0.2f);

		this.SetEyesState(false);
		this.gameObject.SetActive(false);
	}
}
