// Stands in for the game's Unity Game scene and its window prefabs, which are not part of the
// sources: the objects they would hold, with the serialized values the scripts read, and the
// buttons wired to the methods the prefabs would call. Art is blank.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // For the module scenes' debuggers (Mansion, Puzzle, Slideshow): sets MenuManagerPrefab,
    // AudioManagerPrefab and cameraPrefab to prefabs built under the scene's prefab root.
    public static void SetModuleDebuggerPrefabs(ContentModuleDebugger debugger, Transform prefabs)
    {
        // The manager's parent and its window prefabs both go under the scene's prefab root, so
        // the debugger holds a complete menu setup that is not yet part of the scene.
        debugger.MenuManagerPrefab = MakeMenuWindowManager(prefabs, prefabs);
        debugger.AudioManagerPrefab = MakeAudioManager(prefabs);
        var camera = Obj("Camera", prefabs, typeof(Camera));
        // The same field of view as the InspectionCamera built by BuildGame.
        camera.GetComponent<Camera>().fieldOfView = 60f;
        debugger.cameraPrefab = camera;
    }

    // A MenuWindowManager (under parent when one is given) with every window prefab, made under prefabs.
    static MenuWindowManager MakeMenuWindowManager(Transform parent, Transform prefabs)
    {
        // With a null parent the manager is a root object of the scene; the window prefabs always
        // go under prefabs, never under the manager.
        var manager = Obj("MenuWindowManager", parent, typeof(RectTransform)).AddComponent<MenuWindowManager>();
        SetWindowPrefabs(manager, prefabs);
        return manager;
    }

    /// <summary>
    /// Builds the top-level objects of the Game scene in order: Game with its event system, the
    /// transition camera, the menu manager with every window prefab, audio, touch input and the
    /// inspection camera.
    /// </summary>
    static void BuildGame()
    {
        var prefabs = PrefabRoot("Game");

        var game = Obj("Game").AddComponent<Game>();
        var eventSystem = Obj("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
        // This is the scene's only EventSystem. Program.Press refuses to click any button while no
        // enabled EventSystem is active.
        game.EventSystem = eventSystem.GetComponent<EventSystem>();

        var transition = Obj("SceneTransition", null, typeof(Camera));
        transition.GetComponent<Camera>().orthographic = true;
        // The effect's mask is a blank 64 x 64 texture, black, with a spread of 0.2.
        var effect = transition.AddComponent<ScreenTransitionImageEffect>();
        effect.maskColor = Color.black;
        effect.maskSpread = 0.2f;
        effect.maskTexture = Blank(64, 64, "transition_mask");
        transition.AddComponent<SceneTransition>();

        MakeMenuWindowManager(null, prefabs);

        MakeAudioManager(null);

        Obj("TouchController", null, typeof(TouchController));

        var inspection = Obj("InspectionCamera", null, typeof(Camera));
        inspection.GetComponent<Camera>().fieldOfView = 60f;
        inspection.AddComponent<InspectionCamera>();
    }

    static AudioManager MakeAudioManager(Transform parent)
    {
        var audio = Obj("AudioManager", parent).AddComponent<AudioManager>();
        // The mixer and both snapshots are created with names only and have no routing;
        // AudioManager gets objects to hold rather than nulls.
        audio.MasterMixer = new AudioMixer { name = "MasterMixer" };
        audio.SnapshotOn = new AudioMixerSnapshot { name = "On" };
        audio.SnapshotOff = new AudioMixerSnapshot { name = "Off" };
        return audio;
    }

    static void SetWindowPrefabs(MenuWindowManager manager, Transform prefabs)
    {
        // Each call builds a fresh prefab hierarchy under prefabs, and every window field of the
        // manager gets exactly one.
        manager.GenericModalWindowPrefab = GenericModalWindow(prefabs);
        manager.GenericChoiceWindowPrefab = GenericChoiceWindow(prefabs);
        manager.GenericInfoWindowPrefab = GenericInfoWindow(prefabs);
        manager.StorySlateWindowPrefab = StorySlateWindow(prefabs);
        manager.GestureHintsWindowPrefab = GestureHintsWindow(prefabs);
        manager.ArtworkWindowPrefab = ArtworkWindow(prefabs);
        manager.WelcomeWindowPrefab = WelcomeWindow(prefabs);
        manager.SettingsWindowPrefab = SettingsWindow(prefabs);
        manager.MansionGameplayWindowPrefab = MansionGameplayWindow(prefabs);
        manager.PhotoShootingMenuWindowPrefab = PhotoShootingWindow(prefabs);
        manager.DevModeMenuWindowPrefab = DevModeWindow(prefabs);
        manager.CreditsMenuWindowPrefab = CreditsWindow(prefabs);
        manager.PuzzleGameplayMenuWindowPrefab = PuzzleGameplayWindow(prefabs);
        manager.PuzzlePauseMenuWindowPrefab = PuzzlePauseWindow(prefabs);
        manager.PuzzleFailMenuWindowPrefab = PuzzleFailWindow(prefabs);
        manager.PuzzleResultsMenuWindowPrefab = PuzzleResultsWindow(prefabs);
        manager.ItemDetailsMenuWindowPrefab = ItemDetailsWindow(prefabs);
    }

    static GenericModalMenuWindow GenericModalWindow(Transform prefabs)
    {
        var window = WindowKit.Window<GenericModalMenuWindow>(prefabs, out Transform content);
        WindowKit.AddImage("Backdrop", content);
        // The Close button both calls the window's Close and is kept as CloseButton, so the window
        // script can reach the object itself.
        window.CloseButton = WindowKit.AddButton("Close", content, "Close", window, "Close").gameObject;
        return window;
    }

    static GenericChoicePopupMenuWindow GenericChoiceWindow(Transform prefabs)
    {
        var window = WindowKit.Window<GenericChoicePopupMenuWindow>(prefabs, out Transform content);
        // The message starts empty; the window fills it when it is shown.
        window.MessageText = WindowKit.AddText("Message", content, "");
        window.ChoiceWrapper = WindowKit.Rect("Choices", content).GetComponent<RectTransform>();

        // A prefab of its own, instantiated once per option.
        var choice = WindowKit.Rect("ChoiceButton", prefabs, typeof(Image), typeof(Button), typeof(PlayTapSound)).AddComponent<ChoiceButton>();
        // The choice button has no ButtonCall, so nothing here gives it a click listener. Its
        // Button and Label are linked for the window to use on each copy.
        choice.Button = choice.GetComponent<Button>();
        choice.Label = WindowKit.AddText("Label", choice.transform, "");
        window.ChoiceButton = choice;
        return window;
    }

    static GenericInfoMenuWindow GenericInfoWindow(Transform prefabs)
    {
        var window = WindowKit.Window<GenericInfoMenuWindow>(prefabs, out Transform content);
        window.InfoSlate = WindowKit.AddImage("InfoSlate", content).gameObject;
        window.InfoText = WindowKit.AddText("InfoText", window.InfoSlate.transform, "");
        WindowKit.AddButton("Close", content, "Close", window, "Close");
        return window;
    }

    static StorySlateMenuWindow StorySlateWindow(Transform prefabs)
    {
        var window = WindowKit.Window<StorySlateMenuWindow>(prefabs, out Transform content);
        window.UseScaleEffect = false;
        var slate = WindowKit.AddImage("Slate", content);
        window.ContentText = WindowKit.AddText("ContentText", slate.transform, "");
        // The whole slate is a button: a click continues the story.
        WindowKit.AddButton("Continue", content, "", window, "Continue");
        return window;
    }

    static GestureHintsMenuWindow GestureHintsWindow(Transform prefabs)
    {
        var window = WindowKit.Window<GestureHintsMenuWindow>(prefabs, out Transform content);
        // Both hints are built under the same content group, each with its hand image and caption.
        window.UseScaleEffect = false;

        var drag = WindowKit.Rect("DragGestureHint", content).AddComponent<DragGestureHint>();
        drag.Hand = WindowKit.AddImage("Hand", drag.transform).rectTransform;
        drag.DirectionIndicator = WindowKit.AddImage("DirectionIndicator", drag.transform).rectTransform;
        WindowKit.AddText("Caption", drag.transform, "Drag to look around");
        window.DragGestureHint = drag;

        var tap = WindowKit.Rect("TapGestureHint", content).AddComponent<TapGestureHint>();
        // The tap hint sizes its images explicitly (hand 120 x 160, marker 80 x 80); the drag hint
        // keeps AddImage's default 100 x 100.
        tap.Hand = WindowKit.AddImage("Hand", tap.transform, 120, 160).rectTransform;
        tap.TouchMarker = WindowKit.AddImage("TouchMarker", tap.transform, 80, 80).rectTransform;
        WindowKit.AddText("Caption", tap.transform, "Tap to continue");
        window.TapGestureHint = tap;
        return window;
    }

    static ArtworkMenuWindow ArtworkWindow(Transform prefabs)
    {
        var window = WindowKit.Window<ArtworkMenuWindow>(prefabs, out Transform content);
        window.Title = WindowKit.AddText("Title", content, "");
        window.ScoreDisplay = WindowKit.AddScoreDisplay(content);
        WindowKit.AddButton("Replay", content, "Replay", window, "Replay");
        window.InfoButton = WindowKit.AddButton("ShowInfo", content, "Info", window, "ShowInfo").gameObject;
        window.RetakePhotoButton = WindowKit.AddButton("RetakePhoto", content, "Retake photo", window, "RetakePhoto").gameObject;
        // The retake button starts hidden, so "press Retake photo" fails until the window
        // activates it.
        window.RetakePhotoButton.SetActive(false);
        // Continue and Close share the object name "Close" and both call Close. With Continue
        // hidden, only CloseButton matches "press Close". With both active, Press picks the last
        // one in its list; "press Continue" matches the label.
        window.ContinueButton = WindowKit.AddButton("Close", content, "Continue", window, "Close").gameObject;
        window.ContinueButton.SetActive(false);
        window.CloseButton = WindowKit.AddButton("Close", content, "Close", window, "Close").gameObject;
        return window;
    }

    static WelcomeMenuWindow WelcomeWindow(Transform prefabs)
    {
        var window = WindowKit.Window<WelcomeMenuWindow>(prefabs, out Transform content);
        window.UseScaleEffect = false;
        // Both splash groups start at alpha 0, so nothing in them is visible until the window
        // fades them in.
        window.MuseumSplash = WindowKit.AddGroup("MuseumSplash", content, 0f);
        WindowKit.AddText("Presents", window.MuseumSplash.transform, "The Photography Museum presents");
        window.GameSplash = WindowKit.AddGroup("GameSplash", content, 0f);
        WindowKit.AddText("Title", window.GameSplash.transform, "The Darkroom Mansion");
        // The start button sits inside GameSplash, so it is hidden or shown along with that group.
        WindowKit.AddButton("StartGame", window.GameSplash.transform, "Start", window, "StartGame");
        return window;
    }

    static SettingsMenuWindow SettingsWindow(Transform prefabs)
    {
        var window = WindowKit.Window<SettingsMenuWindow>(prefabs, out Transform content);
        WindowKit.AddText("Heading", content, "Settings");

        // The star display's text starts empty and is filled in by the window.
        window.StarDisplay = WindowKit.Rect("StarDisplay", content);
        WindowKit.AddImage("StarIcon", window.StarDisplay.transform);
        window.StarCompletionText = WindowKit.AddText("StarCompletionText", window.StarDisplay.transform, "");

        var map = WindowKit.Rect("Map", content).AddComponent<Map>();
        var themes = (Theme[])Enum.GetValues(typeof(Theme));
        // One map room per Theme value except the last in GetValues order, which is sorted by
        // underlying value. Each map room object is named after its theme.
        map.RoomMaps = new MapRoom[themes.Length - 1];
        for (int i = 0; i < map.RoomMaps.Length; i++)
        {
            var room = WindowKit.Rect(themes[i].ToString(), map.transform, typeof(Image)).AddComponent<MapRoom>();
            room.Theme = themes[i];
            room.Background = WindowKit.AddImage("Background", room.transform);
            // Labels come from RoomTitle, so only SummerOfLove gets a spaced title.
            room.Label = WindowKit.AddText("Label", room.transform, RoomTitle(themes[i]));
            room.StarDisplay = WindowKit.Rect("StarDisplay", room.transform).AddComponent<StarDisplayMapRoom>();
            room.StarDisplay.Icon = WindowKit.AddImage("Icon", room.StarDisplay.transform);
            room.StarDisplay.Label = WindowKit.AddText("Label", room.StarDisplay.transform, "");
            map.RoomMaps[i] = room;
        }

        // No target is passed, so the toggle gets no ButtonCall. Its label is child 0 because
        // AddButton adds the Label text before anything else.
        var sound = WindowKit.AddButton("SoundToggle", content, "");
        window.SoundToggle = sound.gameObject.AddComponent<ToggleButtonSprite>();
        window.SoundToggle.BaseImage = sound.GetComponent<Image>();
        window.SoundToggle.Label = sound.transform.GetChild(0).GetComponent<Text>();
        window.SoundToggle.ToggledOnText = "Sound on";
        window.SoundToggle.ToggledOffText = "Sound off";
        window.SoundToggle.ToggledOnSprite = BlankSprite("sound_on");
        window.SoundToggle.ToggledOffSprite = BlankSprite("sound_off");

        WindowKit.AddButton("ResetGame", content, "New game", window, "ResetGame");
        WindowKit.AddButton("ShowCredits", content, "Credits", window, "ShowCredits");
        // The argument is part of the object name, so the two OpenSocialPage buttons can be told
        // apart by Press. It also selects the one-parameter overload in ButtonCall.
        WindowKit.AddButton("OpenSocialPage facebook", content, "Facebook", window, "OpenSocialPage", "facebook");
        WindowKit.AddButton("OpenSocialPage instagram", content, "Instagram", window, "OpenSocialPage", "instagram");
        // The hidden corner that counts taps towards dev mode.
        window.DevModeTriggerButton = WindowKit.AddButton("DevModeTrigger", content, "");
        WindowKit.AddButton("Close", content, "Close", window, "Close");
        return window;
    }

    static string RoomTitle(Theme theme)
    {
        // Every other theme shows its enum name unchanged.
        return theme == Theme.SummerOfLove ? "Summer of Love" : theme.ToString();
    }

    static MansionGameplayMenuWindow MansionGameplayWindow(Transform prefabs)
    {
        var window = WindowKit.Window<MansionGameplayMenuWindow>(prefabs, out Transform content);
        window.UseScaleEffect = false;
        // Settings is the only button the gameplay overlay carries.
        WindowKit.AddButton("ShowSettings", content, "Settings", window, "ShowSettings");
        return window;
    }

    static PhotoShootingMenuWindow PhotoShootingWindow(Transform prefabs)
    {
        var window = WindowKit.Window<PhotoShootingMenuWindow>(prefabs, out Transform content);
        // The frame is 600 x 500 and the RawImage viewport inside it is 400 x 300.
        window.ViewportFrame = WindowKit.AddImage("ViewportFrame", content, 600, 500);
        window.InputViewport = WindowKit.Rect("InputViewport", content, typeof(RawImage)).GetComponent<RawImage>();
        window.InputViewport.rectTransform.sizeDelta = new Vector2(400, 300);
        window.ShutterButton = WindowKit.AddButton("TakePhoto", content, "Shutter", window, "TakePhoto");
        window.CloseButton = WindowKit.AddButton("Close", content, "Close", window, "Close").gameObject;
        return window;
    }

    static DevModeMenuWindow DevModeWindow(Transform prefabs)
    {
        var window = WindowKit.Window<DevModeMenuWindow>(prefabs, out Transform content);
        WindowKit.AddText("Heading", content, "Developer mode");
        return window;
    }

    static CreditsMenuWindow CreditsWindow(Transform prefabs)
    {
        var window = WindowKit.Window<CreditsMenuWindow>(prefabs, out Transform content);
        // The scroll rect scrolls only vertically over a 1080 x 3000 list.
        var scroll = WindowKit.Rect("ScrollRect", content, typeof(ScrollRect)).GetComponent<ScrollRect>();
        window.ScrollRect = scroll;
        var list = WindowKit.Rect("Content", scroll.transform).GetComponent<RectTransform>();
        list.sizeDelta = new Vector2(1080, 3000);
        scroll.vertical = true;
        // The list starts at its top.
        scroll.normalizedPosition = new Vector2(0f, 1f);

        // The spacer, logo container and thank-you container are exposed so the window can size
        // and show them.
        window.Spacer = WindowKit.Rect("Spacer", list, typeof(LayoutElement)).GetComponent<LayoutElement>();
        window.LogoContainer = WindowKit.Rect("LogoContainer", list).GetComponent<RectTransform>();
        window.LogoContainer.sizeDelta = new Vector2(600, 400);
        WindowKit.AddImage("Logo", window.LogoContainer, 600, 400);
        WindowKit.AddText("Heading", list, "Credits");
        WindowKit.AddText("Lines", list, "Made with the photographs of the museum's collection");
        // Each link button passes its argument to OpenLink, and the argument is part of its object
        // name.
        WindowKit.AddButton("OpenLink fmp", list, "Photo gallery", window, "OpenLink", "fmp");
        WindowKit.AddButton("OpenLink nba", list, "Heritage board", window, "OpenLink", "nba");
        window.ThankYouContainer = WindowKit.Rect("ThankYouContainer", list).GetComponent<RectTransform>();
        WindowKit.AddText("ThankYou", window.ThankYouContainer, "Thank you for playing");
        // The thank-you block starts hidden inside the list.
        window.ThankYouContainer.gameObject.SetActive(false);

        // The back button is named "Close" but labelled "Back", so it can be pressed by either
        // word.
        window.BackButton = WindowKit.AddButton("Close", content, "Back", window, "Close").gameObject;
        return window;
    }

    static PuzzleGameplayMenuWindow PuzzleGameplayWindow(Transform prefabs)
    {
        var window = WindowKit.Window<PuzzleGameplayMenuWindow>(prefabs, out Transform content);
        window.UseScaleEffect = false;
        // The puzzle buttons are created without targets, so they get no ButtonCall; the window
        // only receives references to them.
        window.PauseButton = WindowKit.AddButton("Pause", content, "Pause");
        return window;
    }

    static PuzzlePauseMenuWindow PuzzlePauseWindow(Transform prefabs)
    {
        var window = WindowKit.Window<PuzzlePauseMenuWindow>(prefabs, out Transform content);
        WindowKit.AddText("Heading", content, "Paused");
        // The four pause buttons are separate fields so each can be handled on its own.
        window.BackButton = WindowKit.AddButton("Back", content, "Back");
        window.ResumeButton = WindowKit.AddButton("Resume", content, "Resume");
        window.RestartButton = WindowKit.AddButton("Restart", content, "Restart");
        window.ExitButton = WindowKit.AddButton("Exit", content, "Exit");
        return window;
    }

    static PuzzleFailMenuWindow PuzzleFailWindow(Transform prefabs)
    {
        var window = WindowKit.Window<PuzzleFailMenuWindow>(prefabs, out Transform content);
        WindowKit.AddText("Heading", content, "The photograph is lost");
        window.RetryButton = WindowKit.AddButton("Retry", content, "Retry");
        return window;
    }

    static PuzzleResultsMenuWindow PuzzleResultsWindow(Transform prefabs)
    {
        var window = WindowKit.Window<PuzzleResultsMenuWindow>(prefabs, out Transform content);
        WindowKit.AddText("Heading", content, "Results");
        // The results window uses the same three-star display as the artwork window.
        window.ScoreDisplay = WindowKit.AddScoreDisplay(content);
        window.RestartButton = WindowKit.AddButton("Restart", content, "Restart");
        window.ContinueButton = WindowKit.AddButton("Continue", content, "Continue");
        return window;
    }

    static ItemDetailsMenuWindow ItemDetailsWindow(Transform prefabs)
    {
        var window = WindowKit.Window<ItemDetailsMenuWindow>(prefabs, out Transform content);
        // The title and info texts sit on the slate, so hiding InfoSlate hides both.
        window.InfoSlate = WindowKit.AddImage("InfoSlate", content).gameObject;
        window.TitleText = WindowKit.AddText("TitleText", window.InfoSlate.transform, "");
        window.InfoText = WindowKit.AddText("InfoText", window.InfoSlate.transform, "");
        WindowKit.AddButton("Close", content, "Close", window, "Close");
        return window;
    }
}

