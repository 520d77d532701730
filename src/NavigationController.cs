/*
 * Pans a navigation camera by touch drags, easing it each frame toward a target position that is
 * clamped to the bounds of the map tile the camera is on. Update watches the camera's tile. When
 * the tile changes, it swaps the bounds, which rebuilds the clamp limits, and it raises the
 * room-access events if the tile's theme differs from the previous one. Enabled rewires the touch
 * and focus handlers. The FocusTarget coroutines turn input off while the camera dollies to a
 * point and, optionally, back again.
 */
using System;
using System.Collections;
using UnityEngine;

public class NavigationController: MonoBehaviour
{
	public static NavigationController Instance {get; private set;}

	public static event Action<Theme> RoomAccessedEvent;
	public static event Action<Theme> RoomAccessedFirstTimeEvent;

	// World units panned for a drag across the whole screen.
	const float Speed = 36f;
	Vector3 targetPos;
	NavigationBounds bounds;
	/// <summary>
	/// Clamp values for the camera centre: [0] max y, [1] max x, [2] min y, [3] min x.
	/// </summary>
	float[] limits;

	Theme latestAccessedTheme = Theme.None;
	/// <summary>
	/// Starts at -1,-1 so the first Update sees a tile change and loads bounds, unless the camera
	/// itself reports -1,-1.
	/// </summary>
	int[] lastPosInMap = {-1,-1};

	public bool Enabled
	{
		get {return enabled;}
		set
		{
			// Resynchronising the target stops the camera from easing back to a stale target when
			// input returns.
			targetPos = NavigationCamera.Camera.transform.position;
			// Removing before adding keeps each handler subscribed at most once, even when Enabled
			// is set to true twice.
			TouchController.SwipeEvent				-=	NewTouchController_SwipeEvent;
			TouchController.DragEvent				-=	NewTouchController_DragEvent;
			NavigationCamera.FocusUpdateEvent		-=	MansionCamera_FocusUpdateEvent;
			if (value)
			{
				TouchController.SwipeEvent			+=	NewTouchController_SwipeEvent;
				TouchController.DragEvent			+=	NewTouchController_DragEvent;
				NavigationCamera.FocusUpdateEvent	+=	MansionCamera_FocusUpdateEvent;
			}
			enabled = value;
		}
	}
	
