/*
 * Window whose open state drives the dev mode flag: set on open, cleared on close.
 */
using UniRx;

public class DevModeMenuWindow : MenuWindow<DevModeMenuWindow>
{
    public override void Open()
    {
        base.Open();
        Game.DevModeEnabled.Value = true;
    }

    public override void Close()
    {
        base.Close();
        Game.DevModeEnabled.Value = false;
    }
}
