/*
 * Menu windows. The generic layer keeps one static instance per window type and creates it through
 * the manager on Show. The base fades content alpha and scale in on Open and out on Close,
 * destroying the object when the fade ends. Destruction clears the instance, so the next Show
 * builds a fresh window.
 */
using UnityEngine;

public class MenuWindow<T> : MenuWindow where T : MenuWindow
{
    public static T Instance
    {
        get;
        private set;
    }

    public static bool Visible
    {
        get
        {
            return Instance != null && Instance.gameObject.activeInHierarchy;
        }
    }

    protected virtual void Awake()
    {
        // Only the first instance to wake becomes Instance.
        if (Instance == null)
        {
            Instance = this as T;
        }

        // The content starts transparent so the first fade-in begins from zero.
        Content.alpha = 0;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public static void Show()
    {
        if (Instance == null)
        {
            // Unity runs Awake during instantiation, so Instance is set before Open below.
            MenuWindowManager.Instance.Instantiate(typeof(T));            
        }

        Instance.Open();
    }

    public static void Hide()
    {
        if (Instance == null)
        {
            return;
        }

        Instance.Close();
    }
}

public abstract class MenuWindow : MonoBehaviour
{
    protected const float TransitionInTime = 0.4f;
    protected const float TransitionOutTime = 0.3f;

    private enum TransitionType
    {
        In,
        Out
    }

    public CanvasGroup Content;
    public bool UseScaleEffect = true;

    /// <summary>
    /// Slot 0 holds the alpha tween on this object; slot 1 holds the scale tween on the content
    /// object.
    /// </summary>
    private readonly LTDescr[] transitionTweens = new LTDescr[2];

    public virtual void Open()
    {
        Content.interactable = true;
        Transition(TransitionType.In);
    }

    public virtual void Close()
    {
        Content.interactable = false;
        Transition(TransitionType.Out, () =>
        {
            Destroy(gameObject);
        });
    }

    private void Transition(TransitionType type, System.Action callback = null)
    {
        foreach (LTDescr tween in transitionTweens)
        {
            if (tween != null)
            {
                // Earlier tweens are cancelled so that an Open during a closing fade cannot still
                // destroy the window.
                LeanTween.cancel(tween == transitionTweens[1] ? Content.gameObject : gameObject, tween.id);
            }
        }

        float time = (type == TransitionType.In) ? TransitionInTime : TransitionOutTime;

        // The fade starts from the current alpha, so a reversed fade continues from where it was.
        // Time scale is ignored, so fades run even at zero time scale.
        transitionTweens[0] = LeanTween.value(gameObject, Content.alpha, type == TransitionType.In ? 1 : 0, time).setOnUpdate((float val) =>
        {
            Content.alpha = val;
            
        }).setIgnoreTimeScale(true);

        if (UseScaleEffect)
        {
            // Fading in scales from 0.9 to 1 with easeOutQuart; fading out scales from the current
            // size to 0.9 with easeInQuart.
            transitionTweens[1] = LeanTween.scale(Content.gameObject, Vector3.one * ((type == TransitionType.In) ? 1 : 0.9f), time).setEase((type == TransitionType.In) ? LeanTweenType.easeOutQuart : LeanTweenType.easeInQuart).setIgnoreTimeScale(true);

            if (type == TransitionType.In)
            {
                transitionTweens[1].setFrom(Vector3.one * 0.9f);
            }
        }

        if (callback != null)
        {
            // The completion callback goes on the alpha tween, which is created on every
            // transition.
            transitionTweens[0].setOnComplete(callback);
        }
    }
}
