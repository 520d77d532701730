/*
 * Holds the saved game as a JSON-serializable object: flags, the Mansion state, per-theme room
 * states and per-key artwork states. The getters create missing entries on demand, so callers
 * always receive an object they can modify in place.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameState
{
	public bool PlayerContinuedStorySequence { get; set; }
	public bool IsNew { get; set; } = true;
	public bool TutorialCompleted { get; set; }
	public bool AudioToggledOn { get; set; } = true;
	
	public MansionState MansionState { get; set; }
	
	public Dictionary<Theme, RoomState> RoomStates { get; set; }
	
	/// <summary>
	/// The attribute keeps this private dictionary in the JSON even though it is not public.
	/// </summary>
	[JsonProperty("ArtworkStates")]
	private Dictionary<string, ArtworkState> ArtworkStates { get; set; }

	/// <summary>
	/// Fills any collections missing after loading; a state not loaded from a save starts new, with
	/// audio on.
	/// </summary>
	public void Initialize()
	{
		if (this.MansionState == null)
			this.MansionState = new MansionState();

		if (RoomStates == null)
			RoomStates = new Dictionary<Theme, RoomState>();

		if (ArtworkStates == null)
			ArtworkStates = new Dictionary<string, ArtworkState>();
	}

	public RoomState GetRoomState(Theme key)
	{
		if (RoomStates == null)
			RoomStates = new Dictionary<Theme, RoomState>();

		if (!RoomStates.ContainsKey(key))
			RoomStates[key] = new RoomState();

		return RoomStates[key];
	}

	public ArtworkState GetArtworkState(string key)
	{
		if (ArtworkStates == null)
			ArtworkStates = new Dictionary<string, ArtworkState>();

		// A key stored with a null value is also replaced by a fresh state.
		if (!ArtworkStates.ContainsKey(key) || ArtworkStates[key] == null)
			ArtworkStates[key] = new ArtworkState();

		return ArtworkStates[key];
	}

	public void SetArtworkState(string key, ArtworkState state)
	{
		// Needs ArtworkStates to exist, from Initialize or an earlier GetArtworkState; the state
		// is saved right away.
		if (ArtworkStates.ContainsKey(key))
			ArtworkStates[key] = state;
		else ArtworkStates.Add(key, state);

		SaveManager.Save();
	}
}
