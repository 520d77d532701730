/*
 * Contract exposing a 3D Collider for an inspectable object.
 */
using UnityEngine;
public interface IInspectable
{
    Collider Collider { get; }
}
