/*
 * Tap hint looping over 0.8 seconds. The marker grows and fades to 0.4 alpha while the hand loses
 * 10 units of height and rises 10 units up to its placed position. Any tap hides the hints window.
 */
using UnityEngine;

public class TapGestureHint : GestureHint
{
    private const float TweenTime = 0.8f;

    public RectTransform Hand;
    public RectTransform TouchMarker;

    public override void Initialize()
    {
        base.Initialize();

        Vector2 handStartSize = Hand.sizeDelta;
        // For example, a hand size of (100, 120) ends at (100, 110), and a marker of (50, 50)
        // grows to (75, 75).
        Vector2 handEndSize = handStartSize + Vector2.down * 10;

        Vector2 touchStartSize = TouchMarker.sizeDelta;
        Vector2 touchEndSize = touchStartSize + Vector2.one * 25;

        // The start is 10 units below the placed position, so the loop begins from there.
        Vector2 handStartPos = Hand.anchoredPosition + Vector2.down * 10;
        Vector2 handEndPos = Hand.anchoredPosition;

        TouchController.TapEvent += TouchController_TapEvent;

        LeanTween.value(gameObject, 0, 1, TweenTime)
            .setOnUpdate((float value) => 
            {
                TouchMarker.sizeDelta = Vector2.Lerp(touchStartSize, touchEndSize, value);
                Hand.sizeDelta = Vector2.Lerp(handStartSize, handEndSize, value);
                Hand.anchoredPosition = Vector2.Lerp(handStartPos, handEndPos, value);
            })
            .setEase(LeanTweenType.easeInOutCubic).setLoopPingPong();
        LeanTween.alpha(TouchMarker, 0.4f, TweenTime)
            .setEase(LeanTweenType.easeInOutCubic).setLoopPingPong();
    }
}
