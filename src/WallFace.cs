/*
 * Wall mesh face with an optional custom render queue, 2000 by default; Active toggles the whole
 * object and Render toggles only its renderer, adding one if it is missing.
 */
using UnityEngine;

public class WallFace : AbstractMansionComponent {

    private const int GeometryRenderQueue = 2000;

    public Mesh BaseMesh;
    public bool OverrideRenderQueue;
    public int CustomRenderQueue = GeometryRenderQueue;

    public bool Active { set { gameObject.SetActive(value); } }
    public bool Render { set { MeshRenderer.enabled = value; } }
}
