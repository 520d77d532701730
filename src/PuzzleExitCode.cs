/// <summary>
/// Three puzzle exit codes; Abandonment is zero and the default.
/// </summary>
public enum PuzzleExitCode {
	Abandonment,
	PartialSuccess,
	AbsoluteSuccess
}
