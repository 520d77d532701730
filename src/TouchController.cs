/*
 * Reads raw touches each frame and raises static events for first touch, tap, swipe, drag and
 * pinch. One finger is tracked through its phases: Began stores the start point and time, Moved
 * reports drags, and Ended classifies the gesture as a tap or swipe. Two fingers report a pinch
 * every frame. Other touch counts and other phases are ignored, and each Track flag switches off
 * its gesture.
 */
using System;
using UniRx;

using UnityEngine;
using System.Linq;

public class TouchController : MonoBehaviour
{
    public static event Action<Vector2> FirstTouchEvent;
    public static event Action<Vector2> TapEvent;
    public static event Action<int> SwipeEvent;
    public static event Action<Vector2, float> DragEvent;
    public static event Action<float, Vector2> PinchEvent;

	#region private bit
	const int MaxSupportedTouches = 2;
	const float MinSwipeDistance = 15f;
	const float MaxSwipeTime = 1f;
	const float MaxTapDistance = 5;
	#endregion

    public bool TrackTap = true;
    public bool TrackDrag = true;
    public bool TrackSwipe = true;
    public bool TrackPinch = true;

    float[] touchTime;

    Vector2 startTouchPos, latestTouchPos;



    private void Awake()
    {
        Instance = this;

        // One slot per supported touch; only slot 0 is read, for the swipe time limit.
        touchTime = Enumerable.Repeat<float>(0, MaxSupportedTouches).ToArray();
        // Awake creates OnTouch, so it exists only after a TouchController has woken.
        OnTouch = new Subject<Unit>();
    }


    protected void Update()
    {
        if (!this.enabled)
            return;

        if (Input.touchCount > 0)
        {
            switch (Input.touchCount)
            {
                case 1: // Single touch, assume swipe/tap
				
                    switch (Input.touches[0].phase)
                    {
                        case TouchPhase.Began: // Store values for both swipe start and a single tap
                            latestTouchPos = startTouchPos = Input.touches[0].position;
                            // The start time lets a swipe be rejected if the finger stayed down
                            // too long.
                            touchTime[0] = Time.time;

                            OnFirstTouch(Input.touches[0].position);
                            break;

                        case TouchPhase.Moved:
                            if (TrackDrag)
                                OnDrag(Input.touches[0].deltaPosition, Input.touches[0].deltaTime);
                            break;

                        case TouchPhase.Ended:
                            latestTouchPos = Input.touches[0].position;

                            OnTapOrSwipe();
                            break;
                    }
                    break;

                case 2: // Double touch, assume pinch
                    if (TrackPinch)
                        OnPinch();
                    break;
            }
        }
    }


    private void OnFirstTouch(Vector2 pos)
    {
        if (FirstTouchEvent != null)
            FirstTouchEvent(pos);

        OnTouch.OnNext(Unit.Default);
    }

    private void OnDrag(Vector2 deltaPos, float deltaTime)
    {
        if (DragEvent != null)
            DragEvent(deltaPos, (deltaTime > 0) ? deltaTime : Time.smoothDeltaTime);

    }

    private void OnTapOrSwipe()
    {
        float dist = (latestTouchPos - startTouchPos).magnitude;

        // Distances are in screen pixels: under 5 is a tap, while over 15 within one second is a
        // swipe. For example, a 10 px move raises neither, and a 20 px move held 1.5 s raises
        // nothing either.
        if (TrackTap && dist < MaxTapDistance)
		{
            OnTap();              
        }
        else if (TrackSwipe && dist > MinSwipeDistance && Time.time - touchTime[0] < MaxSwipeTime)
		{
            OnSwipe();
		}
    }

    private void OnTap()
    {
        if (TapEvent != null)
            TapEvent(latestTouchPos);
    }

    private void OnSwipe()
    {
        if (SwipeEvent != null)
        {
            // We get a swipe
            int dir;
            Vector2 diff = latestTouchPos - startTouchPos;
            // Check which axis is dominant for swipe
            if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y))
            {
                // Swipe was in X direction = left, right
                dir = (Mathf.Sign(diff.x) < 0) ? 3 : 1;
            }
            else
            {
                // Swipe was in Y direction = up, down
                dir = (Mathf.Sign(diff.y) < 0) ? 2 : 0;
            }

            // When the two axes are equal in size, the y axis decides.
            SwipeEvent(dir);
        }
    }

    private void OnPinch()
    {
        // We've got a pinch
        float value = 0f;
        Vector2 center;

        Vector2 prevTouch_A = Input.touches[0].position - Input.touches[0].deltaPosition;
        Vector2 prevTouch_B = Input.touches[1].position - Input.touches[1].deltaPosition;

        // Get the distance from touch_1 to touch_0. minus distance from prevTouch_1 to prevTouch_0
        value = (prevTouch_A - prevTouch_B).magnitude - (Input.touches[1].position - Input.touches[0].position).magnitude;
        // The midpoint between the two current touches is passed as the pinch centre.
        center = (Input.touches[0].position + Input.touches[1].position) * 0.5f;


        if (PinchEvent != null)
            PinchEvent(value, center);
    }

    public static TouchController Instance { get; private set; }

    /// <summary>
    /// Emits once on each new single-finger touch, after FirstTouchEvent.
    /// </summary>
    public static Subject<Unit> OnTouch { get; private set; }
}
