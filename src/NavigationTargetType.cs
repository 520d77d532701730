/// <summary>
/// Navigation target types; Artwork is the only member and so the default.
/// </summary>
public enum NavigationTargetType
{
	Artwork
}
