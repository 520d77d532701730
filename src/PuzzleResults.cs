/// <summary>
/// Result record: processed fraction, the paper's per-cell processing array, and the column count
/// used to index it.
/// </summary>
public class PuzzleResults
{
	public PuzzleResults(float performance, int[] processingMask, int boardWidth)
	{
        Performance = performance;
        ProcessingMask = processingMask;
		BoardWidth = boardWidth;
	}

	public float Performance { get; private set; }
	public int[] ProcessingMask { get; private set; }
	public int BoardWidth { get; private set; }
}
