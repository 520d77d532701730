/*
 * Moves an agent one step, or slides it along a direction on the board grid, and resolves what
 * happens when it meets another agent. MoveTileContentTowardDir finds where the move stops.
 * EvalCollision then picks a collision type and updates Board and BoardStats at once. It starts
 * the agent's animation and, after that animation's duration, notifies Bath. Lock holds back plain
 * slides and completion notices.
 */
using UnityEngine;
using System.Collections;

public class CollisionController : MonoBehaviour
{
	private Board board;
	private bool isLocked;

	#region Lifecycle Functions
	void Start() {
		board = Board.Instance;
	}
	#endregion
	#region Public Functions
	public void MoveTileContentTowardDir(int index, int dir) { // this is literally for motion. We don't call this when we're moving but not dispalcing. i.e. Teleports
		// The first step uses the agent's own Neighbors, which Board resets from GridNeighbors on
		// each displacement.
		int dest = board.GridAgents[index].Neighbors[dir];

		if(dest != -1) {
			Agent destAgent = board.GridAgents[dest];

			int sourceIndex = index;
			int colDist = 1;

			int curIndex = dest;
			// Example with dir pointing right: an agent at 0, tiles 1 and 2 empty and tile 3
			// occupied ends the loop with curIndex 3, sourceIndex 2 and colDist 3. If the tiles
			// stay empty up to the border, curIndex stops on the last empty tile, and the move
			// becomes a plain relocation there.
			if(destAgent == null) { // If the destination is empty, we check how far the agent can slide along the empty tiles
				while(board.GridNeighbors[curIndex][dir] != -1 && board.GridAgents[curIndex] == null) {
					sourceIndex = curIndex;
					curIndex = board.GridNeighbors[curIndex][dir];
					colDist++;
				}
			}

			EvalCollision(index, curIndex, sourceIndex, colDist, dir);
		}
		else { // if the direction we're trying to access doesn't have a neighbor, then we do not attempt to initiate any transitions
			PerformIneffectualAttempt(board.GridAgents[index], dir);
		}
	}
	#endregion
	#region Private Functions			
	private void EvalCollision(int sourceIndex, int collisionIndex, int prevToColIndex = -1, int colDist = 0, int dir = -1) {
		// Integer halving makes the duration grow once every two tiles: colDist 1 gives 0.13 s,
		// while 2 and 3 give 0.26 s.
		float collisionTimeDur = ((colDist/2 + 1) * 0.13f);


		CollisionType colType = CollisionType.NoReaction;
		Agent sourceAgent = board.GridAgents[sourceIndex];

		if(board.GridAgents[collisionIndex] != null) {
			Agent collisionAgent = board.GridAgents[collisionIndex];

			colType = GetCollisionType(sourceAgent, collisionAgent);

			if(colType == CollisionType.NoReaction) {
				// A blocked slide ends on the last empty tile before the obstacle. A blocked
				// adjacent move only plays the failed-attempt animation.
				if(colDist > 1) {
					PerformIneffectualCollision(sourceAgent, prevToColIndex, collisionTimeDur);
				}
				else {
					PerformIneffectualAttempt(sourceAgent, dir);
				}
			}
			else {
				switch(colType) {
				// The destination is removed before the source is displaced. Displacement writes
				// the source into collisionIndex, so removing the destination afterwards by its
				// index would clear the source instead. Combines skips the stats record for the
				// consumed agent.
				case CollisionType.DestroysDestination:
					board.RemoveAgentFromGrid(collisionAgent);
					board.DisplaceAgentToIndex(sourceAgent, collisionIndex);
					BoardStats.GetInstance().AddFreeSpace(1);
					break;
				case CollisionType.Combines:
					board.RemoveAgentFromGrid(collisionAgent, record: false);
					board.DisplaceAgentToIndex(sourceAgent, collisionIndex);
					BoardStats.GetInstance().AddFreeSpace(1);
					break;
				case CollisionType.DestroysSource:
				case CollisionType.InfusesDestination:
				case CollisionType.TriggersHalide2:
					board.RemoveAgentFromGrid(sourceAgent);
					BoardStats.GetInstance().AddFreeSpace(1);
					break;
				case CollisionType.DestroysBoth:
					board.RemoveAgentFromGrid(sourceAgent);
					board.RemoveAgentFromGrid(collisionAgent);
					BoardStats.GetInstance().AddFreeSpace(2);
					break;
				case CollisionType.TriggersHalide:
					board.RemoveAgentFromGrid(sourceAgent);
					Bath.Instance.RemoveHalide(collisionIndex);
					// Two tiles are freed: the source, and the halide that Bath removes.
					BoardStats.GetInstance().AddFreeSpace(2);
					break;
				case CollisionType.AdoptsDestination:
					board.RemoveAgentFromGrid(collisionAgent);
					board.DisplaceAgentToIndex(sourceAgent, collisionIndex);
					BoardStats.GetInstance().AddFreeSpace(1);
					break;
				}

				// A type with no case above, such as CreatesChainReaction, leaves the grid
				// untouched but still reaches these notifications.
				Bath.Instance.OnCollisionEval(colType, collisionIndex);
				sourceAgent.PerformCollision(colType, collisionTimeDur, collisionIndex, collisionAgent);
				StartCoroutine(CollisionCompletionRoutine(collisionTimeDur, colType, collisionIndex));
			}
		}
		else { // possible relocation
			PerformIneffectualCollision(sourceAgent, collisionIndex, collisionTimeDur);
		}
	}

