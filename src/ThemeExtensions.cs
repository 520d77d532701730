/// <summary>
/// Maps each theme to its music resource path. Dreams switches to the monster track while the
/// Monster is on stage, and any unlisted theme gets the eccentric track.
/// </summary>
public static class ThemeExtensions {
	public static string GetTrack(this Theme theme)
	{
		switch (theme)
		{
			case Theme.Adventure:
				return "music/adventure";
			
			case Theme.SummerOfLove:
				return "music/summer";
			
			case Theme.Hair:
				return "music/hair";
			
			case Theme.Solitude:
				return "music/solitude";
			
			case Theme.Winter:
				return "music/winter";

			case Theme.Dreams:
				return Monster.IsOnStage ? "music/monster" : "music/dreams";
			
			default:
				return "music/eccentric";
		}
	}
}
