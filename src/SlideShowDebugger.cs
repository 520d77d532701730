/// <summary>
/// Adds a TouchController to the slideshow object after base initialization.
/// </summary>
public class SlideShowDebugger : ContentModuleDebugger
{
    public SlideShowController slideShow;

	protected override void Initialize()
	{
		base.Initialize();

		slideShow.gameObject.AddComponent<TouchController>();
	}
}
