using System.Collections;
using UnityEngine;

/// <summary>
/// The light character that tells the guided sequences. It sits on its own object (a child of its
/// orb in the puzzle), so its scale, position and rotation are free for its own animations.
/// Off stage it is shrunk to nothing.
/// </summary>
public class LuxBase : MonoBehaviour, IStoryteller
{
    public const float AppearanceDuration = 0.5f;
    public const float DepartureDuration = 0.5f;
    const float HoverPeriod = 1.5f;
    const float BurstDuration = 0.4f;
    const float MaxTurnAngle = 30f;

    public bool IsOnStage { get; protected set; }
    public virtual string Name { get { return "Lux"; } }

    protected CharacterMood mood;
    protected Vector3 stageScale;
    float talkingUntil;

    protected virtual void Awake()
    {
        stageScale = transform.localScale;
        transform.localScale = Vector3.zero;
    }

    public void SetMood(CharacterMood mood)
    {
        this.mood = mood;
    }

    public void DoTalk(float duration, bool forceVox = false)
    {
        // A line that starts while the previous one is still being voiced stays silent, unless
        // forced.
        if (forceVox || Time.time >= talkingUntil)
        {
            AudioManager.PlaySound(GetVox(mood));
        }
        talkingUntil = Time.time + duration;
    }

    /// <summary>
    /// Turns toward a direction, x to the right and y up, each from -1 to 1; (0, 0) faces the
    /// viewer.
    /// </summary>
    public void FaceToward(float x, float y)
    {
        transform.localRotation = Quaternion.Euler(Mathf.Clamp(y, -1f, 1f) * MaxTurnAngle, -Mathf.Clamp(x, -1f, 1f) * MaxTurnAngle, 0f);
    }

    public virtual IEnumerator ComeOutAsRoutine(TellerOptions options)
    {
        SetMood(options.StartMood);

        Vector2 attention = options.AttentionFocusVPCoords - options.AppearanceVPCoords;
        if (options.ForcedFacingDir.HasValue)
        {
            FaceToward(options.ForcedFacingDir.Value, 0f);
        }
        else
        {
            FaceToward(attention.x, attention.y);
        }

        yield return new WaitForSeconds(options.AppearanceDelay);

        if (options.OnStartComingOut != null)
        {
            yield return options.OnStartComingOut();
        }

        IsOnStage = true;
        AudioManager.PlaySound(AudioManager.MansionSound.LuxAppearance);
        LeanTween.scale(gameObject, stageScale, AppearanceDuration).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(AppearanceDuration);
    }

    public virtual IEnumerator LeaveAsRoutine(float delay = 0)
    {
        IsOnStage = false;
        AudioManager.PlaySound(AudioManager.MansionSound.LuxDeparture, delay: delay);
        LeanTween.scale(gameObject, Vector3.zero, DepartureDuration).setEase(LeanTweenType.easeInCubic).setDelay(delay);

        yield return new WaitForSeconds(delay + DepartureDuration);
    }

    /// <summary>
    /// Floats up and down by the amplitude, endlessly.
    /// </summary>
    public void Hover(float delay, float amplitude)
    {
        LeanTween.moveLocalY(gameObject, transform.localPosition.y + amplitude, HoverPeriod * 0.5f)
            .setEase(LeanTweenType.easeInOutSine)
            .setLoopPingPong()
            .setDelay(delay);
    }

    /// <summary>
    /// Swells for an instant and settles back to its stage size.
    /// </summary>
    public void Burst()
    {
        LeanTween.scale(gameObject, stageScale * 1.5f, BurstDuration * 0.25f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.scale(gameObject, stageScale, BurstDuration * 0.75f).setEase(LeanTweenType.easeInCubic).setDelay(BurstDuration * 0.25f);
    }

    protected virtual string GetVox(CharacterMood mood)
    {
        switch (mood)
        {
            case CharacterMood.Happy:
                return AudioManager.Vox.LuxHappy;
            case CharacterMood.Sad:
                return AudioManager.Vox.LuxSad;
            case CharacterMood.Angry:
                return AudioManager.Vox.LuxAngry;
            default:
                return AudioManager.Vox.LuxNeutral;
        }
    }
}