// The pieces the window prefabs are made of.
static class WindowKit
{
    // A window prefab: canvas root with the script, and a Content child whose canvas group fades.
    public static T Window<T>(Transform prefabs, out Transform content) where T : MenuWindow
    {
        // The root has the Canvas, a CanvasScaler with a 1920 x 1080 reference, and the window
        // script. All visible parts go under its Content child.
        var root = Rect(typeof(T).Name, prefabs, typeof(Canvas), typeof(CanvasScaler));
        root.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        var window = root.AddComponent<T>();
        // Content starts fully opaque (alpha 1), unlike the welcome splash groups, which start at
        // 0.
        window.Content = AddGroup("Content", root.transform, 1f);
        content = window.Content.transform;
        return window;
    }

    public static GameObject Rect(string name, Transform parent, params Type[] components)
    {
        // RectTransform is put first, ahead of the requested components, so every UI object is
        // created with it.
        var types = new Type[components.Length + 1];
        types[0] = typeof(RectTransform);
        components.CopyTo(types, 1);
        return Scenes.Obj(name, parent, types);
    }

    public static CanvasGroup AddGroup(string name, Transform parent, float alpha)
    {
        var group = Rect(name, parent, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        group.alpha = alpha;
        // Groups are always interactable, whatever their alpha.
        group.interactable = true;
        return group;
    }

    public static Text AddText(string name, Transform parent, string text)
    {
        var label = Rect(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        // All texts share one style: size 50, centred, white.
        label.fontSize = 50;
        label.alignment = TextAnchor.MiddleCenter;
        label.color = Color.white;
        return label;
    }

    public static Image AddImage(string name, Transform parent, float width = 100, float height = 100)
    {
        var image = Rect(name, parent, typeof(Image)).GetComponent<Image>();
        // Images default to 100 x 100 units and white.
        image.rectTransform.sizeDelta = new Vector2(width, height);
        image.color = Color.white;
        return image;
    }

    // A button with a Label text; when target is given, a click calls target's method (with the argument, if any).
    public static Button AddButton(string name, Transform parent, string label, MonoBehaviour target = null, string method = null, string argument = null)
    {
        // Every button gets an Image, a PlayTapSound and a 300 x 100 size. Its first child is
        // always the Label text, which other code relies on.
        var go = Rect(name, parent, typeof(Image), typeof(Button), typeof(PlayTapSound));
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 100);
        AddText("Label", go.transform, label);
        // Only buttons given a target get a ButtonCall, so a button without a target has no click
        // listener from here.
        if (target != null)
        {
            var call = go.AddComponent<ButtonCall>();
            call.Target = target;
            call.Method = method;
            call.Argument = argument;
        }
        return go.GetComponent<Button>();
    }

    public static ScoreDisplay AddScoreDisplay(Transform parent)
    {
        var display = Rect("ScoreDisplay", parent).AddComponent<ScoreDisplay>();
        // Always three stars. Each has an Outline and a Fill image, but only Fill is referenced.
        display.Stars = new ScoreStar[3];
        for (int i = 0; i < display.Stars.Length; i++)
        {
            var star = Rect("Star" + i, display.transform).AddComponent<ScoreStar>();
            AddImage("Outline", star.transform);
            star.Fill = AddImage("Fill", star.transform);
            display.Stars[i] = star;
        }
        return display;
    }
}

// Stands in for a button's persistent onClick entry, as the prefab serializes it: on Awake the
// button gets a listener that calls Target's Method (with Argument when the method takes a string).
public class ButtonCall : MonoBehaviour
{
    public MonoBehaviour Target;
    public string Method;
    public string Argument;

