/*
 * An orb at 1.1 scale that hovers its base and deploys itself as soon as it is initialised, and
 * bursts the base when it is destroyed.
 */
using UnityEngine;

public class LuxOrb : Agent
{
    public LuxBase LuxBase;

    public override void Init()
    {
        iniScale = deploymentScale = Vector3.one * 1.1f;
        LuxBase.Hover(0f, 0.1f);
        Deploy();
    }

    protected override void OnDeployed()
    {
        base.OnDeployed();
    }

    protected override void OnDestroyCustom()
    {
        base.OnDestroyCustom();
        LuxBase.Burst();
    }
}
