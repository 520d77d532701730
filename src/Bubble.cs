/*
 * A bubble agent that takes in the first piece that collides with it, carries it inside its
 * enlarged body and pops with a short burst when it reacts. Until it holds a piece it bounces on
 * idle, and it sways its body at random for its whole life.
 */
using UnityEngine;
using System.Collections;

public class Bubble : Agent 
{
    public GameObject pop;

    private Agent adoptedAgent;

    protected override void OnDeploy()
    {
        tweens[0] = LeanTween.scale(gameObject, iniScale, 0.6f).setEase(LeanTweenType.easeOutQuart).setDelay(0.2f);
    }

    public override CollisionType EvalCustomCollision(Agent other)
    {
        // An empty bubble takes the piece in; once it holds a piece it no longer reacts.
        return adoptedAgent != null ? CollisionType.NoReaction : CollisionType.AdoptsDestination;
    }

    public override void Adopt(Agent other)
    {
        base.Adopt(other);
        
        // Put agent inside
        adoptedAgent = other;
        // The piece becomes a child of the body, centred and shrunk to 0.85, and the body then
        // grows to 2.5 times its size.
        other.transform.SetParent(body.transform);
        other.transform.localPosition = Vector3.zero;
        other.transform.localScale = Vector3.one * 0.85f;

        LeanTween.scale(body.gameObject, iniScale * 2.5f, 0.5f).setEase(LeanTweenType.easeOutQuart);

        AudioManager.PlayPuzzleSound("bubble_merge");
    }

    protected override void OnReaction()
    {
        body.gameObject.SetActive(false);
        pop.SetActive(true);
        // A random tilt within ±36 degrees varies each pop.
        pop.transform.Rotate(0f, 0f, Random.Range(-36f, 36f));
        LeanTween.scale(pop, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutQuint);
        LeanTween.alpha(pop, 0f, 0.2f).setDelay(0.1f);
    }

    public override void DoIdle(params float[] list)
    {
        // A bubble holding a piece skips the idle bounce.
        if (adoptedAgent != null) return;

        LeanTween.scale(gameObject, iniScale * 1.15f, 0.25f).setEase(LeanTweenType.easeInQuart);
        LeanTween.scale(gameObject, iniScale, 1f).setEase(LeanTweenType.easeOutElastic).setDelay(0.25f);
    }

    private IEnumerator Start()
    {
        yield return SwayRoutine();
    }

    private IEnumerator SwayRoutine()
    {
        while (true)
        {
            var nextPos = Random.insideUnitSphere * 0.1f;
            // The duration is 10 seconds per unit moved, so a 0.05 move takes 0.5 s. Waiting the
            // same time lets each tween finish before the next one starts; targets stay within 0.1
            // of the centre.
            var d = (body.transform.localPosition - nextPos).magnitude;
            var t = d * 10f;
            LeanTween.moveLocal(body.gameObject, nextPos, t).setEase(LeanTweenType.easeInOutSine);

            yield return new WaitForSeconds(t);
        }
    }
}
