using System.Collections;
using UnityEngine;

/// <summary>
/// Lux as the mansion's narrator, shown in front of the navigation camera.
/// </summary>
public class Lux : LuxBase
{
    public static Lux Instance { get; private set; }

    /// <summary>
    /// Places Lux at these viewport coordinates, on the plane the camera frames one section high.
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
}
