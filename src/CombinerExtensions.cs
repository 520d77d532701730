/*
 * Helpers for mesh combining. GetCombineInstance pairs a component's shared mesh with a matrix
 * that places it in the room's local space. The two getters return the existing component or add
 * one, so they never return null.
 */
using UnityEngine;

public static class CombinerExtensions
{
    public static CombineInstance GetCombineInstance(this AbstractMansionComponent museumComponent, Room parentRoom)
    {
        return new CombineInstance
        {
            mesh = museumComponent.MeshFilter.sharedMesh,
            transform = parentRoom.transform.worldToLocalMatrix * museumComponent.transform.localToWorldMatrix
        };
    }

    public static MeshFilter GetMeshFilter(this GameObject gameObject)
    {
        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();

        if (meshFilter == null)
        {
            meshFilter = gameObject.AddComponent<MeshFilter>();
        }

        return meshFilter;
    }

    public static MeshRenderer GetMeshRenderer(this GameObject gameObject)
    {
        MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();

        if (meshRenderer == null)
        {
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
        }

        return meshRenderer;
    }
}
