/// <summary>
/// Modes of Utils.FitWithinBounds.
/// </summary>
public static class StretchMode
{
    /// <summary>
    /// Scales up or down, keeping the aspect, until one axis fills the bounds.
    /// </summary>
    public const int OneAxisFill = 0;
}
