/*
 * Runs the exposing bath with one light yielded per halide. Each triggered halide is highlighted
 * and counted, and the bath flushes when that count reaches startHalideCount. It also flushes
 * after a 1 second delay when a single halide is left and IsSolvable reports that the last
 * collision cannot reach it.
 */
using UnityEngine;

public class Exposure : Bath
{
	protected int exposedCount;

	public override void Initialize ()
	{
		type = BathType.Exposing;
		base.Initialize ();
	}

	protected override void Build()
	{
		base.Build();

		agentManager.YieldBatch(AgentKind.BasicLight, halides.Count);
	}

	public override void OnCollisionEval (CollisionType collisionType, int index)
	{
		base.OnCollisionEval (collisionType, index);
		AudioManager.PlayPuzzleSound("light_swipe");
	}

	public override void OnCollisionCompleted(CollisionType collisionType, int index)
	{
		if (collisionType == CollisionType.TriggersHalide)
		{
			exposedCount++;
			paper.HighlightZone(Board.Instance.GetHalideZone(index), new Color(1f, 1f, 0.65f));
			AudioManager.PlayPuzzleSound("light_match");

			// With one halide left, checks whether the exposer can still line up with it; if not,
			// the phase ends early.
			if (halides.Count == 1)
			{
				int? exposerIndex = board.FindAgentOfType(AgentType.Exposer);
				if (exposerIndex != null && !IsSolvable(exposerIndex.Value))
				{
					Flush(1f); 
				}
			}
		}

		if (exposedCount == startHalideCount)
		{
			Flush();
		}
	}

	public override void OnIneffectualAttempt ()
	{
		AudioManager.PlayPuzzleSound("light_fail");
	}

	public override void OnIneffectualCollision (int destIndex)
	{
		AudioManager.PlayPuzzleSound("light_swipe");

		// A missed swipe may leave the last halide unreachable, which also ends the phase after a
		// 1 second delay.
		if (!IsSolvable (destIndex))
		{
			Flush(1f);
		}
	}

	protected override void OnRowDeployed(int rowIndex)
	{
		AudioManager.PlayPuzzleSound("light_spawn", Board.Rows - rowIndex - 1, 7);
	}

	protected override bool AssertPhaseSuccess()
	{
		return exposedCount > 0;
	}

	// Sanitary
	public override int GetTimeLimit()
	{
		// With 3 halides at difficulty 0.5, this is 3 * (int)4.0 = 12. At difficulty 1.0 the
		// factor drops to (int)2.0 = 2.
		return halides.Count * (int)(4f * (1.5f - Puzzle.Difficulty));
	}

	public override bool IsSolvable(int lastCollisionIndex)
	{
		// With one halide left, the position counts as solvable if that halide is beside the board
		// limits or shares a row or column coordinate with the last collision. With more halides
		// it always counts as solvable.
		if (halides.Count == 1)
		{
			int[] lastCoords = Board.GetCoordsForIndex(lastCollisionIndex);

			return board.IsIndexBesideLimits(halides[0].Index) ||
					(lastCoords[0] == halides[0].Tile[0] ||
					lastCoords[1] == halides[0].Tile[1]);
		}
		return true;
	}
}
