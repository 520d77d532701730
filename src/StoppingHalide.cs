/*
 * A serial halide drawn with a diamond marker. It deploys at reduced alpha while locked, and its
 * collisions always report TriggersHalide2.
 */
using UnityEngine;

public class StoppingHalide : SerialHalide
{
	public override void LateInit (int goal = -1)
	{
		base.LateInit (goal);
		marker = AgentManager.ProduceHalideMarker(MarkerShape.Diamond, transform.position, MarkerScale, varietyColor, markerLineTexture, true);
	}
		
	protected override void OnDeploy ()
	{
		// Set before the base call so that the base deploy uses this alpha.
		deploymentAlpha = isLocked ? LockedAlpha : 1f;
		base.OnDeploy ();
	}

	protected override CollisionType DetermineCollisionType()
	{
		return CollisionType.TriggersHalide2;
	}
}
