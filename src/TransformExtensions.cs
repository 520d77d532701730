/*
 * Extension helpers for positions, meshes, colliders, cameras and layers. They convert a transform
 * to main-camera viewport coordinates and scale mansion grid points by the room section size. They
 * also read mesh and collider bounds, copy one camera's pose and field of view onto another, and
 * set a layer across a whole hierarchy.
 */
using UnityEngine;

public static class TransformExtensions
{
  public static Vector2 GetVPCoords(this Transform transform)
  {
    // The world position goes to screen space and then to viewport space, where the visible area
    // spans 0 to 1; the Vector2 return drops the depth.
    return Camera.main.ScreenToViewportPoint(Camera.main.WorldToScreenPoint(transform.position));
  }

  public static Vector2 MansionToWorldPoint(this Vector2 point)
  {
    // Scales each axis by the room section size, so (2, 1) with a size of (4, 3) becomes (8, 3).
    return Vector2.Scale(point, Mansion.RoomSectionSize);
  }

  public static Vector3 MansionToWorldPoint(this Vector3 point)
  {
    return Vector3.Scale(point, Mansion.RoomSectionSize);
  }

  public static Vector3 GetSize(this Mesh mesh)
  {
    return mesh.bounds.size;
  }

  public static Vector3 GetInverseSize(this Mesh mesh)
  {
    // Reciprocal of each bounds axis; a mesh with no thickness on an axis, such as a flat plane in
    // z, yields infinity there.
    return new Vector3(1 / mesh.bounds.size.x, 1 / mesh.bounds.size.y, 1 / mesh.bounds.size.z);
  }

  public static Vector3 GetMeshInverseSize(this GameObject gameObject)
  {
    return GetInverseSize(gameObject.GetComponent<MeshFilter>().sharedMesh);
  }

  public static Vector3 GetMeshSize(this GameObject gameObject)
  {
    return gameObject.GetComponent<MeshFilter>().sharedMesh.bounds.size;
  }

  public static float GetMaxExtent(this Collider collider)
  {
    // Extents are half sizes of the world-space bounds, so a 2 by 6 by 4 box gives 3.
    return Mathf.Max(collider.bounds.extents.x, collider.bounds.extents.y, collider.bounds.extents.z);
  }

  public static float GetMaxExtent(this GameObject gameObject)
  {
    Collider collider = gameObject.GetComponent<Collider>();

    return Mathf.Max(collider.bounds.extents.x, collider.bounds.extents.y, collider.bounds.extents.z);
  }

  public static float GetMaxExtentXY(this Collider collider)
  {
    return Mathf.Max(collider.bounds.extents.x, collider.bounds.extents.y);
  }

  public static float GetMaxExtentXY(this GameObject gameObject)
  {
    Collider collider = gameObject.GetComponent<Collider>();

    return Mathf.Max(collider.bounds.extents.x, collider.bounds.extents.y);
  }

  public static CameraSetup InheritSetup(this Camera camera, Camera other)
  {
    CameraSetup setup = new CameraSetup();

    // The chained assignments copy the other camera's values onto this camera and record them in
    // the returned setup in the same step.
    setup.Position = camera.transform.position = other.transform.position;
    camera.transform.rotation = other.transform.rotation;
    setup.RotationEulerAngles = camera.transform.rotation.eulerAngles;

    setup.FOV = camera.fieldOfView = other.fieldOfView;

    return setup;
  }

  public static void ChangeLayersRecursively(this Transform trans, string name)
  {
    trans.ChangeLayersRecursively(LayerMask.NameToLayer(name));
  }

  /// <summary>
  /// Sets this object's layer, then recurses depth-first into every child.
  /// </summary>
  public static void ChangeLayersRecursively(this Transform trans, int layer)
  {
    trans.gameObject.layer = layer;
    foreach (Transform child in trans)
    {
      child.ChangeLayersRecursively(layer);
    }
  }

  public static Vector2 FitWithinBounds(this Vector2 area, Vector2 bounds, int mode = StretchMode.OneAxisFill)
  {
    return Utils.FitWithinBounds(area, bounds, mode);
  }

  /// <summary>
  /// Lifts a 2D point into 3D with the given depth.
  /// </summary>
  public static Vector3 Z(this Vector2 vector2D, float z)
  {
    return new Vector3(vector2D.x, vector2D.y, z);
  }
}
