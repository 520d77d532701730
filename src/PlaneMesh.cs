/*
 * Builds a flat rectangular grid mesh in the XY plane at z = 0, split into the given numbers of
 * cells along each side. Vertices are laid out row by row, with UVs spanning 0 to 1 and one fixed
 * tangent. Each cell is covered by two triangles, and the two-sided option adds a second pair with
 * opposite winding. The anchor shifts every vertex so the named corner or edge midpoint sits at
 * the local origin.
 */
using UnityEngine;

public class PlaneMesh
{
  public enum AnchorPoint
  {
    TopLeft, TopHalf, TopRight,
    RightHalf,
    BottomRight, BottomHalf, BottomLeft,
    LeftHalf,
    Center
  }

  public static Mesh Create(int widthSegments, int lengthSegments, float width = 1, float length = 1, AnchorPoint anchor = AnchorPoint.Center, bool twoSided = false)
  {
    // Position of the chosen anchor relative to the plane's center, subtracted from every vertex
    // below. For TopLeft the offset is (-width/2, length/2), so x runs from 0 to width and y from
    // -length to 0.
    Vector2 anchoringOffset;
    switch (anchor)
    {
      case AnchorPoint.TopLeft: anchoringOffset = new Vector2(-width / 2, length / 2); break;
      case AnchorPoint.TopHalf: anchoringOffset = new Vector2(0, length / 2); break;
      case AnchorPoint.TopRight: anchoringOffset = new Vector2(width / 2, length / 2); break;

      case AnchorPoint.RightHalf: anchoringOffset = new Vector2(width / 2, 0); break;
      case AnchorPoint.BottomRight: anchoringOffset = new Vector2(width / 2, -length / 2); break;
      case AnchorPoint.BottomHalf: anchoringOffset = new Vector2(0, -length / 2); break;
      case AnchorPoint.BottomLeft: anchoringOffset = new Vector2(-width / 2, -length / 2); break;

      case AnchorPoint.LeftHalf: anchoringOffset = new Vector2(-width / 2, 0); break;
      case AnchorPoint.Center:
      default:
        anchoringOffset = Vector2.zero;
        break;
    }

    Mesh mesh = new Mesh();

    int hCount2 = widthSegments + 1;
    int vCount2 = lengthSegments + 1;
    // Counts triangle indices, not triangles: six per cell, doubled when two-sided, so 2 by 1
    // segments give 12 or 24.
    int numTriangles = widthSegments * lengthSegments * 6;

    if (twoSided)
      numTriangles *= 2;

    int numVertices = hCount2 * vCount2;

    Vector3[] vertices = new Vector3[numVertices];
    Vector2[] uvs = new Vector2[numVertices];
    int[] triangles = new int[numTriangles];
    Vector4[] tangents = new Vector4[numVertices];
    Vector4 tangent = new Vector4(1f, 0f, 0f, -1f);

    int index = 0;
    // Segment counts must be at least 1, since these four values divide by them.
    float uvFactorX = 1.0f / widthSegments;
    float uvFactorY = 1.0f / lengthSegments;
    float sizeX = width / widthSegments;
    float sizeY = length / lengthSegments;
    for (var y = 0.0f; y < vCount2; y++)
    {
      for (var x = 0.0f; x < hCount2; x++)
      {
        // The index grows along x first, so the vertex at column x, row y sits at y * hCount2 + x;
        // the triangle math below relies on this.
        vertices[index] = new Vector3(x * sizeX - width / 2 - anchoringOffset.x, y * sizeY - length / 2 - anchoringOffset.y, 0f);
        tangents[index] = tangent;
        uvs[index++] = new Vector2(x * uvFactorX, y * uvFactorY);
      }
    }

    index = 0;

    for (int y = 0; y < lengthSegments; y++)
    {
      for (int x = 0; x < widthSegments; x++)
      {
        // Each cell uses its lower-left, upper-left and lower-right vertices, then its upper-left,
        // upper-right and lower-right ones; for row 0, column 0 with hCount2 = 3 that gives 0, 3,
        // 1 and 3, 4, 1.
        triangles[index] = (y * hCount2) + x;
        triangles[index + 1] = ((y + 1) * hCount2) + x;
        triangles[index + 2] = (y * hCount2) + x + 1;

        triangles[index + 3] = ((y + 1) * hCount2) + x;
        triangles[index + 4] = ((y + 1) * hCount2) + x + 1;
        triangles[index + 5] = (y * hCount2) + x + 1;

        index += 6;
      }

      if (twoSided)
      {
        // Back faces for this row directly follow its front faces and reuse the same vertices with
        // each triangle's winding reversed, so the array fills exactly to its doubled size.
        for (var x = 0; x < widthSegments; x++)
        {
          triangles[index] = (y * hCount2) + x;
          triangles[index + 1] = (y * hCount2) + x + 1;
          triangles[index + 2] = ((y + 1) * hCount2) + x;
          triangles[index + 3] = ((y + 1) * hCount2) + x;
          triangles[index + 4] = (y * hCount2) + x + 1;
          triangles[index + 5] = ((y + 1) * hCount2) + x + 1;

          index += 6;
        }
      }
    }
    mesh.vertices = vertices;
    mesh.uv = uvs;
    mesh.triangles = triangles;
    mesh.tangents = tangents;
    mesh.RecalculateNormals();

    return mesh;
  }
}
