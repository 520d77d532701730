/*
 * Keeps one shared tally of free tiles and of agent counts per kind and variety, created on first
 * GetInstance. Board sizes and resets it once the paper is set up, and collisions add freed tiles
 * back.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardStats
{
	protected static BoardStats instance;

	protected int freeTileCount;
	protected Dictionary<AgentKind, int[]> agentCount = new Dictionary<AgentKind, int[]>(); // counts how many of each agent have been added to the board

	public static BoardStats GetInstance() {
		if(instance == null)
			instance = new BoardStats();
		return instance;
	}

	/// <summary>
	/// Zeroes each known kind's counts in place, keeping its array and key, and refills free tiles
	/// from Board.TotalTiles.
	/// </summary>
	public void Reset() {
		freeTileCount = Board.TotalTiles;
		foreach(KeyValuePair<AgentKind, int[]> entry in agentCount) {
			for(int i=0; i<entry.Value.Length; i++) {
				agentCount[entry.Key][i] = 0;
			}
		}
	}

	/// <summary>
	/// Amount may be negative: removing an agent from the board passes minus its worth.
	/// </summary>
	public void AddAgent(AgentKind kind, int variety = 0, int amount=1) {
		if(!agentCount.ContainsKey(kind)) {
			agentCount.Add(kind, new int[AgentManager.GetVarietyNumber(kind)]);
		}
		agentCount[kind][variety] += amount;
	}

	/// <summary>
	/// Expects the kind to have an array already, because this lookup does not create one.
	/// </summary>
	public int GetAgentVarietyCount(AgentKind kind, int variety) {
		return agentCount[kind][variety];
	}

	public int[] GetAgentCount(AgentKind kind) {
		if(!agentCount.ContainsKey(kind)) {
			agentCount.Add(kind, new int[AgentManager.GetVarietyNumber(kind)]);

			// reset values
			for(int i=0; i<agentCount[kind].Length; i++) {
				agentCount[kind][i] = 0;
			}
		}

		return agentCount[kind];
	}

	public void SetBoardCapacity(int totalTiles) {
		freeTileCount = totalTiles;
	}

	public void AddFreeSpace(int amount) {
		freeTileCount += amount;
	}

	public int GetFreeTileCount() {
		return freeTileCount;
	}
}
