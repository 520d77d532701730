// Stands in for the game's Unity Puzzle scene and its agent prefabs, which are not part of the
// sources: the objects the scene would hold, with the serialized values the scripts read.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly Color[] PuzzleDevColors =
    {
        new Color(0.95f, 0.55f, 0.2f), new Color(0.3f, 0.75f, 0.95f), new Color(0.55f, 0.9f, 0.35f), new Color(0.85f, 0.4f, 0.85f)
    };
    static readonly Color PuzzleStopColor = new Color(0.95f, 0.35f, 0.35f);
    static readonly Color PuzzleFixColor = new Color(0.35f, 0.55f, 0.95f);
    static readonly Color PuzzleLightColor = new Color(1f, 0.95f, 0.7f);

    public static void BuildPuzzle()
    {
        var prefabs = PrefabRoot("Puzzle");

        // Camera: orthographic, looking down +z at the board plane.
        var cameraObject = Obj("PuzzleCamera", null, typeof(Camera));
        cameraObject.tag = "MainCamera";
        // At z -10, looking along +z with clip planes 0.3 and 100, the camera sees everything from
        // z -9.7 to z 90, so the board plane at z 0 is well inside the view.
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        var camera = cameraObject.GetComponent<Camera>();
        camera.orthographic = true;
        // An orthographic size of 4 is half the view height, so the view always shows 8 world
        // units from top to bottom; its width follows the screen's aspect.
        camera.orthographicSize = 4f;
        camera.nearClipPlane = 0.3f;
        camera.farClipPlane = 100f;
        var puzzleCamera = cameraObject.AddComponent<PuzzleCamera>();

        // The paper is built as a child of the environment and also stored on env.Paper; the out
        // parameter hands that same instance to puzzle.paper below.
        var environment = BuildPuzzleEnvironment(out Paper paper);

        Obj("Board", null, typeof(Board));

        // Puzzle: the round, the collision rules, the agent spawner and the editor's debugger.
        var puzzleObject = Obj("Puzzle");
        var puzzle = puzzleObject.AddComponent<Puzzle>();
        puzzleObject.AddComponent<CollisionController>();
        var agentManager = puzzleObject.AddComponent<AgentManager>();
        var debugger = puzzleObject.AddComponent<PuzzleDebugger>();
        // The bath container is a child of the Puzzle object, and two components point at it:
        // puzzle.bathContainer and agentManager.YieldingParent.
        var bathContainer = Obj("BathContainer", puzzleObject.transform);
        puzzle.Camera = puzzleCamera;
        puzzle.bathContainer = bathContainer;
        puzzle.Environment = environment;
        puzzle.paper = paper;

        agentManager.YieldingParent = bathContainer.transform;
        agentManager.devVarietyLooks = PuzzleLooks("developer", PuzzleDevColors);
        agentManager.devHalideVarietyLooks = PuzzleLooks("developer_halide", PuzzleDevColors);
        // Sealer looks are built in a fixed order: index 0 gets the stop colour and index 1 the
        // fix colour. BuildAgentPrefabs relies on this order when it takes the stopper's sprite
        // from [0] and the fixer's from [1].
        agentManager.sealVarietyLooks = PuzzleLooks("sealer", PuzzleStopColor, PuzzleFixColor);
        agentManager.sealHalideVarietyLooks = PuzzleLooks("sealer_halide", PuzzleStopColor, PuzzleFixColor);
        // This call must come after the four look arrays are set. BuildAgentPrefabs reads
        // devVarietyLooks and sealVarietyLooks through the manager it is given, so calling it
        // earlier would find them unset.
        agentManager.agentRefs = BuildAgentPrefabs(prefabs, agentManager).ToArray();

        debugger.Difficulty = 0.5f;
        debugger.StartPhase = PuzzlePhase.Exposure;
        debugger.Mode = PuzzleMode.Default;
        // The three test images cover each orientation: landscape is 80 by 60, square is 60 by 60
        // and portrait is 60 by 80.
        debugger.testImages = new[] { Blank(80, 60, "test_landscape"), Blank(60, 60, "test_square"), Blank(60, 80, "test_portrait") };
        debugger.createEventSystemOnPlay = true;
        // The window manager, audio manager and camera prefabs, made as the Game scene makes them.
        SetModuleDebuggerPrefabs(debugger, prefabs);

        BuildPuzzleHud();
    }

    // The environment: a world-space canvas holding the scrolling content with the trays, the
    // paper, the background, the light, and the two lighting modes (Normal first, Safe second).
    static PuzzleEnvironment BuildPuzzleEnvironment(out Paper paper)
    {
        var envObject = Obj("PuzzleEnvironment", null, typeof(RectTransform), typeof(Canvas));
        envObject.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        var env = envObject.AddComponent<PuzzleEnvironment>();

        var content = Obj("Content", envObject.transform);
        env.Content = content;

        var liquidMaterial = PuzzleMaterial("LiquidSurface", new Color(0.45f, 0.3f, 0.2f, 0.6f));
        env.LiquidSurfaceMaterial = liquidMaterial;

        var trays = Obj("Trays", content.transform, typeof(RectTransform), typeof(CanvasGroup));
        // The trays start inactive, and the environment reaches them through their CanvasGroup
        // rather than through the GameObject.
        trays.SetActive(false);
        env.Trays = trays.GetComponent<CanvasGroup>();
        // The loop runs with t equal to 1 and then 2. Tray 1 sits at local x 0 and Tray 2 at x 12,
        // both at z 0.5. Only Tray 2's Image is stored, as env.Tray2.
        for (int t = 1; t <= 2; t++)
        {
            var trayImage = Obj("Tray" + t, trays.transform, typeof(RectTransform), typeof(Image));
            trayImage.GetComponent<Image>().sprite = BlankSprite("tray");
            trayImage.transform.localPosition = new Vector3((t - 1) * 12f, 0f, 0.5f);
            // Both trays receive the same liquid material that is stored as
            // env.LiquidSurfaceMaterial, so any change to that material shows in both trays at
            // once.
            BuildPuzzleTray(trayImage.transform, liquidMaterial);
            if (t == 2)
                env.Tray2 = trayImage.GetComponent<Image>();
        }

        var background = Obj("Background", envObject.transform, typeof(MeshFilter), typeof(MeshRenderer));
        // At local z 2 the background lies farther along the camera's +z view than the content at
        // z 0 and the trays at z 0.5, so it is drawn behind them.
        background.transform.localPosition = new Vector3(0f, 0f, 2f);
        background.GetComponent<MeshFilter>().sharedMesh = PlaneMesh.Create(1, 1);
        background.GetComponent<MeshRenderer>().sharedMaterial = PuzzleMaterial("Background", new Color(0.2f, 0.18f, 0.16f), Blank(64, 64, "background"));
        env.Background = background.GetComponent<MeshRenderer>();

        var lightObject = Obj("PointLight", envObject.transform, typeof(Light));
        // At local z -5 the light sits between the camera and the board, on the camera's side.
        lightObject.transform.localPosition = new Vector3(0f, 0f, -5f);
        var light = lightObject.GetComponent<Light>();
        light.type = LightType.Point;
        light.range = 30f;
        env.Light = light;

        // Safe mode lowers the ambient intensity to 0.45, raises the point light to 1.4 and tints
        // the light red. In Normal mode both intensities are 1, so in Safe mode the point light
        // carries more of the scene.
        env.lightingModes = new[]
        {
            PuzzleLighting(PuzzleEnvironment.LightingType.Normal, new Color(1f, 0.97f, 0.92f), 1f, 1f),
            PuzzleLighting(PuzzleEnvironment.LightingType.Safe, new Color(0.9f, 0.25f, 0.15f), 0.45f, 1.4f)
        };

        // Paper: a base sheet and the image on top; each needs a mesh filter and its own material.
        var paperObject = Obj("Paper", envObject.transform);
        paper = paperObject.AddComponent<Paper>();
        var baseSheet = Obj("Base", paperObject.transform, typeof(MeshFilter), typeof(MeshRenderer));
        baseSheet.GetComponent<MeshRenderer>().sharedMaterial = PuzzleMaterial("PaperBase", Color.white, Blank(16, 16, "paper_grain"));
        var image = Obj("Image", paperObject.transform, typeof(MeshFilter), typeof(MeshRenderer));
        // The image is offset by -0.01, placing it slightly nearer the camera than the base sheet,
        // so it draws over the sheet instead of fighting it for depth.
        image.transform.localPosition = new Vector3(0f, 0f, -0.01f);
        // No texture is passed here, so PuzzleMaterial supplies Blank(4, 4, "paperimage").
        image.GetComponent<MeshRenderer>().sharedMaterial = PuzzleMaterial("PaperImage", Color.white);
        paper.BaseRenderer = baseSheet.GetComponent<MeshRenderer>();
        paper.ImageRenderer = image.GetComponent<MeshRenderer>();
        env.Paper = paper;

        return env;
    }

    // A tray of nine frame parts with its liquid (the liquid surface material scrolls).
    static void BuildPuzzleTray(Transform parent, Material liquidMaterial)
    {
        // The Tray component lives on a "Frame" child of each tray Image, and the frame parts and
        // liquid are children of that Frame.
        var tray = Obj("Frame", parent).AddComponent<Tray>();
        tray.screenGutter = 0.1f;
        tray.liquidPadding = 0.2f;
        var frameMaterial = PuzzleMaterial("TrayFrame", new Color(0.85f, 0.85f, 0.82f));
        // The array size and the loop bound are both 9 and must stay equal. Index i holds the
        // renderer of child Part{i}, and all nine parts share a single frame material.
        tray.parts = new MeshRenderer[9];
        for (int i = 0; i < 9; i++)
        {
            var part = Obj("Part" + i, tray.transform, typeof(MeshFilter), typeof(MeshRenderer));
            part.GetComponent<MeshFilter>().sharedMesh = PlaneMesh.Create(1, 1);
            part.GetComponent<MeshRenderer>().sharedMaterial = frameMaterial;
            tray.parts[i] = part.GetComponent<MeshRenderer>();
        }
        var liquidBase = Obj("LiquidBase", tray.transform, typeof(MeshFilter), typeof(MeshRenderer));
        liquidBase.GetComponent<MeshRenderer>().sharedMaterial = PuzzleMaterial("LiquidBase", new Color(0.3f, 0.2f, 0.15f));
        tray.liquidBase = liquidBase.GetComponent<MeshRenderer>();
        var liquid = Obj("Liquid", tray.transform, typeof(MeshFilter), typeof(MeshRenderer));
        liquid.GetComponent<MeshRenderer>().sharedMaterial = liquidMaterial;
        // The rate is set on the liquid object, but the liquid material is shared by both trays
        // and the environment.
        liquid.AddComponent<TextureOffseter>().OffsetRate = new Vector2(0.02f, 0.01f);
        tray.liquid = liquid;
    }

    // The HUD: the countdown timer at the top right (it hides itself by its own size).
    static void BuildPuzzleHud()
    {
        var hud = Obj("PuzzleHUD", null, typeof(RectTransform), typeof(Canvas));
        hud.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        var timerObject = Obj("Timer", hud.transform, typeof(RectTransform));
        var rect = timerObject.GetComponent<RectTransform>();
        // Setting the anchors and the pivot to (1,1) pins the timer's top-right corner to the
        // canvas's top-right corner. With a size of 160 it then extends 160 pixels left and down.
        rect.anchorMin = rect.anchorMax = rect.pivot = Vector2.one;
        rect.sizeDelta = new Vector2(160f, 160f);
        var marking = Obj("Marking", timerObject.transform, typeof(RectTransform), typeof(Image));
        marking.GetComponent<Image>().sprite = BlankSprite("timer_marking");
        var textObject = Obj("Text", timerObject.transform, typeof(RectTransform), typeof(Text));
        var text = textObject.GetComponent<Text>();
        text.text = "0:00";
        text.fontSize = 40;
        text.alignment = TextAnchor.MiddleCenter;
        var timer = timerObject.AddComponent<Timer>();
        timer.DisplayText = text;
        timer.Marking = marking.GetComponent<Image>();
        // The timer reads these three colours by position: clear, white, then GameColors.Red.
        timer.displayColors = new[] { Color.clear, Color.white, GameColors.Red };
    }

    // Every agent the baths spawn, in AgentManager's agentRefs order; the developers have one
    // prefab per variety (indexed by variety, with its look), the other kinds one for all.
    static List<Agent> BuildAgentPrefabs(Transform prefabs, AgentManager looks)
    {
        // One WorthSpot prefab is created here and shared by every WorthDecorator made below.
        var spot = PuzzleSpotPrefab(prefabs);
        var agents = new List<Agent>();

        // Agents are added to the list in this order: Bubble, Developer0 to Developer3, Stopper,
        // Fixer, Light, the four halides, LuxOrb and Monster. agentRefs keeps this order.
        var bubble = PuzzleAgent<Bubble>(prefabs, "Bubble", AgentType.Bubble, AgentKind.BasicBubble, new Color(0.8f, 0.9f, 1f, 0.6f));
        var pop = Obj("Pop", bubble.transform, typeof(SpriteRenderer));
        pop.GetComponent<SpriteRenderer>().sprite = BlankSprite("bubble_pop");
        pop.transform.localScale = Vector3.one * 0.5f;
        pop.SetActive(false);
        bubble.pop = pop;
        agents.Add(bubble);

        // The loop makes one developer per colour, so with four colours it builds Developer0 to
        // Developer3, each with variety v and tinted by PuzzleDevColors[v].
        for (int v = 0; v < PuzzleDevColors.Length; v++)
        {
            var developer = PuzzleAgent<Developer>(prefabs, "Developer" + v, AgentType.Developer, AgentKind.BasicDeveloper, PuzzleDevColors[v]);
            developer.variety = v;
            // This line replaces the sprite that PuzzleAgent set. Indexing devVarietyLooks[v] is
            // always in range because that array was built from the same PuzzleDevColors.
            developer.body.sprite = looks.devVarietyLooks[v].bodySprite;
            developer.isCombinable = true;
            // Developers, the stopper and the fixer get worth decorators with tintAsVariety false.
            // The halides pass true, and the bubble, light, Lux orb and monster get no decorator
            // at all.
            PuzzleWorth(developer, spot, false);
            agents.Add(developer);
        }

        var stopper = PuzzleAgent<Stopper>(prefabs, "Stopper", AgentType.Stopper, AgentKind.BasicStopper, PuzzleStopColor);
        stopper.isCombinable = true;
        stopper.body.sprite = looks.sealVarietyLooks[0].bodySprite;
        PuzzleWorth(stopper, spot, false);
        agents.Add(stopper);

        var fixer = PuzzleAgent<Fixer>(prefabs, "Fixer", AgentType.Fixer, AgentKind.BasicFixer, PuzzleFixColor);
        fixer.isCombinable = true;
        fixer.body.sprite = looks.sealVarietyLooks[1].bodySprite;
        PuzzleWorth(fixer, spot, false);
        agents.Add(fixer);

        // The light orb and the Lux orb share AgentType.Exposer and differ only in kind:
        // BasicLight here, Lux for the orb.
        var light = PuzzleAgent<LightOrb>(prefabs, "Light", AgentType.Exposer, AgentKind.BasicLight, PuzzleLightColor);
        var particles = Obj("Particles", light.transform, typeof(ParticleSystem));
        light.pSystem = particles.GetComponent<ParticleSystem>();
        agents.Add(light);

        agents.Add(PuzzleHalide<ExposingHalide>(prefabs, spot, "ExposingHalide", AgentKind.ExposingHalide, PuzzleLightColor));
        // Because the colour is Color.clear, PuzzleAgent tints the body white so it stays visible,
        // while varietyColor itself stays clear.
        agents.Add(PuzzleHalide<DevelopingHalide>(prefabs, spot, "DeveloperHalide", AgentKind.DeveloperHalide, Color.clear));
        var stopping = PuzzleHalide<StoppingHalide>(prefabs, spot, "StoppingHalide", AgentKind.StoppingHalide, PuzzleStopColor);
        // Only the stopping and fixing halides set roundsAreTimed; the exposing and developing
        // halides leave it at its default.
        stopping.roundsAreTimed = true;
        agents.Add(stopping);
        var fixing = PuzzleHalide<FixingHalide>(prefabs, spot, "FixingHalide", AgentKind.FixingHalide, PuzzleFixColor);
        fixing.roundsAreTimed = true;
        agents.Add(fixing);

        agents.Add(PuzzleLuxOrb(prefabs));
        agents.Add(PuzzleMonster(prefabs));
        return agents;
    }

    // The Lux orb: the puzzle's Lux (a storyteller) inside, and the navigation arrows.
    static LuxOrb PuzzleLuxOrb(Transform prefabs)
    {
        var orb = PuzzleAgent<LuxOrb>(prefabs, "LuxOrb", AgentType.Exposer, AgentKind.Lux, PuzzleLightColor);
        var luxObject = Obj("Lux", orb.transform);
        // At local z -0.05 the Lux sits just in front of the orb's own body.
        luxObject.transform.localPosition = new Vector3(0f, 0f, -0.05f);
        var luxBody = Obj("Body", luxObject.transform, typeof(SpriteRenderer));
        luxBody.GetComponent<SpriteRenderer>().sprite = BlankSprite("lux");
        orb.LuxBase = luxObject.AddComponent<LuxBase>();

        // The arrow is its own object under the prefabs root rather than a child of the orb, and
        // the guide holds its AgentHintArrow as the prefab.
        var arrow = Obj("HintArrow", prefabs, typeof(SpriteRenderer));
        arrow.GetComponent<SpriteRenderer>().sprite = BlankSprite("hint_arrow");
        var guide = orb.gameObject.AddComponent<AgentNavGuide>();
        guide.HintArrowPrefab = arrow.AddComponent<AgentHintArrow>();
        guide.Radius = 0.75f;
        return orb;
    }

    // The monster: fixed in place but selectable (it grunts), carried off by bubbles.
    static MonsterAgent PuzzleMonster(Transform prefabs)
    {
        var monster = PuzzleAgent<MonsterAgent>(prefabs, "Monster", AgentType.Monster, AgentKind.BasicMonster, new Color(0.15f, 0.1f, 0.2f));
        monster.canDisplace = false;
        monster.isSelectable = true;
        monster.canBeCarried = true;
        var mouth = Obj("Mouth", monster.transform, typeof(SpriteRenderer), typeof(Animator));
        // The mouth sits 0.2 below the body's centre and the eyes 0.15 above it. The z of -0.01
        // keeps each of them in front of the body sprite.
        mouth.transform.localPosition = new Vector3(0f, -0.2f, -0.01f);
        mouth.GetComponent<SpriteRenderer>().sprite = BlankSprite("monster_mouth");
        monster.Mouth = mouth.AddComponent<MonsterMouth>();
        monster.Mouth.GruntSequence = new[] { BlankSprite("grunt_0"), BlankSprite("grunt_1"), BlankSprite("grunt_2") };
        monster.Eyes = new AgentEye[2];
        for (int i = 0; i < 2; i++)
        {
            var eye = Obj("Eye" + i, monster.transform, typeof(SpriteRenderer));
            // Eye 0 goes on the left at x -0.2 and eye 1 on the right at x 0.2.
            eye.transform.localPosition = new Vector3(i == 0 ? -0.2f : 0.2f, 0.15f, -0.01f);
            eye.GetComponent<SpriteRenderer>().sprite = BlankSprite("eye_open");
            monster.Eyes[i] = eye.AddComponent<AgentEye>();
            monster.Eyes[i].ClosedEyeSprite = BlankSprite("eye_closed");
        }
        return monster;
    }

    /// <summary>
    /// A halide is fixed in place and cannot be selected. It gets normal and disabled marker-line
    /// textures and a worth decorator tinted as its variety.
    /// </summary>
    static T PuzzleHalide<T>(Transform prefabs, WorthSpot spot, string name, AgentKind kind, Color color) where T : Halide
    {
        var halide = PuzzleAgent<T>(prefabs, name, AgentType.Halide, kind, color);
        halide.canDisplace = false;
        halide.isSelectable = false;
        halide.markerLineTexture = Blank(32, 8, "marker_line");
        halide.disabledMarkerLineTexture = Blank(32, 8, "marker_line_disabled");
        PuzzleWorth(halide, spot, true);
        return halide;
    }

    // An agent prefab: the script's values and its body sprite tinted by the variety's colour.
    static T PuzzleAgent<T>(Transform prefabs, string name, AgentType type, AgentKind kind, Color color) where T : Agent
    {
        // Every agent is a child of the prefabs root. Its body sprite is named from the
        // lower-cased agent name, so "Developer2" becomes "developer2".
        var go = Obj(name, prefabs);
        var agent = go.AddComponent<T>();
        agent.type = type;
        agent.kind = kind;
        agent.varietyColor = color;
        var body = Obj("Body", go.transform, typeof(SpriteRenderer));
        var renderer = body.GetComponent<SpriteRenderer>();
        renderer.sprite = BlankSprite(name.ToLowerInvariant());
        // Color.clear would make the body invisible, so white is used for the renderer instead;
        // the agent's varietyColor still keeps clear.
        renderer.color = color == Color.clear ? Color.white : color;
        agent.body = renderer;
        return agent;
    }

    /// <summary>
    /// The decorator's spot list starts empty, and it shares the single spot prefab. It has an
    /// inner separation of 0.1 and face extents of 0.45 on both axes.
    /// </summary>
    static void PuzzleWorth(Agent agent, WorthSpot spot, bool tintAsVariety)
    {
        var deco = agent.gameObject.AddComponent<WorthDecorator>();
        deco.WorthSpot = spot;
        deco.tintAsVariety = tintAsVariety;
        deco.spotInnerSeparation = new Vector2(0.1f, 0.1f);
        deco.faceExtents = new Vector2(0.45f, 0.45f);
        deco.containerOffset = Vector2.zero;
        deco.Spots = new List<WorthSpot>();
    }

    static WorthSpot PuzzleSpotPrefab(Transform prefabs)
    {
        var go = Obj("WorthSpot", prefabs, typeof(SpriteRenderer));
        go.GetComponent<SpriteRenderer>().sprite = BlankSprite("worth_spot");
        return go.AddComponent<WorthSpot>();
    }

    /// <summary>
    /// This builds one look per colour, with the sprite named name_i. For example, ("sealer", stop,
    /// fix) gives sealer_0 with the stop colour and sealer_1 with the fix colour. With no colours
    /// it returns an empty array.
    /// </summary>
    static VarietyLook[] PuzzleLooks(string name, params Color[] colors)
    {
        var looks = new VarietyLook[colors.Length];
        for (int i = 0; i < colors.Length; i++)
            looks[i] = new VarietyLook { bodySprite = BlankSprite(name + "_" + i), color = colors[i] };
        return looks;
    }

    /// <summary>
    /// LightingMode is built here from its four values: the type, the light colour, the ambient
    /// intensity and the point intensity.
    /// </summary>
    static PuzzleEnvironment.LightingMode PuzzleLighting(PuzzleEnvironment.LightingType type, Color color, float ambient, float point)
    {
        return new PuzzleEnvironment.LightingMode { type = type, lightColor = color, ambientIntensity = ambient, pointIntensity = point };
    }

    static Material PuzzleMaterial(string name, Color color, Texture2D texture = null)
    {
        var material = new Material(Shader.Find("Standard"));
        material.name = name;
        material.color = color;
        // When no texture is given, a 4 by 4 Blank is used, named after the lower-cased material
        // name, so "LiquidSurface" becomes "liquidsurface".
        material.mainTexture = texture ?? Blank(4, 4, name.ToLowerInvariant());
        return material;
    }
}
