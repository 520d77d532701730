/*
 * Loads collectable definitions from the "Collectables" JSON resource into a static repository
 * keyed by SID. Initialize must run before Repository is used.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static class CollectableHelper {
	public static CollectableRepository Repository;

	public static void Initialize() {
		var collectablesJson = Resources.Load("Collectables") as TextAsset;
		Repository = JsonConvert.DeserializeObject<CollectableRepository>(collectablesJson.text);
	}
}

public class CollectableRepository {
	[JsonProperty("Collectables")]
	private Dictionary<string, CollectableData> collectables;
	[JsonProperty("TutorialArtworkSID")]
	public int TutorialArtworkSID { get; private set; }

	/// <summary>
	/// An unknown SID gives null instead of throwing.
	/// </summary>
	public CollectableData this[string SID] => collectables.TryGetValue(SID, out var collectableData) ? collectableData : null;
}

public class CollectableData {
	[JsonProperty("Name")]
	public string Name { get; private set; }

	[JsonProperty("AdventureHeadline")]
	public string AdventureHeadline { get; private set; }

	[JsonProperty("Description")]
	public string Description { get; private set; }
	
	/// <summary>
	/// Formats a copy of AdventureHeadline passed by ref, so the stored headline stays unchanged;
	/// the formatting is redone on every read.
	/// </summary>
	public string HeadlineFormatted {
		get {
			var formatted = AdventureHeadline;
			TextFormatter.SetRichHighlightFormat(ref formatted);
			return formatted;
		}
	}
}
