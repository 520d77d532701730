/*
 * Tag attached to an artwork. SetContent forwards the text and a format index to the serialized UI
 * component and does nothing when none is assigned.
 */
using UnityEngine;

public class ArtworkInfoTag : MonoBehaviour {

    public enum Anchor { Bottom, BottomRight, BottomLeft, Right, RightTop, RightBottom,
                        Left, LeftTop, LeftBottom }

    /// <summary>
    /// Static fields initialize in text order, so size is set before halfSizeXY reads it:
    /// halfSizeXY = (0.5, 0.375, 0).
    /// </summary>
    private static Vector3
        size = new Vector3(1, 0.75f, 0.5f),
        halfSizeXY = new Vector3(size.x * 0.5f, size.y * 0.5f, 0);

    /// <summary>
    /// (0.25, 0.25) + (0.5, 0.375) = (0.75, 0.625).
    /// </summary>
    private static Vector2 separation = 0.25f * Vector2.one + (Vector2) halfSizeXY;

    [SerializeField, HideInInspector]
    private ArtworkInfoTagUI artworkInfoTagUI;

    public MeshRenderer MeshRenderer {
        get {
            return GetComponent<MeshRenderer>();
        }
    }

    public MeshFilter MeshFilter {
        get {
            return GetComponent<MeshFilter>();
        }
    }

    public void SetContent(string content, int format = 0) {
        if (artworkInfoTagUI != null) {
            artworkInfoTagUI.SetContent(content, format);
        }
    }
}
