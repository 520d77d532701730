/// <summary>
/// Wall face tagged as frontal, side or lying.
/// </summary>
public class Wall : WallFace {

    public enum WallType { Frontal, Side, Lying }

    public WallType Type;
}
