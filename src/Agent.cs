/*
 * Base component for a board piece: it starts at zero scale, grows in when deployed, slides to a
 * target cell on collision and shrinks before it is destroyed. SetTile keeps the cell index, the
 * column and row pair, and the local position in step, and AttemptImpossibleMove and collisions
 * rely on them. The tweens array keeps the scale tween and the move tween apart so each can be
 * cancelled on its own. A collision locks the agent, waits for the move to finish, raises
 * CollisionPerformed, tells CollisionController and then unlocks.
 */
using System;
using System.Collections;
using UnityEngine;
using C = GameColors;
using Object = UnityEngine.Object;

public abstract class Agent : MonoBehaviour
{
    /// <summary>
    /// Used both as the shrink duration and as the Destroy delay, so the object is removed as the
    /// shrink ends.
    /// </summary>
    public const float DestroyAfterSeconds = 0.75f;

    public delegate void CollisionPerformedDelegate(CollisionType collisionType, Agent collisionAgent);
    public event CollisionPerformedDelegate CollisionPerformed;

    public Color varietyColor = Color.clear;

    public AgentType type;
    public AgentKind kind;
    public int variety;
    public SpriteRenderer body;

    public bool isChainable, isCombinable, canBeCarried;
    public bool canDisplace = true;
    public bool isSelectable = true;

    protected int index;
    protected Vector3 tilePos;
    protected int[] tile = new int[2];
    protected int[] neighbors;
    /// <summary>
    /// iniScale is the size at a worth of 1. deploymentScale is the target of the grow tween, and
    /// the Worth setter changes it before deployment.
    /// </summary>
    protected Vector3 iniScale = .7f * Vector3.one, deploymentScale;
    protected int worth = 1;
    protected Coroutine colPerformanceCoroutine;
    /// <summary>
    /// Slot 0 holds the scale tween, for either the grow or the shrink, and slot 1 holds the
    /// collision move tween. Each is cancelled before it is replaced.
    /// </summary>
    protected LTDescr[] tweens = new LTDescr[2];
    protected bool isDeployed, isChained, isLocked;
    protected WorthDecorator worthDeco;

    public virtual void Init()
    {
    }

    public void Deploy()
    {
        OnDeploy();
        isDeployed = true;
    }

    public virtual void DoIdle(params float[] list)
    {
    }

    public virtual void OnUserIntention()
    {
    }

    public virtual void Adopt(Agent other)
    {
        other.OnAdopted();
    }

    public void DestroyCustom()
    {
        IsBeingDestroyed = true;
        // This drops any pending collision routine, so a destroyed agent neither raises the event
        // nor notifies CollisionController, and isLocked is left as it was.
        StopAllCoroutines();

        if (tweens[1] != null)
        {
            LeanTween.cancel(gameObject, tweens[1].id);
        }

        OnDestroyCustom();
        Destroy(gameObject, DestroyAfterSeconds);
    }

    protected virtual void Awake()
    {
        deploymentScale = iniScale;
        // The agent starts invisible. OnDeploy grows it to deploymentScale over 0.6 s after a 0.15
        // s delay.
        transform.localScale = Vector3.zero;
        worthDeco = GetComponent<WorthDecorator>();
    }

    protected virtual void OnDeploy()
    {
        tweens[0] = LeanTween.scale(gameObject, deploymentScale, 0.6f).setEase(LeanTweenType.easeOutBack).setDelay(0.15f).setOnComplete(OnDeployed);
    }

    protected virtual void OnDeployed()
    {
    }

    protected virtual void OnDestroy()
    {
        StopAllCoroutines();
    }

    protected virtual void OnDestroyCustom()
    {
        if (tweens[0] != null)
        {
            LeanTween.cancel(gameObject, tweens[0].id);
        }

        tweens[0] = LeanTween.scale(gameObject, Vector3.zero, DestroyAfterSeconds).setEase(LeanTweenType.easeOutQuart);
    }

    protected virtual void OnAdopted()
    {
    }

    public int Index
    {
        get { return index; }
    }

    public int[] Tile
    {
        get { return tile; }
    }

    public int[] Neighbors
    {
        get { return neighbors; }
        set
        {
            neighbors = value;
        }
    }

