/// <summary>
/// Room module debugger with no behaviour beyond ContentModuleDebugger.
/// </summary>
public class RoomDebugger : ContentModuleDebugger {

}