	private static CollisionType GetCollisionType(Agent sourceAgent, Agent collisionAgent) {
		CollisionType colType = CollisionType.NoReaction;

		// A locked destination never reacts. When kind and variety match, chaining takes
		// precedence over combining. Otherwise a halide destination decides, or a bubble source
		// decides for a carriable destination.
		if(!collisionAgent.IsLocked) {
			if(collisionAgent.kind == sourceAgent.kind && collisionAgent.variety == sourceAgent.variety) {
				if(sourceAgent.isChainable) {
					colType = CollisionType.CreatesChainReaction;
				}
				else if(sourceAgent.isCombinable) {
					colType = CollisionType.Combines;
				}
			}
			else {
				switch(collisionAgent.type) {
				case AgentType.Halide:
					colType = collisionAgent.EvalCustomCollision(sourceAgent);
					break;
				default:
					if(sourceAgent.type == AgentType.Bubble && collisionAgent.canBeCarried) {
						colType = sourceAgent.EvalCustomCollision(collisionAgent);
					}
					break;
				}
			}
		}
		else {
			Debug.Log("Collision agent is locked");
		}

		return colType;
	}

	// builder functions
	private IEnumerator CollisionCompletionRoutine(float collisionTime, CollisionType collisionType, int index) {
		yield return new WaitForSeconds(collisionTime);

		// The grid changes were already applied, so Lock only holds back this completion notice.
		if(!isLocked)
			Bath.Instance.OnCollisionCompleted(collisionType, index);
	}

	/// <summary>
	/// Destroys the agents' objects to match the grid removals that EvalCollision makes for the
	/// same type.
	/// </summary>
	public static void OnCollisionPerformed(CollisionType colType, Agent sourceAgent, Agent collisionAgent) {
		switch(colType) {
		case CollisionType.DestroysBoth:
		case CollisionType.TriggersHalide:
			sourceAgent.DestroyCustom();
			collisionAgent.DestroyCustom();
			break;
		case CollisionType.DestroysSource:
		case CollisionType.InfusesDestination:
		case CollisionType.TriggersHalide2:
			sourceAgent.DestroyCustom();
			break;
		case CollisionType.DestroysDestination:
		case CollisionType.Combines:
			collisionAgent.DestroyCustom();
			break;
		case CollisionType.AdoptsDestination:
			sourceAgent.Adopt(collisionAgent);
			break;
		}
	}

	private void PerformIneffectualCollision(Agent sourceAgent, int destIndex, float collisionTime) {
		// While locked, a slide neither moves the agent nor notifies Bath.
		if(isLocked)
			return;

		board.DisplaceAgentToIndex(sourceAgent, destIndex);
		sourceAgent.PerformCollision(CollisionType.NoReaction, collisionTime, destIndex, null);

		Bath.Instance.OnIneffectualCollision(destIndex);
	}

	private void PerformIneffectualAttempt(Agent sourceAgent, int dir) {
		sourceAgent.AttemptImpossibleMove(dir);

		Bath.Instance.OnIneffectualAttempt();
	}

	public void Lock(bool value) {
		isLocked = value;
	}

	#endregion
}
