/*
 * A slide quad that fits a texture inside the puzzle's playable area, less 0.75 padding on each
 * side. It tilts randomly by up to 3 degrees either way and shows the texture on its material.
 */
using UnityEngine;

public class Slide : MonoBehaviour
{
    public static readonly Vector2 ViewportPadding = Vector2.one * 0.75f;

    public MeshRenderer MeshRenderer;

    public void Initialize(Texture2D texture)
    {
        Vector2 scale = Utils.FitWithinBounds(new Vector2(texture.width, texture.height), Puzzle.PlayableDims - ViewportPadding * 2f, StretchMode.OneAxisFill);

        transform.localScale = new Vector3(scale.x, scale.y, 1f);
        transform.localRotation = Quaternion.Euler(Vector3.forward * Random.Range(-3f, 3f));

        MeshRenderer.material.SetTexture("_MainTex", texture);
    }
}
