using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Board : MonoBehaviour
{
	public static Vector2 Dimensions;
	public static float Aspect;
	public static float DiagonalLength;

	public static int Cols;
	public static int Rows;
	public static int TotalTiles;

	public static Board Instance {
		get;
		private set;
	}

	public static RandomGenerator Randor {
		get;
		private set;
	}

	public static int Center {
		get {
			// Integer division picks the lower-right middle tile on even sizes: 4 by 4 gives 2*4 +
			// 2 = 10.
			return Rows/2 * Cols + Cols/2;
		}
	}

	private static int[] cornerIndices;

	public Agent[] GridAgents { // this represents the main grid. Each tile can either be NULL, or refer to an Agent
		get;
		private set;
	}
	public Vector3[] GridPos { // the main grid discretized into vector3 coordinates
		get;
		private set;
	}

	/// <summary>
	/// ONGOING HALIDE LIST.
	/// Holds the indices of halides that are currently allocated on the board. The rest (which are unallocated) are stored in the unprocessedHalideIndices list
	/// </summary>
	public List<int> OngoingHalideIndices {
		get;
		private set;
	}

	/// <summary>
	/// Filled once when zones are built and copied back into the ongoing list on every Reset, so
	/// its count is the total halide count.
	/// </summary>
	private List<int> backupHalideIndices = new List<int>(); // a replica of onGoingHalideIndices that is used when resetting

	/// <summary>
	/// UNPROCESSED HALIDE LIST
	/// these are the halides that have been removed from the GRID already
	/// </summary>
	private List<int> unprocessedHalideIndices = new List<int>();

	public int TotalUnprocessedHalides {
		get {
			return unprocessedHalideIndices.Count;
		}
	}

	public int TotalOngoingHalides {
		get {
			return OngoingHalideIndices.Count;
		}
	}

	public int TotalHalides {
		get {
			return backupHalideIndices.Count;
		}
	}

	public int[] RandomizedGrid { // a randomized numbering of the grid tiles. Used when certain arrangements require the concept of randomization (like GridHalides)
		get;
		private set;
	}

	public int[][] GridNeighbors {
		private set;
		get;
	}

	private BoardStats stats;
	private int[] neighborOffsets;

	private Dictionary<int, int[]> halideZones;


	#region Lifecycle Functions
	void Awake() {
		Instance = this;
		OngoingHalideIndices = new List<int>();
		
		Paper.SetupCompletedEvent += Paper_SetupCompletedEventHandler;
	}

	void OnDestroy() {
		Paper.SetupCompletedEvent -= Paper_SetupCompletedEventHandler;
	}
	#endregion
	#region Event Handlers
	/// <summary>
	/// Static grid sizes, the seeded generator and stats must be set before BuildGrid, which reads
	/// them and draws from the generator.
	/// </summary>
	private void Paper_SetupCompletedEventHandler(int cols, int rows) {
		Cols = cols;
		Rows = rows;
		TotalTiles = Cols * Rows;
		Aspect = (float)Cols / Rows;
		Dimensions = new Vector2(Cols, Rows);
		DiagonalLength = Mathf.Sqrt(Rows*Rows + Cols*Cols);

		// Seeding from the puzzle makes the randomized grid and zone layout repeat for the same
		// seed.
		Randor = new RandomGenerator(Puzzle.Seed);

		// setup stats
		stats = BoardStats.GetInstance();
		stats.SetBoardCapacity(TotalTiles);

		BuildGrid();

		// Corner indices
		cornerIndices = new int[] {
			0,
			Cols-1,
			(Rows-1)*Cols,
			Rows*Cols-1
		};

		Reset();
	}
	#endregion
	#region Public Functions
	public void Reset() {
		OngoingHalideIndices.Clear();
		for(int i=0; i<backupHalideIndices.Count; i++) {
			OngoingHalideIndices.Add(backupHalideIndices[i]);
		}
		unprocessedHalideIndices.Clear();
		stats.Reset();
	}

	public static int GetRandomCornerIndex() {
		// Range is used with an exclusive upper bound of 4, covering all four corners.
		return cornerIndices[Randor.Range(0, 4)];
	}

	public static int GetCornerIndex(int index) {
		return cornerIndices[Mathf.Clamp(index, 0, 3)];
	}

	/// <summary>
	/// The new tile is written before the old one is cleared; agent.Index still holds the old tile
	/// until SetTile runs.
	/// </summary>
	public void DisplaceAgentToIndex(Agent agent, int newIndex) {
		GridAgents[newIndex] = agent;
		GridAgents[agent.Index] = null;
		agent.SetTile(newIndex);

		// recalc neighbors
		agent.Neighbors = GridNeighbors[newIndex];
	}

	public void RemoveAgentFromGrid(Agent agent, bool record = true) {
		GridAgents[agent.Index] = null;

		if(record) {
			BoardStats.GetInstance().AddAgent(agent.kind, agent.variety, -agent.Worth);
		}
	}

	public void RemoveAgentFromGrid(int index, bool record = true) {
		if(record && GridAgents[index] != null) {
			BoardStats.GetInstance().AddAgent(GridAgents[index].kind, GridAgents[index].variety, -GridAgents[index].Worth);
		}

		GridAgents[index] = null;
	}

	public void RemoveHalideFromOnGoing(int halideIndex) {
		OngoingHalideIndices.Remove(halideIndex);
		unprocessedHalideIndices.Add(halideIndex);
	}

	public bool IsIndexBesideLimits(int index) {
		foreach(int neighbor in GridNeighbors[index]) {
			// A -1 neighbour means the tile has at least one direction leading off the grid.
			if(neighbor == -1) {
				return true;
			}
		}
		return false;
	}

	public static int[] GetCoordsForIndex(int index) {
		return new int[] {
			index % Cols, //x, col
			index / Cols  //y, row
		};
	}

	public static int[] GetDistBetweenTiles(int indexA, int indexB) {
		int[] coordA = GetCoordsForIndex(indexA);
		int[] coordB = GetCoordsForIndex(indexB);

		return new int[]  {
			coordB[0] - coordA[0],
			coordB[1] - coordA[1]
		};
	}

	public int? FindAgentOfType(AgentType type) {
		Agent agent = System.Array.Find<Agent>(GridAgents, a => a != null && a.type == type);
		return agent != null ? agent.Index : (int?)null;
	}
	#endregion
	#region Private Functions
	private void BuildGrid() {
		GridPos = new Vector3[Rows * Cols];
		GridAgents = new Agent[Rows * Cols];

		// Index k here is the direction number used by collision offsets; neighbour arrays are
		// stored in adequateDirIndices order instead.
		neighborOffsets = new int[] { // the given order of the neighbor offsets is according to our collision offsets - the directions
			-Cols-1,  //0
			 -1,      //1
			 Cols-1,  //2
			-Cols    ,//3
			 Cols    ,//4
			-Cols+1  ,//5
			 1       ,//6
			 Cols+1   //7
		};
		GridNeighbors = new int[Rows * Cols][];
		// Neighbour slot k holds offset adequateDirIndices[k], so callers index Neighbors by this
		// reordered direction.
		int[] adequateDirIndices = new int[] {4,6,3,1,2,7,5,0}; // this order, based on the above enumeration, reflects the clockwise-style order for neighborOffsets

		bool adequateNesting;
		int index;
		for(int i=0; i<Rows; i++) {
			for(int j=0; j<Cols; j++) {
				index = i * Cols + j;

				// POSITION DATA
				GridPos[index] = new Vector3(j,i);

				// NEIGHBOUR DATA
				int[] neighbors = new int[neighborOffsets.Length];
				for(int k=0; k<neighborOffsets.Length; k++) {
					// check for adequate nesting
					adequateNesting =
						(j == 0 && adequateDirIndices[k] > 2) || 
						(j == Cols - 1 && adequateDirIndices[k] < 5) ||
						(j>0 && j<Cols-1);

					int offset = index + neighborOffsets[adequateDirIndices[k]];
					if (adequateNesting && offset >= 0 && offset < TotalTiles) {
						neighbors[k] = offset;
					}
					else {
						neighbors[k] = -1;
					}
				}
				GridNeighbors[index] = neighbors;
			}
		}

		// Randomized grid
		List<int> elemPool = new List<int>();
		for(int i=0; i<TotalTiles; i++) {
			elemPool.Add(i);
		}
		RandomizedGrid = new int[TotalTiles];
		// Draw-without-replacement from the pool yields a permutation of all tile indices.
		for(int i=0; i<TotalTiles; i++) {
			int randomElemIndex = Randor.Range(0, elemPool.Count);
			RandomizedGrid[i] = elemPool[randomElemIndex];
			elemPool.RemoveAt(randomElemIndex);
		}

		// Build GRID HALIDES - halide zones!
		BuildHalideLocationsAndZones();
	}

	/// <summary>
	/// Sets up the locations of each of the grid halides. Essentially, the locations of the main grid are matrixed according to the number of grid halides available
	/// </summary>
	private void BuildHalideLocationsAndZones() {
		// First we need to determine the number of spots we dealing with
		int[] zoneMatrixDims = new int[] {
			Randor.Range (
				Mathf.Clamp(Mathf.RoundToInt(Puzzle.Difficulty * Rows * 0.5f), 2, Rows/2 + 1), 
				Mathf.Clamp((int)(Puzzle.Difficulty * Rows), 3, Rows-2)
			),
			Randor.Range (
				Mathf.Clamp(Mathf.RoundToInt(Puzzle.Difficulty * Cols * 0.5f), 2, Cols/2 + 1), 
				Mathf.Clamp((int)(Puzzle.Difficulty * Cols), 3, Cols-2)
			)
		};
		// Largest height and width a non-final zone may take, so the earlier bands cannot use up
		// the grid.
		int[] availableZone = new int[] {
			Rows / zoneMatrixDims[0],
			Cols / zoneMatrixDims[1]
		};

		int[] zoneSize, lastStart, zoneStart;
		lastStart = new int[2];
		halideZones = new Dictionary<int, int[]>();

		for(int i=zoneMatrixDims[0]-1; i>=0; i--) {
			zoneSize = new int[2];
			// The final band (i == 0) takes every remaining row, so zones always cover the grid to
			// its bottom edge; columns below do the same.
			zoneSize[0] = (i!=0) ? Randor.Range(1, availableZone[0]+1) : Rows-lastStart[0];
			lastStart[1] = 0;

			for(int j=zoneMatrixDims[1]-1; j>=0; j--) {
				zoneSize[1] = (j!=0) ? Randor.Range(1, availableZone[1]+1) : Cols-lastStart[1];
				zoneStart = new int[2] { lastStart[0], lastStart[1] };

				int[] chosenZonePool = new int[zoneSize[0]*zoneSize[1]];
				for(int y=0; y<zoneSize[0]; y++) {
					for(int x=0; x<zoneSize[1]; x++) {
						int zoneAbsIndex = (zoneStart[0] + y) * Cols + zoneStart[1] + x;

						chosenZonePool[y*zoneSize[1] + x] = zoneAbsIndex; // this also adds by rows! (because the array is a 1-dimensional array)
					}
				}

				// The halide sits on a random tile inside its own zone, and that tile index is the
				// zone's dictionary key.
				int randomInsertion = (zoneStart[0] + Randor.Range(0, zoneSize[0])) * Cols + (zoneStart[1] + Randor.Range(0, zoneSize[1]));
				backupHalideIndices.Add(randomInsertion);
				halideZones.Add(randomInsertion, chosenZonePool);

				lastStart[1] = lastStart[1] + zoneSize[1];
			}

			lastStart[0] = lastStart[0] + zoneSize[0];
		}
	}

	public int[] GetHalideZone(int halideIndex) {
		// Returns null for an index that is not a zone's halide tile.
		return halideZones.ContainsKey(halideIndex) ? halideZones[halideIndex] : null;
	}
	#endregion
}
