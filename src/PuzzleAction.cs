/// <summary>
/// Three puzzle actions; Resume comes first, so it is the default value.
/// </summary>
public enum PuzzleAction {
	Resume,
	Restart,
	Exit
}
