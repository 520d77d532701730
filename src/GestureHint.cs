/*
 * Base of the gesture hints. Each hint is hidden on Awake and shown by Initialize; subclasses
 * subscribe to touch events, and a fast drag or any tap hides the hints window. OnDestroy removes
 * both handlers.
 */
using System;
using UnityEngine;

public abstract class GestureHint : MonoBehaviour
{
    private const float MinDragSpeed = 600f;

    public enum Type
    {
        Drag,
        Pinch,
        Tap
    }

    protected virtual void Awake()
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnDestroy()
    {
        TouchController.DragEvent -= TouchController_DragEvent;
        TouchController.TapEvent -= TouchController_TapEvent;
    }

    public virtual void Initialize()
    {
        gameObject.SetActive(true);
    }

    protected void TouchController_DragEvent(Vector2 deltaPos, float deltaTime)
    {
        // For example, a 20-unit move in 0.016 s is 1250 units per second, which passes the 600
        // limit on either axis.
        Vector2 velocity = deltaPos / deltaTime;

        if (Mathf.Abs(velocity.x) > MinDragSpeed || Mathf.Abs(velocity.y) > MinDragSpeed)
        {
            OnGestureAchieved();
        }
    }

    protected void TouchController_TapEvent(Vector2 obj)
    {
        OnGestureAchieved();
    }

    private static void OnGestureAchieved()
    {
        GestureHintsMenuWindow.Hide();
    }
}
