/*
 * Debug entry point. When ContentModuleDebugger.Debuggable is set, Puzzle.Start calls Begin, which
 * picks a random test image, uses its index as the seed and starts the configured mode and phase.
 * Initialize adds the TouchController this path needs.
 */
using UnityEngine;

public class PuzzleDebugger : ContentModuleDebugger {

    [Range(0f, 0.99f)]
    public float Difficulty;

    public PuzzlePhase StartPhase;
    public PuzzleMode Mode;

    public Texture2D[] testImages;

    Puzzle puzzle;

    protected override void Initialize()
    {
        base.Initialize();

        puzzle = Puzzle.Instance;
        puzzle.gameObject.AddComponent<TouchController>();
    }

	public void Begin ()
    {
        int choice = Random.Range (0, testImages.Length);

		puzzle.Initialize(testImages[choice], Difficulty, choice);
		puzzle.Begin (Mode, StartPhase);
    }
}
