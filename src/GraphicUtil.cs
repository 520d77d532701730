/*
 * Texture and UI opacity helpers. Integer arrays become textures by using each value as an index
 * into one of two fixed color tables and writing pixels row by row. One overload also encodes the
 * result as PNG, saves it and destroys the texture. Flip copies a texture into a new mirrored one.
 * The SetAlpha extensions clamp and apply opacity, and Fade is a coroutine body that steps a
 * canvas group's alpha once per frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public static class GraphicUtil
{
  /// <summary>
  /// Data values 0 to 3 pick an RGB entry and 0 to 2 a BWT entry; any other value indexes outside
  /// the table.
  /// </summary>
  public static Color[] RGBMap = { Color.black, Color.red, Color.green, Color.blue };
  public static Color[] BWTMap = { Color.clear, Color.white, Color.black };

  public static void CreateRGBPixelTexture(int[] data, int width, string saveAs)
  {
    Texture2D tex = CreateRGBPixelTexture(data, width);

    // The name is appended to the data folder path with no separator added, so it must begin with
    // one.
    File.WriteAllBytes(Application.dataPath + saveAs, tex.EncodeToPNG());

    Object.Destroy(tex);
  }

  public static Texture2D CreateRGBPixelTexture(int[] data, int width)
  {
    Texture2D tex = new Texture2D(width, data.Length / width);

    for (int i = data.Length - 1; i >= 0; i--)
    {
      // Index i lands at column i % width and row i / width, with rows counted from the texture's
      // bottom; with width 4, i = 6 goes to (2, 1).
      tex.SetPixel(i % width, i / width, RGBMap[data[i]]);
    }

    tex.Apply();

    return tex;
  }

  public static Texture2D CreateBWTPixelTexture(int[] data, int width)
  {
    Texture2D tex = new Texture2D(width, data.Length / width);

    for (int i = data.Length - 1; i >= 0; i--)
    {
      tex.SetPixel(i % width, i / width, BWTMap[data[i]]);
    }

    tex.Apply();

    return tex;
  }

  public static Texture2D Flip(this Texture2D original, bool upsideDown = true)
  {
    Texture2D flipped = new Texture2D(original.width, original.height);

    int xN = original.width;
    int yN = original.height;

    for (int i = 0; i < xN; i++)
    {
      for (int j = 0; j < yN; j++)
      {
        // Upside-down maps row j to yN - j - 1 (with height 4, row 0 goes to row 3); otherwise
        // columns are mirrored the same way.
        if (upsideDown)
          flipped.SetPixel(i, yN - j - 1, original.GetPixel(i, j));
        else
          flipped.SetPixel(xN - i - 1, j, original.GetPixel(i, j));
      }
    }
    flipped.Apply();

    return flipped;
  }

  public static Color SetAlpha(this Color color, float alpha)
  {
    color.a = Mathf.Clamp01(alpha);

    return color;
  }

  public static void SetAlpha(this Graphic graphic, byte alpha)
  {
    // Maps the byte range onto 0 to 1, so 255 gives full opacity and 0 gives none.
    graphic.SetAlpha(alpha / 255.0f);
  }

  public static void SetAlpha(this Graphic graphic, float alpha)
  {
    Color color = graphic.color;
    color.a = Mathf.Clamp01(alpha);
    graphic.color = color;
  }

  public static IEnumerator Fade(this CanvasGroup canvasGroup, float to, float duration)
  {
    yield return Fade(canvasGroup, canvasGroup.alpha, to, duration);
  }

  public static IEnumerator Fade(this CanvasGroup canvasGroup, float from, float to, float duration)
  {
    float t = 0;

    // Alpha follows the elapsed fraction of the duration each frame. The final assignment lands
    // exactly on the target, and a duration of zero or less sets it at once.
    while (t < duration)
    {
      canvasGroup.alpha = Mathf.Lerp(from, to, t / duration);
      t += Time.deltaTime;
      yield return null;
    }

    canvasGroup.alpha = to;
  }
}
