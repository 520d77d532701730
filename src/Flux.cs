using System.Collections;
using UnityEngine;

/// <summary>
/// Lux's dark counterpart, the mansion's other narrator, shown in front of the navigation camera.
/// </summary>
public class Flux : LuxBase
{
    public static Flux Instance { get; private set; }

    public override string Name { get { return "Flux"; } }

    /// <summary>
    /// Places Flux at these viewport coordinates, on the plane the camera frames one section high.
    /// </summary>
    public Vector2 ViewportPos
    {
        set { transform.position = NavigationCamera.ScreenToWorldPoint(new Vector2(value.x * Screen.width, value.y * Screen.height), 0f); }
    }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override IEnumerator ComeOutAsRoutine(TellerOptions options)
    {
        ViewportPos = options.AppearanceVPCoords;
        yield return base.ComeOutAsRoutine(options);
    }

    protected override string GetVox(CharacterMood mood)
    {
        switch (mood)
        {
            case CharacterMood.Happy:
                return AudioManager.Vox.FluxHappy;
            case CharacterMood.Sad:
                return AudioManager.Vox.FluxSad;
            default:
                return AudioManager.Vox.FluxNeutral;
        }
    }
}
