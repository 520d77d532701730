/*
 * One side of a passage between navigation areas. Locking it also locks the matching edge in the
 * adjacent area and saves the state under its access key.
 */
using UnityEngine;

[System.Serializable]
public class NavigationEdge {

	[SerializeField]
	private bool isLocked;

	[SerializeField]
	private NavigationAccessKey accessKey;

	public NavigationAccessKey AccessKey => accessKey;

	public bool IsLocked {
		get { return isLocked; }
		set {
			isLocked = value;
			AdjacentArea.Edges[CounterpartIndices[Index]].isLocked = value;
			
			var state = value ? NavigationAccessState.Locked : NavigationAccessState.Open;
			SaveManager.GameState.MansionState.SetAccessState(accessKey, state);
		}
	}

	private NavigationAccessState accessState;

	public NavigationArea AdjacentArea;

	public int Index;

	/// <summary>
	/// Maps each edge index to the opposite side: 0 pairs with 2, and 1 pairs with 3.
	/// </summary>
	public static readonly int[] CounterpartIndices = { 2, 3, 0, 1 };
	
}
