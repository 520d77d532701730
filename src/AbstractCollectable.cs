/*
 * Serves as the base for tappable items that can be inspected and also act as plot triggers, keyed
 * by Key. Tapping opens the inspection camera on the item, which is put back by default.
 */
using UnityEngine;

public abstract class AbstractCollectable : MonoBehaviour, IInspectable, IPlotTrigger
{
    public string Key;
    public InteractiveObject.Kind ItemKind;
    public float InspectionAngleOffsetX;
    [SerializeField]
    protected bool isCollected;

    string IPlotTrigger.PlotKey
    {
        get { return this.Key; }
    }
    Collider IInspectable.Collider
    {
        get { return GetComponent<Collider>(); }
    }


    public virtual bool IsCollected
    {
        get { return isCollected; }
        set { isCollected = value; }
    }


    protected virtual void Awake()
    {
        // InteractionController routes taps by this tag, so overrides must call base.Awake or the
        // item stops responding.
        gameObject.tag = "Collectable";
    }


    public virtual void OnTapped()
    {
        Inspect();
    }

    protected virtual void Inspect(System.Action callback = null, bool putBack = true)
    {
        InspectionCamera.Inspect(this, null, callback, putBack);
    }
}
