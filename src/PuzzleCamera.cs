using System.Collections;
using UnityEngine;

/// <summary>
/// The puzzle's orthographic camera, centred on the board and framing Puzzle.Dimensions in height.
/// </summary>
[RequireComponent(typeof(Camera))]
public class PuzzleCamera : MonoBehaviour
{
    /// <summary>
    /// On the results the view grows by this much on each side vertically, and moves up by
    /// ResultsDeltaPos, leaving room above the paper for the score.
    /// </summary>
    public const float ResultsDeltaZoom = 1f;
    public static readonly Vector3 ResultsDeltaPos = new Vector3(0f, 1f, 0f);

    const float ViewTransitionDuration = 1f;
    const float ShakeAmount = 0.3f;

    static Camera cam;

    Vector3 defaultPos;

    public static Vector3 ScreenToWorldPoint(Vector3 screenPos)
    {
        return cam.ScreenToWorldPoint(screenPos);
    }

    void Awake()
    {
        cam = GetComponent<Camera>();
        cam.orthographic = true;
        defaultPos = transform.localPosition;

        Puzzle.LayoutReadyEvent += Puzzle_LayoutReadyEventHandler;
    }

    void OnDestroy()
    {
        Puzzle.LayoutReadyEvent -= Puzzle_LayoutReadyEventHandler;
    }

    public void Shake(float duration)
    {
        StartCoroutine(ShakeRoutine(duration));
    }

    public void FitResultsContent()
    {
        MoveView(defaultPos + ResultsDeltaPos, DefaultSize + ResultsDeltaZoom);
    }

    public void ResetToDefaultView()
    {
        MoveView(defaultPos, DefaultSize);
    }

    static float DefaultSize { get { return Puzzle.Dimensions.y * 0.5f; } }

    void Puzzle_LayoutReadyEventHandler()
    {
        cam.orthographicSize = DefaultSize;
    }

    void MoveView(Vector3 pos, float size)
    {
        LeanTween.moveLocal(gameObject, pos, ViewTransitionDuration).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.value(gameObject, cam.orthographicSize, size, ViewTransitionDuration)
            .setEase(LeanTweenType.easeInOutCubic)
            .setOnUpdate((float value) => { cam.orthographicSize = value; });
    }

    IEnumerator ShakeRoutine(float duration)
    {
        // The amplitude fades linearly to nothing over the duration; only x and y jitter.
        for (float t = duration; t > 0f; t -= Time.deltaTime)
        {
            Vector3 offset = Random.insideUnitSphere * ShakeAmount * t / duration;
            offset.z = 0f;
            transform.localPosition = defaultPos + offset;
            yield return null;
        }

        transform.localPosition = defaultPos;
    }
}
