/// <summary>
/// Registers the Summer room as the static Instance after base setup.
/// </summary>
public class Summer : Room {
	public static Summer Instance { get; private set; }

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}
}
