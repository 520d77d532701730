using UnityEngine;

/// <summary>
/// テクスチャのオフセットを更新する
/// </summary>
public class TextureOffseter : MonoBehaviour
{
    /// <summary>
    /// オフセットレート
    /// </summary>
    public Vector2 OffsetRate;

    /// <summary>
    /// 使うマテリアル
    /// </summary>
    Material material;

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        // 使うマテリアルの取得
        this.material = this.GetComponent<MeshRenderer>().sharedMaterial;
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        // オフセットを更新
        this.material.mainTextureOffset += this.OffsetRate * Time.deltaTime;
    }
}
