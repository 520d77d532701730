/*
 * An orb agent shown at 0.85 scale whose particle system starts and emits once deployment has
 * finished.
 */
using UnityEngine;

public class LightOrb : Agent
{
    public ParticleSystem pSystem;

    public override void Init()
    {
        iniScale = deploymentScale = Vector3.one * 0.85f;
    }

    protected override void OnDeployed()
    {
        base.OnDeployed();
        pSystem.Play();
        var emission = pSystem.emission;
        emission.enabled = true;
    }
}
