/*
 * Mansion component for walls, floors, ceilings and doors, holding per-type materials, its wall
 * faces and a layout kind.
 */
using UnityEngine;

public class Division : AbstractMansionComponent {

    public enum Type { SideWall, Floor, Ceiling, Door, MidFloor, FrontDoor }
    protected enum LayoutType { Horizontal, Vertical, Frontal }

    public Material[] materials = new Material[3];
    public Type type;
    public WallFace[] faces;

    protected LayoutType layoutType;
}
