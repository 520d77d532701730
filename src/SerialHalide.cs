/*
 * A halide that is played over several rounds. Init sets the round count and locks it, and
 * StartRound gives it a new worth after the first round and unlocks it, optionally timing the
 * round. At the end of a timed round or after a trigger, EvalCompletionDiagnosis compares success
 * against elapsed rounds to move the halide to Latent, Failed or Completed.
 */
using UnityEngine;
using System.Collections;
using System;

public class SerialHalide : Halide
{
	public enum CompletionDiagnosis { Possible, Impossible, Done };
	public enum State { Latent, Active, Failed, Completed }

	public bool roundsAreTimed;

	protected State state;
	protected int curRound;
	protected int successfulRoundCount;
	protected int roundCount = 1;
	protected Coroutine roundCoroutine;

	public State _State
	{
		get { return state; }
	}

	public void Init(int roundCount)
	{
		this.roundCount = roundCount;
		curRound = successfulRoundCount = 0;
		isLocked = true;
	}

	public void StartRound(Action<SerialHalide> callback)
	{
		curRound++;
		// The first round keeps the worth the halide was created with. Later rounds reroll it.
		if (curRound > 1) Worth = GetAutomaticGoal(); // new Worth after 1st round

		StateChange(State.Active);

		// Start round routine.
		if (roundsAreTimed) roundCoroutine = StartCoroutine(RoundRoutine(callback));
	}

	public void StopCurrentRound()
	{
		if (roundCoroutine != null)
		{
			StopCoroutine(roundCoroutine);
			Debug.Log("Round has been stopped at Halide-index: " + index);
		}
	}

	// @ a specific index/count/worth, count as 1 round.
	protected IEnumerator RoundRoutine(Action<SerialHalide> callback)
	{
		// With worth 2 at difficulty 0.5, the round lasts 2 * (3 + 2) = 10 seconds.
		yield return new WaitForSeconds(worth * (3f + 4f * (1 - Puzzle.Difficulty)));
		var diagnosis = EvalCompletionDiagnosis();
		Debug.Log("Diagnosis @ end of RoundRoutine: " + diagnosis.ToString() + " [index:" + index + "]");
		// A Done result here leaves the state unchanged, but the callback is still invoked.
		switch (diagnosis)
		{
			case CompletionDiagnosis.Possible: StateChange(State.Latent); break;
			case CompletionDiagnosis.Impossible: StateChange(State.Failed); break;
		}
		callback(this);
	}

	public void UpdateStateAfterTrigger()
	{
		successfulRoundCount++;
		var diagnosis = EvalCompletionDiagnosis();
		Debug.Log("Diagnosis @ UpdateStateAfterTrigger: " + diagnosis.ToString() + " [index:" + index + "]");
		switch (diagnosis)
		{
			case CompletionDiagnosis.Done: StateChange(State.Completed); break;
			case CompletionDiagnosis.Possible: StateChange(State.Latent); break;
		}
	}

	protected CompletionDiagnosis EvalCompletionDiagnosis()
	{
		// With 4 rounds at difficulty 0.5, two successes give 0.5, which is Done. Three rounds
		// played with no success give 0.75 - 0 > 0.5, which is Impossible.
		var roundProgress = (float)successfulRoundCount / roundCount;
		var totalTime = (float)curRound / roundCount;
		if (roundProgress >= Puzzle.Difficulty)
			return CompletionDiagnosis.Done;
		if (totalTime - roundProgress > (1 - Puzzle.Difficulty))
			return CompletionDiagnosis.Impossible;
		return CompletionDiagnosis.Possible;
	}

	public void StateChange(State nextState)
	{
		// Latent locks the halide and Active unlocks it. Failed and Completed leave the lock as it
		// is.
		switch (nextState) {
			case State.Latent: Lock(true); break;
			case State.Active: Lock(false); break;
			default: break;
		}
		state = nextState;
	}

	protected override int GetAutomaticGoal()
	{
		// The integer Random.Range excludes its upper bound: at difficulty 0.6 this is Range(1,
		// 4), giving 1 to 3.
		return UnityEngine.Random.Range(1, 1 + Mathf.RoundToInt(5 * Puzzle.Difficulty));
	}
}
