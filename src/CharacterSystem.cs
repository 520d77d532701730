using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A character's particle system, which can be drawn into a point.
/// </summary>
public class CharacterSystem : MonoBehaviour
{
    public const float ImplosionDuration = 2f; // seconds

    public ParticleSystem particleSystem;

    /// <summary>
    /// Draws the system into the gravity centre, shrinking it to nothing; onUpdate gets the
    /// progress from 0 to 1 each frame.
    /// </summary>
    protected IEnumerator Implode(Vector3 gravityCenter, float delay, Action<ParticleSystem, float> onUpdate)
    {
        yield return new WaitForSeconds(delay);

        Vector3 startPos = transform.position;
        Vector3 startScale = transform.localScale;

        for (float elapsed = 0f; elapsed < ImplosionDuration; elapsed += Time.deltaTime)
        {
            float t = elapsed / ImplosionDuration;
            // Eases in, so the pull speeds up toward the end.
            float pull = t * t;
            transform.position = Vector3.Lerp(startPos, gravityCenter, pull);
            transform.localScale = Vector3.Lerp(startScale, Vector3.zero, pull);
            onUpdate(particleSystem, t);
            yield return null;
        }

        transform.position = gravityCenter;
        transform.localScale = Vector3.zero;
        onUpdate(particleSystem, 1f);
    }
}
