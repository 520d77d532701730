// Stands in for the game's Mansion scene (not part of the sources): the mansion and its eight rooms,
// the navigation map and access doors, the cameras and controllers, the artworks and props, the
// monster holes, the characters and the module debugger, with the serialized values the scripts read.
//
// Layout: one map cell is one room section, 16 x 12 world units (Mansion.RoomSectionSize), cell
// (col, row) spans x 16col..16col+16, y 12row..12row+12; the front plane is z 0 and the back wall
// z 4, where the artworks hang. The default camera shows exactly one section.
//
//   row 4:            [Win 2][Winter 3-4  ][Dreams 5-6   ]
//   row 3:            [Sol 2][Solitude 3-4][Hair 5-6     ][Hair 7]
//   row 2:            [Dar 2][Adventure 3-4][Summer 5-6  ][Sum 7 ]
//   row 1: [Lobby 0-1][Dar 2]
//
// The passages (NavigationAccessKey) chain the rooms in the order of AccessManager.Start:
// Lobby -DarkroomEntrance- Darkroom 1st floor -DarkroomSecondFloor- Darkroom 2nd floor
// -AdventureEntrance- Adventure -SummerEntrance- Summer -SummerExit- Summer stairs -HairEntrance-
// Hair landing - Hair -SolitudeEntrance- Solitude -SolitudeExit- Solitude stairs -WinterEntrance-
// Winter landing - Winter -DreamsEntrance- Dreams.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Just in front of the back wall at z 4, so artworks, the switch and the monster holes hang
    /// 0.1 in front of it.
    /// </summary>
    const float MansionWallZ = 3.9f;
    /// <summary>
    /// Props stand halfway between the front plane and the back wall, the same depth as the section
    /// floors.
    /// </summary>
    const float MansionPropZ = 2f;

    // A navigation area: a rectangle of map cells in one room.
    class MansionAreaSpec
    {
        /// <summary>
        /// Id is the area's index in the list. Col and Row are its lower-left cell, and W and H its
        /// size in cells.
        /// </summary>
        public int Id, Col, Row, W, H;
        public Theme Theme;
        /// <summary>
        /// Set by BuildNavigationMap once the area exists.
        /// </summary>
        public NavigationArea Area;
    }

    // A passage between two areas: its key, the door and the point the camera focuses on to show it.
    class MansionPassageSpec
    {
        public NavigationAccessKey Key;
        /// <summary>
        /// From and To are area ids, and Side is the edge of From that the passage leaves by.
        /// </summary>
        public int From, To, Side;
        public Vector3 DoorPos;
        /// <summary>
        /// True for top and bottom passages; their doors are turned to lie flat.
        /// </summary>
        public bool Horizontal;
        public Vector2 Focus;
        /// <summary>
        /// Set by BuildMansion for keyed passages only, before any room reads it through Pass.
        /// </summary>
        public DoorDivision Division;
    }

    /// <summary>
    /// Shared by the builders in this file (the glint and info-tag UI prefabs), so it must be set
    /// before they run.
    /// </summary>
    static Transform mansionPrefabs;

    /// <summary>
    /// Order matters: the world canvas needs mansionPrefabs, doors must exist before rooms read
    /// their divisions, and room materials must be collected before the dictionary is cleared.
    /// </summary>
    static void BuildMansion()
    {
        mansionPrefabs = PrefabRoot("Mansion");

        var root = Obj("Mansion");
        root.AddComponent<MansionAmbience>();
        var mansion = root.AddComponent<Mansion>();
        root.AddComponent<MansionBaker>();

        var worldCanvas = BuildMansionWorldCanvas(root.transform);
        var roomsContainer = Obj("Rooms", root.transform);

        var areas = MansionAreas();
        var passages = MansionPassages();
        // The passages with a key: each has a door and an access setup.
        var keyed = passages.FindAll(p => p.Key != NavigationAccessKey.None);

        // Doors first: the rooms' sections refer to them.
        var doorsContainer = Obj("Doors", root.transform);
        foreach (var passage in keyed)
            passage.Division = MansionDoorDivision(doorsContainer.transform, passage.Key.ToString(), passage.DoorPos, passage.Horizontal);
        // The main door is a double door at x 10 on y 12, the floor line of the lobby row.
        var mainDoor = MansionDoor(roomsContainer.transform, "MainDoor", new Vector3(10, 12, 3.8f), Door.DoorType.Double);

        var lobby = BuildLobby(roomsContainer.transform, worldCanvas);
        var darkroom = BuildDarkroom(roomsContainer.transform, worldCanvas, passages, out CollectablePlaceholder cameraPlaceholder);
        var adventure = BuildAdventure(roomsContainer.transform, worldCanvas, passages, cameraPlaceholder);
        // Summer's cells run east to the stairs at col 7, which is section 2, the exit route. Its
        // entrance lock is on section 0 and its exit lock on section 2.
        var summer = MansionRoom<Summer>(roomsContainer.transform, Theme.SummerOfLove, Theme.Hair,
            new[] { (5, 2), (6, 2), (7, 2) }, 2,
            new[] { Pass(passages, NavigationAccessKey.SummerEntrance), null, Pass(passages, NavigationAccessKey.SummerExit) });
        // Artwork positions are world units on the grid: (90, 31) lies in cell col 5, row 2, since
        // 90 / 16 and 31 / 12 round down to 5 and 2.
        MansionArtworks(summer, MansionArtwork(summer.transform, worldCanvas, 0, new Vector2(90, 31), 0.55f));
        // Hair lists its cells west from the landing at col 7, so section 0 is the landing, where
        // HairEntrance leads.
        var hair = MansionRoom<Hair>(roomsContainer.transform, Theme.Hair, Theme.Solitude,
            new[] { (7, 3), (6, 3), (5, 3) }, -1,
            new[] { Pass(passages, NavigationAccessKey.HairEntrance), null, null });
        MansionArtworks(hair, MansionArtwork(hair.transform, worldCanvas, 0, new Vector2(98, 43), 0.6f));
        var solitude = MansionRoom<Solitude>(roomsContainer.transform, Theme.Solitude, Theme.Winter,
            new[] { (4, 3), (3, 3), (2, 3) }, 2,
            new[] { Pass(passages, NavigationAccessKey.SolitudeEntrance), null, Pass(passages, NavigationAccessKey.SolitudeExit) });
        MansionArtworks(solitude, MansionArtwork(solitude.transform, worldCanvas, 0, new Vector2(66, 43), 0.6f));
        var winter = MansionRoom<Winter>(roomsContainer.transform, Theme.Winter, Theme.Dreams,
            new[] { (2, 4), (3, 4), (4, 4) }, -1,
            new[] { Pass(passages, NavigationAccessKey.WinterEntrance), null, null });
        // Difficulty rises along the route: 0.3 for the tutorial, then 0.5, 0.55, 0.6, 0.6, 0.65
        // and 0.75 in Dreams.
        MansionArtworks(winter, MansionArtwork(winter.transform, worldCanvas, 0, new Vector2(66, 55), 0.65f));
        var dreams = BuildDreams(roomsContainer.transform, worldCanvas, passages);

        // Stairs in the two exit routes.
        MansionProp<Staircase>(summer.transform, "Staircase", new Vector3(120, 30, MansionPropZ), new Vector3(12, 12, 3), null);
        MansionProp<Staircase>(solitude.transform, "Staircase", new Vector3(40, 42, MansionPropZ), new Vector3(12, 12, 3), null);

        // The rooms are listed in route order, from the Lobby to Dreams.
        var rooms = new Room[] { lobby, darkroom, adventure, summer, hair, solitude, winter, dreams };
        Set(mansion, "rooms", rooms);
        mansion.WorldCanvas = worldCanvas;
        mansion.MainDoor = mainDoor;
        mansion.RoomsContainer = roomsContainer.transform;
        var global = new List<Material>();
        // Two materials per room (walls and floor), so the mansion gets 16. They are read from the
        // dictionary before it is cleared below.
        foreach (var room in rooms)
            global.AddRange(MansionRoomMaterials[room]);
        mansion.GlobalDynamicMaterials = global.ToArray();

        // Navigation map, then the access manager: its Start must come before NavigationController's,
        // whose AccessStateChangedEvent handler reads the bounds that only its first Update sets.
        var map = BuildNavigationMap(root.transform, areas, passages);
        // Both the darkroom and the map need the first-floor area, areas[1], cell col 2, row 1.
        darkroom.Floor1NavArea = areas[1].Area;
        map.DarkroomFloor1NavArea = areas[1].Area;
        // Only keyed passages get an access setup; open passages inside a room have no door or
        // focus.
        BuildAccessManager(root.transform, keyed);

        BuildNavigationCamera(root.transform);
        Obj("NavigationController", root.transform).AddComponent<NavigationController>();
        var interaction = Obj("InteractionController", root.transform).AddComponent<InteractionController>();
        // The tappable objects (artworks, collectables, the enlarger, the switch, shadows) are on layer 8.
        interaction.InteractionLayer = 1 << 8;

        // Lux, Flux and the Monster (Scenes.Mansion.Characters.cs).
        MansionCharacters(root.transform, dreams);

        // The debugger is a root object, outside the Mansion hierarchy.
        var debugger = Obj("MansionDebugger").AddComponent<MansionDebugger>();
        MansionDebuggerPrefabs(debugger);

        // The dictionary is static, so clearing it lets a later build start empty and drops the
        // references to this scene's rooms.
        MansionRoomMaterials.Clear();
    }

    // --- rooms ---

    static readonly Dictionary<Room, List<Material>> MansionRoomMaterials = new Dictionary<Room, List<Material>>();

    static Lobby BuildLobby(Transform parent, WorldCanvas canvas)
    {
        var lobby = MansionRoom<Lobby>(parent, Theme.Lobby, Theme.Darkroom,
            new[] { (0, 1), (1, 1) }, -1, new DoorDivision[] { null, null });
        // (20, 19) is cell col 1, row 1, the lobby's second section.
        var art = MansionArtwork(lobby.transform, canvas, 0, new Vector2(20, 19), 0.5f);
        // Locked until Lux is freed (Lobby.Awake, Mansion.OnLuxFreed).
        art.IsLocked = true;
        MansionArtworks(lobby, art);
        return lobby;
    }

    // cameraPlaceholder: the stand for the camera collectable (in the Adventure).
    static Darkroom BuildDarkroom(Transform parent, WorldCanvas canvas, List<MansionPassageSpec> passages, out CollectablePlaceholder cameraPlaceholder)
    {
        var darkroom = MansionRoom<Darkroom>(parent, Theme.Darkroom, Theme.Adventure,
            new[] { (2, 1), (2, 2) }, -1,
            new[] { Pass(passages, NavigationAccessKey.DarkroomEntrance), Pass(passages, NavigationAccessKey.DarkroomSecondFloor) });

        // Second floor (section 1): the tutorial artwork, the user frame and the camera's placeholder.
        var dar0 = MansionArtwork(darkroom.transform, canvas, 0, new Vector2(36, 31), 0.3f);
        dar0.IsTutorial = true;
        var flashing = dar0.gameObject.AddComponent<ArtworkFlashingEffect>();
        // The tutorial frame flashes only while no artwork has been completed.
        flashing.Condition = GameCondition.HaveNoneArtworksBeenCompleted;
        MansionArtworks(darkroom, dar0);
        Set(darkroom, "userArtwork", MansionUserArtwork(darkroom.transform, new Vector2(44.5f, 31)));

        // The shelf sits under the user frame at x 44.5, and the placeholder rests on it one unit
        // higher.
        MansionProp<Shelf>(darkroom.transform, "Shelf", new Vector3(44.5f, 25.5f, 3f), new Vector3(3, 0.3f, 1), MansionMaterial("Shelf"));
        // The key "camera" matches the Adventure's camera collectable, which refers back to this
        // placeholder.
        cameraPlaceholder = MansionCollectable<CollectablePlaceholder>(darkroom.transform, "CameraPlaceholder", "camera", new Vector3(44.5f, 26.5f, 3f), new Vector3(1.2f, 1f, 0.8f));

        // First floor (section 0): the enlarger, the safe light switch and the dual light bulb.
        MansionProp<Table>(darkroom.transform, "EnlargerTable", new Vector3(36, 13, MansionPropZ), new Vector3(4, 2, 2), MansionMaterial("Table"));
        var enlargerGo = Obj("Enlarger", darkroom.transform);
        enlargerGo.layer = 8;
        enlargerGo.transform.localPosition = new Vector3(36, 15.5f, MansionPropZ);
        enlargerGo.AddComponent<MeshRenderer>().sharedMaterial = MansionMaterial("Enlarger");
        MansionCollider(enlargerGo, new Vector3(2.5f, 3f, 2f));
        enlargerGo.AddComponent<FlashingEffect>();
        var enlarger = enlargerGo.AddComponent<Enlarger>();
        enlarger.Key = "enlarger";
        enlarger.ItemKind = InteractiveObject.Kind.Box;
        enlarger.RimColor = new Color(1f, 0.85f, 0.4f, 0f);
        // The enlarger's Material is the same instance its renderer uses, so changing one changes
        // what is drawn.
        enlarger.Material = enlargerGo.GetComponent<MeshRenderer>().sharedMaterial;

        var switchGo = Obj("SafeLightSwitch", darkroom.transform);
        // The switch, unlike the enlarger, is tagged InteractiveObject and sits on the wall rather
        // than at prop depth.
        switchGo.tag = "InteractiveObject";
        switchGo.layer = 8;
        switchGo.transform.localPosition = new Vector3(45, 19, MansionWallZ);
        switchGo.AddComponent<MeshRenderer>().sharedMaterial = MansionMaterial("Switch");
        MansionCollider(switchGo, new Vector3(1f, 1.5f, 0.3f));
        switchGo.AddComponent<SafeLightSwitch>();

        var bulb = Obj("DualLightBulb", darkroom.transform);
        bulb.transform.localPosition = new Vector3(40, 22.5f, MansionPropZ);
        var bulbMaterial = MansionMaterial("DualLightBulb");
        bulb.AddComponent<MeshRenderer>().sharedMaterial = bulbMaterial;
        darkroom.DualLightBulbMaterial = bulbMaterial;
        // Index 0 is the regular bulb texture and index 1 the safe-light one.
        darkroom.DualLightBulbTextures = new Texture[] { Blank(8, 8, "bulb_regular"), Blank(8, 8, "bulb_safe") };
        // The safe light affects the darkroom's own wall and floor materials, copied from the
        // dictionary before it is cleared.
        darkroom.SafeLitMaterials = MansionRoomMaterials[darkroom].ToArray();
        return darkroom;
    }

    static Adventure BuildAdventure(Transform parent, WorldCanvas canvas, List<MansionPassageSpec> passages, CollectablePlaceholder cameraPlaceholder)
    {
        var adventure = MansionRoom<Adventure>(parent, Theme.Adventure, Theme.SummerOfLove,
            new[] { (3, 2), (4, 2) }, -1,
            new[] { Pass(passages, NavigationAccessKey.AdventureEntrance), null });
        MansionArtworks(adventure, MansionArtwork(adventure.transform, canvas, 0, new Vector2(58, 31), 0.5f));

        // The camera's table is at x 74 in cell col 4, the Adventure's second section, with the
        // collectable 1.5 above it.
        MansionProp<Table>(adventure.transform, "CameraTable", new Vector3(74, 25, MansionPropZ), new Vector3(4, 2, 2), MansionMaterial("Table"));
        var camera = MansionCollectable<Collectable>(adventure.transform, "CameraCollectable", "camera", new Vector3(74, 26.5f, MansionPropZ), new Vector3(1.2f, 1f, 0.8f));
        camera.InspectionAngleOffsetX = 20;
        // Links the collectable to its stand on the darkroom shelf.
        camera.Placeholder = cameraPlaceholder;
        // The glint appears only after the first artwork has been played, offset up, right and
        // towards the viewer.
        var glint = camera.gameObject.AddComponent<GlintWhenVisibleEffect>();
        glint.Condition = GameCondition.HasFirstArtworkBeenPlayed;
        glint.ItemGlintPrefab = Obj("ItemGlint", mansionPrefabs, typeof(SpriteRenderer));
        glint.Offset = new Vector3(0.4f, 0.4f, -0.5f);
        return adventure;
    }

    static Dreams BuildDreams(Transform parent, WorldCanvas canvas, List<MansionPassageSpec> passages)
    {
        // Theme.None as following theme: Dreams is the last room on the route.
        var dreams = MansionRoom<Dreams>(parent, Theme.Dreams, Theme.None,
            new[] { (5, 4), (6, 4) }, -1,
            new[] { Pass(passages, NavigationAccessKey.DreamsEntrance), null });
        // This artwork uses id 10, while every other room uses id 0.
        MansionArtworks(dreams, MansionArtwork(dreams.transform, canvas, 10, new Vector2(104, 55), 0.75f));

        // The camera's centre passes these holes while panning through the room (x 88..104).
        var holes = new MonsterHole[] { MansionMonsterHole(dreams.transform, 0, 92), MansionMonsterHole(dreams.transform, 1, 99) };
        Set(dreams, "monsterHoles", holes);
        return dreams;
    }

    // A room with one section per cell (ids in order); exitRoute names the section that is an external
    // exit route (-1 for none); lockedDivs the door at each section's locked entrance.
    static T MansionRoom<T>(Transform parent, Theme theme, Theme following, (int x, int y)[] cells, int exitRoute, DoorDivision[] lockedDivs) where T : Room
    {
        var go = Obj(theme.ToString(), parent);
        var room = go.AddComponent<T>();
        go.AddComponent<RoomBaker>();
        room.Theme = theme;
        room.FollowingTheme = following;

        var wallMaterial = MansionMaterial(theme + "_Walls");
        var floorMaterial = MansionMaterial(theme + "_Floor");
        var materials = new List<Material> { wallMaterial, floorMaterial };
        MansionRoomMaterials[room] = materials;
        // The room gets its own copy of the list, so changes to the room's list do not reach the
        // dictionary's.
        Set(room, "dynamicMaterials", new List<Material>(materials));

        var sections = new RoomSection[cells.Length];
        for (int i = 0; i < cells.Length; i++)
        {
            var cell = cells[i];
            var sectionGo = Obj("Section" + i, go.transform);
            // A section's object sits at its cell's lower-left corner in world units, while pos
            // keeps the cell coordinates: (5, 2) becomes (80, 24, 0).
            sectionGo.transform.localPosition = new Vector3(cell.x * 16, cell.y * 12, 0);
            var section = sectionGo.AddComponent<RoomSection>();
            section.Id = i;
            section.pos = new Vector3(cell.x, cell.y, 0);
            section.scale = Vector3.one;
            section.LockedDiv = lockedDivs[i];
            section.IsExternalExitRoute = i == exitRoute;
            sections[i] = section;

            var wall = Obj("BackWall", sectionGo.transform).AddComponent<Wall>();
            wall.Type = Wall.WallType.Frontal;
            // The wall is centred on the section at the back-wall depth; the floor is centred
            // along its bottom edge at prop depth.
            wall.transform.localPosition = new Vector3(8, 6, 4);
            wall.gameObject.AddComponent<MeshRenderer>().sharedMaterial = wallMaterial;
            var floor = Obj("Floor", sectionGo.transform).AddComponent<Division>();
            floor.type = Division.Type.Floor;
            floor.transform.localPosition = new Vector3(8, 0, 2);
            floor.gameObject.AddComponent<MeshRenderer>().sharedMaterial = floorMaterial;
        }
        Set(room, "sections", sections);

        var lightGo = Obj("RoomLight", go.transform);
        // One light per room, one unit below the top of its first cell, centred across it.
        lightGo.transform.localPosition = new Vector3(cells[0].x * 16 + 8, cells[0].y * 12 + 11, MansionPropZ);
        lightGo.AddComponent<Light>();
        lightGo.AddComponent<RoomLight>();

        // An empty array, so a room without artworks still has one; MansionArtworks replaces it.
        Set(room, "artworks", new Artwork[0]);
        return room;
    }

    static void MansionArtworks(Room room, params Artwork[] artworks)
    {
        Set(room, "artworks", artworks);
    }

    static DoorDivision Pass(List<MansionPassageSpec> passages, NavigationAccessKey key)
    {
        // Find returns null for a key not in the list, and reading Division then throws. Keyed
        // passages have their Division set before the rooms are built.
        return passages.Find(p => p.Key == key).Division;
    }

    // --- artworks ---

    // A framed artwork hanging on the back wall, 4 x 3 world units, with a blank 4:3 texture.
    static Artwork MansionArtwork(Transform parent, WorldCanvas canvas, int id, Vector2 pos, float difficulty)
    {
        var go = Obj("Artwork_" + id, parent);
        go.tag = "Artwork";
        go.layer = 8;
        go.transform.localPosition = new Vector3(pos.x, pos.y, MansionWallZ);
        var size = new Vector2(4, 3);
        // The collider is 0.8 larger than the frame on each axis, which widens the area that takes
        // a tap.
        MansionCollider(go, new Vector3(size.x + 0.8f, size.y + 0.8f, 0.3f));
        var artwork = go.AddComponent<Artwork>();
        artwork.Id = id;
        artwork.Difficulty = difficulty;
        artwork.scale = new Vector3(size.x, size.y, 0.2f);
        artwork.ArtTexture = Blank(128, 96, "art_" + parent.name + "_" + id);
        MansionArtParts(artwork, size);

        // The info tag under the frame, its text on the world canvas.
        var tag = Obj("InfoTag", go.transform);
        // The tag hangs 0.8 below the frame's bottom edge: -(1.5 + 0.8) = -2.3 from its centre.
        tag.transform.localPosition = new Vector3(0, -size.y * 0.5f - 0.8f, 0);
        tag.AddComponent<MeshFilter>();
        tag.AddComponent<MeshRenderer>().sharedMaterial = MansionMaterial("InfoTag");
        var infoTag = tag.AddComponent<ArtworkInfoTag>();
        var ui = Obj("InfoTagUI_" + parent.name + "_" + id, canvas.transform, typeof(RectTransform));
        // The UI copies the tag's world position once, 0.05 closer to the camera, which is at
        // negative z.
        ui.transform.position = tag.transform.position + Vector3.back * 0.05f;
        ui.AddComponent<Text>();
        var tagUI = ui.AddComponent<ArtworkInfoTagUI>();
        tagUI.RectSize = new Vector2(1f, 0.75f);
        // The info tag is given its own UI object on the world canvas, and the artwork holds the
        // tag and its anchor.
        Set(infoTag, "artworkInfoTagUI", tagUI);
        artwork.InfoTag = infoTag;
        artwork.InfoTagAnchor = ArtworkInfoTag.Anchor.Bottom;
        return artwork;
    }

    // The user's frame: square, no art until a photo is taken; the room names it (<room>_u).
    static UserArtwork MansionUserArtwork(Transform parent, Vector2 pos)
    {
        var go = Obj("UserArtwork", parent);
        go.tag = "UserArtwork";
        go.layer = 8;
        go.transform.localPosition = new Vector3(pos.x, pos.y, MansionWallZ);
        // No ArtTexture is set, so its holder material gets no texture until a photo supplies one.
        var size = new Vector2(3, 3);
        MansionCollider(go, new Vector3(size.x + 0.8f, size.y + 0.8f, 0.3f));
        var artwork = go.AddComponent<UserArtwork>();
        artwork.Difficulty = 0.5f;
        artwork.scale = new Vector3(size.x, size.y, 0.2f);
        MansionArtParts(artwork, size);
        var mark = Obj("QuestionMark", go.transform);
        // The question mark sits 0.1 in front of the frame.
        mark.transform.localPosition = new Vector3(0, 0, -0.1f);
        mark.AddComponent<MeshRenderer>().sharedMaterial = MansionMaterial("QuestionMark");
        artwork.QuestionMark = mark;
        return artwork;
    }

    static void MansionArtParts(AbstractArtwork artwork, Vector2 size)
    {
        var frame = Obj("Frame", artwork.transform);
        artwork.FrameMaterial = MansionMaterial("Frame");
        // The frame starts with no emission.
        artwork.FrameMaterial.SetFloat("_Emission", 0f);
        var frameRenderer = frame.AddComponent<MeshRenderer>();
        frameRenderer.sharedMaterial = artwork.FrameMaterial;
        // Only the frame renderer is listed in Parts.
        artwork.Parts = new[] { frameRenderer };

        // The holder has its own material (UpdateArt destroys it), copied from ArtHolderMaterial.
        artwork.ArtHolderMaterial = MansionMaterial("ArtHolder");
        var holder = Obj("ArtHolder", artwork.transform);
        holder.transform.localPosition = new Vector3(0, 0, -0.05f);
        holder.transform.localScale = new Vector3(size.x, size.y, 1);
        artwork.ArtHolder = holder.AddComponent<MeshRenderer>();
        // The holder's material is named after the artwork object, so each artwork has its own.
        artwork.ArtHolder.sharedMaterial = MansionMaterial("ArtHolder_" + artwork.name, artwork.ArtTexture);
        // The art holder and the processing overlay both start hidden. The overlay sits at -0.08,
        // in front of the art at -0.05.
        holder.SetActive(false);

        var overlay = Obj("ProcessingOverlay", artwork.transform);
        overlay.transform.localPosition = new Vector3(0, 0, -0.08f);
        overlay.transform.localScale = new Vector3(size.x, size.y, 1);
        artwork.ProcessingOverlay = overlay.AddComponent<MeshRenderer>();
        artwork.ProcessingOverlay.sharedMaterial = MansionMaterial("ProcessingOverlay", Blank(4, 3, "overlay"));
        overlay.SetActive(false);
    }

    // --- props, collectables, doors, holes ---

    static T MansionProp<T>(Transform parent, string name, Vector3 pos, Vector3 scale, Material material) where T : AbstractMansionComponent
    {
        var go = Obj(name, parent);
        go.transform.localPosition = pos;
        var prop = go.AddComponent<T>();
        prop.scale = scale;
        // A prop without a material gets no renderer, as with the staircases.
        if (material != null)
            go.AddComponent<MeshRenderer>().sharedMaterial = material;
        return prop;
    }

    static T MansionCollectable<T>(Transform parent, string name, string key, Vector3 pos, Vector3 size) where T : AbstractCollectable
    {
        var go = Obj(name, parent);
        go.layer = 8;
        go.transform.localPosition = pos;
        // Each collectable's material takes the object's name; all collectables are boxes on the
        // tappable layer.
        go.AddComponent<MeshRenderer>().sharedMaterial = MansionMaterial(name);
        MansionCollider(go, size);
        var collectable = go.AddComponent<T>();
        collectable.Key = key;
        collectable.ItemKind = InteractiveObject.Kind.Box;
        return collectable;
    }

    static DoorDivision MansionDoorDivision(Transform parent, string name, Vector3 pos, bool horizontal)
    {
        var go = Obj(name + "Division", parent);
        go.transform.localPosition = pos;
        var division = go.AddComponent<DoorDivision>();
        division.type = Division.Type.Door;
        // Three separate DoorFrame materials, and no wall faces.
        division.materials = new[] { MansionMaterial("DoorFrame"), MansionMaterial("DoorFrame"), MansionMaterial("DoorFrame") };
        division.faces = new WallFace[0];
        division.Door = MansionDoor(go.transform, name, Vector3.zero, Door.DoorType.Single);
        if (horizontal)
            division.Door.transform.localRotation = Quaternion.Euler(90, 0, 0);
        return division;
    }

    static Door MansionDoor(Transform parent, string name, Vector3 pos, Door.DoorType type)
    {
        var go = Obj(name, parent);
        go.transform.localPosition = pos;
        var door = go.AddComponent<Door>();
        door.Type = type;
        var material = MansionMaterial("Door");
        door.door = Obj("Leaf", go.transform);
        door.door.AddComponent<MeshRenderer>().sharedMaterial = material;
        // A double door has two leaves 1.5 to either side of its centre, sharing one material; a
        // single door has one leaf at its centre and no door2.
        if (type == Door.DoorType.Double)
        {
            door.door.transform.localPosition = Vector3.left * 1.5f;
            door.door2 = Obj("Leaf2", go.transform);
            door.door2.transform.localPosition = Vector3.right * 1.5f;
            door.door2.AddComponent<MeshRenderer>().sharedMaterial = material;
        }
        return door;
    }

    // A hole on the back wall whose trigger spans the room's height; its shadow (with two eyes) comes out
    // when the navigation camera's centre enters it.
    static MonsterHole MansionMonsterHole(Transform parent, int index, float x)
    {
        var go = Obj("MonsterHole" + index, parent);
        go.tag = "MonsterHole";
        // y 54 is the middle of row 4 (48 to 60), and the 2 x 12 trigger spans that row's full
        // height.
        go.transform.localPosition = new Vector3(x, 54, MansionWallZ);
        var trigger = go.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(2, 12);
        go.AddComponent<MeshRenderer>().sharedMaterial = MansionMaterial("MonsterHole");
        var hole = go.AddComponent<MonsterHole>();
        hole.scale = new Vector3(2, 3, 0.2f);

        var shadowGo = Obj("MonsterShadow", go.transform);
        shadowGo.tag = "MonsterShadow";
        shadowGo.layer = 8;
        // The shadow hangs 1.5 below the hole and 0.3 in front of it, with the eyes 0.4 to either
        // side of its centre.
        shadowGo.transform.localPosition = new Vector3(0, -1.5f, -0.3f);
        shadowGo.AddComponent<SpriteRenderer>();
        MansionCollider(shadowGo, new Vector3(2, 3, 0.3f));
        var eyes = new MonsterEye[2];
        for (int i = 0; i < 2; i++)
        {
            var eyeGo = Obj("Eye" + i, shadowGo.transform);
            eyeGo.transform.localPosition = new Vector3(i == 0 ? -0.4f : 0.4f, 0.6f, -0.05f);
            var lids = eyeGo.AddComponent<SpriteRenderer>();
            lids.sprite = BlankSprite("lids_open");
            var eye = eyeGo.AddComponent<MonsterEye>();
            eye.LidsRenderer = lids;
            // The default lids sprite is the one the renderer starts with, so reopening restores
            // it.
            eye.DefaultLidsSprite = lids.sprite;
            eye.ClosedLidsSprite = BlankSprite("lids_closed");
            eyes[i] = eye;
        }
        var shadow = shadowGo.AddComponent<MonsterShadow>();
        shadow.Eyes = eyes;
        hole.Shadow = shadow;
        return hole;
    }

    // --- navigation ---

    static List<MansionAreaSpec> MansionAreas()
    {
        var list = new List<MansionAreaSpec>();
        // Ids follow the order of the calls and equal list indices, which the passages and
        // BuildDarkroom index by. Every area is one row high.
        Action<Theme, int, int, int> add = (theme, col, row, w) =>
            list.Add(new MansionAreaSpec { Id = list.Count, Theme = theme, Col = col, Row = row, W = w, H = 1 });
        add(Theme.Lobby, 0, 1, 2);          // 0
        add(Theme.Darkroom, 2, 1, 1);       // 1 first floor
        add(Theme.Darkroom, 2, 2, 1);       // 2 second floor
        add(Theme.Adventure, 3, 2, 2);      // 3
        add(Theme.SummerOfLove, 5, 2, 2);   // 4
        add(Theme.SummerOfLove, 7, 2, 1);   // 5 stairs (exit route)
        add(Theme.Hair, 7, 3, 1);           // 6 landing
        add(Theme.Hair, 5, 3, 2);           // 7
        add(Theme.Solitude, 3, 3, 2);       // 8
        add(Theme.Solitude, 2, 3, 1);       // 9 stairs (exit route)
        add(Theme.Winter, 2, 4, 1);         // 10 landing
        add(Theme.Winter, 3, 4, 2);         // 11
        add(Theme.Dreams, 5, 4, 2);         // 12
        return list;
    }

    // Sides: 0 top, 1 right, 2 bottom, 3 left (NavigationArea.Edges). Key None: an open way inside a room.
    static List<MansionPassageSpec> MansionPassages()
    {
        var list = new List<MansionPassageSpec>();
        Action<NavigationAccessKey, int, int, int, Vector3, Vector2> add = (key, from, to, side, door, focus) =>
            list.Add(new MansionPassageSpec { Key = key, From = from, To = to, Side = side, DoorPos = door, Horizontal = side == 0 || side == 2, Focus = focus });
        // Doors sit on the shared edge of the two areas. DarkroomEntrance leaves the lobby (cols 0
        // to 1, row 1) on its right, so its door is at x 32, y 12. The focus (28, 18) is 4 inside
        // the lobby at mid-height.
        add(NavigationAccessKey.DarkroomEntrance, 0, 1, 1, new Vector3(32, 12, MansionPropZ), new Vector2(28, 18));
        add(NavigationAccessKey.DarkroomSecondFloor, 1, 2, 0, new Vector3(40, 24, MansionPropZ), new Vector2(40, 20));
        add(NavigationAccessKey.AdventureEntrance, 2, 3, 1, new Vector3(48, 24, MansionPropZ), new Vector2(44, 30));
        add(NavigationAccessKey.SummerEntrance, 3, 4, 1, new Vector3(80, 24, MansionPropZ), new Vector2(76, 30));
        add(NavigationAccessKey.SummerExit, 4, 5, 1, new Vector3(112, 24, MansionPropZ), new Vector2(108, 30));
        add(NavigationAccessKey.HairEntrance, 5, 6, 0, new Vector3(120, 36, MansionPropZ), new Vector2(120, 32));
        // Open passages have no door or focus; Vector3.zero and Vector2.zero are placeholders that
        // are never used.
        add(NavigationAccessKey.None, 6, 7, 3, Vector3.zero, Vector2.zero);
        add(NavigationAccessKey.SolitudeEntrance, 7, 8, 3, new Vector3(80, 36, MansionPropZ), new Vector2(84, 42));
        add(NavigationAccessKey.SolitudeExit, 8, 9, 3, new Vector3(48, 36, MansionPropZ), new Vector2(52, 42));
        add(NavigationAccessKey.WinterEntrance, 9, 10, 0, new Vector3(40, 48, MansionPropZ), new Vector2(40, 44));
        add(NavigationAccessKey.None, 10, 11, 1, Vector3.zero, Vector2.zero);
        add(NavigationAccessKey.DreamsEntrance, 11, 12, 1, new Vector3(80, 48, MansionPropZ), new Vector2(76, 54));
        return list;
    }

    static NavigationMap BuildNavigationMap(Transform parent, List<MansionAreaSpec> areas, List<MansionPassageSpec> passages)
    {
        var go = Obj("NavigationMap", parent);
        foreach (var spec in areas)
        {
            var areaGo = Obj("Area" + spec.Id + "_" + spec.Theme, go.transform);
            // Areas sit at their cell corners in world units, while bounds stay in cells.
            areaGo.transform.localPosition = new Vector3(spec.Col * 16, spec.Row * 12, 0);
            var area = areaGo.AddComponent<NavigationArea>();
            Set(area, "id", spec.Id);
            Set(area, "theme", spec.Theme);
            Set(area, "bounds", new NavigationBounds { Pos = new Vector2(spec.Col, spec.Row), Size = new Vector2(spec.W, spec.H) });
            // Every side has an edge; those without a neighbour block the camera.
            area.Edges = new NavigationEdge[4];
            // Edges are numbered by their index in the array, matching the side codes used by the
            // passages.
            for (int i = 0; i < 4; i++)
                area.Edges[i] = new NavigationEdge { Index = i };
            spec.Area = area;
        }
        foreach (var passage in passages)
        {
            // Passages with a key start locked; AccessManager.Start opens those whose rule holds.
            var locked = passage.Key != NavigationAccessKey.None;
            var from = areas[passage.From].Area.Edges[passage.Side];
            // The other area's edge is looked up through NavigationEdge.CounterpartIndices for the
            // passage's side, and the two edges point at each other.
            var to = areas[passage.To].Area.Edges[NavigationEdge.CounterpartIndices[passage.Side]];
            from.AdjacentArea = areas[passage.To].Area;
            to.AdjacentArea = areas[passage.From].Area;
            foreach (var edge in new[] { from, to })
            {
                // Both edges of a passage share its key and its lock state.
                Set(edge, "accessKey", passage.Key);
                Set(edge, "isLocked", locked);
            }
        }

        var map = go.AddComponent<NavigationMap>();
        var list = new NavigationArea[areas.Count];
        for (int i = 0; i < areas.Count; i++)
            list[i] = areas[i].Area;
        Set(map, "areas", list);
        return map;
    }

    static void BuildAccessManager(Transform parent, List<MansionPassageSpec> passages)
    {
        var go = Obj("AccessManager", parent);
        // One AccessSetup per keyed passage, each with the passage's single door and its focus.
        var manager = go.AddComponent<AccessManager>();
        manager.AccessPropSets = new List<AccessSetup>();
        foreach (var passage in passages)
        {
            var focusGo = Obj("Focus_" + passage.Key, go.transform);
            // The focus is stored both as the object's position and as Pos.
            focusGo.transform.localPosition = new Vector3(passage.Focus.x, passage.Focus.y, 0);
            var focus = focusGo.AddComponent<FocusTarget>();
            focus.Pos = passage.Focus;
            focus.KeyName = passage.Key.ToString();
            manager.AccessPropSets.Add(new AccessSetup
            {
                AccessKey = passage.Key,
                Doors = new List<Door> { passage.Division.Door },
                FocusTarget = focusGo.transform
            });
        }
    }

    static void BuildNavigationCamera(Transform parent)
    {
        var go = Obj("NavigationCamera", parent);
        go.tag = "MainCamera";
        // NavigationCamera.Awake sets the field of view and the position (from the saved state).
        go.transform.localPosition = new Vector3(16, 18, -24);
        var camera = go.AddComponent<Camera>();
        camera.nearClipPlane = 0.3f;
        camera.farClipPlane = 200f;
        go.AddComponent<AudioListener>();
        // The camera's centre, for the monster holes' triggers.
        var trigger = go.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(1, 1);
        go.AddComponent<NavigationCamera>();
    }

    // --- world canvas, materials, colliders ---

    static WorldCanvas BuildMansionWorldCanvas(Transform parent)
    {
        var go = Obj("WorldCanvas", parent, typeof(RectTransform));
        go.AddComponent<Canvas>();
        var canvas = go.AddComponent<WorldCanvas>();
        // The info-tag UI prefab goes under mansionPrefabs, so BuildMansion sets that root before
        // building the canvas.
        var prefab = Obj("ArtworkInfoTagUI", mansionPrefabs, typeof(RectTransform));
        prefab.AddComponent<Text>();
        canvas.artworkInfoTagUIPrefab = prefab.AddComponent<ArtworkInfoTagUI>();
        return canvas;
    }

    static Material MansionMaterial(string name, Texture texture = null)
    {
        // Every call makes a new material, even for a repeated name, so no two objects share one
        // unless the same instance is passed.
        var material = new Material(Shader.Find("Standard"));
        material.name = name;
        if (texture != null)
            material.mainTexture = texture;
        return material;
    }

    static BoxCollider MansionCollider(GameObject go, Vector3 size)
    {
        // An existing BoxCollider is reused, so a second call resizes it instead of adding
        // another.
        var collider = go.GetComponent<BoxCollider>();
        if (collider == null)
            collider = go.AddComponent<BoxCollider>();
        collider.size = size;
        return collider;
    }
}
