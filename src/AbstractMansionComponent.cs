/*
 * Base class for the mansion's scene pieces. It holds shared layout fields and exposes the
 * object's MeshRenderer and MeshFilter, adding either one when it is missing. Mesh reads and
 * writes the filter's shared mesh.
 */
using UnityEngine;

[SelectionBase]
public abstract class AbstractMansionComponent : MonoBehaviour {
    public enum Axis { X, Y, Z }

    protected MeshRenderer meshRenderer;
    protected MeshFilter meshFilter;

    public Vector3 pos = Vector3.zero, scale = Vector3.one;
    public bool OverrideScaling;
    public Vector2 divOffset = Vector2.zero, divPadding = Vector2.zero;

    protected Vector3
        size = Vector3.zero,
        lastViewportCoords = Vector3.zero, lastLocalPosition = Vector3.zero;

    public MeshRenderer MeshRenderer {
        get {
            // Each read looks the component up again and adds one if none exists, so merely
            // reading this getter can add a component.
            meshRenderer = gameObject.GetComponent<MeshRenderer>();
            if (meshRenderer == null) {
                meshRenderer = gameObject.AddComponent<MeshRenderer>();
            }
            return meshRenderer;
        }
    }

    public MeshFilter MeshFilter {
        get {
            meshFilter = gameObject.GetComponent<MeshFilter>();
            if (meshFilter == null) {
                meshFilter = gameObject.AddComponent<MeshFilter>();
            }
            return meshFilter;
        }
    }

    public Mesh Mesh {
        // Goes through the MeshFilter getter, so reading or setting Mesh adds a MeshFilter when
        // the object has none.
        get { return MeshFilter.sharedMesh; }
        set { MeshFilter.sharedMesh = value; }
    }
}
