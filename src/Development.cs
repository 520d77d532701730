/*
 * Runs the developing bath. Build gathers developer halides, may add monsters and bubbles at high
 * difficulty, tops up developers and may clutter the board. Each halide triggered by a collision
 * develops its zone on the paper, and the bath flushes once the developed count reaches the count
 * taken at build time.
 */
using UnityEngine;

public class Development : Bath
{
	/// <summary>
	/// Monsters appear only from difficulty 0.7 upward, and only while the mansion monster is
	/// undefeated. Initial clutter happens only at difficulty 0.5 or below.
	/// </summary>
	private const float MinDifficultyForTriggeringMonster = 0.7f;
	private const float MaxDifficultyForInitialCluttering = 0.5f;

	protected int exposedCount;
	protected int developedCount;

	public override void Initialize ()
	{
		type = BathType.Developing;
		base.Initialize ();
	}

	protected override void Build()
	{
		base.Build();

		if (Puzzle.Difficulty >= MinDifficultyForTriggeringMonster &&
		    !SaveManager.MansionState.WasMonsterDefeated)
		{
			var unlockScale = Puzzle.GetRelativeDifficulty(MinDifficultyForTriggeringMonster);
			// If the relative difficulty comes back as 0.5, this yields 1+(int)2.5 = 3 monsters
			// and 1+(int)1.5 = 2 bubbles.
			agentManager.YieldBatch(AgentKind.BasicMonster, 1 + (int)(unlockScale * 5), true);
			agentManager.YieldBatch(AgentKind.BasicBubble, 1 + (int)(unlockScale * 3), true);
		}

		PerformActiveResourceCheck(AgentKind.BasicDeveloper, AgentKind.DeveloperHalide);
		if (Puzzle.Difficulty <= MaxDifficultyForInitialCluttering) 
			Clutter();

		// Captured after base.Build has filled the halide list, so it is the number of triggers
		// needed to finish.
		exposedCount = halides.Count;
	}

	public override void OnCollisionEval (CollisionType collisionType, int index)
	{
		base.OnCollisionEval (collisionType, index);
		AudioManager.PlayPuzzleSound("bubble_swipe");
	}

	public override void OnCollisionCompleted(CollisionType collisionType, int index)
	{
		// Each triggering collision develops that halide's zone, refills developers to cover the
		// remaining worth, and may add clutter.
		if (collisionType == CollisionType.TriggersHalide)
		{
			developedCount++;
			paper.DevelopZone(board.GetHalideZone(index));
			AudioManager.PlayPuzzleSound("bubble_infuse", Random.Range(1, 4));
		
			PerformActiveResourceCheck(AgentKind.BasicDeveloper, AgentKind.DeveloperHalide);
			Clutter();
		}

		if (developedCount == exposedCount)
		{
			Flush();
		}
	}

	protected override bool AssertPhaseSuccess()
	{
		return developedCount > 0;
	}

	// Sanitary
	public override int GetTimeLimit()
	{
		// With 4 halides at difficulty 0.5, the base is (int)(4*5*0.5) = 10 and the per-worth time
		// is clamp(5, 2, 10) = 5, so a total worth of 6 adds 30, giving 40. Each monster adds 3
		// more unless the monster is defeated or this is a boss fight.
		int limit = (int)(exposedCount * 5 * (1-Puzzle.Difficulty));
		var localPerBubbleTime = Mathf.Clamp((int)(10f * (1-Puzzle.Difficulty)), 2, 10);
		for (int i = 0; i < halides.Count; i++)
		{
			limit += halides[i].Worth * localPerBubbleTime;
		}

		if (!SaveManager.MansionState.WasMonsterDefeated && puzzle.Mode != PuzzleMode.BossFight)
			limit += BoardStats.GetInstance().GetAgentCount(AgentKind.BasicMonster)[0] * 3;
		return limit;
	}
}
