/*
 * Shows artwork text on a world-space canvas tag. It converts world sizes to canvas units at a
 * 0.005 scale and picks alignment and font size from a numeric format code.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtworkInfoTagUI : WorldCanvasComponent {
	private const float Scale = 0.005f;

	private const int DefaultFontSize = 34;

	private static Vector2 padding = new Vector2(20.0f, 20.0f);

	private Text infoText;

	private RectTransform rectTransform;

	public RectTransform RectTransform
	{
		get
		{
			if (rectTransform == null)
				rectTransform = GetComponent<RectTransform>();

			return rectTransform;
		}
	}

	public string Text
	{
		set
		{
			if (infoText == null)
				infoText = GetComponent<Text>();

			infoText.text = value;
		}
	}

	public Vector2 RectSize
	{
		set
		{
			RectTransform.localScale = Vector3.one * Scale;
			// Example: a world size of (1, 0.5) becomes (200, 100) canvas units, and subtracting
			// padding gives (180, 80).
			RectTransform.sizeDelta = value / Scale - padding;
		}
	}

	public void SetContent(string content, int format)
	{
		// Setting Text first fetches and caches the Text component that the switch below writes
		// to.
		Text = content;

		switch (format)
		{
			case 1:
				infoText.alignment = TextAnchor.MiddleCenter;
				infoText.fontSize = DefaultFontSize;
				break;

			case 2:
				infoText.alignment = TextAnchor.MiddleCenter;
				infoText.fontSize = 102;
				break;
			
			default:
				infoText.alignment = TextAnchor.UpperLeft;
				infoText.fontSize = DefaultFontSize;
				break;
		}
	}
}
