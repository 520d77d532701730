/// <summary>
/// Mansion module debugger that, on initialization, also adds a TouchController to the mansion's
/// game object.
/// </summary>
public class MansionDebugger : ContentModuleDebugger {

    protected override void Initialize() {
        base.Initialize();
        Mansion.Instance.gameObject.AddComponent<TouchController>();
    }
}
