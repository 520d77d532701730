/*
 * Runs the scripted exposure sequence around the lux orb. Each marker action places an exposing
 * halide in the next corner and hints it. Each play action unlocks the board until one more
 * exposure is counted, and the exit action leaves the puzzle and frees the lux in the darkroom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExposurePlot : Exposure
{
	private int playStep;
	private int lastCorner;

	private LuxBase lux;
	private LuxOrb luxAgent;

	protected override void Build()
	{
		luxAgent = agentManager.SpawnAtIndex(AgentKind.Lux, Board.Center).GetComponent<LuxOrb>();
		lux = luxAgent.LuxBase;
		StoryManager.TellSequence(new SequenceDescriptor("exposure_plot", lux, TellerOptions.Default, Advance));
		Puzzle.Instance.Lock(true);
	}

	private IEnumerator Advance(string action)
	{
		switch (action)
		{
			case "deploy_marker_0":
			case "deploy_marker_1":
			case "deploy_marker_2":
				// lastCorner advances 0, 1, 2 across the three marker actions, so each marker goes
				// in a different corner.
				Halide halide = agentManager.YieldHalide(AgentKind.ExposingHalide, Board.GetCornerIndex(lastCorner));
				luxAgent.Hint(halide.Index);
				AppendHalide(halide);
				lastCorner++;
				break;

			case "play":
				Puzzle.Instance.Lock(false);
				// Waits until exposedCount moves past playStep. Incrementing playStep afterwards
				// means the next play action waits for the next exposure.
				while (exposedCount == playStep)
				{
					yield return null;
				}
				Puzzle.Instance.Lock(true);
				playStep++;
				break;

			case "exit":
				Puzzle.Instance.Exit();
				Darkroom.Instance.OnLuxFreed();
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Counts DestroysDestination collisions rather than TriggersHalide collisions and never
	/// flushes. The story's exit action ends this phase instead.
	/// </summary>
	public override void OnCollisionCompleted(CollisionType collisionType, int index)
	{
		if (collisionType == CollisionType.DestroysDestination)
		{
			exposedCount++;
			lux.Burst();
			AudioManager.PlayPuzzleSound("light_match");
		}
	}
}
