/*
 * Shows up to two of four arrows around an agent, pointing toward a target tile. Start builds the
 * arrows. Hint stores the target, subscribes to the agent's collisions and refreshes at once. Each
 * collision then recomputes the tile difference and lights the horizontal and vertical arrows that
 * lead toward the target.
 */
using UnityEngine;

[RequireComponent(typeof (Agent))]
public class AgentNavGuide : MonoBehaviour
{
    public AgentHintArrow HintArrowPrefab;
    public float Radius;
    
    private Agent agent;
    private AgentHintArrow[] arrowHints;
    private int? targetIndex;

    /// <summary>
    /// Unsubscribing before subscribing keeps repeated hints from adding the handler twice. Start
    /// must already have run, because the refresh uses the arrows.
    /// </summary>
    public void Hint(int? targetIndex)
    {
        this.targetIndex = targetIndex;

        // Calculate UP DOWN LEFT RIGHT against target index
        agent.CollisionPerformed -= Agent_CollisionPerformed;
        agent.CollisionPerformed += Agent_CollisionPerformed;

        Agent_CollisionPerformed(CollisionType.NoReaction, null);
    }

    private void Awake()
    {
        agent = GetComponent<Agent>();
    }

    private void Start()
    {
        // Arrow slots are 0 up, 1 right, 2 down and 3 left, and HintDir indexes them this way.
        arrowHints = new AgentHintArrow[4];
        for (var i = 0; i < 4; i++)
        {
            var newHintA = Instantiate(HintArrowPrefab);
            newHintA.transform.SetParent(transform, false);
            switch (i)
            {
                case 0:
                    newHintA.transform.localPosition = Vector2.up * Radius;
                        break;
                case 1:
                    newHintA.transform.localPosition = Vector2.right * Radius;
                    newHintA.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
                    break;
                case 2:
                    newHintA.transform.localPosition = Vector2.down * Radius;
                    newHintA.transform.localRotation = Quaternion.Euler(0f, 0f, 180);
                    break;
                case 3:
                    newHintA.transform.localPosition = Vector2.left * Radius;
                    newHintA.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
                    break;
            }
            newHintA.Initialize(i);
            arrowHints[i] = newHintA;
        }
    }

    private void OnDestroy()
    {
        // Detaches the handler so the agent no longer calls into a destroyed guide.
        agent.CollisionPerformed -= Agent_CollisionPerformed;
    }

    private void Agent_CollisionPerformed(CollisionType collisionType, Agent collisionAgent)
    {
        // A null hint clears the arrows.
        var indexDiff = targetIndex.HasValue ? Board.GetDistBetweenTiles(agent.Index, targetIndex.Value) : new int[2];

        // Standing on the target also clears the arrows.
        if (indexDiff[0] == 0 && indexDiff[1] == 0)
        {
            UnhintAll();
            return;
        }

        // Hint right or left
        var dir1 = indexDiff[0] == 0 ? -1 : (Mathf.Sign(indexDiff[0]) < 0 ? 3 : 1);
        // Hint up or down
        var dir2 = indexDiff[1] == 0 ? -1 : (Mathf.Sign(indexDiff[1]) < 0 ? 2 : 0);

        // A difference of (2, -1) gives dir1 1 and dir2 2, lighting right and down; a zero
        // component yields -1, which HintDir skips.
        HintDir(dir1, dir2);
    }

    private void HintDir(params int[] dirs)
    {
        UnhintAll();
        foreach (var dir in dirs) 
        {
            if(dir < 0 || dir > 3) continue;
            arrowHints[dir].Hint();
        }
    }

    private void UnhintAll()
    {
        for (var i = 0; i < 4; i++)
            arrowHints[i].Unhint();
    }
}
