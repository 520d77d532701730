/// <summary>
/// Three puzzle phases, declared as Exposure, Development, then Results.
/// </summary>
public enum PuzzlePhase
{
	Exposure,
	Development,
	Results
}
