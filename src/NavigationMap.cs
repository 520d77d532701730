/*
 * Builds a static 11×11 grid of area Ids by walking the edges from area 0, so tiles of unreachable
 * areas stay -1. The walk also collects the first edge seen for each access key and hands them to
 * AccessManager. The static lookups then resolve a tile to its area's bounds or theme.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class NavigationMap : MonoBehaviour {

	public static Dictionary<int, NavigationArea> Areas;

	public NavigationArea DarkroomFloor1NavArea;

	private const int MapWidth = 11;

	private const int MapHeight = 11;

	public static int[,] Map = new int[MapWidth, MapHeight];

	[SerializeField]
	private NavigationArea[] areas;

	private void Awake()
	{
		// Initialize map with -1
		for (int row = 0; row < MapWidth; row++)
			for (int col = 0; col < MapHeight; col++)
				Map[row, col] = -1;
		
		Areas = new Dictionary<int, NavigationArea>();
		foreach (var area in areas)
			Areas.Add(area.Id, area);

		var accesses = new Dictionary<NavigationAccessKey, NavigationEdge>();
		// Area 0 must exist because the walk starts from it.
		BuildMap(Areas[0], ref accesses);

		AccessManager.Initialize(accesses);
	}

	/// <summary>
	/// A tile still at -1 has no entry in Areas, so this lookup throws.
	/// </summary>
	public static NavigationBounds GetBoundsForTile(int mapRow, int mapCol) => Areas[Map[mapRow, mapCol]].Bounds;

	public static NavigationBounds GetBoundsForArea(int areaId) => Areas[areaId].Bounds;

	public static Theme GetThemeForTile(int mapRow, int mapCol) => Areas[Map[mapRow, mapCol]].Theme;

	private void BuildMap(NavigationArea area, ref Dictionary<NavigationAccessKey, NavigationEdge> accesses)
	{
		// The area's origin tile doubles as the visited marker, which stops the walk from cycling
		// between neighbouring areas.
		if (Map[area.MapRow, area.MapCol] != -1)
			return;

		// Stamps every tile the area covers; for example, origin (2, 3) with width 2 and height 1
		// fills (2, 3) and (2, 4).
		for (var h = 0; h < area.Bounds.Height; h++)
			for (var w = 0; w < area.Bounds.Width; w++)
				Map[area.MapRow + h, area.MapCol + w] = area.Id;
		
		foreach (var edge in area.Edges)
		{
			if (edge == null || edge.AdjacentArea == null)
				continue;

			if (edge.AccessKey != NavigationAccessKey.None && !accesses.ContainsKey(edge.AccessKey))
				accesses.Add(edge.AccessKey, edge);

			BuildMap(edge.AdjacentArea, ref accesses);
		}
	}
}
