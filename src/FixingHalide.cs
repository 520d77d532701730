/*
 * A serial halide with a pentagon marker that reports the second halide collision type. Its marker
 * fades in only to the locked alpha of 0.2.
 */
using UnityEngine;

public class FixingHalide : SerialHalide
{
    public override void LateInit(int goal = -1)
    {
        base.LateInit(goal);
        marker = AgentManager.ProduceHalideMarker(Halide.MarkerShape.Pentagon, transform.position, MarkerScale, varietyColor, markerLineTexture, true);
        deploymentAlpha = LockedAlpha;
    }

    protected override CollisionType DetermineCollisionType()
    {
        return CollisionType.TriggersHalide2;
    }
}
