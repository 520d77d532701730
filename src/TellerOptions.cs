/*
 * Immutable settings for how a storyteller comes on stage: viewport coordinates for its appearance
 * and attention focus, a delay, a starting mood, an optional forced facing direction and an
 * optional coroutine to run as it starts coming out. The shorter constructors default both
 * coordinate pairs to the viewport centre (0.5, 0.5) and the delay to zero.
 */
using System;
using System.Collections;
using UnityEngine;

public class TellerOptions
{
    /// <summary>
    /// One shared instance, used by every descriptor that passes TellerOptions.Default.
    /// </summary>
    public static readonly TellerOptions Default = new TellerOptions();

    public Vector2 AppearanceVPCoords { get; private set; }
    public Vector2 AttentionFocusVPCoords { get; private set; }
    public float AppearanceDelay { get; private set; }
    public CharacterMood StartMood { get; private set; }
    public int? ForcedFacingDir { get; private set; }
    public Func<IEnumerator> OnStartComingOut { get; private set; }

    public TellerOptions() : this(Vector2.one * 0.5f, Vector2.one * 0.5f, 0f) { }

    public TellerOptions(Vector2 appearanceVPCoords) : 
        this(appearanceVPCoords, Vector2.one * 0.5f, 0f) { }

    public TellerOptions(Vector2 appearanceVPCoords, float delay) : 
        this(appearanceVPCoords, Vector2.one * 0.5f, delay) { }

    public TellerOptions(Vector2 appearanceVPCoords, Vector2 attentionFocusVPCoords, 
        float delay, CharacterMood startMood = CharacterMood.Neutral, int? forcedFacingDir = null, Func<IEnumerator> onStartComingOut = null)
    {
        AppearanceVPCoords = appearanceVPCoords;
        AttentionFocusVPCoords = attentionFocusVPCoords;
        AppearanceDelay = delay;
        StartMood = startMood;
        ForcedFacingDir = forcedFacingDir;
        OnStartComingOut = onStartComingOut;
    }
}
