/// <summary>
/// Registers the Lobby as Instance and unlocks its art at startup once Lux has been freed.
/// </summary>
public class Lobby : Room {
	public static Lobby Instance { get; private set; }

	public override void Awake()
	{
		base.Awake();
		Instance = this;

		if (SaveManager.GameState.MansionState.WasLuxFreed)
			LockArt(false);
	}
}
