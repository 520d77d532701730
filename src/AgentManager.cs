/*
 * Spawns and tracks the board's agents and halides, and gives out their varieties and marker
 * visuals. Initialize must run first, since it indexes the agentRefs prefabs by kind. Every spawn
 * path ends in SpawnAtIndex, which calls Yield to instantiate from that index, places the agent on
 * a tile and records it in Board.GridAgents and BoardStats. Random tile choices draw from the
 * shared static Randor, which Reset either reseeds from the puzzle seed or rolls back to its
 * backup, so the order of draws decides the layout. Varieties rotate per kind through static
 * counters that Reset also sets back to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Vectrosity;
using Random = UnityEngine.Random;

/// <summary>
/// Sprite and tint for one variety; Yield reads the tint of devHalideVarietyLooks entries for
/// DeveloperHalide agents.
/// </summary>
[Serializable]
public class VarietyLook
{
    public Sprite bodySprite;
    public Color color;
}

/// <summary>
/// Spot offsets and an extent used to lay out a given worth; one is built for each worth from 1 to
/// 6 in the static constructor.
/// </summary>
public class AgentSpotLayout
{
    public AgentSpotLayout(Vector2[] locations, int extent)
    {
        Locations = locations;
        Extent = extent;
    }

    public Vector2[] Locations { get; private set; }
    public int Extent { get; private set; }
}

/// <summary>
/// Describes a batch for RandomYieldHalides: Count halides, each taking its goal and variety from
/// the lists by position unless the Auto flags stay true. With AutoGoal the halide computes its own
/// goal, and with AutoVariety the variety comes from the rotating counter.
/// </summary>
public class HalideBatchDescriptor
{
    public HalideBatchDescriptor(AgentKind kind, int count)
    {
        Kind = kind;
        Count = count;
        AutoVariety = true;
        AutoGoal = true;
    }

    public AgentKind Kind { get; private set; }
    public int Count { get; private set; }
    public List<int> Goals { get; private set; }
    public List<int> Varieties { get; private set; }
    public bool AutoGoal { get; private set; }
    public bool AutoVariety { get; private set; }

    /// <summary>
    /// Turns off automatic varieties, so the i-th entry goes to the i-th halide and the list needs
    /// at least Count entries. Too many entries only logs an error; the extras are kept but never
    /// read.
    /// </summary>
    public void SetVarieties(params int[] varieties)
    {
        if (varieties.Length > Count)
            Debug.LogErrorFormat("[HalideBatchDescriptor] Way too many varieties! {0}/{1}", varieties, Count);

        Varieties = varieties.ToList();
        AutoVariety = false;
    }

    /// <summary>
    /// Turns off automatic goals, matched to halides by position like varieties; a goal of 0 or
    /// less still falls back to the automatic goal in Halide.LateInit.
    /// </summary>
    public void SetGoals(params int[] goals)
    {
        if (goals.Length > Count)
            Debug.LogErrorFormat("[HalideBatchDescriptor] Way too many goals! {0}/{1}", goals, Count);

        Goals = goals.ToList();
        AutoGoal = false;
    }
}

public class AgentManager : MonoBehaviour
{
    public static AgentManager Instance { get; private set; }
    /// <summary>
    /// Shared generator for every random tile pick; it is null until the first Reset(true), so a
    /// soft Reset before that throws.
    /// </summary>
    public static RandomGenerator Randor { get; private set; }

    public Transform YieldingParent;
    public Agent[] agentRefs;

    public VarietyLook[] devVarietyLooks;
    public VarietyLook[] sealVarietyLooks;
    public VarietyLook[] devHalideVarietyLooks;
    public VarietyLook[] sealHalideVarietyLooks;

    /// <summary>
    /// Keyed by worth 1 to 6; GetSpotLayoutForWorth throws KeyNotFoundException for any other
    /// worth.
    /// </summary>
    private static Dictionary<int, AgentSpotLayout> SpotLayoutsForWorth = new Dictionary<int, AgentSpotLayout>();
    /// <summary>
    /// Number of varieties per kind; a kind not listed counts as one variety.
    /// </summary>
    private static Dictionary<AgentKind, int> VarietyCounts;
    /// <summary>
    /// Last variety handed out per kind, with the same keys as VarietyCounts.
    /// </summary>
    private static Dictionary<AgentKind, int> NextVariety;

    /// <summary>
    /// Prefabs per kind in agentRefs order; the list position is the variety index that Yield
    /// instantiates.
    /// </summary>
    private Dictionary<AgentKind, List<Agent>> agents = new Dictionary<AgentKind, List<Agent>>();
    private Dictionary<AgentKind, List<Color>> agentPalette = new Dictionary<AgentKind, List<Color>>();
    private Board board;

    /// <summary>
    /// Runs once when the type loads. Worth n gets n spot offsets around the tile centre: worth 4
    /// is four corners at ±0.5, worth 5 adds the centre, and worth 6 is two columns of three. The
    /// extent grows from 1 to 3 with the count.
    /// </summary>
    static AgentManager()
    {
        #region Halide spot layout and associated counters

        for (int i = 1; i < 7; i++)
        {
            var tmp = new Vector2[i];
            int extent = 1;
            switch (i)
            {
                // 1
                case 1:
                    tmp[0] = new Vector2(0, 0);
                    break;

                // 2
                case 2:
                    tmp[0] = new Vector2(-0.5f, 0);
                    tmp[1] = new Vector2(0.5f, 0);
                    extent = 2;
                    break;

                // 3
                case 3:
                    tmp[0] = new Vector2(-0.5f, -0.5f);
                    tmp[1] = new Vector2(0.5f, -0.5f);
                    tmp[2] = new Vector2(0, 0.5f);
                    extent = 2;
                    break;

                // 4
                case 4:
                    tmp[0] = new Vector2(-0.5f, -0.5f);
                    tmp[1] = new Vector2(0.5f, -0.5f);
                    tmp[2] = new Vector2(-0.5f, 0.5f);
                    tmp[3] = new Vector2(0.5f, 0.5f);
                    extent = 2;
                    break;

                // 5
                case 5:
                    tmp[0] = new Vector2(-0.5f, -0.5f);
                    tmp[1] = new Vector2(0.5f, -0.5f);
                    tmp[2] = new Vector2(-0.5f, 0.5f);
                    tmp[3] = new Vector2(0.5f, 0.5f);
                    tmp[4] = new Vector2(0, 0);
                    extent = 3;
                    break;

                // 6
                case 6:
                    tmp[0] = new Vector2(-0.5f, -0.6f);
                    tmp[1] = new Vector2(0.5f, -0.6f);
                    tmp[2] = new Vector2(-0.5f, 0f);
                    tmp[3] = new Vector2(0.5f, 0f);
                    tmp[4] = new Vector2(-0.5f, 0.6f);
                    tmp[5] = new Vector2(0.5f, 0.6f);
                    extent = 3;
                    break;
            }
            SpotLayoutsForWorth.Add(i, new AgentSpotLayout(tmp, extent));
        }

        VarietyCounts = new Dictionary<AgentKind, int>
        {
            {AgentKind.BasicDeveloper, 4},
            {AgentKind.BasicStopper, 1},
            {AgentKind.BasicFixer, 1},
            {AgentKind.ExposingHalide, 1},
            {AgentKind.DeveloperHalide, 4},
            {AgentKind.StoppingHalide, 1},
            {AgentKind.FixingHalide, 1},
        };

        // Every counted kind starts at 0 so GetNextVariety has a counter to advance.
        NextVariety = new Dictionary<AgentKind, int>();
        foreach (var pair in VarietyCounts)
        {
            NextVariety.Add(pair.Key, 0);
        }
        #endregion
    }

    #region MONO
    private void Awake()
    {
        Instance = this;
    }
    #endregion

    #region Init & Reset
    /// <summary>
    /// Sets the parent before building the inventory, so later spawns go under the given transform.
    /// </summary>
    public void Initialize(Transform yieldingParent)
    {
        SetYieldingParent(yieldingParent);
        Initialize();
    }

    /// <summary>
    /// Must run before any spawn, because Yield looks up prefabs here and throws
    /// KeyNotFoundException for a kind that has none.
    /// </summary>
    public void Initialize()
    {
        board = Board.Instance;

        // Build inventory of agents
        for (int i = 0; i < agentRefs.Length; i++)
        {
            // The first prefab of a kind creates its lists and later ones append, so the order of
            // agentRefs sets the variety numbering.
            if (!agents.ContainsKey(agentRefs[i].kind))
            {
                agents.Add(agentRefs[i].kind, new List<Agent>());
                agentPalette.Add(agentRefs[i].kind, new List<Color>());
            }
            agents[agentRefs[i].kind].Add(agentRefs[i]);
        }
    }

    public void ClearAll()
    {
        foreach (Transform childT in YieldingParent)
        {
            var childA = childT.GetComponent<Agent>();
            // Agents already being destroyed are skipped so DestroyCustom runs only once on each
            // of them.
            if (childA != null && !childA.IsBeingDestroyed)
                childA.DestroyCustom();
        }
    }

    public void Reset(bool hard)
    {
        // A hard reset reseeds from Puzzle.Seed so the puzzle plays out the same again; a soft one
        // restores the generator's backup.
        Randor = hard ? new RandomGenerator(Puzzle.Seed) : Randor.Backup;

        // The keys are copied first so the counters can be rewritten while the loop runs.
        foreach (var kind in NextVariety.Keys.ToList())
        {
            NextVariety[kind] = 0;
        }
    }
    #endregion

    #region Simple YIELDING (Agent)
    /// <summary>
    /// Spawns fillKind on each free neighbour of tile index, in random order. Mode 0 checks
    /// neighbour slots 0–6 and any other mode only slots 0–2. A slot of -1 has no tile and an
    /// occupied tile is skipped. A variety of -1 takes the next rotating variety for each agent;
    /// any other value is used for all of them.
    /// </summary>
    public void FillNeighbors(int index, AgentKind fillKind, int mode = 0, bool autoDeploy = false, int variety = 0)
    {
        var sectors = mode == 0 ? 7 : 3;

        var shuffledLocationIndices = new List<int>(sectors);
        for (var i = 0; i < sectors; i++)
        {
            if(board.GridNeighbors[index][i] == -1 ||(board.GridAgents[board.GridNeighbors[index][i]] != null))
                continue;

            shuffledLocationIndices.Add(i);
        }

        // The count is fixed before the loop because each pass removes one entry. Drawing a random
        // position each time shuffles the spawn order, which decides where each rotating variety
        // lands.
        var freeNeighborsCount = shuffledLocationIndices.Count;
        var nextVariety = variety;
        for (var i = 0; i < freeNeighborsCount; i++)
        {
            var randSector = Randor.Range(0, shuffledLocationIndices.Count);
            var ni = shuffledLocationIndices[randSector];
            shuffledLocationIndices.RemoveAt(randSector);

            if (variety == -1) nextVariety = GetNextVariety(fillKind);

            var l = SpawnAtIndex(fillKind, board.GridNeighbors[index][ni], nextVariety);
            if (autoDeploy) l.Deploy();
        }
    }

    /// <summary>
    /// Fills every empty tile in index order without drawing from Randor; a variety of -1 rotates
    /// per agent.
    /// </summary>
    public void FillGrid(AgentKind fillKind, int variety = 0)
    {
        var nextVariety = variety;
        for (int i = 0; i < Board.TotalTiles; i++)
        {
            if (board.GridAgents[i] != null) continue;
           
            if (variety == -1) nextVariety = GetNextVariety(fillKind);

            SpawnAtIndex(fillKind, i, nextVariety);
        }
    }

    /// <summary>
    /// Places count agents on distinct random empty tiles. If there are fewer empty tiles than
    /// count, nothing is spawned at all.
    /// </summary>
    public void YieldBatch(AgentKind agentKind, int count, bool autoDeploy = false, int variety = -1)
    {
        if (count <= 0) return;

        var i = 0;
        var openIndices = new List<int>(Board.TotalTiles);
        for (i = 0; i < Board.TotalTiles; i++)
        {
            if (board.GridAgents[i] == null)
                openIndices.Add(i);
        }

        if (openIndices.Count <= 0 || openIndices.Count < count) return;

        var nextVariety = 0;
        for (i = 0; i < count; i++)
        {
            var randElem = Randor.Range(0, openIndices.Count);
            var ni = openIndices[randElem];
            openIndices.RemoveAt(randElem);

            // The default of -1 rotates varieties; any other value is used for every agent.
            if (variety == -1)
                nextVariety = GetNextVariety(agentKind);
            else
                nextVariety = variety;

            var a = SpawnAtIndex(agentKind, ni, nextVariety);
            if (autoDeploy) a.Deploy();
        }
    }
    #endregion

    #region Simple YIELDING (Halide)
    /// <summary>
    /// Places descriptor.Count halides on distinct random tiles from the empty tiles found before
    /// any spawn; removing each chosen entry keeps the tiles distinct.
    /// </summary>
    public List<Halide> RandomYieldHalides(HalideBatchDescriptor descriptor)
    {
        var last = new List<Halide>();
        var openIndices = Enumerable.Range(0, Board.TotalTiles).Where(i => board.GridAgents[i] == null).ToList();

        // Yield random halides
        for (int i = 0; i < descriptor.Count; i++)
        {
            var randElem = Randor.Range(0, openIndices.Count);
            Halide l;
            // A goal of -1 tells Halide.LateInit to compute the goal from the zone.
            var goal = descriptor.AutoGoal ? -1 : descriptor.Goals[i];
            l = YieldHalide(AgentKind.DeveloperHalide, openIndices[randElem], descriptor.AutoVariety ? GetNextVariety(descriptor.Kind) : descriptor.Varieties[i], false, goal);

            last.Add(l);
            openIndices.RemoveAt(randElem);
        }

        return last;
    }

    /// <summary>
    /// Spawns one halide on each of the board's ongoing-halide tiles, replacing whatever stands
    /// there; EnumIndex records the halide's position in that list.
    /// </summary>
    public List<Halide> YieldOnGoingHalides(AgentKind usingKind, bool autoSelectVariety = true, int variety = 0)
    {
        var last = new List<Halide>();

        // Yield batch of developer halides
        for (int i = 0; i < board.TotalOngoingHalides; i++)
        {
            var l = YieldHalide(usingKind, board.OngoingHalideIndices[i], autoSelectVariety ? GetNextVariety(usingKind) : variety, false);
            l.EnumIndex = i;

            last.Add(l);
        }
        return last;
    }

    /// <summary>
    /// Clears the tile first, because SpawnAtIndex overwrites GridAgents[index] and an occupant
    /// would otherwise stay alive but off the grid. Zone must be set before LateInit, since the
    /// automatic goal is computed from the zone's length. The prefab for halideKind must be a
    /// Halide or the cast throws.
    /// </summary>
    public Halide YieldHalide(AgentKind halideKind, int index, int variety = 0, bool autoDeploy = false, int goal = -1)
    {
        if (board.GridAgents[index] != null)
        {
            board.GridAgents[index].DestroyCustom();
            board.RemoveAgentFromGrid(index, true);
        }

        var newH = (Halide)SpawnAtIndex(halideKind, index, variety);
        newH.Zone = board.GetHalideZone(index);
        newH.LateInit(goal);
        if (autoDeploy) newH.Deploy();
        return newH;
    }
    #endregion

    #region Spawn, Instantiate, etc.

    // Set index to flip even from randomly chosen free
    public Agent SpawnAtIndex(AgentKind agentKind, int index = -1, int variety = 0)
    {
        // A negative index picks a random empty tile with Randor.
        if (index < 0)
        {
            // Fetch from open tiles
            var openIndices = new List<int>(Board.TotalTiles);
            for (var i = 0; i < Board.TotalTiles; i++)
            {
                if (board.GridAgents[i] == null) openIndices.Add(i);
            }

            var randElem = Randor.Range(0, openIndices.Count);
            index = openIndices.Count > 0 ? openIndices[randElem] : randElem;
        }

        // The agent gets its tile, neighbours and position, and is registered in the grid, before
        // Init is called.
        var nextAgent = Yield(agentKind, variety);
        nextAgent.SetTile(index);
        nextAgent.Neighbors = board.GridNeighbors[index];
        nextAgent.transform.localPosition = board.GridPos[index];
        board.GridAgents[index] = nextAgent;
        nextAgent.Init();

        // Stats count one more agent of this kind and variety, and one fewer free tile.
        BoardStats.GetInstance().AddAgent(agentKind, variety, 1);
        BoardStats.GetInstance().AddFreeSpace(-1);
        return nextAgent;
    }

    /// <summary>
    /// Instantiates the kind's prefab under YieldingParent. A kind with one prefab ignores variety
    /// when choosing it; otherwise variety indexes the prefab list and must lie within it.
    /// DeveloperHalide also takes its tint from devHalideVarietyLooks[variety].
    /// </summary>
    public Agent Yield(AgentKind kind, int variety = 0)
    {
        Agent nextAgent;
        if (agents[kind].Count == 1)
        {
            nextAgent = Instantiate(agents[kind][0]);
        }
        else
        {
            nextAgent = Instantiate(agents[kind][variety]);
        }

        switch (kind)
        {
            case AgentKind.DeveloperHalide:
                nextAgent.varietyColor = devHalideVarietyLooks[variety].color;
                break;
        }

        nextAgent.transform.parent = YieldingParent;
        nextAgent.variety = variety;
        return nextAgent;
    }

    public static int GetVarietyNumber(AgentKind kind)
    {
        if (!VarietyCounts.ContainsKey(kind)) return 1;

        return VarietyCounts[kind];
    }

    /// <summary>
    /// Advances and returns the kind's rotating variety; kinds without a counter always get 0.
    /// Example: 4 varieties at difficulty 1 cycles 1,2,3,0; it never reaches the kind's count.
    /// </summary>
    public static int GetNextVariety(AgentKind kind)
    {
        if (!NextVariety.ContainsKey(kind)) return 0;

        NextVariety[kind]++;
        // With a count of 1 the counter is reset at once, so such kinds also always get 0.
        if (NextVariety[kind] > GetVarietyNumber(kind) * Puzzle.Difficulty || NextVariety[kind] == GetVarietyNumber(kind))
            NextVariety[kind] = 0;

        return NextVariety[kind];
    }
    #endregion

    #region Setters
    public void SetYieldingParent(Transform yieldingParent)
    {
        YieldingParent = yieldingParent;
    }
    #endregion

    #region Getters
    /// <summary>
    /// worth must be from 1 to 6.
    /// </summary>
    public static AgentSpotLayout GetSpotLayoutForWorth(int worth)
    {
        return SpotLayoutsForWorth[worth];
    }

    /// <summary>
    /// Builds and draws a Vectrosity marker around a halide. Square becomes a rect; every other
    /// shape is drawn by MakeCircle. Those shapes differ only in the point capacity of the list
    /// and, for Triangle, a larger radius and a small downward offset.
    /// </summary>
    public static VectorLine ProduceHalideMarker(Halide.MarkerShape shape, Vector3 position, Vector3 scale, Color color, Texture lineTexture, bool retrieveAsFullyTransparent = true)
    {
        var markerPerimeterLocations = new List<Vector2>();
        float radius = 0, yOffet = 0;
        switch (shape)
        {
            case Halide.MarkerShape.Square:
                radius = -0.45f;
                markerPerimeterLocations = new List<Vector2>(8);
                break;
            case Halide.MarkerShape.Triangle:
                markerPerimeterLocations = new List<Vector2>(6);
                radius = 0.125f;
                yOffet = -0.01f;
                break;
            case Halide.MarkerShape.Circle:
                markerPerimeterLocations = new List<Vector2>(21);
                break;
            case Halide.MarkerShape.Hexagon:
                markerPerimeterLocations = new List<Vector2>(12);
                break;
            case Halide.MarkerShape.Pentagon:
                markerPerimeterLocations = new List<Vector2>(10);
                break;
            case Halide.MarkerShape.Diamond:
                markerPerimeterLocations = new List<Vector2>(8);
                break;
        }

        var line = new VectorLine("HalideMarkerLine", markerPerimeterLocations, 0.1f);
        // Half-width is 80% of half of scale.x. A scale.x of 1 gives (0.4, 0.4, 0): the square
        // spans 0.8 by 0.8 around position, a circle has radius 0.4, and a triangle has 0.4 +
        // 0.125 = 0.525.
        var markerOffset3 = new Vector3(1f, 1f, 0) * scale.x * 0.5f * 0.8f;
        switch (shape)
        {
            case Halide.MarkerShape.Square:
                line.MakeRect(new Rect(position - markerOffset3, markerOffset3 * 2f));
                break;
            case Halide.MarkerShape.Triangle:
            case Halide.MarkerShape.Circle:
            case Halide.MarkerShape.Hexagon:
            case Halide.MarkerShape.Diamond:
            case Halide.MarkerShape.Pentagon:
                // The circle centre is shifted half a unit on every axis away from position.
                line.MakeCircle(position - Vector3.one * 0.5f + Vector3.up * yOffet, markerOffset3.x + radius);
                break;
        }

        line.lineType = LineType.Discrete;
        line.texture = lineTexture;
        // color is a copy, so zeroing its alpha leaves the caller's value alone; the marker starts
        // invisible and Halide fades it in on deploy.
        if (retrieveAsFullyTransparent) color.a = 0f;
        line.color = color;
        line.textureScale = 1.85f;
        line.Draw();

        return line;
    }
    #endregion
    
}
