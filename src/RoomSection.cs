/*
 * Room section whose Center is its position plus half its scale, converted to world space.
 */
using UnityEngine;

public class RoomSection : AbstractMansionComponent {

	public int Id;

	public Room ParentRoom { get; set; }

	public Vector3 Center => transform.position + (scale * 0.5f).MansionToWorldPoint();

	public DoorDivision LockedDiv;

	public bool IsExternalExitRoute;
}
