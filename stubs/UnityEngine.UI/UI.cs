// Stand-in for Unity's UI (UnityEngine.UI, Canvas, CanvasGroup, UnityEvent): not Unity itself. Graphics, texts,
// buttons, canvases and scroll rects keep the values set on them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has ScreenSpaceCamera, between these two, so here WorldSpace is 1 where Unity
    /// gives it 2.
    /// </summary>
    public enum RenderMode { ScreenSpaceOverlay, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Run-time listeners live outside the event, so a cloned event (Instantiate) starts without them, as in Unity.
        static readonly ConditionalWeakTable<UnityEvent, List<UnityAction>> runtimeCalls = new ConditionalWeakTable<UnityEvent, List<UnityAction>>();

        List<UnityAction> Calls { get { return runtimeCalls.GetValue(this, e => new List<UnityAction>()); } }

        public void AddListener(UnityAction call) { Calls.Add(call); }

        /// <summary>
        /// Only listeners added by AddListener run here; Unity's UnityEvent also calls the
        /// persistent listeners set in the inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction call in Calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public Text()
        {
            color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
        }

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] bool m_Vertical = true;
        Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

        // (0, 1) shows the top left of the content.
        public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; } }
        /// <summary>
        /// This returns the stored y as it is and cannot be set; Unity's ScrollRect works it out
        /// from the content's place against the viewport, and also lets it be set.
        /// </summary>
        public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_MinHeight = -1f;

        public float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
    }
}
