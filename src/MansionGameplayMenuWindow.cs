/// <summary>
/// Mansion overlay window whose one action opens the settings window.
/// </summary>
public class MansionGameplayMenuWindow : MenuWindow<MansionGameplayMenuWindow>
{
    public void ShowSettings()
    {
        SettingsMenuWindow.Show();
    }
}
