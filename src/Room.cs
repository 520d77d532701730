/*
 * Base class for themed rooms. Awake indexes the sections, keys each artwork by theme prefix and
 * Id, and restores the artworks from the save. After that, a static artwork update event drives
 * ReflectProgress, which tints the dynamic materials by completion and removes monster holes at
 * full completion. Stars and completion are recomputed from the artworks and the optional user
 * artwork on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class Room : MonoBehaviour {

	public Theme Theme = Theme.None;

	public Theme FollowingTheme = Theme.None;

	public int Id => (int)Theme;

	public Dictionary<string, Artwork> Artworks { get; private set; }

	public Dictionary<int, RoomSection> Sections { get; private set; }

	public RoomState State => SaveManager.GameState.GetRoomState(Theme);

	public bool HasPlayableArtworks => Artworks != null && Artworks.Count != 0;

	public NavigationAccessKey AccessKey { get; set; }

	[SerializeField]
	protected UserArtwork userArtwork;

	[SerializeField]
	private List<Material> dynamicMaterials = new List<Material>();

	[SerializeField]
	private RoomSection[] sections;

	[SerializeField]
	private MonsterHole[] monsterHoles = new MonsterHole[0];

	[SerializeField]
	private Artwork[] artworks;

	private HashSet<string> passedArtworks = new HashSet<string>();

	protected const float MinArtCompletion = 0.5f;
	
	protected const float MaxEmission = 0f;

	protected const float MinSaturation = 0f;
	
	protected const float MaxSaturation = 0.95f;

	public virtual float Completion => artworks == null || artworks.Length == 0 ? Mansion.Instance.Completion : ArtCompletion;

	/// <summary>
	/// Playable completions are divided by the count of all artworks, unplayable ones included:
	/// completions 1, 0.5 and 0 plus one unplayable artwork give 1.5 / 4 = 0.375.
	/// </summary>
	public float ArtCompletion => artworks.Length == 0 ? 0f : artworks.Where(a => a.IsPlayable).Sum(a => a.Completion) / artworks.Length;

	public bool HasBeenPassed => !HasPlayableArtworks || ArtCompletion >= MinArtCompletion;

	/// <summary>
	/// Reading this has a side effect. The first read after passing sets the saved HasBeenPassed
	/// and returns true; later reads return false.
	/// </summary>
	public bool WasJustPassed => HasBeenPassed && State.HasBeenPassed == false ? State.HasBeenPassed = true : false;

	public int TotalStars => Artworks.Sum(x => x.Value.IsPlayable ? 3 : 0) + (userArtwork != null ? 3 : 0);
	
	public int EarnedStars => Artworks.Sum(x => x.Value.Stars) + (userArtwork != null ? userArtwork.Stars : 0);

	/// <summary>
	/// With no playable artwork and no user artwork, both counts are 0 and the float division
	/// yields NaN.
	/// </summary>
	public float StarCompletion => (float)EarnedStars / TotalStars;

	protected virtual float MinEmission => -0.25f;

	public virtual void Awake()
	{
		Sections = new Dictionary<int, RoomSection>();
		foreach (var section in sections)
		{
			section.ParentRoom = this;
			Sections.Add(section.Id, section);
		}

		// For example, Theme.Winter gives the prefix "win_". Artwork Id 2 then gets the key
		// "win_2" and, for a theme value of 3, the seed 302.
		var prefix = Theme.ToString().Substring(0, 3).ToLower() + "_";
		Artworks = new Dictionary<string, Artwork>();
		foreach (var artwork in artworks)
		{
			artwork.Key = prefix + artwork.Id;
			artwork.Seed = 100 * (int)Theme + artwork.Id;

			// Unplayable artworks are shown fully complete and left out of Artworks, so they earn
			// no stars and their updates are ignored.
			if (!artwork.IsPlayable)
			{
				artwork.SetFullCompletion(false);
				continue;
			}

			InitArtwork(artwork);
			Artworks.Add(artwork.Key, artwork);
		}

		if (userArtwork != null)
		{
			userArtwork.Key = prefix + "u";
			// The seed uses the artwork count as its offset; for example, 5 artworks and a theme
			// value of 3 give 305.
			userArtwork.Seed =100 *	(int)Theme + artworks.Length;
			userArtwork.UpdateArt();

			InitArtwork(userArtwork);
		}
	}

	protected virtual void Start()
	{
		AbstractArtwork.UpdatedEvent += Artwork_UpdateEvent;
		ReflectProgress();
	}

	protected void OnDestroy()
	{
		AbstractArtwork.UpdatedEvent -= Artwork_UpdateEvent;
	}

	private void Artwork_UpdateEvent(string key, float artworkCompletion)
	{
		// The event is static, so every room hears every artwork's update. Keys outside this
		// room's Artworks, including its user artwork, are ignored.
		if (!Artworks.ContainsKey(key))
			return;

		if (artworkCompletion >= MinArtCompletion)
			passedArtworks.Add(key);

		ReflectProgress();
	}

	public void ReflectProgress() => ReflectProgress(Completion);

	public virtual void ReflectProgress(float completion)
	{
		for (var i = 0; i < dynamicMaterials.Count; i++)
		{
			var material = dynamicMaterials[i];
			if (material == null)
				continue;

			// Example with completion 0.5 and MinEmission -0.25: saturation is 0.475 and emission
			// is -0.125. At completion 1, emission reaches 0.
			material.SetFloat("_Saturation", MinSaturation + completion * MaxSaturation);
			material.SetFloat("_Emission", MinEmission + completion * (MaxEmission - MinEmission));
		}

		if (completion < 1f)
			return;

		foreach (var monsterHole in monsterHoles)
			Destroy(monsterHole.gameObject);
		// Clearing the array stops later full-completion calls from destroying the same holes
		// again.
		monsterHoles = new MonsterHole[0];
	}

	public virtual void OnAccessedFirstTime()
	{
		Debug.LogFormat("[Room] Accessed first-time: {0}", Theme);
		State.HasBeenAccessed = true;
		AudioManager.PlayTrack(Theme);
	}

	public virtual void OnAccessed()
	{
		Debug.LogFormat("[Room] Accessed: {0}", Theme);
		AudioManager.PlayTrack(Theme);
	}

	public virtual void OnLeftForPuzzle() => AudioManager.PauseTrack(Theme);

	public virtual void OnReturnedFromPuzzle() => AudioManager.ResumeTrack(Theme);

	public void LockArt(bool value)
	{
		foreach (var artwork in Artworks)
			artwork.Value.Lock(value);

		if (userArtwork != null)
			userArtwork.Lock(value);
	}

	private static void InitArtwork(AbstractArtwork artwork)
	{
		var artworkState = SaveManager.GameState.GetArtworkState(artwork.Key);
		// Saved state takes priority; otherwise a playable artwork starts at zero completion with
		// no mask and width -1.
		if (artworkState != null)
			artwork.UpdateCompletion(artworkState.Completion, artworkState.Mask, artworkState.WidthInBoard, false);
		else if (artwork.IsPlayable)
			artwork.UpdateCompletion(0f, null, -1, false);
	}
}
