using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Bath stage that gives each halide a random number of timed rounds and keeps at most a
/// difficulty-scaled count of them running at once; stopping halides become fixing halides when
/// completed.
/// </summary>
public class SealingBath : Bath
{
	// LATENT LIST ------------------------------
	// contains all the halides waiting to be the target of an agent
	private List<SerialHalide> latentHalides = new List<SerialHalide>();

	private int stoppedCount; // keeps track of how many stopping halides reached the complete state
	private int fixedCount; // keeps track of how many fixing halides reached the complete state
	private int curRunningRounds; // the number of halides that are currently on

	#region Event Handlers
	public override void OnCollisionEval(CollisionType collisionType, int index) {
		base.OnCollisionEval(collisionType, index);
		switch (collisionType) {
		case CollisionType.TriggersHalide2:
			SerialHalide halide = (SerialHalide)board.GridAgents[index];
			halide.StopCurrentRound();
			break;
		}
	}

	public override void OnCollisionCompleted(CollisionType collisionType, int index) {
		switch (collisionType) {
		case CollisionType.TriggersHalide2:
			{
				SerialHalide halide = (SerialHalide)board.GridAgents[index];
				halide.UpdateStateAfterTrigger();

				paper.HighlightZone(Board.Instance.GetHalideZone(index), halide.varietyColor);

				switch (halide._State) {
				case SerialHalide.State.Latent:
					// The 0.5 s wait lets the previous halide be destroyed before it re-enters the
					// queue, so the running cap is not exceeded and no duplicate agent is created
					// at the same tile.
					StartCoroutine(DelayedAddToLatents(halide)); // we gotta wait until the previous halide is actually destroyed before we add it to the unprocessed list and trigger the next round, so we don't end up exceeding the max num of rounds or attempting to create a duplicate agent in a location
					break;
				case SerialHalide.State.Completed:
					if(halide.kind == AgentKind.StoppingHalide) {
						// A completed stopping halide is swapped for a fixing halide at the same
						// index with its rounds reset, so each zone goes through both stages.
						SerialHalide ringerHalide = (SerialHalide)ReplaceHalideKindAtIndex(AgentKind.FixingHalide, index);
						ringerHalide.StateChange(SerialHalide.State.Latent);
						StartCoroutine(DelayedAddToLatents(ringerHalide)); // we gotta wait until the previous halide is actually destroyed before we add it to the unprocessed list and trigger the next round, so we don't end up exceeding the max num of rounds or attempting to create a duplicate agent in a location
						stoppedCount++;
					}
					else if(halide.kind == AgentKind.FixingHalide) {
						RemoveHalide(index, true);
						fixedCount++;
					}
					halide.DestroyCustom();

					PerformActiveResourceCheck(
						Pair.New(AgentKind.BasicStopper, AgentKind.StoppingHalide),
						Pair.New(AgentKind.BasicFixer, AgentKind.FixingHalide)
					);
					break;
				}

				AudioManager.PlayPuzzleSound("bubble_infuse", UnityEngine.Random.Range(1, 4));
				ActivateNextHalideSet();
				Clutter();
			}
			break;
		}

		// Flushing only once every halide is gone; phase-end checks are left to the success
		// indicator after the flush.
		if (halides.Count == 0) {
			Flush(0f); // We gonna let the success indicator check for phase endings after our flushing finishes.
		}
	}

	public void OnHalideRoundTimedOut(SerialHalide halide) {
		switch (halide._State) {
		// Still latent means the trigger point was never reached, so the halide is queued again
		// for another round.
		case SerialHalide.State.Latent: // if it's still latent, then it means that it still didn't reach the trigger point (productive needs of the halide weren't met)
			latentHalides.Add(halide); // let's stick it back in the line
			break;
		// Failed means it was triggered but not completed in time; it leaves the board instead of
		// being retried.
		case SerialHalide.State.Failed: // if it's failed, then it means that it has reached the trigger point already, in which case we remove it outright
			RemoveHalide(halide.Index, true);
			halide.DestroyCustom();
			break;
		}

		ActivateNextHalideSet();
	}

	#endregion
	#region Public Functions
	/// <summary>
	/// The phase counts as successful only while no fixing halide has completed.
	/// </summary>
	protected override bool AssertPhaseSuccess() {
		return fixedCount == 0;
	}

