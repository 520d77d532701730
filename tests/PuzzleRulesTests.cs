/*
 * Checks the puzzle's rules in process on Board.Instance. The constructor sizes the screen,
 * registers the scenes, loads Puzzle and runs three seconds so the board and exposure phase exist;
 * Dispose loads an empty scene so the next test builds a fresh one. Tests spawn pieces at grid
 * indices through AgentManager and slide them with Move, which also runs 0.6 s so each slide
 * settles before the next assertion.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The puzzle scene alone (difficulty 0.5) on the stand-in engine; pieces placed by hand on a cleared board.
public class PuzzleRulesTests : IDisposable
{
    const int Right = 1, Left = 3;

    readonly Board board;

    public PuzzleRulesTests()
    {
        EngineHost.SetScreen(1024, 768);
        Scenes.Register();
        EngineHost.LoadScene("Puzzle");
        EngineHost.RunSeconds(3);
        board = Board.Instance;
    }

    public void Dispose()
    {
        EngineHost.RegisterScene("Empty", () => { });
        EngineHost.LoadScene("Empty");
    }

    void Remove(Agent agent)
    {
        // Destroys the agent and frees its grid slot, which the tests then expect to read null.
        agent.DestroyCustom();
        board.RemoveAgentFromGrid(agent);
    }

    void Clear()
    {
        // ToList snapshots the agents before Remove starts changing GridAgents.
        foreach (Agent agent in board.GridAgents.Where(a => a != null).ToList())
            Remove(agent);
    }

    static Agent Spawn(AgentKind kind, int index, int variety = 0) => AgentManager.Instance.SpawnAtIndex(kind, index, variety);

    void Move(int index, int dir)
    {
        Puzzle.Instance.GetComponent<CollisionController>().MoveTileContentTowardDir(index, dir);
        EngineHost.RunSeconds(0.6f);
    }

    [Fact]
    public void LightsSlideToTheEdgeOrBesideAPieceAndTriggerAnExposingHalide()
    {
        // The exposure allows four seconds per halide on the board.
        Assert.Equal(4 * board.TotalHalides, Bath.Instance.GetTimeLimit());
        // A halide with three tiles or more in line before it up to the edge (the debugger's test image sets the board's size).
        int halide = -1, dir = 0, start = 0;
        foreach (int h in board.OngoingHalideIndices)
            for (int d = 0; d < 4 && halide < 0; d++)
            {
                int count = 0;
                // Walks away from d, along (d + 2) % 4, until GridNeighbors gives -1; start ends
                // on the edge tile, and count is the number of steps taken.
                for (start = h; board.GridNeighbors[start][(d + 2) % 4] >= 0; count++)
                    start = board.GridNeighbors[start][(d + 2) % 4];
                // Three or more steps keep the blocker, placed two tiles from the edge, short of
                // the halide: with count 3 the line is edge, next, blocker, halide.
                if (count >= 3)
                {
                    halide = h;
                    dir = d;
                }
            }
        int row = halide / Board.Cols, next = board.GridNeighbors[start][dir];
        Clear();
        AgentManager.Instance.YieldHalide(AgentKind.ExposingHalide, halide);
        // From that edge, with a second light two tiles on.
        Agent light = Spawn(AgentKind.BasicLight, start), blocker = Spawn(AgentKind.BasicLight, board.GridNeighbors[next][dir]);
        Move(start, dir);
        Assert.Same(light, board.GridAgents[next]);
        Assert.Null(board.GridAgents[start]);
        Move(next, dir);
        Assert.Same(light, board.GridAgents[next]);

        Remove(blocker);
        int free = BoardStats.GetInstance().GetFreeTileCount();
        // With the blocker gone, the light slides into the halide and both leave the grid, so two
        // more tiles are free.
        Move(next, dir);
        Assert.Null(board.GridAgents[halide]);
        Assert.Equal(free + 2, BoardStats.GetInstance().GetFreeTileCount());
        Assert.DoesNotContain(light, board.GridAgents);

        // from is column 2 of the row below the halide's, wrapping to row 0, and edge is the last
        // column of that row; with 8 columns, row r gives r*8+2 and r*8+7.
        int from = (row + 1) % Board.Rows * Board.Cols + 2, edge = from - 2 + Board.Cols - 1;
        Agent slider = Spawn(AgentKind.BasicLight, from);
        Move(from, Right);
        Assert.Same(slider, board.GridAgents[edge]);
        Move(edge, Right);
        Assert.Same(slider, board.GridAgents[edge]);
    }

    [Fact]
    public void DevelopersAreSpawnedForTheGoalsCombineTheirWorthAndDevelopOnlyAMatchingHalide()
    {
        Bath.Instance.DebugCompletePhase();
        EngineHost.RunSeconds(5);
        Assert.IsType<Development>(Bath.Instance);
        Func<AgentKind, int, int> worth = (kind, variety) => board.GridAgents.Where(a => a != null && a.kind == kind && a.variety == variety).Sum(a => a.Worth);
        for (int v = 0; v < 4; v++)
            Assert.Equal(worth(AgentKind.DeveloperHalide, v), worth(AgentKind.BasicDeveloper, v));
        Agent taken = board.GridAgents.First(a => a != null && a.kind == AgentKind.BasicDeveloper);
        Remove(taken);
        Bath.Instance.PerformActiveResourceCheck(AgentKind.BasicDeveloper, AgentKind.DeveloperHalide);
        Assert.Equal(worth(AgentKind.DeveloperHalide, taken.variety), worth(AgentKind.BasicDeveloper, taken.variety));

        int halide = board.OngoingHalideIndices[0];
        Clear();
        AgentManager.Instance.YieldHalide(AgentKind.DeveloperHalide, halide, 1, true, 2);
        // From column 2 on, the developers start to the halide's left and push right; otherwise
        // they start to its right and push left. near and far are one and two tiles away.
        int step = halide % Board.Cols >= 2 ? -1 : 1, dir = step < 0 ? Right : Left, near = halide + step, far = halide + 2 * step;
        Agent other = Spawn(AgentKind.BasicDeveloper, near, 0);
        // A variety-0 developer cannot enter the variety-1 halide and stays put.
        Move(near, dir);
        Assert.Same(other, board.GridAgents[near]);
        Remove(other);

        Agent first = Spawn(AgentKind.BasicDeveloper, near, 1), second = Spawn(AgentKind.BasicDeveloper, far, 1);
        Move(near, dir);
        Assert.Same(first, board.GridAgents[near]);
        int count = BoardStats.GetInstance().GetAgentVarietyCount(AgentKind.BasicDeveloper, 1);
        // Two variety-1 developers merge: second ends on near with worth 2, and far is empty.
        Move(far, dir);
        Assert.Same(second, board.GridAgents[near]);
        Assert.Null(board.GridAgents[far]);
        Assert.Equal(2, second.Worth);
        Assert.Equal(count, BoardStats.GetInstance().GetAgentVarietyCount(AgentKind.BasicDeveloper, 1));
        // The merged developer then enters the halide, which is removed, and a second later its
        // whole zone reads 0.
        Move(near, dir);
        Assert.Null(board.GridAgents[halide]);
        EngineHost.RunSeconds(1);
        Assert.All(board.GetHalideZone(halide), i => Assert.Equal(0, Paper.Instance.ProcessingArray[i]));

        // The boss fight's revert fades the developed tiles back, then resets the whole paper.
        Paper.Instance.Revert();
        EngineHost.RunSeconds(4);
        Assert.All(Paper.Instance.ProcessingArray, state => Assert.Equal(2, state));

        // At difficulty 1 the developers' rotating variety stays within their four looks.
        Puzzle.Difficulty = 1f;
        // Five draws, one more than the four looks, would show a wrap past them; Difficulty is
        // static, so it is reset before asserting.
        var varieties = Enumerable.Range(0, 5).Select(_ => AgentManager.GetNextVariety(AgentKind.BasicDeveloper)).ToArray();
        Puzzle.Difficulty = 0.5f;
        Assert.All(varieties, v => Assert.InRange(v, 0, 3));
    }

    [Fact]
    public void TheLuxOrbsArrowsPointToItsTargetUntilANullHintClearsThem()
    {
        Clear();
        Agent lux = Spawn(AgentKind.Lux, 0);
        EngineHost.RunSeconds(0.1f);
        Func<int> shown = () => lux.GetComponentsInChildren<AgentHintArrow>().Count(a => a.GetComponent<SpriteRenderer>().color.a > 0.1f);
        lux.Hint(Board.TotalTiles - 1);
        EngineHost.RunSeconds(1);
        Assert.Equal(2, shown());
        lux.Hint(null);
        EngineHost.RunSeconds(1);
        Assert.Equal(0, shown());
    }

    [Fact]
    public void AddedTimeLeavesTheCountdownButWakesNoStoppedTimer()
    {
        // The exposure's running timer set to five seconds counts down at its next tick.
        var timer = Timer.Instance;
        // Add(20) lifts a CountingDown timer back to Running, but on a stopped timer it leaves the
        // state Disabled.
        timer.Set(5);
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(Timer.TimerState.CountingDown, timer.State);
        timer.Add(20);
        Assert.Equal(Timer.TimerState.Running, timer.State);
        timer.Stop();
        timer.Add(20);
        Assert.Equal(Timer.TimerState.Disabled, timer.State);
    }

    [Fact]
    public void TimeUpWithOneSpotExposedDevelopsOnlyThatZoneAndScoresItsShare()
    {
        int halide = board.OngoingHalideIndices[0], total = board.TotalHalides;
        foreach (Agent light in board.GridAgents.Where(a => a != null && a.kind == AgentKind.BasicLight).ToList())
            Remove(light);
        // The first on-board empty neighbor gets a light, which is pushed back into the halide, so
        // exactly one spot is exposed.
        int dir = Enumerable.Range(0, 4).First(d => board.GridNeighbors[halide][d] != -1 && board.GridAgents[board.GridNeighbors[halide][d]] == null);
        Spawn(AgentKind.BasicLight, board.GridNeighbors[halide][dir]);
        Move(board.GridNeighbors[halide][dir], (dir + 2) % 4);

        // 4 * total is the exposure limit; six more seconds let Development start.
        EngineHost.RunSeconds(4 * total + 6);
        Assert.IsType<Development>(Bath.Instance);
        Assert.Equal(new[] { halide }, board.OngoingHalideIndices);
        Assert.Equal(total - 1, Bath.LatestUntreatedHalides.Count);
        var developer = (Halide)board.GridAgents[halide];
        // Worth is half the zone length, rounded and clamped to 1..3: a 4-tile zone gives worth 2
        // and a Development limit of 2 + 5 * 2 = 12 seconds.
        Assert.Equal(Mathf.RoundToInt(Mathf.Clamp(developer.Zone.Length * 0.5f, 1, 3)), developer.Worth);
        Assert.Equal(2 + 5 * developer.Worth, Bath.Instance.GetTimeLimit());

        Bath.Instance.DebugCompletePhase();
        EngineHost.RunSeconds(4);
        Assert.True(MenuWindow<PuzzleResultsMenuWindow>.Visible);
        // One developed spot out of total scores 1 / total.
        Assert.Equal(1f / total, Puzzle.Instance.PlayerPerformance);
    }
}
