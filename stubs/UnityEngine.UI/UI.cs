// Stand-in for Unity's UI (UnityEngine.UI): graphics, texts, buttons, canvas, scroll rects keep their values; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
    public class CanvasGroup : Behaviour { }
}

namespace UnityEngine.Events
{
    public class UnityEvent { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic { }
    public class Image : MaskableGraphic { }
    public class RawImage : MaskableGraphic { }
    public class Selectable : MonoBehaviour { }
    public class Button : Selectable { }
    public class ScrollRect : MonoBehaviour { }
    public class LayoutElement : MonoBehaviour { }
    public class CanvasScaler : MonoBehaviour { }
}
