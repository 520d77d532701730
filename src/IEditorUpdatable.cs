/*
 * Contract for objects refreshed by an editor update, with or without a scale vector.
 */
using UnityEngine;
public interface IEditorUpdatable
{
    void EditorUpdate();
    void EditorUpdate(Vector3 scale);
}
