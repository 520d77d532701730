/*
 * Loads artwork metadata from the "Art" JSON resource into a static repository and formats it for
 * display. ArtHelper.Initialize must run first; until then GetArtworkDatasheet returns null.
 * ArtRepository maps SID strings to ArtworkData, whose properties build rich-text sheets.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

public static class ArtHelper {
	public static ArtRepository Repository;

	public static void Initialize() {
		var artJson = Resources.Load("Art") as TextAsset;
		Repository = JsonConvert.DeserializeObject<ArtRepository>(artJson.text);
	}

	public static string GetArtworkDatasheet(string SID)
	{
		// Null when the repository is not loaded or the SID is unknown, because the indexer
		// returns null for a missing key.
		return (Repository != null && Repository[SID] != null) ? Repository[SID].DataSheet : null;
	}
}

public class ArtRepository {
	[JsonProperty("Artworks")]
	private Dictionary<string, ArtworkData> artworks;
	[JsonProperty("TutorialArtworkSID")]
	public int TutorialArtworkSID { get; private set; }

	public ArtworkData this [string SID]
	{
		get {
			return artworks.TryGetValue(SID, out var artworkData) ? artworkData : null;
		}
	}
}

public class ArtworkData {
	[JsonProperty("Title")]
	public string Title { get; private set; }

	[JsonProperty("Artist")]
	public string Artist { get; private set; }

	[JsonProperty("Year")]
	public string Year { get; private set; }

	[JsonProperty("Description")]
	public string Description { get; private set; }

	[JsonProperty("Technique")]
	public string Technique { get; private set; }

	/// <summary>
	/// The bold title line is skipped when Title is empty, so an empty title with artist A and
	/// technique T gives "&lt;i&gt;A&lt;/i&gt;\n–\nT".
	/// </summary>
	public string DataSheet => (string.IsNullOrEmpty(Title) ? string.Empty : $"<b>{Title}</b>\n") + $"<i>{Artist}</i>\n–\n{Technique}";
	public string FullTitle => $"**[y]{Title}** – {Artist}";

	/// <summary>
	/// Title and artist always appear; technique, year and description are each added on their own
	/// line only when non-empty.
	/// </summary>
	public string GetFullFormatted()
	{
		var sb = new StringBuilder();

		sb.AppendFormat("**[y]{0}**\n{1}", Title, Artist);

		if (!string.IsNullOrEmpty(Technique))
			sb.AppendFormat("\n{0}", Technique);
		
		if (!string.IsNullOrEmpty(Year))
			sb.AppendFormat("\n{0}", Year);

		if (!string.IsNullOrEmpty(Description))
			sb.AppendFormat("\n\n{0}", Description);
		
		return sb.ToString();
	}
}
