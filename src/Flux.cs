/// <summary>
/// Lux's dark counterpart, the mansion's other narrator.
/// </summary>
public class Flux : Narrator
{
    public static Flux Instance { get; private set; }

    public override string Name { get { return "Flux"; } }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override string GetVox(CharacterMood mood)
    {
        switch (mood)
        {
            case CharacterMood.Happy:
                return AudioManager.Vox.FluxHappy;
            case CharacterMood.Sad:
                return AudioManager.Vox.FluxSad;
            default:
                return AudioManager.Vox.FluxNeutral;
        }
    }
}
