/*
 * Makes a direction arrow fade in and bob back and forth while hinted, then fade out and stop when
 * unhinted. Initialize must run first, because it records the resting position the bobbing starts
 * from and makes the arrow transparent.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AgentHintArrow : MonoBehaviour
{
    private const float SlidingPosDelta = 0.25f;

    private int dir;
    private Vector3 startPos;
    private LTDescr slidingTween;
    private LTDescr fadeTween;

    public void Initialize(int dir)
    {
        this.dir = dir;
        this.startPos = transform.localPosition;

        var spriteRenderer = GetComponent<SpriteRenderer>();
        var color = spriteRenderer.color;
        color.a = 0f;
        spriteRenderer.color = color;
    }

    public void Hint()
    {
        // Cancelling both tweens first keeps repeated Hint calls from stacking loops.
        if (fadeTween != null)
            LeanTween.cancel(gameObject, fadeTween.id);

        if (slidingTween != null)
            LeanTween.cancel(gameObject, slidingTween.id);

        fadeTween = LeanTween.alpha(gameObject, 0.35f, 0.5f);
        slidingTween = LeanTween.moveLocal(gameObject, GetFinalSlidingPos(), 0.5f).setFrom(startPos).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
    }

    public void Unhint()
    {
        if (fadeTween != null)
            LeanTween.cancel(gameObject, fadeTween.id);

        // The fade uses SlidingPosDelta as its duration, 0.25 s. The bobbing stops only once the
        // arrow is invisible.
        fadeTween = LeanTween.alpha(gameObject, 0f, SlidingPosDelta).setOnComplete(() =>
        {
            if (slidingTween != null)
                LeanTween.cancel(gameObject, slidingTween.id);
        });
    }

    private Vector3 GetFinalSlidingPos()
    {
        switch (dir)
        {
            case 0: // Top
                return startPos + (Vector3.up * SlidingPosDelta);
            case 1: // Right
                return startPos + (Vector3.right * SlidingPosDelta);
            case 2: // Down
                return startPos + (Vector3.down * SlidingPosDelta);
            case 3: // Left
                return startPos + (Vector3.left * SlidingPosDelta);
        }

        // A direction outside 0 to 3 gets Vector3.zero, which is an absolute local position and
        // not an offset from startPos.
        return Vector3.zero;
    }
}
