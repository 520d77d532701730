/*
 * Runs the game from one scene object. Awake publishes the instance and the dev-mode flag, and
 * Start initializes the helper systems and additively loads the Mansion scene. Coroutines then
 * move between the Mansion and an additively loaded Puzzle scene behind the screen transition.
 * Each routine disables touch and UI input while it runs and re-enables it at the end. Entering a
 * puzzle records the artwork in play; exiting writes the result into that artwork's completion and
 * then decides what follows.
 */
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{
	public static Game Instance { get; private set; }

	public EventSystem EventSystem;

	public static BoolReactiveProperty DevModeEnabled { get; private set; }
	/// <summary>
	/// False until Awake creates the property.
	/// </summary>
	public static bool InDevMode { get { return DevModeEnabled != null && DevModeEnabled.Value; } }

	Puzzle puzzle;

	SceneTransition sceneTransition;

	AbstractArtwork artworkInPlay;

	public void Reset()
	{
		// Unlike Restart, nothing is saved; the save data is destroyed after the Mansion scene is
		// unloaded and before it is loaded again.
		StartCoroutine(this.RestartRoutine(delegate { SaveManager.Destroy(); }));
	}

	public void Restart()
	{
		SaveManager.Save();
		StartCoroutine(this.RestartRoutine());
	}

	public void EnterPuzzle(AbstractArtwork artwork, PuzzlePhase startPhase = PuzzlePhase.Exposure, PuzzleMode mode = PuzzleMode.Default)
	{
		artworkInPlay = artwork;
		// Marks the artwork as accessed before the puzzle starts.
		SaveManager.GameState.GetArtworkState(artwork.Key).HasBeenAccessed = true;

		switch (artwork.Key)
		{
			// For this artwork, the puzzle runs in BossFight mode until the monster is defeated,
			// overriding the mode passed in.
			case "dre_10":
				if (!SaveManager.MansionState.WasMonsterDefeated)
					mode = PuzzleMode.BossFight;
				break;
		}

		StartCoroutine(PuzzleEnterRoutine(artwork.ArtTexture, artwork.Difficulty, artwork.Seed, startPhase, mode));
	}

	public void EnterPuzzle(int cols, int rows, float difficulty, int randomSeed, PuzzlePhase startPhase = PuzzlePhase.Exposure, PuzzleMode mode = PuzzleMode.Default)
	{
		// Puzzles without an artwork use a board of the given columns and rows.
		StartCoroutine(PuzzleEnterRoutine(null, difficulty, randomSeed, startPhase, mode, cols, rows));
	}

	public void ExitPuzzle(PuzzleResults results)
	{
		// Completion only changes for an artwork that is not yet complete. A performance of 1 or
		// more completes it outright; lower values update it with the processing mask and board
		// width.
		if(results != null && artworkInPlay != null && artworkInPlay.Completion < 1f)
		{
			if (results.Performance >= 1f)
				artworkInPlay.SetFullCompletion(true);
			else
				artworkInPlay.UpdateCompletion(results.Performance, results.ProcessingMask, results.BoardWidth, true);
		}

		StartCoroutine(PuzzleExitRoutine());
	}

	public static AsyncOperation LoadScene(string sceneName)
	{
		return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
	}

	public static bool UnloadScene(string sceneName)
	{
		return SceneManager.UnloadScene(sceneName);
	}

	void Awake()
	{
		Instance = this;

		Application.targetFrameRate = 55;

		Game.DevModeEnabled = new BoolReactiveProperty(false);
	}

	IEnumerator Start()
	{
		sceneTransition = SceneTransition.Instance;
		// Initialize must run before any transition; TransitionIn(false) covers the screen at once
		// while startup runs.
		sceneTransition.Initialize();
		sceneTransition.TransitionIn(false);

		ArtHelper.Initialize();
		StoryManager.Initialize();
		SaveManager.Initialize();
		CollectableHelper.Initialize();
		
		yield return this.Preload();

		AudioManager.Instance.AudioToggleAction(SaveManager.GameState.AudioToggledOn);
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
			SaveManager.Save();
	}

	void OnApplicationQuit()
	{
		SaveManager.Save();
	}
	
	IEnumerator Preload()
	{
		yield return SceneManager.LoadSceneAsync("Mansion", LoadSceneMode.Additive);

		// A new game shows the welcome window and waits each frame until it closes before clearing
		// IsNew.
		if (SaveManager.GameState.IsNew)
		{
			MenuWindow<WelcomeMenuWindow>.Show();
			while (MenuWindow<WelcomeMenuWindow>.Visible)
				yield return null;

			SaveManager.GameState.IsNew = false;
		}
		
		// The screen uncovers after a 0.5 s delay; the routine then waits 2 s in all.
		sceneTransition.TransitionOut(0.5f);

		yield return new WaitForSeconds(2f);
	}

	IEnumerator RestartRoutine(System.Action doOnResetComplete = null)
	{
		Lock(true);

		AudioManager.Reset();

		sceneTransition.TransitionIn();

		yield return new WaitForSeconds(SceneTransition.TransitionDurationIn);

		yield return UnloadScene("Mansion");

		if (doOnResetComplete != null)
			doOnResetComplete();

		// Input comes back before Preload, which may wait on the welcome window.
		Lock(false);

		yield return Preload();
	}

	IEnumerator PuzzleEnterRoutine(Texture2D texture, float difficulty, int randomSeed, PuzzlePhase startPhase, PuzzleMode mode, int cols = 5, int rows = 5)
	{
		Lock(true);

		Mansion.Lock(0f);

		Mansion.CurRoom.OnLeftForPuzzle();

		AudioManager.OnMansion2PuzzleTransitionStarted();

		// TransitionIn returns 0 when the screen is already covered, so the wait is skipped.
		yield return new WaitForSeconds(sceneTransition.TransitionIn());

		Mansion.Enabled = false;

		yield return LoadScene("Puzzle");

		puzzle = Puzzle.Instance;

		// A null texture means the column-and-row overload of EnterPuzzle started this routine.
		if (texture == null)
			puzzle.Initialize(cols, rows, difficulty, randomSeed);
		else
			puzzle.Initialize(texture, difficulty, randomSeed);

		AudioManager.OnMansion2PuzzleTransitionCompleted();

		yield return new WaitForSeconds(sceneTransition.TransitionOut() + 0.1f);

		// Play begins 0.1 s after the uncovering transition ends.
		puzzle.Begin(mode, startPhase);

		// Puzzle music is skipped only when the monster is on stage in a Dreams room.
		if (!Monster.IsOnStage || Mansion.CurRoom.Theme != Theme.Dreams)
			AudioManager.PlayTrack("music/puzzle_music");

		Lock(false);
	}

	IEnumerator PuzzleExitRoutine()
	{
		Lock(true);

		AudioManager.StopTrack("music/puzzle_music");

		AudioManager.OnPuzzle2MansionTransitionStarted();

		yield return new WaitForSeconds(sceneTransition.TransitionIn());

		puzzle = null;

		UnloadScene("Puzzle");

		System.GC.Collect();

		Mansion.Enabled = true;

		if (artworkInPlay != null)
		{
			switch (artworkInPlay.Key)
			{
				case "dre_10":
					if (Monster.IsOnStage)
						Monster.Instance.OnReturnFromPuzzle(artworkInPlay.IsComplete);
					break;
			}
		}

		AudioManager.OnPuzzle2MansionTransitionCompleted();

		yield return new WaitForSeconds(sceneTransition.TransitionOut() + 0.1f);

		// After the screen uncovers, passing the current room unlocks access to the following
		// room; the flag is false only in a Darkroom room.
		if(Mansion.CurRoom.WasJustPassed && Mansion.FollowingRoom != null)
		{
			yield return AccessManager.UnlockAccessRoutine(Mansion.FollowingRoom.AccessKey, Mansion.CurRoom.Theme != Theme.Darkroom);
		}

		Mansion.CurRoom.OnReturnedFromPuzzle();

		Lock(false);

		// This follow-up runs after input is re-enabled. For the monster artwork with the monster
		// not yet defeated, a completed puzzle marks the defeat, saves and tells the ending
		// episode, which locks the Mansion when done. A failed one zooms out and unlocks the
		// Mansion. Every other artwork reopens the artwork menu, and a puzzle without an artwork
		// returns to the plot manager.
		if (artworkInPlay != null)
		{
			switch (artworkInPlay.Key)
			{
				case "dre_10":
					if (!SaveManager.MansionState.WasMonsterDefeated)
					{
						if (artworkInPlay.IsComplete)
						{
							SaveManager.MansionState.WasMonsterDefeated = true;
							SaveManager.Save();

							StoryManager.TellEpisode(typeof(EndingEpisode), () => Mansion.Lock());
						}
						else
						{
							NavigationCamera.ZoomOutToDefault();
							Mansion.Unlock();
						}
					}
					else
						ArtworkMenuWindow.Show(true);
					break;
				default:
					ArtworkMenuWindow.Show(true);
					break;
			}
		}
		else
		{
			PlotManager.Instance.Return();
		}

		artworkInPlay = null;
	}
	
	/// <summary>
	/// Turns off touch and UI event input while value is true.
	/// </summary>
	void Lock(bool value)
	{
		TouchController.Instance.enabled = !value;
		EventSystem.enabled = !value;
	}
}
