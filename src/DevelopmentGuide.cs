/*
 * Runs the developing tutorial. Build skips the normal setup and hands control to the "dev_guide"
 * story sequence, which calls Advance with each named action. The play actions unlock the puzzle
 * and wait each frame for counters that OnCollisionCompleted updates; the full developing setup
 * runs only in the deploy_full action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DevelopmentGuide : Development
{
	private const string StorySequenceKey = "dev_guide";

	private int combinations;
	private int triggeredCount;
	private bool inPlayMode;

	protected override void Build()
	{
		// Counts the halide list as it stands, before any halides are yielded. The deploy_full
		// action later runs Development.Build, which sets this again.
		exposedCount = halides.Count;
		StoryManager.TellSequence(new SequenceDescriptor(StorySequenceKey, Advance));
		StoryManager.Continue();
	}

	private void OnDestroy()
	{
		// Cancels the story sequence so it does not keep driving a destroyed bath.
		StoryManager.CancelAll();
	}

	private IEnumerator Advance(string action)
	{
		switch (action)
		{
			case "deploy_demo_agents":
				// Yields four developers of variety 0 and three of variety 1 without deploying
				// them, adds three bubbles, then reveals them all row by row.
				agentManager.YieldBatch(AgentKind.BasicDeveloper, 4, false, 0);
				agentManager.YieldBatch(AgentKind.BasicDeveloper, 3, false, 1);
				Clutter(3, true);
				Deploy();
				break;

			case "play_combine":
				Puzzle.Instance.Lock(false);
				// Keeps the board unlocked until the player has made five combinations, checking
				// once per frame.
				while (combinations < 5)
				{
					yield return null;
				}
				Puzzle.Instance.Lock(true);
				break;

			case "deploy_demo_halides":
				HalideBatchDescriptor halideBatchDescr = new HalideBatchDescriptor(AgentKind.BasicDeveloper, 2);
				halideBatchDescr.SetVarieties(new int[] { 0, 1 });
				// The goals 4 and 3 match the number of developers yielded for varieties 0 and 1
				// in deploy_demo_agents.
				halideBatchDescr.SetGoals(new int[] { 4, 3 });
				List<Halide> demoHalides = agentManager.RandomYieldHalides(halideBatchDescr);

				// The demo bubbles are cleared first, then each demo halide is surrounded with
				// fresh bubbles before deployment.
				FlushKind(AgentKind.BasicBubble);
				foreach (var halide in demoHalides)
				{
					agentManager.FillNeighbors(halide.Index, AgentKind.BasicBubble);
				}
				Deploy();
				break;

			case "play_trigger":
				Puzzle.Instance.Lock(false);
				while (triggeredCount < 2)
				{
					yield return null;
				}
				Puzzle.Instance.Lock(true);
				break;

			case "deploy_full":
				// Calls Development.Build, which gathers the real halides, tops up developers and
				// may clutter the board.
				base.Build();
				Deploy();
				break;

			case "play":
				Puzzle.Instance.Lock(false);
				inPlayMode = true;
				// Resets the counter so that only triggers during free play count toward
				// board.TotalHalides. The tutorial is then marked complete and the bath flushes.
				triggeredCount = 0;
				while (triggeredCount < board.TotalHalides)
				{
					yield return null;
				}
				SaveManager.GameState.TutorialCompleted = true;
				Puzzle.Instance.Lock(true);
				Flush();
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Does not call the base method, so no Flush comes from here. Zones are developed only once
	/// the play action has set inPlayMode.
	/// </summary>
	public override void OnCollisionCompleted(CollisionType collisionType, int index)
	{
		switch (collisionType)
		{
			case CollisionType.Combines:
				combinations++;
				break;

			case CollisionType.TriggersHalide:
				triggeredCount++;
				AudioManager.PlayPuzzleSound("bubble_infuse", Random.Range(1, 4));
				if (inPlayMode)
				{
					paper.DevelopZone(board.GetHalideZone(index));
					PerformActiveResourceCheck(AgentKind.BasicDeveloper, AgentKind.DeveloperHalide);
				}
				break;
		}
	}
}