    public bool IsDeployed
    {
        get { return isDeployed; }
    }

    public bool IsChained
    {
        get { return isChained; }
        set { isChained = value; }
    }

    public int Worth
    {
        get { return worth; }
        protected set
        {
            worth = value;

            // Adds 0.07 per point of worth above 1. A worth of 6 gives 0.7 + 0.35 = 1.05 on each
            // axis, and a worth of 1 keeps 0.7.
            var newScale = iniScale + (0.35f * ((worth - 1f) / 5f)) * Vector3.one;

            // Before deployment the object sits at zero scale waiting for the grow tween, so the
            // new size goes into that tween's target instead.
            if (isDeployed)
            {
                transform.localScale = newScale;
            }
            else
            {
                deploymentScale = newScale;
            }

            if (worthDeco)
            {
                worthDeco.SetupAmount(worth);
            }
        }
    }

    public virtual CollisionType EvalCustomCollision(Agent other)
    {
        return CollisionType.NoReaction;
    }

    public void PerformCollision(CollisionType collisionType, float collisionTime, int collisionIndex, Agent collisionAgent = null)
    {
        isLocked = true;

        if (tweens[1] != null)
        {
            LeanTween.cancel(gameObject, tweens[1].id);
        }

        // Turns the cell index into column and row. With Board.Cols at 5, index 12 gives column 2
        // and row 2, so the target is (2, 2).
        tweens[1] = LeanTween.moveLocal(gameObject, new Vector3(collisionIndex % Board.Cols, collisionIndex / Board.Cols), collisionTime).setEase(LeanTweenType.easeOutQuart);
        colPerformanceCoroutine = StartCoroutine(CollisionPerformanceRoutine(collisionTime, collisionType, collisionAgent));
    }

    protected IEnumerator CollisionPerformanceRoutine(float collisionTime, CollisionType collisionType, Agent collisionAgent)
    {
        // The callbacks wait for the full move duration, so they run once the agent has reached
        // the target cell.
        yield return new WaitForSeconds(collisionTime);
        OnCollisionPerformed(collisionType, collisionAgent);
        CollisionController.OnCollisionPerformed(collisionType, this, collisionAgent);
        isLocked = false;
    }

    public void AttemptImpossibleMove(int _dir)
    {
        // 0 is up, 1 is right, 2 is down, and any other value is left.
        Vector3 dir =_dir == 0 ? Vector3.up : _dir == 1 ? Vector3.right : _dir == 2 ? Vector3.down : Vector3.left;
        // Nudges 0.1 units toward the direction and returns after 0.2 s. It works from tilePos, so
        // SetTile must already have run.
        LeanTween.moveLocal(gameObject, tilePos + dir * .1f, .2f).setEase(LeanTweenType.easeInQuart);
        LeanTween.moveLocal(gameObject, tilePos, .2f).setEase(LeanTweenType.easeOutQuart).setDelay(.2f);
    }

    protected virtual void OnCollisionPerformed(CollisionType collisionType, Agent collisionAgent)
    {
        if (CollisionPerformed != null)
            CollisionPerformed(collisionType, collisionAgent);
    }

    protected virtual void OnReaction()
    {
    }

    public void Hint(int? index)
    {
        var navGuide = GetComponent<AgentNavGuide>();

        if (navGuide != null)
        {
            navGuide.Hint(index);
        }
        else
        {
            Debug.LogWarningFormat("[Agent] Agent '{0}' @ {1} doesn't have a navigation guide", name, this.index);
        }
    }

    public void SetTile(int index)
    {
        // Inverse of the row-major index built below: column is the remainder and row is the
        // quotient.
        SetTile (index % Board.Cols, index / Board.Cols);
    }

    public void SetTile(int[] tile)
    {
        SetTile( tile[0], tile[1] );
    }

    public void SetTile(int col, int row)
    {
        tile[0] = col;
        tile[1] = row;
        index = row * Board.Cols + col;
        tilePos = new Vector3 (tile[0], tile[1]);
    }

    public virtual void Lock(bool _lock)
    {
        isLocked = _lock;
    }

    public bool IsLocked
    {
        get
        {
            return isLocked;
        }
    }

    public bool IsBeingDestroyed { get; private set; }
}
