// The `screen` command: prints what the screen shows as text (open windows, the mansion view, the puzzle board).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class ScreenPrinter
{
    /// <summary>
    /// Only objects with one of these tags and an enabled BoxCollider are listed in the mansion
    /// view; doors are listed whatever their tag.
    /// </summary>
    static readonly string[] TappableTags = { "Artwork", "UserArtwork", "Collectable", "InteractiveObject", "MonsterShadow" };

    public static void Print()
    {
        var output = new StringBuilder();
        // The object list is built once and passed to every section, so the windows, mansion and
        // slideshow all walk the same list.
        List<GameObject> objects = EngineHost.AllObjects().ToList();

        // Windows are printed before the mask is read, so they still appear when the transition
        // fully covers the world.
        PrintWindows(objects, output);

        // The transition mask, while it shows, covers the world but not the windows above it.
        float mask = 0f;
        // The mask is read only while the transition camera is enabled; otherwise it stays 0 and
        // no transition line is printed.
        if (SceneTransition.Instance != null && SceneTransition.Instance.GetComponent<Camera>().enabled)
            mask = SceneTransition.Instance.GetComponent<ScreenTransitionImageEffect>().maskValue;
        // At full cover the mansion, puzzle and slideshow sections are skipped, and the output
        // holds only the windows and this line.
        if (mask >= 1f)
        {
            output.AppendLine("transition (covered)");
            Console.Write(output.ToString());
            return;
        }
        if (mask > 0f)
            output.AppendLine("transition " + F(mask));

        // The mansion section needs both singletons and an active mansion object; the puzzle and
        // slideshow sections below have their own checks, so several sections can print in one
        // call.
        if (Mansion.Instance != null && NavigationCamera.Instance != null && Mansion.Instance.gameObject.activeInHierarchy)
            PrintMansion(objects, output);
        if (Puzzle.Instance != null && Board.Instance != null)
            PrintPuzzle(output);
        if (SlideShowController.Instance != null && SlideShowController.Instance.gameObject.activeInHierarchy)
            PrintSlideshow(objects, output);

        Console.Write(output.ToString());
    }

    // The label of a button: the text of its first Text child, without rich-text tags.
    public static string Label(Button button)
    {
        // With no Text on the button or below it, the label is null, and PrintUi then prints only
        // the node name.
        Text text = button.GetComponentInChildren<Text>();
        return text == null ? null : Plain(text.text);
    }

    // As the event system sees it: interactable, and no canvas group above blocks it.
    public static bool Pressable(Button button)
    {
        if (!button.enabled || !button.interactable)
            return false;
        // The walk starts at the button's own object and goes up to the root, so a
        // non-interactable group anywhere in that chain turns the button off.
        for (Transform t = button.transform; t != null; t = t.parent)
        {
            foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
            {
                if (group.enabled && !group.interactable)
                    return false;
            }
        }
        return true;
    }

    static string Plain(string text)
    {
        // Tags are stripped before newlines become spaces, so "<b>Play</b>\nnow " gives "Play
        // now"; null stays null.
        return text == null ? null : Regex.Replace(text, "<[^>]*>", "").Replace("\n", " ").Trim();
    }

    static string F(float value)
    {
        // At most two decimals with a dot in any locale: 0.5 gives "0.5", 1 gives "1", 0.333 gives
        // "0.33".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static void PrintWindows(List<GameObject> objects, StringBuilder output)
    {
        foreach (GameObject go in objects)
        {
            if (!go.activeInHierarchy)
                continue;
            MenuWindow window = go.GetComponent<MenuWindow>();
            // Windows are found by scanning every active object for an enabled MenuWindow, and the
            // printed name is the runtime type, so a subclass prints its own name.
            if (window == null || !window.enabled)
                continue;

            output.AppendLine("window " + window.GetType().Name);
            var hints = window as GestureHintsMenuWindow;
            if (hints != null)
                output.AppendLine("  hint " + hints.CurGestureType);
            PrintUi(go.transform, output);
        }
    }

    static void PrintUi(Transform node, StringBuilder output)
    {
        // Returning here skips the whole subtree, both for inactive nodes and for nodes under an
        // enabled, fully transparent canvas group.
        if (!node.gameObject.activeInHierarchy)
            return;
        foreach (CanvasGroup group in node.GetComponents<CanvasGroup>())
        {
            if (group.enabled && group.alpha <= 0f)
                return;
        }

        MapRoom room = node.GetComponent<MapRoom>();
        if (room != null)
        {
            bool stars = room.StarDisplay != null && room.StarDisplay.gameObject.activeInHierarchy;
            output.AppendLine("  map " + Plain(room.Label.text) + " stars " + (stars ? Plain(room.StarDisplay.Label.text) : "0")
                + (LeanTween.isTweening(room.Background.gameObject) ? " (pulsing)" : ""));
            return;
        }
        ScrollRect scroll = node.GetComponent<ScrollRect>();
        // There is no return after a scroll view, so the content inside it is still listed below
        // its line.
        if (scroll != null)
            output.AppendLine("  scroll " + F(scroll.verticalNormalizedPosition) + (scroll.vertical ? "" : " (fixed)"));
        ScoreDisplay score = node.GetComponent<ScoreDisplay>();
        if (score != null)
        {
            // Stars whose fill is scaled to zero add nothing, but every star counts in the total:
            // fills 1, 1 and 0.5 on three scaled stars print "stars 2.5/3".
            float total = 0f;
            foreach (ScoreStar star in score.Stars)
            {
                if (star.Fill.transform.localScale != Vector3.zero)
                    total += star.Fill.fillAmount;
            }
            output.AppendLine("  stars " + F(total) + "/" + score.Stars.Length);
            return;
        }
        Button button = node.GetComponent<Button>();
        if (button != null)
        {
            // The label is added only when it is not empty and differs from the object name: a
            // button "Play" labelled "Play" prints "  button Play", and one labelled "Start"
            // prints "  button Play \"Start\"".
            string label = Label(button);
            output.Append("  button " + node.name);
            if (!string.IsNullOrEmpty(label) && label != node.name)
                output.Append(" \"" + label + "\"");
            output.AppendLine(Pressable(button) ? "" : " (off)");
            return;
        }
        Text text = node.GetComponent<Text>();
        // A text line is printed only when the text is enabled and still has characters after
        // stripping; the walk then goes on into its children.
        if (text != null && text.enabled && !string.IsNullOrEmpty(Plain(text.text)))
            output.AppendLine("  text \"" + Plain(text.text) + "\"");

        // Children are visited in hierarchy order, depth first.
        for (int i = 0; i < node.childCount; i++)
            PrintUi(node.GetChild(i), output);
    }

    static void PrintMansion(List<GameObject> objects, StringBuilder output)
    {
        Camera camera = NavigationCamera.Camera;
        Vector3 position = camera.transform.position;
        // The room line shows the current room's theme, or "none" when there is no current room.
        output.AppendLine("mansion room " + (Mansion.CurRoom != null ? Mansion.CurRoom.Theme.ToString() : "none")
            + (Mansion.Locked ? " (locked)" : ""));
        output.AppendLine("camera (" + F(position.x) + ", " + F(position.y) + ", " + F(position.z) + ") fov " + F(camera.fieldOfView));
        if (Mansion.CurRoom != null)
            PrintRoomLight(Mansion.CurRoom, output);
        PrintMonster(output);

        // Screen positions come from Camera.main; without one, the listing of objects and tellers
        // is skipped after the header lines.
        Camera view = Camera.main;
        if (view == null)
            return;
        var lines = new List<(int x, int y, string entry, string detail)>();
        foreach (GameObject go in objects)
        {
            if (!go.activeInHierarchy)
                continue;
            Door door = go.GetComponent<Door>();
            string entry, detail = "";
            Vector3 center;
            BoxCollider box = go.GetComponent<BoxCollider>();
            if (door != null)
            {
                entry = "Door " + go.name;
                // Doors fall back to their transform position when they have no enabled box.
                center = box != null && box.enabled ? box.bounds.center : go.transform.position;
            }
            else if (box != null && box.enabled && TappableTags.Contains(go.tag))
            {
                entry = go.tag + " " + Describe(go);
                center = box.bounds.center;
                detail = ArtShown(go.GetComponent<AbstractArtwork>());
            }
            else
                continue;

            Vector3 point = view.WorldToScreenPoint(center);
            // A zero or negative z is at or behind the camera; points outside the pixel area,
            // whose origin is the bottom left, are dropped as well.
            if (point.z <= 0 || point.x < 0 || point.y < 0 || point.x >= Screen.width || point.y >= Screen.height)
                continue;
            lines.Add((Mathf.RoundToInt(point.x), Mathf.RoundToInt(point.y), entry, detail));
        }
        // Sorting by x, then y, then entry with an ordinal comparison keeps the output the same
        // whatever order the objects come in.
        foreach (var line in lines.OrderBy(l => l.x).ThenBy(l => l.y).ThenBy(l => l.entry, StringComparer.Ordinal))
            output.AppendLine("  " + line.entry + " at " + line.x + " " + line.y + line.detail);
        // The narrators on stage, where they came out.
        foreach (GameObject go in objects)
        {
            // Only Lux and Flux on stage are listed, and their positions skip the on-screen check
            // used above.
            LuxBase teller = go.activeInHierarchy ? go.GetComponent<LuxBase>() : null;
            if ((teller is Lux || teller is Flux) && teller.IsOnStage)
            {
                Vector3 point = view.WorldToScreenPoint(teller.transform.position);
                output.AppendLine("  teller " + teller.Name + " at " + Mathf.RoundToInt(point.x) + " " + Mathf.RoundToInt(point.y));
            }
        }
    }

    // An artwork's art holder and processing overlay (with the overlay texture's size) when they show.
    static string ArtShown(AbstractArtwork artwork)
    {
        if (artwork == null)
            return "";
        // activeSelf reads only the holder's own flag, not its parents'. A result looks like " art
        // overlay 256x256", with a leading space because it follows the position.
        string shown = artwork.ArtHolder != null && artwork.ArtHolder.gameObject.activeSelf ? " art" : "";
        Texture overlay = artwork.ProcessingOverlay != null && artwork.ProcessingOverlay.gameObject.activeSelf ? artwork.ProcessingOverlay.sharedMaterial.mainTexture : null;
        return overlay != null ? shown + " overlay " + overlay.width + "x" + overlay.height : shown;
    }

    // The current room's progress on its dynamic materials; in the Darkroom, the safe light's tint and bulb.
    static void PrintRoomLight(Room room, StringBuilder output)
    {
        // The private field is read by reflection, and only its first material is sampled.
        var materials = (List<Material>)typeof(Room).GetField("dynamicMaterials", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(room);
        if (materials.Count == 0 || materials[0] == null)
            return;
        // Append rather than AppendLine keeps the Darkroom values on the same line; the line is
        // ended at the bottom.
        output.Append("light saturation " + F(materials[0].GetFloat("_Saturation")) + " emission " + F(materials[0].GetFloat("_Emission")));
        Darkroom darkroom = room as Darkroom;
        if (darkroom != null && darkroom.SafeLitMaterials.Length > 0 && darkroom.DualLightBulbMaterial != null)
        {
            Color tint = darkroom.SafeLitMaterials[0].GetColor("_Tint");
            Texture bulb = darkroom.DualLightBulbMaterial.GetTexture("_MainTex");
            output.Append(" tint (" + F(tint.r) + ", " + F(tint.g) + ", " + F(tint.b) + ") bulb " + (bulb != null ? bulb.name : "none")
                + " emission " + F(darkroom.DualLightBulbMaterial.GetFloat("_Emission")));
        }
        output.AppendLine();
    }

    static void PrintSlideshow(List<GameObject> objects, StringBuilder output)
    {
        var shown = new List<string>();
        foreach (GameObject go in objects)
        {
            Slide slide = go.GetComponent<Slide>();
            // Slides are listed in object-list order, each by its _MainTex name or, without a
            // texture, by its object name.
            if (slide == null || !go.activeInHierarchy)
                continue;
            Texture texture = slide.MeshRenderer.material.GetTexture("_MainTex");
            shown.Add(texture != null ? texture.name : go.name);
        }
        output.AppendLine("slideshow " + (shown.Count > 0 ? string.Join(" ", shown) : "empty"));
    }

    static string Describe(GameObject go)
    {
        AbstractArtwork artwork = go.GetComponent<AbstractArtwork>();
        if (artwork != null)
        {
            // Locked wins over unplayable, so a locked artwork never prints " (unplayable)".
            string state = artwork.IsLocked ? " (locked)" : !artwork.IsPlayable ? " (unplayable)" : "";
            return artwork.Key + " stars " + artwork.Stars + state;
        }
        AbstractCollectable collectable = go.GetComponent<AbstractCollectable>();
        if (collectable != null)
            return collectable.Key + (collectable is CollectablePlaceholder ? " placeholder" : "") + (collectable.IsCollected ? " (collected)" : "");
        MonsterShadow shadow = go.GetComponent<MonsterShadow>();
        // Closed eyes are judged by the first eye's lid sprite only.
        if (shadow != null && shadow.Eyes.Length > 0 && shadow.Eyes[0].LidsRenderer.sprite == shadow.Eyes[0].ClosedLidsSprite)
            return go.name + " (eyes closed)";
        return go.name;
    }

    // The monster over the Dreams artwork while it is on stage, with its image's mask (0 fully revealed, 2 hidden).
    static void PrintMonster(StringBuilder output)
    {
        if (Monster.Instance != null && Monster.IsOnStage)
            output.AppendLine("monster on stage, image " + F(Monster.Instance.Image.GetComponent<MeshRenderer>().material.GetFloat("_MaskValue")));
    }

    /// <summary>
    /// Basic agents use lowercase letters, while halides, Lux and the monster use uppercase; any
    /// kind missing here prints as '?'.
    /// </summary>
    static readonly Dictionary<AgentKind, char> Letters = new Dictionary<AgentKind, char>
    {
        { AgentKind.BasicBubble, 'b' },
        { AgentKind.BasicDeveloper, 'd' },
        { AgentKind.ComboDeveloper, 'c' },
        { AgentKind.BasicStopper, 's' },
        { AgentKind.BasicFixer, 'f' },
        { AgentKind.BasicLight, 'l' },
        { AgentKind.ExposingHalide, 'E' },
        { AgentKind.DeveloperHalide, 'D' },
        { AgentKind.StoppingHalide, 'S' },
        { AgentKind.FixingHalide, 'F' },
        { AgentKind.Lux, 'X' },
        { AgentKind.BasicMonster, 'M' },
    };

    static void PrintPuzzle(StringBuilder output)
    {
        // The phase is a private static field read by reflection; when it is absent or null, the
        // concatenation leaves nothing after "phase ".
        FieldInfo phaseField = typeof(Puzzle).GetField("curPhase", BindingFlags.Static | BindingFlags.NonPublic);
        object phase = phaseField != null ? phaseField.GetValue(null) : null;
        string timer = TimerShown(Timer.Instance) ? Plain(Timer.Instance.DisplayText.text) : "-";
        output.AppendLine("puzzle " + Puzzle.Instance.Mode + " phase " + phase + " timer " + timer);

        Agent[] grid = Board.Instance.GridAgents;
        // A grid whose length is not Cols times Rows prints only the header line.
        if (grid == null || Board.Cols * Board.Rows != grid.Length)
            return;
        // Sorted by char, so in the key and detail lines uppercase letters come before lowercase.
        var used = new SortedDictionary<char, AgentKind>();
        // Pieces of kinds with varieties, or of some worth: the script needs both to plan development.
        var details = new SortedDictionary<char, List<string>>();
        // Rows print from the top one down, so row 0 is the last line. Cells are row-major from
        // the bottom: with 6 columns, index 8 is column 2 of row 1.
        for (int row = Board.Rows - 1; row >= 0; row--)
        {
            var line = new StringBuilder("  ");
            for (int col = 0; col < Board.Cols; col++)
            {
                Agent agent = grid[row * Board.Cols + col];
                char letter = '.';
                // An empty cell keeps '.', because the && stops before the lookup; a failed lookup
                // overwrites the letter with '?'.
                if (agent != null && !Letters.TryGetValue(agent.kind, out letter))
                    letter = '?';
                if (letter != '.')
                    used[letter] = agent.kind;
                if (letter != '.' && (AgentManager.GetVarietyNumber(agent.kind) > 1 || agent.Worth > 1))
                {
                    if (!details.ContainsKey(letter))
                        details[letter] = new List<string>();
                    // An entry reads like "(2,1) v0 w3", with the same column and row as the grid
                    // above.
                    details[letter].Add("(" + col + "," + row + ") v" + agent.variety + " w" + agent.Worth);
                }
                line.Append(letter);
            }
            output.AppendLine(line.ToString());
        }
        if (used.Count > 0)
            output.AppendLine("  key " + string.Join(" ", used.Select(u => u.Key + "=" + u.Value)));
        foreach (var detail in details)
            output.AppendLine("  " + detail.Key + " " + string.Join(", ", detail.Value));
        // A guided agent's hint arrows that show (they fade in to 0.35), by the side they point to.
        foreach (Agent agent in grid)
        {
            if (agent == null || agent.GetComponent<AgentNavGuide>() == null)
                continue;
            // An arrow counts once its alpha is above 0.1. Its direction is the larger axis of its
            // local position, and a tie goes to up or down: (0.3, -0.3) gives "down".
            var shown = agent.GetComponentsInChildren<AgentHintArrow>().Where(a => a.GetComponent<SpriteRenderer>().color.a > 0.1f)
                .Select(a => a.transform.localPosition).Select(p => Mathf.Abs(p.x) > Mathf.Abs(p.y) ? (p.x > 0 ? "right" : "left") : (p.y > 0 ? "up" : "down")).ToList();
            if (shown.Count > 0)
                output.AppendLine("  arrows " + string.Join(" ", shown));
        }
    }

    // Shown while its text is not faded out and it is nearer its place than its hiding spot (it hides by its own size).
    static bool TimerShown(Timer timer)
    {
        if (timer == null || timer.DisplayText == null || !timer.DisplayText.gameObject.activeInHierarchy || timer.DisplayText.color.a < 0.05f)
            return false;
        RectTransform rect = timer.GetComponent<RectTransform>();
        // The timer counts as placed while its offset is under half its own diagonal: at 200 by
        // 100 that limit is about 111.8, so an offset of (0, 0) shows and (0, 150) does not.
        return rect.anchoredPosition.magnitude < rect.rect.size.magnitude * 0.5f;
    }
}
