/*
 * Marker holding a 2D position and a key name for a focus point.
 */
using UnityEngine;

public class FocusTarget : MonoBehaviour {
    public Vector2 Pos;
    public string KeyName;
}
