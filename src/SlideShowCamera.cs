using UnityEngine;

/// <summary>
/// The slideshow's orthographic camera. It frames the puzzle's playable height, so a slide fitted
/// within the playable area always shows whole.
/// </summary>
[RequireComponent(typeof(Camera))]
public class SlideShowCamera : MonoBehaviour
{
    /// <summary>
    /// The camera's local position relative to the slide it focuses; a little below it, so the
    /// slide clears the story slate.
    /// </summary>
    public static readonly Vector3 FocusOffset = new Vector3(0f, -0.5f, -10f);

    /// <summary>
    /// The size of the view in world units; its width follows the screen's aspect.
    /// </summary>
    public static Vector2 ViewportDims
    {
        get { return new Vector2(Puzzle.PlayableDims.y * Screen.width / Screen.height, Puzzle.PlayableDims.y); }
    }

    void Awake()
    {
        Camera camera = GetComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = ViewportDims.y * 0.5f;
        // Starts focused on the first slide, at the origin.
        transform.localPosition = FocusOffset;
    }

    /// <summary>
    /// A random place for a slide of this scale, beyond the view focused on prevPos in a random
    /// direction, at most half a view farther out.
    /// </summary>
    public Vector2 GetRandomPlaceOutsideViewport(Vector2 scale, Vector2 prevPos)
    {
        Vector2 viewCenter = prevPos + (Vector2)FocusOffset;
        // A slide centre this far from the view centre on either axis keeps the slide out of view.
        Vector2 clearance = (ViewportDims + scale) * 0.5f;

        float angle = Random.Range(0f, 2f * Mathf.PI);
        Vector2 dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        // Along dir, the first axis to clear decides the distance; a zero component gives infinity
        // and leaves the other axis to decide.
        float distance = Mathf.Min(clearance.x / Mathf.Abs(dir.x), clearance.y / Mathf.Abs(dir.y));

        return viewCenter + dir * (distance + Random.Range(0f, ViewportDims.y * 0.5f));
    }
}
