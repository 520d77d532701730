/*
 * Shared palette of three fixed, fully opaque colors, built from byte values and exposed as
 * read-only statics.
 */
using UnityEngine;

public static class GameColors
{
  public readonly static Color Beige = new Color32(0xFF, 0xE5, 0xCB, 0xFF);
  public readonly static Color Yellow = new Color32(0xFF, 0xE1, 0x71, 0xFF);
  public readonly static Color Red = new Color32(0xFF, 0x3c, 0x3c, 0xFF);
}
