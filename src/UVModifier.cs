/*
 * Stores a UV offset and a scale defaulting to one; no methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UVModifier : MonoBehaviour
{
    public Vector2 Offset;
    public Vector2 Scale = Vector2.one;
}