	NavigationBounds Bounds
	{
		get {return bounds;}
		set
		{
			bounds = value;
			UpdateLimits(NavigationCamera.ViewportSize);
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		AccessManager	.AccessStateChangedEvent		+=	AccessManager_AccessStateChangedEvent;
		Reset();
	}

	void OnDestroy()
	{
		AccessManager	.AccessStateChangedEvent		-=	AccessManager_AccessStateChangedEvent;
		TouchController	.SwipeEvent						-=	NewTouchController_SwipeEvent;
		TouchController	.DragEvent						-=	NewTouchController_DragEvent;
		NavigationCamera.FocusUpdateEvent				-=	MansionCamera_FocusUpdateEvent;

	}

	void Update()
	{
		int[] posInMap = NavigationCamera.PosInMap;
		if (lastPosInMap[1] != posInMap[1] || lastPosInMap[0] != posInMap[0])
		{
			Bounds = NavigationMap.GetBoundsForTile(posInMap[0], posInMap[1]);

			Theme theme = NavigationMap.GetThemeForTile(posInMap[0], posInMap[1]);
			if (latestAccessedTheme != theme)
			{
				// The first-time event fires before the general one and only checks
				// HasBeenAccessed; nothing here sets it.
				if (!Mansion.Rooms[theme].State.HasBeenAccessed && RoomAccessedFirstTimeEvent != null) RoomAccessedFirstTimeEvent(theme);
				if (RoomAccessedEvent != null) RoomAccessedEvent(theme);
				latestAccessedTheme = theme;
			}

			lastPosInMap = posInMap;
		}

		// The easing rate rises with zoom. For example, Zoom 0 gives deltaTime*3.33 per frame and
		// Zoom 0.5 gives deltaTime*5.
		NavigationCamera.Camera.transform.position = Vector3.Lerp(NavigationCamera.Camera.transform.position, targetPos, Time.deltaTime * 5f / (1.5f-NavigationCamera.Zoom));
	}

	public void Reset()
	{
		NavigationCamera.Zoom = 0f;
		targetPos = NavigationCamera.Camera.transform.position;
	}

	public Coroutine FocusTarget (Vector2 targetPos, Action inCallback = null, Nullable<Vector2> zoomArea = null)
	{
		return StartCoroutine(FocusTarget(targetPos, inCallback, null, 0f, true, zoomArea));
	}

	public IEnumerator FocusTarget (Vector2 targetPos, Action inCallback, Action outCallback, float timeInBetween = 0, bool oneWay = false, Nullable<Vector2> zoomArea = null)
	{
		Enabled = false;

		Vector2 originalPos   = NavigationCamera.Camera.transform.position;
		Vector2 originalVPArea= NavigationCamera.ViewportSize;

		// DollyToPos returns a duration, which is waited out here before continuing.
		yield return new WaitForSeconds(NavigationCamera.DollyToPos(targetPos, inCallback, zoomArea));

		if (oneWay)
		{
			// Input comes back only while the mansion is not locked.
			Enabled = !Mansion.Locked;
			yield break;
		}

		if (timeInBetween > 0f)
		{
			yield return new WaitForSeconds(timeInBetween);
		}
		else if (timeInBetween <= 0f)
		{
			// With no positive pause, the return trip waits until the modal menu's callback clears
			// this flag.
			bool fixated = true;
			GenericModalMenuWindow.Show(() => fixated = false, true);
			while (fixated) yield return null;
		}
		yield return new WaitForSeconds(NavigationCamera.DollyToPos(originalPos, outCallback, originalVPArea));
		Enabled = !Mansion.Locked;
	}

	public IEnumerator OffsetFocus(Vector2 offset, Action inCallback = null)
	{
		yield return FocusTarget(
				(Vector2)NavigationCamera.Camera.transform.position + offset,
				inCallback, null, 0f, true);
	}

	void UpdateLimits(Vector2 viewportSize)
	{
		Rect b = bounds.WorldRect;

		limits   = new float[4];
		// Example: yMin 0, height 10, viewport height 6 gives max y 10-3=7 and min y 0+3=3. A tile
		// no taller than the viewport pins y to its centre.
		limits[0] = b.height <= viewportSize.y ? b.yMin + b.height * 0.5f : b.yMax - viewportSize.y * 0.5f;
		limits[1] = b.width  <= viewportSize.x ? b.xMin + b.width  * 0.5f : b.xMax - viewportSize.x * 0.5f;
		limits[2] = b.height <= viewportSize.y ? b.yMin + b.height * 0.5f : b.yMin + viewportSize.y * 0.5f;
		limits[3] = b.width  <= viewportSize.x ? b.xMin + b.width  * 0.5f : b.xMin + viewportSize.x * 0.5f;

		// A zero drag re-clamps the current target against the new limits.
		NewTouchController_DragEvent(Vector2.zero, Time.deltaTime);
	}

	void NewTouchController_SwipeEvent(int dir)
	{
		AudioManager.PlaySound("museum/footstep");
	}

	void NewTouchController_DragEvent(Vector2 deltaPos, float deltaTime)
	{
		if (bounds == null) return;

		// Dividing by screen size makes the pan independent of resolution; it follows the finger's
		// movement whatever the frame rate.
		Vector2 vel = new Vector2(
				deltaPos.x	/Screen.width,
				deltaPos.y	/Screen.height);

		targetPos.x -= vel.x * Speed;
		// A side is clamped only when the bounds flag that side; otherwise the target may pass it.
		if (targetPos.x < limits[3] && bounds.Limits[3])
		{
			targetPos.x = limits[3];
		}
		else if (targetPos.x > limits[1] && bounds.Limits[1])
		{
			targetPos.x = limits[1];
		}

		targetPos.y -= vel.y * Speed;
		if (targetPos.y < limits[2] && bounds.Limits[2])
		{
			targetPos.y = limits[2];
		}
		else if (targetPos.y > limits[0] && bounds.Limits[0])
		{
			targetPos.y = limits[0];
		}
	}

	void MansionCamera_FocusUpdateEvent (Vector2 viewportSize, Vector2 focusOffset)
	{
		// The target shifts by the focus offset, and the camera jumps there directly instead of
		// easing.
		targetPos = new Vector3(targetPos.x + focusOffset.x, targetPos.y + focusOffset.y, targetPos.z);
		UpdateLimits(viewportSize);
		NavigationCamera.Camera.transform.position = targetPos;
	}

	void AccessManager_AccessStateChangedEvent (NavigationAccessKey accessKey)
	{
		// Reloads the bounds of the current area so that access changes alter the limits
		// immediately.
		Bounds = NavigationMap.GetBoundsForArea(bounds.NavigationAreaId);
	}
}
