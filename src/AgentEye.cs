/*
 * Blinks the eye once for each DoIdle call: it waits the first delay, shows the closed sprite,
 * then reopens after the second delay or 0.085 s. Awake records the renderer's starting sprite as
 * the open one.
 */
using System.Collections;
using UnityEngine;
using C = GameColors;

public class AgentEye : WorthSpot
{
    public Sprite ClosedEyeSprite;

    private Sprite openEyeSprite;

    public override void DoIdle(params float[] delays)
    {
        StartCoroutine(BlinkingRoutine(delays));
    }

    public void ToggleOpen(bool open)
    {
        renderer.sprite = open ? openEyeSprite : ClosedEyeSprite;
    }

    protected override void Awake()
    {
        base.Awake();
        openEyeSprite = renderer.sprite;
    }

    private IEnumerator BlinkingRoutine(float[] delays)
    {
        // delays needs at least one element; an empty array throws here.
        yield return new WaitForSeconds(delays[0]);
        ToggleOpen(false);
        yield return new WaitForSeconds(delays.Length > 1 ? delays[1] : 0.085f);
        ToggleOpen(true);
    }
}
