/*
 * One rectangular cell of the navigation map, carrying an id, a theme, bounds and four edges to
 * neighbouring areas. Reading Bounds recomputes which sides are closed from those edges and writes
 * the result, with the id, into the stored bounds before returning them. In the editor it draws
 * its outline, with each side coloured by its edge's state.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

[Serializable]
public class NavigationArea : MonoBehaviour {

    [SerializeField]
    private int id;

    [SerializeField]
    private NavigationBounds bounds;

    [SerializeField]
    private Theme theme;

    /// <summary>
    /// Indexed 0 top, 1 right, 2 bottom, 3 left, matching the order in which the gizmo draws the
    /// sides.
    /// </summary>
    public NavigationEdge[] Edges = new NavigationEdge[4];

    private static readonly Vector3 gizmoDepthOffset = Vector3.back * 0.1f;
    private const float GizmoPadding = 0.15f;

    public int Id { 
        get { 
            return id;
        }
    }

    public Vector2 Center {
        get { 
            return bounds.WorldCenter;
        }
    }

    /// <summary>
    /// Column and row truncate the bounds position to int, so 2.7 becomes 2.
    /// </summary>
    public int MapCol {
        get {
            return (int) bounds.Pos.x;
        }
    }

    public int MapRow {
        get {
            return (int) bounds.Pos.y;
        }
    }

    public NavigationBounds Bounds {
        get {
            var limits = new bool[4];

            for (int i = 0; i < 4; i++) {
                // && binds tighter than ||, so a side is a limit when it has an edge with no
                // neighbour, or when its edge is locked outside dev mode.
                limits[i] = Edges[i] != null && Edges[i].AdjacentArea == null || Edges[i].IsLocked && !Game.InDevMode;
            }

            // The stored bounds are updated in place on every read before being returned.
            bounds.Limits = limits;
            bounds.NavigationAreaId = id;

            return bounds;
        }
    }

    public Theme Theme {
        get {
            return theme;
        }
    }

    private void OnDrawGizmos() {
        var size = bounds.WorldSize;

        Gizmos.color = GetEdgeColor(0);

        // top
        var origin = transform.position + Vector3.up * size.y + gizmoDepthOffset;
        var end = origin + Vector3.right * size.x;
        Gizmos.DrawLine(origin, end);

        // right
        Gizmos.color = GetEdgeColor(1);
        origin = end;
        end = origin + Vector3.down * size.y;
        Gizmos.DrawLine(origin, end);

        // bottom
        Gizmos.color = GetEdgeColor(2);
        origin = end;
        end = origin + Vector3.left * size.x;
        Gizmos.DrawLine(origin, end);

        // left
        Gizmos.color = GetEdgeColor(3);
        origin = end;
        end = origin + Vector3.up * size.y;
        Gizmos.DrawLine(origin, end);
    }

    private Color GetEdgeColor(int index) {
        // Red means no neighbour, blue means a locked link and green means an open one.
        return Edges[index].AdjacentArea != null ? Edges[index].IsLocked ? Color.blue : Color.green : Color.red;
    }
}
