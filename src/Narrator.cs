using System.Collections;
using UnityEngine;

/// <summary>
/// A narrator of the mansion, shown in front of the navigation camera.
/// </summary>
public abstract class Narrator : LuxBase
{
    /// <summary>
    /// Places the narrator at these viewport coordinates, on the plane the camera frames one section
    /// high.
    /// </summary>
    public Vector2 ViewportPos
    {
        set { transform.position = NavigationCamera.ScreenToWorldPoint(new Vector2(value.x * Screen.width, value.y * Screen.height), 0f); }
    }

    public override IEnumerator ComeOutAsRoutine(TellerOptions options)
    {
        ViewportPos = options.AppearanceVPCoords;
        yield return base.ComeOutAsRoutine(options);
    }
}
