/// <summary>
/// Shows the hints window, records the requested gesture, and starts the matching hint's animation
/// and touch listener; Pinch has no case, so only the window appears.
/// </summary>
public class GestureHintsMenuWindow : MenuWindow<GestureHintsMenuWindow>
{    
    public DragGestureHint DragGestureHint;
    public TapGestureHint TapGestureHint;

    public GestureHint.Type CurGestureType
    {
        get;
        private set;
    }

    public static void Show(GestureHint.Type gestureType)
    {
        Show();

        Instance.CurGestureType = gestureType;

        switch (gestureType)
        {
            case GestureHint.Type.Drag:
                Instance.DragGestureHint.Initialize();
                break;
            case GestureHint.Type.Tap:
                Instance.TapGestureHint.Initialize();
                break;
        }
    }
}
