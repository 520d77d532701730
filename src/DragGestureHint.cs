/*
 * Drag hint that loops a hand swinging 30 degrees and sliding 120 units left while the indicator
 * fades to 0.4 alpha, each ping-ponging over 0.8 seconds.
 */
using UnityEngine;

public class DragGestureHint : GestureHint
{
    private const float TweenTime = 0.8f;

    public RectTransform Hand;
    public RectTransform DirectionIndicator;

    public override void Initialize()
    {
        base.Initialize();

        Vector3 handStartPos = Hand.anchoredPosition;

        // The base class OnDestroy removes this handler.
        TouchController.DragEvent += TouchController_DragEvent;

        LeanTween.rotate(Hand, 30, TweenTime)
            .setEase(LeanTweenType.easeInOutCubic).setLoopPingPong();
        LeanTween.move(Hand, handStartPos + Vector3.left * 120, TweenTime)
            .setEase(LeanTweenType.easeInOutCubic).setLoopPingPong();
        LeanTween.alpha(DirectionIndicator, 0.4f, TweenTime)
            .setEase(LeanTweenType.easeInOutCubic).setLoopPingPong();
    }
}