    /// <summary>
    /// Finds the method once, binds it as a delegate and adds a click listener, so later changes to
    /// Target or Method have no effect.
    /// </summary>
    void Awake()
    {
        MethodInfo info = null;
        // Searches the target's own type first and then each base type, so a method declared on a
        // derived class is chosen over a base one with the same name.
        for (Type type = Target.GetType(); type != null && info == null; type = type.BaseType)
        {
            foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // Only the name and the parameter count are compared: none without an Argument,
                // one with it. CreateDelegate throws if the found method does not fit Action or
                // Action<string>.
                if (candidate.Name == Method && candidate.GetParameters().Length == (Argument == null ? 0 : 1))
                {
                    info = candidate;
                    break;
                }
            }
        }
        // A missing method fails loudly in Awake rather than leaving a silent button.
        if (info == null)
            throw new MissingMethodException(Target.GetType().Name, Method);

        if (Argument == null)
        {
            var call = (Action)Delegate.CreateDelegate(typeof(Action), Target, info);
            GetComponent<Button>().onClick.AddListener(() => call());
        }
        else
        {
            var call = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), Target, info);
            // The argument is copied into a local, so the listener keeps the value that was set
            // when Awake ran.
            string argument = Argument;
            GetComponent<Button>().onClick.AddListener(() => call(argument));
        }
    }
}
