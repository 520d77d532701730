/// <summary>
/// Registers the Hair room as the static Instance after base setup.
/// </summary>
public class Hair : Room {
	public static Hair Instance { get; private set; }

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}
}
