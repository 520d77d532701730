/*
 * Camera image effect that blends the rendered frame toward maskColor according to maskValue, a
 * mask texture and a spread, through a material built lazily from its shader. Start disables the
 * effect when image effects or the shader are unsupported. A disabled effect copies the frame
 * through unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Screen Transition")]
[RequireComponent (typeof(Camera))]
public class ScreenTransitionImageEffect : MonoBehaviour {
	public Color maskColor = Color.black;
	public Shader shader;
	[Range(0f, 1f)]
	public float maskValue;
	[Range(0f, 1f)]
	public float maskSpread;
	public Texture2D maskTexture;
	public bool maskInvert;
	private Material m_Material;
	private bool m_maskInvert;

	/// <summary>
	/// Created on first use and hidden from saving; recreated after OnDisable destroys it.
	/// </summary>
	private Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}

	void Start()
	{
		// Disable if we don't support image effects
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}

		// Disable the image effect if the shader can't
		// run on the users graphics card
		this.shader = Shader.Find("Hidden/ScreenTransitionImageEffect");
		if (shader == null || !shader.isSupported)
			enabled = false;
	}

	void OnDisable()
	{
		if (m_Material)
			DestroyImmediate(m_Material);
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (!enabled)
		{
			Graphics.Blit(source, destination);
			return;
		}

		material.SetColor("_MaskColor", maskColor);
		// Scales the value so that at maskValue 1 it passes the spread; e.g. a spread of 0.2 gives
		// 1.2.
		material.SetFloat("_MaskValue", maskValue * (1f + maskSpread));
		material.SetFloat("_MaskSpread", maskSpread);
		// Aspect ratio as height over width, e.g. 1080 / 1920 = 0.5625.
		material.SetFloat("_ScaleY", (float) Screen.height / Screen.width);

		material.SetTexture("_MainTex", source);
		material.SetTexture("_MaskTex", maskTexture);
		material.mainTextureScale = new Vector2(1, 2);
		material.mainTextureOffset = new Vector2(1, 2);

		// The keyword is changed only when it differs from maskInvert.
		if (material.IsKeywordEnabled("INVERT_MASK") != this.maskInvert)
		{
			if (this.maskInvert)
				material.EnableKeyword("INVERT_MASK");
			else
				material.DisableKeyword("INVERT_MASK");
		}

		Graphics.Blit(source, destination, material);
	}
}
