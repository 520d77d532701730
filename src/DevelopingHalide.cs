/*
 * A halide whose marker shape follows its variety: 1 is a triangle, 2 a circle, 3 a hexagon and
 * anything else a square. The base LateInit runs first to set the worth, and the marker is created
 * fully transparent.
 */
using UnityEngine;

public class DevelopingHalide : Halide
{
    public override void LateInit(int goal = -1)
    {
        base.LateInit(goal);

        // Decide shape for marker by variety, akin to developers
        MarkerShape shape = MarkerShape.Square;
        switch (variety)
        {
            case 1:
                shape = MarkerShape.Triangle;
                break;
            case 2:
                shape = MarkerShape.Circle;
                break;
            case 3:
                shape = MarkerShape.Hexagon;
                break;
        }

        marker = AgentManager.ProduceHalideMarker(shape, transform.position, MarkerScale, varietyColor, markerLineTexture, true);
    }
}
