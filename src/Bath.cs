/*
 * Runs one bath phase of a puzzle on the board. Initialize caches the singletons, reseeds the
 * shared random generator from the puzzle seed, resets the board stats and calls Build, which by
 * default gathers the ongoing halides of the kind that matches the bath type. Deploy reveals the
 * grid one row at a time, then starts the idle wave and raises DeploymentEndedEvent. Subclasses
 * react to play through the phase hooks and call Flush when they are done. Flush records the
 * untreated halides, stops the subsidiary coroutines, clears the grid row by row and raises
 * FlushEndedEvent with the exit status.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class Bath : MonoBehaviour
{
	/// <summary>
	/// Raised by OnDeploymentCompleted once the last deployed row has had its final 0.5 second
	/// pause.
	/// </summary>
	public static event Action		DeploymentEndedEvent;
	public static event Action		FlushStartedEvent;
	/// <summary>
	/// Carries the exitStatus field as it stands when the flush routine finishes.
	/// </summary>
	public static event Action<BathExitStatus>	FlushEndedEvent;

	/// <summary>
	/// Set in Awake, so it refers to whichever bath component woke last.
	/// </summary>
	public static Bath Instance { get; private set; }

	/// <summary>
	/// Rebuilt on every Flush from the grid indices of the halides still in the list at that
	/// moment.
	/// </summary>
	public static List<int> LatestUntreatedHalides { get; protected set; }

	protected Puzzle puzzle;
	protected Board board;
	protected Paper paper;
	protected AgentManager agentManager;

	/// <summary>
	/// Each halide's EnumIndex must equal its position in this list, because RemoveHalide and
	/// ReplaceHalideKindAtIndex look halides up by it.
	/// </summary>
	protected List<Halide> halides = new List<Halide>();
	/// <summary>
	/// Keyed by routine name. Starting a routine again under the same name overwrites the stored
	/// handle.
	/// </summary>
	protected Dictionary<string, Coroutine> subsidiaryCoroutines = new Dictionary<string, Coroutine>();

	/// <summary>
	/// Taken right after YieldHalides. Exposure compares its exposed count against this to know
	/// when the phase is complete.
	/// </summary>
	protected int startHalideCount;
	/// <summary>
	/// Static and rebuilt from Puzzle.Seed on each Initialize, so the random Clutter amounts repeat
	/// for the same seed.
	/// </summary>
	protected static RandomGenerator Randor { get; set; }
	/// <summary>
	/// Subclasses must set this before calling base.Initialize, because YieldHalides switches on it
	/// during Build.
	/// </summary>
	protected BathType type;
	protected BoardStats stats;

	/// <summary>
	/// Written by OnTimeIsUp or by the Flush overload that takes a status. If neither runs, the
	/// enum's default value is what gets reported.
	/// </summary>
	private BathExitStatus exitStatus;

	private void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// The singletons are cached before Build because Build and YieldHalides use agentManager and
	/// board.
	/// </summary>
	public virtual void Initialize ()
	{
		puzzle = Puzzle.Instance;
		board = Board.Instance;
		paper = Paper.Instance;
		agentManager = AgentManager.Instance;
		Randor = new RandomGenerator(Puzzle.Seed);

		stats = BoardStats.GetInstance();
		stats.Reset();
		Build();
	}

	public void OnTimeIsUp()
	{
		// The base AssertPhaseSuccess always returns false, so only subclasses that override it
		// can end with Success on a timeout.
		exitStatus = AssertPhaseSuccess() ? BathExitStatus.Success : BathExitStatus.Failure;
		Flush();
	}

	protected virtual void Build ()
	{
		YieldHalides ();
	}

	/// <summary>
	/// Maps a Developing bath to DeveloperHalide and a Sealing bath to StoppingHalide. Any other
	/// type gets ExposingHalide. The list is replaced outright, not appended to.
	/// </summary>
	protected void YieldHalides ()
	{
		AgentKind kind;
		switch (type) 
		{
			case BathType.Developing:
				kind = AgentKind.DeveloperHalide;
				break;
			case BathType.Sealing:
				kind = AgentKind.StoppingHalide;
				break;
			default:
				kind = AgentKind.ExposingHalide;
				break;
		}

		halides = agentManager.YieldOnGoingHalides(kind, true);
		startHalideCount = halides.Count;
	}

	#region Deployment
	public void Deploy()
	{
		StartCoroutine(DeploymentRoutine());
	}

	/// <summary>
	/// Index is row-major: with 6 columns, row 2 and column 3 give 2*6+3 = 15. Rows run from Rows-1
	/// down to 0. Agents that are already deployed are skipped, so calling Deploy again reveals
	/// only newly yielded agents.
	/// </summary>
	protected IEnumerator DeploymentRoutine()
	{
		int index = 0;
		for (int row = Board.Rows - 1; row >= 0; row--)
		{
			for (int col = 0; col < Board.Cols; col++)
			{
				index = row * Board.Cols + col;

				if (board.GridAgents[index] != null &&
					!board.GridAgents[index].IsDeployed)
				{
					board.GridAgents[index].Deploy();
				}
			}

			yield return new WaitForSeconds(0.15f);

			// The row hook fires after the 0.15 second wait for that row, not before it.
			OnRowDeployed(row);
		}

		yield return new WaitForSeconds(0.5f);
		OnDeploymentCompleted();
	}
	#endregion

	#region Flush
	public void Flush(BathExitStatus exitStatus, float delay = 0)
	{
		this.exitStatus = exitStatus;
		Flush(delay);
	}

	/// <summary>
	/// Subsidiary routines are stopped first so the idle wave does not animate agents while they
	/// are being removed. Each remaining halide is taken off the board's ongoing set before the
	/// grid is cleared.
	/// </summary>
	public void Flush(float delay = 0)
	{
		StopAllSubsidiaryRoutines();
		OnFlushStarted();

		// Record LatestUntreatedHalides
		LatestUntreatedHalides = new List<int>();
		for (int i = 0; i < halides.Count; i++)
		{
			board.RemoveHalideFromOnGoing(halides[i].Index);
			LatestUntreatedHalides.Add(halides[i].Index);
		}

		StartCoroutine(FlushRoutine(delay));
	}

	/// <summary>
	/// Removes only agents of the given kind, and does so immediately, with no delay, row hooks or
	/// flush events.
	/// </summary>
	protected void FlushKind(AgentKind kind)
	{
		int index;
		for (int row = Board.Rows - 1; row >= 0; row--)
		{
			for (int col = 0; col < Board.Cols; col++)
			{
				index = row * Board.Cols + col;

				if (board.GridAgents[index] != null &&
					board.GridAgents[index].kind == kind)
				{
					board.GridAgents[index].DestroyCustom();
					board.RemoveAgentFromGrid(board.GridAgents[index], true);
				}
			}
		}
	}

	/// <summary>
	/// Waits the requested delay, then removes every remaining agent one row at a time with a 0.1
	/// second gap. It calls agentManager.ClearAll before raising the end event.
	/// </summary>
	private IEnumerator FlushRoutine(float delay)
	{
		yield return new WaitForSeconds(delay);

		for (int row = Board.Rows - 1; row >= 0; row--)
		{
			for (int col = 0; col < Board.Cols; col++)
			{
				int index = row * Board.Cols + col;

				if (board.GridAgents[index] != null)
				{
					board.GridAgents[index].DestroyCustom();
					board.RemoveAgentFromGrid(board.GridAgents[index], true);
				}
			}

			OnRowFlushed(row);
			yield return new WaitForSeconds(0.1f);
		}

		agentManager.ClearAll();
		OnFlushEnded();
	}
	#endregion

	#region OnPoint Events
	protected virtual void OnRowDeployed(int rowIndex)
	{
		// The first row deployed (Rows-1) passes 0 and row 0 passes Rows-1, so the sound argument
		// climbs as deployment proceeds.
		AudioManager.PlayPuzzleSound("bubble_spawn", Board.Rows - rowIndex - 1, 7);
	}

	protected virtual void OnDeploymentCompleted()
	{
		// The idle wave only begins once every row has been deployed.
		StartSubsidiaryRoutine("idle");
		if (DeploymentEndedEvent != null)
			DeploymentEndedEvent();
	}

	protected virtual void OnFlushStarted()
	{
		if (FlushStartedEvent != null)
			FlushStartedEvent();
	}

	protected virtual void OnRowFlushed(int rowIndex)
	{
	}

	protected virtual void OnFlushEnded()
	{
		if (FlushEndedEvent != null)
			FlushEndedEvent(exitStatus);
	}
	#endregion

	#region Halide Methods
	protected void AppendHalide(Halide halide)
	{
		// EnumIndex is set before Add, so it equals the new element's position.
		halide.EnumIndex = halides.Count;
		halides.Add(halide);
	}

	/// <summary>
	/// An EnumIndex of -1 means the halide is not in the list. In that case only the grid entry is
	/// removed. After RemoveAt, every halide is renumbered: removing position 1 out of 4 moves the
	/// old positions 2 and 3 to 1 and 2.
	/// </summary>
	public void RemoveHalide(int gridIndex, bool record = true)
	{
		if (IsThereHalideAtIndex(gridIndex))
		{
			int index = ((Halide)board.GridAgents[gridIndex]).EnumIndex;
			if (index != -1)
			{
				halides.RemoveAt(index);
				for (int i = 0; i < halides.Count; i++)
				{
					halides[i].EnumIndex = i;
				}
			}
			board.RemoveAgentFromGrid(gridIndex, record);
		}
	}

	/// <summary>
	/// The new halide takes over the old one's list slot and EnumIndex, so the list keeps its
	/// length and order. Returns null, after the error log, when no halide is at the index.
	/// </summary>
	public Halide ReplaceHalideKindAtIndex(AgentKind newKindOfHalide, int gridIndex, int variety = 0, bool autoDeploy = true)
	{
		if (IsThereHalideAtIndex(gridIndex))
		{
			int index = ((Halide)board.GridAgents[gridIndex]).EnumIndex;
			Halide halide = AgentManager.Instance.YieldHalide(newKindOfHalide, gridIndex, variety, false);
			halide.EnumIndex = index;
			halides[index] = halide;
			if (autoDeploy) halide.Deploy();
			return halide;
		}
		return null;
	}

	/// <summary>
	/// Logs an error whenever it returns false, so callers should only pass indices that are
	/// expected to hold a halide.
	/// </summary>
	protected bool IsThereHalideAtIndex(int gridIndex)
	{
		if (board.GridAgents[gridIndex] != null &&
		    board.GridAgents[gridIndex].type == AgentType.Halide)
			return true;

		Debug.LogError("Halide does not exist in the grid or the Agent there isn't a Halide [index: " + gridIndex + "]");

		return false;
	}
	#endregion

	#region Phase Events
	public virtual void OnCollisionEval(CollisionType collisionType, int index)
	{
	}

	public virtual void OnCollisionCompleted(CollisionType collisionType, int index)
	{
	}

	public virtual void OnIneffectualAttempt()
	{
		AudioManager.PlayPuzzleSound("bubble_fail");
	}

	public virtual void OnIneffectualCollision(int destIndex)
	{
		AudioManager.PlayPuzzleSound("bubble_swipe");
	}
	#endregion

	#region Active Resource Methods
	/// <summary>
	/// Each pair is a resource kind followed by the halide kind it feeds, and the pairs are checked
	/// in order.
	/// </summary>
	public virtual void PerformActiveResourceCheck(params Pair<AgentKind, AgentKind>[] resourcePairs)
	{
		foreach (var pair in resourcePairs)
		{
			PerformActiveResourceCheck(pair.First, pair.Second);
		}
	}

	/// <summary>
	/// For each variety, adds up the Worth of the unlocked halides of the given kind and subtracts
	/// the number of matching resources already on the board; any positive shortfall is yielded.
	/// For example, variety 0 halides worth 3 and 2 give 5, and with 2 developers present, 3 more
	/// are yielded. Locked halides are ignored.
	/// </summary>
	public virtual void PerformActiveResourceCheck(AgentKind resourceKind, AgentKind forHalideKind)
	{
		int[] resources = BoardStats.GetInstance().GetAgentCount(resourceKind);
		int[] agentCount = new int[AgentManager.GetVarietyNumber(forHalideKind)];
		foreach (int i in agentCount) agentCount[i] = 0;
		
		for (int variety = 0; variety < resources.Length; variety++)
		{
			for (int k = 0; k < halides.Count; k++)
			{
				if (!halides[k].IsLocked &&
				    halides[k].kind == forHalideKind &&
				    halides[k].variety == variety)
				{
					agentCount[variety] += halides[k].Worth;
				}
			}
		}
		
		int activeResourceCount;
		for (int variety = 0; variety < resources.Length; variety++)
		{
			activeResourceCount = agentCount[variety] - resources[variety];
			if (activeResourceCount > 0)
			{
				agentManager.YieldBatch(resourceKind, activeResourceCount, true, variety);
			}
		}
	}
	#endregion

	#region Subsidiary Methods
	/// <summary>
	/// A positive count yields that many bubbles, capped at the number of free tiles. Otherwise
	/// bubbles are added only when more than a third of the tiles are free: with 90 tiles, 60 free,
	/// Difficulty 0.5 and a random draw of 4, it yields 1 + round(2) = 3.
	/// </summary>
	public virtual void Clutter(int count = -1, bool autoDeploy = true)
	{
		int freeTileCount = stats.GetFreeTileCount();
		Debug.Log("*** Free tile count: " + freeTileCount + " vs. TotalTiles: " + Board.TotalTiles);
		if (count > 0)
		{
			AgentManager.Instance.YieldBatch(AgentKind.BasicBubble, Mathf.Min(count, freeTileCount), autoDeploy);
		}
		else if (freeTileCount > Board.TotalTiles / 3)
		{
			AgentManager.Instance.YieldBatch(AgentKind.BasicBubble, 1 + Mathf.RoundToInt(Puzzle.Difficulty * Randor.Range(0f, freeTileCount / 10f)), autoDeploy);
		}
	}

	/// <summary>
	/// Only the name "idle" starts anything. Any other name is ignored.
	/// </summary>
	public void StartSubsidiaryRoutine(string _name)
	{
		switch (_name)
		{
			case "idle": subsidiaryCoroutines[_name] = StartCoroutine(IdleRoutine());
				break;
		}
	}

	protected void StopAllSubsidiaryRoutines()
	{
		foreach (var item in subsidiaryCoroutines)
		{
			StopCoroutine(subsidiaryCoroutines[item.Key]);
		}
	}

	/// <summary>
	/// Walks the board's RandomizedGrid four entries at a time. Each occupied tile idles after a
	/// random delay of 0 to 1 second, and the next group waits for the sum of those delays, which
	/// gives a spreading wave. The loop runs until Flush stops it.
	/// </summary>
	protected IEnumerator IdleRoutine()
	{
		int startIndex = 0;
		while (true)
		{
			// Idle four tiles at the time.
			float totalDelay = 0f;

			for (int i = 0; i < 4; i++)
			{
				if (startIndex + i >= Board.TotalTiles) 
				{ 
					startIndex = 0; // if reached the end, reset to 0.
				}

				// 4 tiles in the group are idled, with random delays for a wave-spreading effect.
				float delay = 0f;
				if (board.GridAgents[board.RandomizedGrid[startIndex + i]] != null)
				{
					delay = UnityEngine.Random.Range(0f, 1.0f);
					board.GridAgents[board.RandomizedGrid[startIndex + i]].DoIdle(delay);
				}
				totalDelay += delay;
			}
			startIndex += 4;
			yield return new WaitForSeconds(totalDelay);
		}
	}
	#endregion

	protected virtual bool AssertPhaseSuccess()
	{
		return false;
	}

	// Sanitary Methods
	public virtual int GetTimeLimit()
	{
		return 10;
	}

	public virtual bool IsSolvable(int lastCollisionIndex)
	{
		return true;
	}

	/// <summary>
	/// The indices are collected first, because RemoveHalide removes from halides and so cannot be
	/// called while iterating over that list.
	/// </summary>
	public virtual void DebugCompletePhase()
	{
		List<int> indices = new List<int>();
		foreach (var halide in halides)
		{
			halide.DestroyCustom();
			indices.Add(halide.Index);
		}

		foreach (var index in indices)
		{
			RemoveHalide(index);
		}

		Flush();
	}
}