	/// <summary>
	/// Base of 10 seconds plus per-halide worth time, skipping locked halides. Example: two
	/// unlocked halides of worth 1 at difficulty 0.5 give 10 + 3 + 3 = 16.
	/// </summary>
	public override int GetTimeLimit() {
		int time = 10; // base value

		for(int i=0; i<halides.Count; i++) {
			if(halides[i].IsLocked) {
				continue;
			}

			time += GetExtraTimeForWorth(halides[i].Worth);
		}

		return time;
	}
	#endregion
	#region Private Functions
	protected override void Build() {
		base.Build();

		foreach(SerialHalide h in halides) {
			h.Init(GetRandomRoundCount());
			h.StateChange(SerialHalide.State.Latent);

			latentHalides.Add(h);
		}

		ActivateNextHalideSet();

		// Runs after the first activation, so the rounds already started exist before clutter is
		// placed.
		Clutter(-1, false);
	}

	/// <summary>
	/// Starts rounds on randomly chosen latent halides until the running count reaches the cap,
	/// then removes the started ones from the latent list.
	/// </summary>
	private void ActivateNextHalideSet() {
		if(latentHalides.Count > 0) {
			List<int> activeIndeces = new List<int>();
			for(int i=0; i<latentHalides.Count; i++) {
				activeIndeces.Add(i);
			}

			// Cap is 40% of halides scaled by difficulty, never below 2. Example: 10 halides at
			// difficulty 0.5 give (int)2.0 = 2.
			int maxRounds = Mathf.Max((int)(halides.Count * Puzzle.Difficulty * 0.4f), 2);
			Debug.Log("Max Rounds: " + maxRounds + "  puzzle.GridHalides.Count: " + halides.Count);

			// Every halide not in the latent list is treated as running, so the count is
			// recomputed here rather than carried over.
			curRunningRounds = halides.Count - latentHalides.Count;
			Debug.Log("Cur Running Rounds: " + curRunningRounds);

			List<int> usedIndeces = new List<int>();
			while(activeIndeces.Count > 0) {
				if(curRunningRounds < maxRounds) {
					// Picking from activeIndeces and removing the pick keeps any latent entry from
					// being started twice in one pass.
					int ai = UnityEngine.Random.Range(0, activeIndeces.Count);
					latentHalides[activeIndeces[ai]].StartRound(OnHalideRoundTimedOut);
					usedIndeces.Add(activeIndeces[ai]);
					activeIndeces.RemoveAt(ai);
					curRunningRounds++;
				}
				else {
					break;
				}
			}

			for(int i=0; i<usedIndeces.Count; i++) {
				Debug.Log("latentHalides entry " + usedIndeces[i] + " removed. [index was: " + latentHalides[usedIndeces[i]].Index +"]");
				// Removing shifts later list positions down by one, so every still-pending index
				// above the removed one is decremented to keep pointing at the same halide.
				latentHalides.RemoveAt(usedIndeces[i]);
				for (int j = i + 1; j < usedIndeces.Count; j++) {
					if (usedIndeces[j] > usedIndeces[i])
						usedIndeces[j]--;
				}
			}

			PerformActiveResourceCheck(
				Pair.New(AgentKind.BasicStopper, AgentKind.StoppingHalide),
				Pair.New(AgentKind.BasicFixer, AgentKind.FixingHalide)
			);
		}
		else {
			Debug.Log("Latent Halide Count happen to be zero this time. Waiting for more to come...");
		}
	}

	/// <summary>
	/// Only the seconds are applied; the colour and position are not used.
	/// </summary>
	private void AddExtraTime(int secs, Color UIColor, Vector3 pos) {
		Timer.Instance.Add(secs);
	}

	private IEnumerator DelayedAddToLatents(SerialHalide halide) {
		yield return new WaitForSeconds(0.5f);

		latentHalides.Add(halide);
		Debug.Log("[DelayedAddToLatents] latent #:" + latentHalides.Count + "   grid: "+halides.Count);
		// Reactivates only when every halide is latent, that is, no round is still running to
		// trigger the next activation.
		if (halides.Count - latentHalides.Count == 0)
			ActivateNextHalideSet();
	}

	private int GetRandomRoundCount() {
		// Upper bound is exclusive: at difficulty 0.5 this yields 1 only; at difficulty 1 it
		// yields 1 to 4.
		return UnityEngine.Random.Range(1, 1 + (int)(Puzzle.Difficulty * 4));
	}

	/// <summary>
	/// Per-worth seconds shrink with difficulty but stay between 3 and 6. Example: difficulty 0.25
	/// gives 4.5 per worth, so worth 2 rounds to 9.
	/// </summary>
	private int GetExtraTimeForWorth(int worth) {
		return Mathf.RoundToInt(
			Mathf.Clamp(6f * (1 - Puzzle.Difficulty), 3f, 6f) //time indices range from 3 to 6
			* worth
		);
	}
	#endregion
}
