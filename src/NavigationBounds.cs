/*
 * Holds an area's position and size in room-section units and scales them by
 * Mansion.RoomSectionSize into world coordinates. For example, Pos (2, 1) with a section size of
 * (10, 5) gives WorldPos (20, 5).
 */
using System;
using UnityEngine;

[Serializable]
public class NavigationBounds {
	public int NavigationAreaId { get; set; }

	public bool[] Limits { get; set; }

	public Vector2 Pos;

	public Vector2 Size = Vector2.one;

	public Vector2 WorldPos => Vector2.Scale(Pos, Mansion.RoomSectionSize);

	public Vector2 WorldSize => Vector2.Scale(Size, Mansion.RoomSectionSize);
	
	public Vector2 WorldCenter => WorldRect.center;

	public Rect WorldRect => new Rect(WorldPos, WorldSize);

	/// <summary>
	/// Measured in section units, not world units.
	/// </summary>
	public float Width => Size.x;

	public float Height => Size.y;
}
