/*
 * Types text into a UI Text word by word. FeedContent clears the text, waits the delay, and
 * applies an optional leading "##[n]" size marker. It then turns "**...**" spans into color tags
 * and reveals one word every 0.025 s. The anchor lives in a static field, so feeds running at once
 * share the last one set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Text;
using Object = System.Object;
using Group = System.Text.RegularExpressions.Group;
using Match = System.Text.RegularExpressions.Match;

using System.Collections.Generic;
using System.Runtime.InteropServices;

public static class TextFormatter
{
    private const int DefaultFontSize = 50;
    /// <summary>
    /// Group 2 is the single size digit and group 3 is the rest of that line.
    /// </summary>
    private const string LineFormatPattern = @"(##\[(\d)\])(.+)";
    /// <summary>
    /// Matches "**text**" or "**[x]text**". Group 2 is the optional color letter, and group 3 is
    /// the shortest content before the closing stars.
    /// </summary>
    private const string HighlightPattern = @"\*\*(\[([rpbym])\])?(.*?)\*\*";
    private static TextAnchor textAnchor;

    public static IEnumerator FeedContent(string content, Text container, [Optional, DefaultParameterValue(TextAnchor.MiddleCenter)] TextAnchor anchor, float delay = 0)
    {
        textAnchor = anchor;

        container.text = string.Empty;

        yield return new WaitForSeconds(delay);

        SetGlobalLineFormat(ref content, container);

        SetRichHighlightFormat(ref content);

        StringBuilder sb = new StringBuilder();
        // Empty entries are removed, so runs of spaces collapse into one space when the words are
        // rejoined.
        string[] parts = content.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < parts.Length; i++)
        {
            sb.Append($"{parts[i]}{(i + 1 != parts.Length ? " " : string.Empty)}");
            container.text = sb.ToString();
            yield return new WaitForSeconds(0.025f);
        }
    }

    public static void SetRichHighlightFormat(ref string line)
    {
        // If nothing matches, the string is left unchanged.
        if (Regex.IsMatch(line, HighlightPattern))
        {
            line = Regex.Replace(line, HighlightPattern, SetHighlightFormat);
        }
    }

    private static void SetGlobalLineFormat(ref string line, Text container)
    {
        var match = Regex.Match(line, LineFormatPattern);

        if (match.Success)
        {
            // Every match drops its marker, but the font size comes from the first match only.
            line = Regex.Replace(line, LineFormatPattern, "$3");
            container.fontSize = GetLineSize(match.Groups[2].Value);
            container.alignment = textAnchor;
        }
        else
        {
            container.fontSize = DefaultFontSize;
            container.alignment = textAnchor;
        }
    }

    private static string SetHighlightFormat(Match match)
    {
        string content = match.Groups[3].Value;
        string colorId = match.Groups[2].Value;

        return SetHighlightFormat(content, GetFormatColor(colorId));
    }

    private static string SetHighlightFormat(string content, string color)
    {
        // Closing and reopening the tag at each space gives every word a complete tag pair. The
        // word-by-word reveal in FeedContent then never shows an unclosed tag. For example, "big
        // red" becomes one colored span per word.
        return $"<color='{color}'>{Regex.Replace(content, "[ ]+", $"</color> <color='{color}'>")}</color>";
    }

    private static int GetLineSize(string sizeId)
    {
        // Each step of the digit adds 12: "2" gives 50 + 24 = 74, and the range is 50 to 158.
        return DefaultFontSize + (System.Convert.ToInt32(sizeId) * 12);
    }

    private static string GetFormatColor(string colorId = null)
    {
        string format = "#FFFFFF";

        if (string.IsNullOrEmpty(colorId))
            return format;

        // HighlightPattern only admits r, p, b, y and m, so any matched letter has a case; an
        // empty id keeps the default.
        switch (colorId)
        {
            case "r":
                format = "#FF0000";
                break;
            case "p":
                format = "#B32FFF";
                break;
            case "b":
                format = "#00D8FF";
                break;
            case "y":
                format = "#FFE170";
                break;
            case "m":
                format = "#EE445F";
                break;
        }

        return format;
    }
}
