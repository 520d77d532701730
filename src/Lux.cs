/// <summary>
/// Lux as the mansion's narrator.
/// </summary>
public class Lux : Narrator
{
    public static Lux Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }
}
