/// <summary>
/// Window face with no behaviour beyond WallFace.
/// </summary>
public class Window : WallFace {

}
