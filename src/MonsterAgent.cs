/*
 * A monster agent whose idle animation plays on its eyes. When the player shows intent it grunts
 * and plays the eyes' idle at once. When another agent adopts it, it stops the coroutines of its
 * first two eyes and closes every eye.
 */
using UnityEngine;

public class MonsterAgent : Agent 
{
    public MonsterMouth Mouth;
    public AgentEye[] Eyes;
    public int intensity = 1;


    public override void DoIdle(params float[] list)
    {
        foreach (var eye in Eyes) {
            eye.DoIdle(list);
        }
    }

    public override void OnUserIntention()
    {
        base.OnUserIntention();   
        Mouth.Do(MonsterMouth.Gesture.Grunt);
        DoIdle(0f, 0.5f);
    }

    #region Mono

    protected override void Awake()
    {
        iniScale = Vector3.one;
        base.Awake();
    }

    #endregion

    protected override void OnAdopted()
    {
        base.OnAdopted();
        // Eyes must hold at least two entries.
        Eyes[0].StopAllCoroutines();
        Eyes[1].StopAllCoroutines();
        foreach (var eye in Eyes)
        {
            eye.ToggleOpen(false);
        }
    }
}
