/*
 * An exposing halide drawn smaller, at 0.85 scale, with a circle marker sized to match.
 */
using UnityEngine;

public class ExposingHalide : Halide
{
    public override void LateInit(int goal = -1)
    {
        base.LateInit(goal);
        iniScale = deploymentScale = Vector3.one * 0.85f;
        marker = AgentManager.ProduceHalideMarker(Halide.MarkerShape.Circle, transform.position, deploymentScale, varietyColor, markerLineTexture, true);
    }
}
