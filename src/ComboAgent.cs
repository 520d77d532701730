/*
 * An agent that merges: it is marked combinable, starts at worth 1 on Init, and on a Combines
 * collision adds the other agent's worth to its own. For example, worths 2 and 3 make 5.
 */
using UnityEngine;

public class ComboAgent : Agent
{
    protected override void Awake()
    {
        base.Awake();
        isCombinable = true;
    }

    public override void Init()
    {
        base.Init();
        Worth = 1;
    }

    protected override void OnCollisionPerformed(CollisionType collisionType, Agent collisionAgent)
    {
        base.OnCollisionPerformed(collisionType, collisionAgent);

        switch (collisionType)
        {
            case CollisionType.Combines:
                // The partner must be a ComboAgent or the cast throws.
                var cAgent = (ComboAgent)collisionAgent;
                Worth += cAgent.Worth;
                AudioManager.PlayPuzzleSound("bubble_merge");
                break;
        }
    }

    public override void DoIdle(params float[] list)
    {
        worthDeco.DoIdle(list);
    }
}
