/*
 * Runs the exposing tutorial. Build spawns a lux orb at the board center that plays the role of a
 * basic light, locks the puzzle and starts the "exposure_guide" story. The story's actions yield
 * halides and lights, then unlock play until every halide is exposed; Exposure's collision
 * handling performs the flush.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExposureGuide : Exposure
{
	private const string StorySequenceKey = "exposure_guide";

	private LuxBase lux;
	private LuxOrb luxAgent;

	protected override void Build()
	{
		luxAgent = agentManager.SpawnAtIndex(AgentKind.Lux, Board.Center) as LuxOrb;
		// The orb is given the light kind so that it can expose halides like any basic light.
		luxAgent.kind = AgentKind.BasicLight;
		lux = luxAgent.LuxBase;
		
		StoryManager.TellSequence(new SequenceDescriptor(StorySequenceKey, lux, TellerOptions.Default, Advance));
		Puzzle.Instance.Lock(true);
	}

	private void OnDestroy()
	{
		StoryManager.CancelAll();
	}

	private IEnumerator Advance(string action)
	{
		switch (action)
		{
			case "deploy_light":
				YieldHalides();
				// One light fewer than the number of halides is yielded, because the lux orb
				// already acts as a light.
				agentManager.YieldBatch(AgentKind.BasicLight, halides.Count - 1);
				Deploy();
				break;

			case "play":
				Puzzle.Instance.Lock(false);
				while (exposedCount != startHalideCount)
				{
					yield return null;
				}
				break;

			default:
				break;
		}
	}
}
