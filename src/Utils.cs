/*
 * Static helpers: an aspect-preserving fit of a size into bounds, the screen's size in a parent's
 * local coordinates, recursive layer assignment, and small math and random utilities, plus an
 * in-place list shuffle. GetUniqueKey draws on one shared static counter.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class Utils
{
    /// <summary>
    /// Shared by every GetUniqueKey call; it starts at 0, so the first key is 1.
    /// </summary>
    static int nextUniqueKey = 0;

    public static Vector2 FitWithinBounds (Vector2 src, Vector2 dest, int mode = StretchMode.OneAxisFill)
    {
        var ratio = src.y / src.x;

        // For a wide source (ratio below 1) the width is matched first. OneAxisFill rescales
        // whenever the width differs, while other modes only shrink an overflowing width. Example:
        // src 200x100 into dest 100x100 gives ratio 0.5 and a result of 100x50.
        if (ratio < 1.0f && (mode == StretchMode.OneAxisFill ? src.x != dest.x : src.x > dest.x)) {
            src.x = dest.x;
            src.y = src.x * ratio;
            if (src.y > dest.y) {
                // Height still overflows, so recursing in OneAxisFill skips the width branch,
                // because width now equals dest.x, and refits to the height instead.
                return FitWithinBounds (src, dest, StretchMode.OneAxisFill);
            }
        } else if (mode == StretchMode.OneAxisFill ? src.y != dest.y : src.y > dest.y) {
            src.y = dest.y;
            src.x = src.y / ratio;
            if (src.x > dest.x) {
                // When the width overflows, this matches width instead.
                return new Vector2 (dest.x, dest.x * ratio);
            }
        }

        return src;
    }

    public static Vector2 GetScreenSizeInWorldCoords (Camera c, Transform parent, float z)
    {
        // Unprojects the bottom-left and top-right screen corners at depth z and brings both into
        // the parent's local space, so their difference is the visible width and height there.
        var bl = c.ScreenToWorldPoint (new Vector3 (0, 0, z));
        bl = parent.InverseTransformPoint (bl);

        var tr = c.ScreenToWorldPoint (new Vector3 (c.pixelWidth, c.pixelHeight, z));
        tr = parent.InverseTransformPoint (tr);

        var w = tr.x - bl.x;
        var h = tr.y - bl.y;

        return new Vector2 (w, h);
    }

    public static void SetObjectLayer (Transform target, string layerName)
    {
        SetObjectLayer (target, layerName, null);
    }

    public static void SetObjectLayer (Transform target, string layerName, string[] ignoreThese)
    {
        // NameToLayer returns -1 for an unknown layer name, and then nothing is changed.
        var layer = LayerMask.NameToLayer (layerName);
        if (layer > -1) {
            target.gameObject.layer = layer;

            for (int i = 0; i < target.childCount; i++) {
                var child = target.GetChild (i);

                // Children whose GameObject name appears in ignoreThese are skipped together with
                // their whole subtree.
                if (ignoreThese == null || Array.IndexOf (ignoreThese, child.gameObject.name) == -1) {
                    child.gameObject.layer = layer;
                    Utils.SetObjectLayer (child, layerName, ignoreThese);
                }
            }
        }
    }

    public static float HypotenuseLength (float sideALength, float sideBLength)
    {
        return Mathf.Sqrt (sideALength * sideALength + sideBLength * sideBLength);
    }

    public static int GetUniqueKey ()
    {
        // Pre-increments the shared counter, so keys run 1, 2, 3 and onward.
        return nextUniqueKey += 1;
    }

    public static bool GetRandomBoolean ()
    {
        // True whenever Random.value exceeds 0.5, which is about half the time.
        return UnityEngine.Random.value > 0.5f;
    }

    public static int GetRandomSign ()
    {
        return UnityEngine.Random.value > 0.5f ? 1 : -1;
    }

    public static T ChoseRandomlyBetween<T> (T a, T b)
    {
        return GetRandomBoolean () ? a : b;
    }

    public static void Shuffle<T> (this IList<T> list)
    {
        // Fisher–Yates from the end: Range(0, n--) draws k in [0, n] after the decrement, then
        // swaps k with index n. With three items, index 2 swaps with k in [0,2], then index 1 with
        // k in [0,1]. Lists of zero or one item are left unchanged.
        int n = list.Count;
        while (n > 1) {
            int k = UnityEngine.Random.Range (0, n--);
            T tmp = list [n];
            list [n] = list [k];
            list [k] = tmp;
        }
    }
}
