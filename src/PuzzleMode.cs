/// <summary>
/// Four puzzle modes; Default is zero and therefore the default value.
/// </summary>
public enum PuzzleMode {
    Default,
    Guided,
    Plotted,
    BossFight
}
