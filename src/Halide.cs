/*
 * Base for halide agents: tiles that react when a matching agent of equal variety and enough worth
 * hits them. LateInit sets the worth goal after the spawner has assigned the zone. Subclasses then
 * build the marker line, which Update scrolls and which deploy, destroy and lock recolour.
 */
using UnityEngine;
using Vectrosity;

public class Halide : Agent
{
    public enum MarkerShape
    {
        Square,
        Triangle,
        Circle,
        Hexagon,
        Diamond,
        Pentagon
    }

    public Texture markerLineTexture;
    public Texture disabledMarkerLineTexture;
    public static Vector3 MarkerScale = Vector3.one;

    protected VectorLine marker;
    protected int[] zone;
    protected float deploymentAlpha = 1f;
    protected int enumIndex = -1;

    protected static float LockedAlpha = 0.2f;

    public int[] Zone
    {
        get
        {
            return zone;
        }
        set
        {
            zone = value;
        }
    }

    public int EnumIndex
    {
        get { return enumIndex; }
        set { enumIndex = value; }
    }


    /// <summary>
    /// Exposing halides always need 1. Other halides take a positive goal as given and otherwise
    /// use the automatic goal.
    /// </summary>
    public virtual void LateInit(int goal = -1)
    {
        if (kind == AgentKind.ExposingHalide)
        {
            Worth = 1;
        }
        else
        {
            if (goal > 0)
                Worth = goal;
            else
                Worth = GetAutomaticGoal();
        }
    }

    protected virtual void Update()
    {
        // Scrolls the marker texture 1.5 units per second; this throws if no marker has been made.
        marker.textureOffset += 1.5f * Time.deltaTime;
    }

    protected override void OnDeploy()
    {
        base.OnDeploy();
        // Negative values raise the marker's alpha in OnMarkerFading, so the transparent marker
        // fades in by deploymentAlpha.
        LeanTween.value(gameObject, 0f, -deploymentAlpha, DestroyAfterSeconds).setEase(LeanTweenType.easeOutCubic).setOnUpdate(OnMarkerFading);
    }

    protected override void OnDestroyCustom()
    {
        base.OnDestroyCustom();
        LeanTween.value(gameObject, 0f, 1f, DestroyAfterSeconds).setEase(LeanTweenType.easeOutCubic).setOnUpdate(OnMarkerFading);
    }

    protected void OnMarkerFading(float value)
    {
        // Each tween update subtracts value from the marker's current alpha.
        marker.SetColor(marker.color - Color.black * value);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        VectorLine.Destroy(ref marker);
    }

    public override CollisionType EvalCustomCollision(Agent other)
    {
        bool isSameType = false;
        CollisionType collisionType = DetermineCollisionType();

        switch (kind)
        {
            case AgentKind.ExposingHalide:
                isSameType = other.type == AgentType.Exposer;
                if (other.kind == AgentKind.Lux)
                    collisionType = CollisionType.DestroysDestination;
                break;
            case AgentKind.DeveloperHalide:
                isSameType = other.type == AgentType.Developer;
                break;
            case AgentKind.StoppingHalide:
                isSameType = other.type == AgentType.Stopper;
                break;
            case AgentKind.FixingHalide:
                isSameType = other.type == AgentType.Fixer;
                break;
        }

        // Reacts only to the matching agent type with the same variety and at least this halide's
        // worth. An exposing halide hit by a matching Lux destroys it instead.
        if (isSameType && other.Worth >= worth && other.variety == variety) return collisionType;

        return base.EvalCustomCollision(other);
    }

    protected virtual CollisionType DetermineCollisionType()
    {
        return CollisionType.TriggersHalide;
    }

    protected virtual int GetAutomaticGoal()
    {
        // Zone size times difficulty, clamped to 1 through 6 times difficulty. Four tiles at
        // difficulty 2 give 8, and an empty zone gives 1.
        return Mathf.RoundToInt(Mathf.Clamp(zone.Length * Puzzle.Difficulty, 1f, 6f * Puzzle.Difficulty));
    }

    public override void Lock(bool _lock)
    {
        base.Lock(_lock);

        // A locked marker uses the disabled texture at alpha 0.2, and the worth display is hidden.
        if (_lock)
        {
            marker.texture = disabledMarkerLineTexture;
            marker.color = new Color(varietyColor.r, varietyColor.g, varietyColor.b, LockedAlpha);
        }
        else
        {
            marker.texture = markerLineTexture;
            marker.color = varietyColor;
        }

        worthDeco.Enable(!_lock);
    }
}
