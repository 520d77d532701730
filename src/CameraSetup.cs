/*
 * Plain data holder that pairs a camera's position and Euler rotation with its field of view.
 */
using UnityEngine;

public class CameraSetup
{
  public Vector3 Position { get; set; }
  public Vector3 RotationEulerAngles { get; set; }

  public float FOV { get; set; }
}
