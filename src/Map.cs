/*
 * Builds the map screen from the mansion rooms. Unvisited rooms are hidden, visited ones show
 * their stars and completion, and the current room pulsates if it has been visited.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour {
	public MapRoom[] RoomMaps;
	
	Dictionary<Theme, MapRoom> roomMapDict;

	void Awake() {
		roomMapDict = new Dictionary<Theme, MapRoom>();
		foreach (MapRoom roomMap in RoomMaps) {
			Room mansionRoom = Mansion.Rooms[roomMap.Theme];
			if (!mansionRoom.State.HasBeenAccessed) {
				roomMap.gameObject.SetActive(false);
				continue;
			}
			roomMap.Populate(mansionRoom.EarnedStars, mansionRoom.StarCompletion);
			// Add throws if two map rooms share a theme.
			roomMapDict.Add(roomMap.Theme, roomMap);
		}

		if (roomMapDict.ContainsKey(Mansion.CurRoom.Theme)) {
			roomMapDict[Mansion.CurRoom.Theme].Pulsate();
		}
	}
}
