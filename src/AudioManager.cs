/*
 * Turns game sound requests into Fabric event names and posts them through EventManager. Nested
 * classes of constants hold the base names for mansion, puzzle, music, UI and voice sounds. Play
 * and stop calls build a full name from an optional prefix, an optional variation index and a
 * suffix, then post it at once or after a UniRx timer. Music is keyed by Theme, and a static field
 * remembers the last theme started through PlayTrack(Theme), so starting a different one stops it
 * first and Reset stops it. Awake sets the singleton and registers an unscaled-time timer with
 * Fabric, and Start sets the music cutoff on the mixer to its highest value.
 */
using System;

using UnityEngine;
using UnityEngine.Audio;

using UniRx;

using Fabric;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Name of an exposed MasterMixer parameter. Start sets it to MixerMusicHighestCutOff, and
    /// MixerMusicLowestCutOff marks the other end of its range.
    /// </summary>
    public const string MixerMusicCutOffKey = "MusicCutoff";
	public const float MixerMusicLowestCutOff = 700f;
	public const float MixerMusicHighestCutOff = 22000f;

    /// <summary>
    /// Assigned in Awake, so the last AudioManager to wake becomes the instance.
    /// </summary>
    public static AudioManager Instance { get; private set; }

    public AudioMixerSnapshot SnapshotOn;
    public AudioMixerSnapshot SnapshotOff;

    public AudioMixer MasterMixer;

	/// <summary>
	/// Each read builds a new delegate. True moves to SnapshotOn over 0.1 s, and false switches to
	/// SnapshotOff with no transition time.
	/// </summary>
	public Action<bool> AudioToggleAction
	{
		get
		{
			return (value) => {
                if (value)
                {
                    SnapshotOn.TransitionTo(.1f);
                }
                else
                {
                    SnapshotOff.TransitionTo(0f);
                }
			};
		}
	}

	/// <summary>
	/// Static, so it outlives any one component. Only PlayTrack(Theme) sets it and only Reset
	/// clears it, so StopTrack(Theme) and the string overloads leave it as it is.
	/// </summary>
	private static Theme? currentTrackTheme;



	/****************************************
	 * Lifecycle
	****************************************/
	private void Awake()
	{
		Instance = this;

		// Fabric then takes its time from FabricCustomTimer, which reads unscaled time, so
		// Fabric's timing ignores Time.timeScale.
		FabricManager.Instance.RegisterCustomTimer(new FabricCustomTimer());
	}

	private void Start()
	{
		// Starts with the cutoff at its highest value, 22000.
		MasterMixerSetFloat(MixerMusicCutOffKey, MixerMusicHighestCutOff);
	}

	public static void Reset()
	{
		// Stops the recorded theme's track, if there is one, and forgets it, so the next
		// PlayTrack(Theme) always starts its track.
		if (currentTrackTheme != null)
		{
			StopTrack(currentTrackTheme.Value);
		}

		currentTrackTheme = null;
	}



	/****************************************
	 * Common asset sounds
	****************************************/
	public static void PlaySound(string fabricEventName, int variation = -1, int limit = -1, float delay = 0)
	{
		// Uses no prefix, and the -1 defaults add no variation, so PlaySound("ui/tap") posts
		// "ui/tap" unchanged.
		PlaySound(fabricEventName, string.Empty, variation, limit, delay);
	}
	public static void StopSound(string fabricEventName, int variation = -1, int limit = -1)
	{
		StopSound(fabricEventName, string.Empty, variation, limit);
	}


	public static class MansionSound // room objects
	{
		public const string DoorOpening = "museum/door_open";
		public const string DoorClosing = "museum/door_close";

		public const string Unlock = "museum/unlock";
		public const string Footstep = "museum/footstep";

		public const string ScreenTransitionCurtainOpening = "museum/transition_A";
		public const string ScreenTransitionCurtainClosing = "museum/transition_B";

		public const string LuxAppearance = "museum/lux_in";
		public const string LuxDeparture = "museum/lux_out";

		public const string CollectablePing = "museum/item_ping";
		public const string Explosion = "museum/monster_explosion";
		public const string Shake = "museum/monster_shake";

		public const string BottleGlassDrop = "room/bottle_glass_drop";
		public const string BottlePlasticDrop = "room/bottle_plastic_drop";
		public const string BoxDrop = "room/box_drop";
		public const string FilterDrop = "room/filter_drop";
		public const string TimerDrop = "room/timer_drop";
		public const string TrayDrop = "room/tray_drop";

		public const string BottleGlassPick = "room/bottle_glass_pick";
		public const string BottlePlasticPick = "room/bottle_plastic_pick";
		public const string BoxPick = "room/box_pick";
		public const string FilterPick = "room/filter_pick";
		public const string TimerPick = "room/timer_pick";
		public const string TrayPick = "room/tray_pick";


		/// <summary>
		/// Any action other than Pick gives the drop sound. Any kind not listed, including Box,
		/// falls back to the box sounds.
		/// </summary>
		public static string GetForItemAction(InteractiveObject.Kind itemType, InteractiveObject.Action action)
		{
			switch (itemType)
			{
				case InteractiveObject.Kind.BottleGlass:
					return action == InteractiveObject.Action.Pick ? BottleGlassPick : BottleGlassDrop;
				case InteractiveObject.Kind.BottlePlastic:
					return action == InteractiveObject.Action.Pick ? BottlePlasticPick : BottlePlasticDrop;
				case InteractiveObject.Kind.Filter:
					return action == InteractiveObject.Action.Pick ? FilterPick : FilterDrop;
				case InteractiveObject.Kind.Timer:
					return action == InteractiveObject.Action.Pick ? TimerPick : TimerDrop;
				case InteractiveObject.Kind.Tray:
					return action == InteractiveObject.Action.Pick ? TrayPick : TrayDrop;
				default:
					return action == InteractiveObject.Action.Pick ? BoxPick : BoxDrop;
			}
		}
	}


	public static class PuzzleSound
	{
		/// <summary>
		/// Bare names, because PlayPuzzleSound adds the "puzzle/" prefix: AgentSpawn is posted as
		/// "puzzle/bubble_spawn".
		/// </summary>
		public const string AgentSpawn = "bubble_spawn";
		public const string AgentSwipe = "bubble_swipe";
		public const string AgentBump = "bubble_fail";
		public const string AgentMatch = "bubble_merge";
		public const string AgentTrigger = "bubble_infuse";

		public const string LightSpawn = "light_spawn";
		public const string LightSwipe = "light_swipe";
		public const string LightBump = "light_fail";
		public const string LightTrigger = "light_match";

		public const string PhaseCountdown = "end_countdown";
		public const string PhaseTimeUp = "end_timeup";
		public const string PhaseSuccess = "end_success";
		public const string PhasePartialSuccess = "end_partial";
		public const string PhaseFailure = "end_fail";

		public const string BathFlush = "end_flush";
		public const string Heading = "heading";

        public const string PaperIn = "paper_in";
		public const string PaperOut = "paper_out";
	}


	/// <summary>
	/// Base event names. The track methods add suffixes to them, so stopping Hair posts
	/// "music/hair_stop".
	/// </summary>
	public static class Track
	{
		public const string Lobby = "music/eccentric"; // used as a master one

		public const string Adventure = "music/adventure";
		public const string SummerOfLove = "music/summer";
		public const string Hair = "music/hair";
		public const string Solitude = "music/solitude";
		public const string Winter = "music/winter";
		public const string Dreams = "music/dreams";

		public const string Puzzle = "music/puzzle_music"; // might overlap with other themes

		public const string Monster = "music/monster"; // comes out when monster attacks lux!

		public const string Ending = "music/ending"; // optional
	}


	public static class UISound
	{
		public const string Shutter = "ui/shutter";
		public const string Tap = "ui/tap";
	}


	public static class Vox
	{
		public const string LuxHappy = "vox/happy";
		public const string LuxSad = "vox/sad";
		public const string LuxNeutral = "vox/neutral";
		public const string LuxAngry = "vox/scared";

		public const string FluxHappy = "vox/flux_happy";
		public const string FluxSad = "vox/flux_sad";
		public const string FluxNeutral = "vox/flux_neutral";

		public const string MonsterGrunt = "vox/grunt";
		public const string MonsterRoar = "vox/roar";
		public const string MonsterLaughter_A = "vox/laughter_A";
		public const string MonsterLaughter_B = "vox/laughter_B";
		public const string MonsterScream = "vox/scream";
	}



	/****************************************
	 * Puzzle sounds
	****************************************/
	public static void PlayPuzzleSound(string fabricEventName, int variation = -1, int limit = -1, float delay = 0)
	{
		PlaySound(fabricEventName, "puzzle", variation, limit, delay);
	}

	public static void StopPuzzleSound(string fabricEventName, int variation = -1, int limit = -1)
	{
		StopSound(fabricEventName, "puzzle", variation, limit);
	}



	/****************************************
	 * Tracks
	****************************************/
	public static void ResumeTrack(Theme theme)
	{
		// Theme.GetTrack supplies the event name, so the Theme overloads only forward to the
		// string overloads.
		ResumeTrack(theme.GetTrack());
	}

	public static void PauseTrack(Theme theme)
	{
		PauseTrack(theme.GetTrack());
	}

	public static void PlayTrack(Theme theme) // setting a new theme stops the previous one!
	{
		if (currentTrackTheme != null)
		{
			// Compares track names, not themes, so a theme that shares the current track neither
			// restarts it nor replaces the recorded theme.
			if (currentTrackTheme.Value.GetTrack() == theme.GetTrack())
			{
				return;
			}

			// The previous track is stopped before the new one starts, so only one theme recorded
			// here plays at a time.
			StopTrack(currentTrackTheme.Value);
		}

		PlayTrack(theme.GetTrack());
		currentTrackTheme = theme;
	}

	public static void StopTrack(Theme theme)
	{
		StopTrack(theme.GetTrack());
	}

	public static void PlayTrack(string trackEventName)
	{
		PostFabricEvent(trackEventName);
	}

	public static void ResumeTrack(string trackEventName)
	{
		// Fade-in and unpause are posted together with no delay.
		PostFabricEvent(trackEventName + "_fade_in");
		PostFabricEvent(trackEventName + "_unpause");
	}

	public static void PauseTrack(string trackEventName)
	{
		PostFabricEvent(trackEventName + "_fade_out");
		// The pause is posted one second after the fade-out through the delayed overload, so the
		// fade has a second to run before the track pauses.
		PostFabricEvent(trackEventName + "_pause", delay: 1f);
	}

	public static void StopTrack(string trackEventName)
	{
		PostFabricEvent(trackEventName + "_stop");
	}

	public static void OnMansion2PuzzleTransitionStarted()
	{
		// Goes through PlaySound with no prefix or variation, so the name is posted unchanged,
		// just as the direct post in the reverse transition does.
		PlaySound("music/museum-to-puzzle");
	}

	public static void OnMansion2PuzzleTransitionCompleted()
	{
	}

	public static void OnPuzzle2MansionTransitionStarted()
	{
		PostFabricEvent("music/puzzle-to-museum");
	}

	public static void OnPuzzle2MansionTransitionCompleted()
	{
	}



	/****************************************
	 * Mixer
	****************************************/
	public void MasterMixerSetFloat(string propName, float value)
	{
		// The name must be a parameter exposed on MasterMixer. AudioMixer.SetFloat returns false
		// when it is not, and that result is ignored here.
		MasterMixer.SetFloat(propName, value);
	}



	/****************************************
	 * Helpers
	****************************************/
	static void PlaySound(string fabricEventName, string preffix, int variation, int limit, float delay = 0)
	{
		PostFabricEvent(ComposeFullFabricEventName(fabricEventName, preffix, variation, limit, string.Empty), delay);
	}

	static void StopSound(string fabricEventName, string preffix, int variation, int limit)
	{
		// Stop uses the same composed name as play, plus "_stop". For example, "bubble_spawn" with
		// variation 1 and limit 3 stops "puzzle/bubble_spawn_1_stop".
		PostFabricEvent(ComposeFullFabricEventName(fabricEventName, preffix, variation, limit, "_stop"));
	}

	static string ComposeFullFabricEventName(string baseEventName, string preffix, int variation, int limit, string suffix)
	{
		// An empty prefix leaves the base name as it is. Otherwise a slash joins the two.
		if (preffix != string.Empty)
		{
			baseEventName = preffix + "/" + baseEventName;
		}
		// A variation is added when there is no limit and the variation is 0 or more, or when the
		// variation is below the limit. For example, variation 2 with limit -1 gives "name_2",
		// variation 3 with limit 3 gives "name", and variation -1 never adds a suffix.
		if ( 
			(limit == -1 && variation >= 0) || 
			(variation != -1 && variation < limit) 
		)
		{
			baseEventName += "_" + variation;
		}
		return baseEventName + suffix;
	}

	static bool PostFabricEvent(string eventName, float delay)
	{
		// A zero or negative delay posts at once and returns the real result. A positive delay
		// schedules a one-shot UniRx timer and returns true before the post has been tried.
		if (delay > 0)
		{
			Observable.Timer(TimeSpan.FromSeconds(delay))
				.Take(1)
				.Subscribe(_ => { PostFabricEvent(eventName); });
			return true;
		}
		else
		{
			return PostFabricEvent(eventName);
		}
	}

	static bool PostFabricEvent(string eventName)
	{
		try
		{
			// Any exception from Fabric is caught and logged, and false is returned, so a missing
			// event doesn't stop the caller.
			EventManager.Instance.PostEvent(eventName);
		}
		catch (Exception)
		{
			Debug.Log("The event '" + eventName + " cannot be played.");
			return false;
		}
		return true;
	}
}
