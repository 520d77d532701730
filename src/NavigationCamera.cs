/*
 * Drives the main mansion camera on a grid of room sections at a fixed depth. Zoom is done by
 * changing the FOV, never by moving in z. In play mode, Awake works out a default FOV that makes
 * one section's height fill the view, restores the saved position and subscribes to pinches.
 * Static members convert between world positions, section units and map indexes, and tween
 * position and FOV with LeanTween. A pinch changes the FOV and raises FocusUpdateEvent with the
 * world shift under the pinch point. A shake coroutine and triggers for monster holes are also
 * here.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UniRx;
using UniRx.Triggers;


[ExecuteInEditMode]
public class NavigationCamera : MonoBehaviour
{
	const float MinFOV = 2f;
	const float DepthFactor = 6f;
	const LeanTweenType ZoomingEase = LeanTweenType.easeInOutCubic;
	const LeanTweenType DollyEase = LeanTweenType.easeInOutCubic;

	/// <summary>
	/// Half a section, so whole section-unit values point at section centres.
	/// </summary>
	readonly static Vector3 positionOffset = new Vector3(Mansion.RoomSectionSize.x, Mansion.RoomSectionSize.y, 0f) * 0.5f;

	public static NavigationCamera Instance { get; private set; }
	public static Camera Camera { get; private set; }
	/// <summary>
	/// Negative: six section depths behind z = 0. A section depth of 1 gives z = -6.
	/// </summary>
	public static float Depth { get { return -DepthFactor * Mansion.RoomSectionSize.z; } }

	public static event Action<Vector2, Vector2> FocusUpdateEvent;

	public static Vector2 ViewportSize // increases with FOV (ultra-wide viewports supported)... not zoom!
	{
		get
		{
			// The visible height at distance -Depth. With the default FOV it equals the section
			// height exactly, and the width follows the screen aspect.
			float height = -2 * Depth * Mathf.Tan(Camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(height * Screen.width / Screen.height, height);
		}
	}

	static float defaultFOV;
	static Vector2 defaultViewportSize;
	public static Vector2 DefaultViewportSize { get { return defaultViewportSize; } }

	public static float Zoom
	{
		get
		{
			// 0 at the default FOV and 1 at MinFOV. With a default of 40°, a FOV of 21° reads 0.5.
			// The setter clamps its input to 0..1, but the getter is not clamped.
			return 1f - (Camera.fieldOfView - MinFOV) / (defaultFOV - MinFOV);
		}
		set
		{
			Camera.fieldOfView = (1f - Mathf.Clamp01(value)) * (defaultFOV - MinFOV) + MinFOV;
		}
	}

	static Vector2 posInSectionUnits;
	public static Vector2 PosInSectionUnits
	{
		get
		{
			return Vector2.Scale((Vector2)Camera.transform.position - (Vector2)positionOffset, Mansion.RoomSectionSizeInverted);
		}
		private set
		{
			// Section units become world units. With a 16×9 section, (1,0) puts the camera at (24,
			// 4.5, Depth), and the getter reverses this.
			Camera.transform.position = new Vector3(value.x * Mansion.RoomSectionSize.x, value.y * Mansion.RoomSectionSize.y, Depth) + positionOffset;
		}
	}

	public float DepthOffset { get; private set; }

	public static Vector2 ScreenToWorldPoint(Vector2 point, float depthSectionUnits = 1f)
	{
		// z here is distance from the camera, so with the camera at Depth the default of 1 gives a
		// point one section depth beyond z = 0.
		return Camera.ScreenToWorldPoint(new Vector3(point.x, point.y, -Depth + depthSectionUnits * Mansion.RoomSectionSize.z));
	}

	public static Ray ScreenPointToRay(Vector2 point, float depthSectionUnits = 1f)
	{
		return Camera.ScreenPointToRay(new Vector3(point.x, point.y, -Depth + depthSectionUnits * Mansion.RoomSectionSize.z));
	}

	public static Vector3 Position // world position, independent of the depth
	{
		get
		{
			return Camera.transform.position;
		}
		set
		{
			// z is always forced to Depth, whatever z is passed in.
			Camera.transform.position = new Vector3(value.x, value.y, Depth);
		}
	}

	public static int[] PosInMap // y, x
	{
		get
		{
			// Adding 0.5 and truncating rounds to the nearest section for positive values, so
			// (1.4, 2.6) gives [3, 1] in y, x order. Values between -0.5 and 0 also give 0,
			// because truncation goes toward zero.
			Vector2 v = PosInSectionUnits + Vector2.one * 0.5f;
			return new int[] { (int)v.y, (int)v.x };
		}
	}

	public static Vector3 DepthlessPosition { get { return new Vector3(Instance.transform.position.x, Instance.transform.position.y); }	}



	private void Awake()
	{
		// With ExecuteInEditMode, edit-mode Awake stops here, so the statics stay unset and no
		// pinch handler is added.
		if (!Application.isPlaying)
		{
			return;
		}

		Instance = this;
		Camera = GetComponent<Camera>();

        
        // Set on play
        Camera.fieldOfView = defaultFOV = 2 * Mathf.Atan(Mansion.RoomSectionSize.y * (0.5f / (DepthFactor * Mansion.RoomSectionSize.z))) * Mathf.Rad2Deg;
        // Captured right after the default FOV is set, so it is one section tall.
        defaultViewportSize = ViewportSize;
		// Restores the saved camera position, given in section units.
		PosInSectionUnits = SaveManager.GameState.MansionState.LastCameraPos;

		TouchController.PinchEvent += NewTouchController_PinchEvent;
    }

	private void Start()
	{

	}

	private void OnDestroy()
	{
		TouchController.PinchEvent -= NewTouchController_PinchEvent;
	}

	static void SetFOV(float targetFOV, bool tween = true, float duration = 1f)
	{
		if (!tween)
		{
			Camera.fieldOfView = targetFOV;
			return;
		}
		else // zooming + dolly for viewport size
		{
			// The target FOV is not clamped here. The tween runs on the camera's own GameObject.
			LeanTween.value(Camera.gameObject, Camera.fieldOfView, targetFOV, duration)
				.setEase(ZoomingEase)
				.setOnUpdate((value) => { Camera.fieldOfView = value; });
		}
	}

	static float GetFOVForZoomingArea(Vector2 area)
	{
		Vector2 aspectViewportSize = new Vector2(Mansion.ViewportAspect, 1) * area.y;
		Vector2 fittedViewportSize = TransformExtensions.FitWithinBounds(area, aspectViewportSize);

		// The FOV that makes the visible height at the navigation depth equal area.y plus the
		// extra term. When the fitted width equals area.x, the term is zero and the result matches
		// Awake's default formula for a height of area.y.
		return 2 * Mathf.Atan(
			(area.y + (area.x - fittedViewportSize.x) * area.y / area.x) * (0.5f / (DepthFactor * Mansion.RoomSectionSize.z))
		) * Mathf.Rad2Deg;
	}



	public static float DollyToPos(Vector2 pos, Action callback, Vector2? zoomingArea = null) // returns calculated duration for the dolly
	{
        const float baseTime = 0.5f;
        const float timePerHalfScreenshot = 0.4f;
        // 0.5 s plus 0.4 s per section width of 2D distance travelled, so moving two widths takes
        // 1.3 s.
        float d = baseTime + timePerHalfScreenshot * (pos - (Vector2)Camera.transform.position).magnitude / Mansion.RoomSectionSize.x;

        var tween = LeanTween.move(Camera.gameObject, new Vector3(pos.x, pos.y, Depth), d).setEase(DollyEase);

        // Zooms toward the area's FOV, or back to the default when no area is given and the FOV
        // differs from the default. Either way it uses the same duration as the move.
        if (zoomingArea != null || Camera.fieldOfView != defaultFOV)
        {
            SetFOV(zoomingArea != null ? GetFOVForZoomingArea((Vector2)zoomingArea) : defaultFOV, true, d);
        }

		if (callback != null)
		{
			// The callback hangs on the move tween only.
			tween.setOnComplete(callback);
		}
        return d;
    }

	public static void ZoomArea(Vector2 zoomingArea, bool tween = true, float duration = 1f)
	{
		SetFOV(GetFOVForZoomingArea(zoomingArea), tween, duration);
	}

	public static void ZoomOutToDefault(Vector3 defaultPos, bool tween = true, float duration = 1f)
	{
		if (tween)
		{
			// The tween uses defaultPos.z as given, while the branch without a tween forces z to
			// Depth through Position.
			LeanTween.move(Camera.gameObject, defaultPos, duration).setEase(DollyEase);
		}
		else
		{
			Position = defaultPos;
		}
		ZoomOutToDefault(tween, duration);
	}

	public static void ZoomOutToDefault(bool tween = true, float duration = 1f)
	{
		SetFOV(defaultFOV, tween, duration);
    }

	public static void BequeathSetup(Camera other)
	{
		// Copies FOV and position only, not rotation.
		other.fieldOfView = Camera.fieldOfView;
		other.transform.position = Camera.transform.position;
	}



	// Called only on play
	void NewTouchController_PinchEvent(float magnitude, Vector2 pinchCenter)
	{
		// Pinches do nothing while no one listens to FocusUpdateEvent.
		if (FocusUpdateEvent != null)
		{
			Vector2 oldPoint = ScreenToWorldPoint(pinchCenter);
			// The step shrinks as zoom rises: the factor is 0.7875 at zoom 0 and 0.0375 at zoom 1.
			// The FOV is clamped between MinFOV and the default.
			Camera.fieldOfView = Mathf.Clamp(Camera.fieldOfView + magnitude * 0.75f * (1.05f - Zoom * Zoom), MinFOV, defaultFOV);
			// Sends the world shift of the point under the pinch, measured before and after the
			// FOV change, so a listener can move the camera to keep that point still.
			FocusUpdateEvent(ViewportSize, oldPoint - ScreenToWorldPoint(pinchCenter));
		}
	}

	public void Shake(float duration, CameraShakingMode mode = CameraShakingMode.Position, float shakeAmount = 0.7f, float decreaseFactor = 1, float startDelay = 0.0f)
	{
		StartCoroutine(ShakeRoutine(duration, mode, shakeAmount, decreaseFactor, startDelay));
	}

	IEnumerator ShakeRoutine(float duration, CameraShakingMode mode, float shakeAmount, float decreaseFactor, float startDelay)
	{
		// The amplitude falls linearly with the time left, so the first frame uses the full
		// shakeAmount. decreaseFactor speeds up the countdown.
		float t = duration;
		float s = shakeAmount;

		if (startDelay > 0)
		{
			yield return new WaitForSeconds(startDelay);
		}

		switch (mode)
		{
			case CameraShakingMode.Position:
				Vector3 originalPos = Position;

				while (t > 0.0f)
				{
					// The Position setter forces z to Depth, so only x and y actually shake.
					Position = originalPos + (UnityEngine.Random.insideUnitSphere * s);
					s = shakeAmount * t / duration;
					t -= Time.deltaTime * decreaseFactor;

					yield return null;
				}
				Position = originalPos;
				break;
			case CameraShakingMode.FOV:
				float originalFOV = Camera.fieldOfView;

				while (t > 0.0f)
				{
					// Uses the random point's x, so the FOV varies by up to ±s and is set with no
					// tween.
					SetFOV(originalFOV + UnityEngine.Random.insideUnitSphere.x * s, false);
					s = shakeAmount * t / duration;
					t -= Time.deltaTime * decreaseFactor;

					yield return null;
				}
				SetFOV(originalFOV, false);
				break;
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		switch (other.tag)
		{
			case "MonsterHole":
				// Once the monster is defeated, entering a hole does nothing.
				if (SaveManager.MansionState.WasMonsterDefeated)
				{
					return;
				}
				other.GetComponent<MonsterHole>().Invoke();
				break;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		switch (other.tag)
		{
			case "MonsterHole":
				// Leaving a hole hides its shadow, if it has one, whether or not the monster was defeated.
				if (other.GetComponent<MonsterHole>().Shadow != null)
					other.GetComponent<MonsterHole>().Shadow.gameObject.SetActive(false);
				break;
		}
	}
}
