/// <summary>
/// Dreams room. While the Monster is on stage, leaving for a puzzle or returning from one leaves
/// the music untouched.
/// </summary>
public class Dreams : Room {
	public static Dreams Instance { get; private set; }

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void OnLeftForPuzzle()
	{
		if (!Monster.IsOnStage)
			base.OnLeftForPuzzle();
	}

	public override void OnReturnedFromPuzzle()
	{
		if (!Monster.IsOnStage)
			base.OnReturnedFromPuzzle();
	}
}
