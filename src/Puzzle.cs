/*
 * Runs one puzzle session. A caller first initializes it with a texture or a grid size plus
 * difficulty and seed, then calls Begin with a mode and a start phase. Each phase adds a bath
 * component to bathContainer. When that bath finishes deploying, the timer starts and touch input
 * unlocks; when its flush ends, the exit status chooses between advancing, replaying, rewinding or
 * failing. Advance, Replay and Rewind hand the next InitializePhase call to PuzzleEnvironment as a
 * callback that runs after its transition animation. Layout, difficulty and the current phase and
 * sub-phase are static, so every instance shares them.
 */
using UnityEngine;
using System;
using Vectrosity;

public class Puzzle : MonoBehaviour
{
    /// <summary>
    /// X starts at 0 and is set in Awake to y * 4/3 (8 gives about 10.67). Initialize replaces the
    /// whole vector with 10 x 7.5 on boards wider than 4:3.
    /// </summary>
    public static Vector3 Dimensions = new Vector3 (0, 8.0f, 1.0f);
    /// <summary>
    /// Same height as Dimensions, with the width stretched to the screen aspect; assigned in
    /// Initialize before LayoutReadyEvent fires.
    /// </summary>
    public static Vector3 ScreenDims;
    public static Vector2 PlayableDims = new Vector2 (8.0f, 6.0f);
    public static float Padding = 1.0f;

    public static int Seed = 0;
    public static float Difficulty = 0.6f;

    public PuzzleCamera Camera;
    public GameObject bathContainer;
    public PuzzleEnvironment Environment;
    public Paper paper;

    /// <summary>
    /// Raised once per Initialize, after ScreenDims and the agent manager are set up;
    /// PuzzleEnvironment sizes its background, canvas and trays from it.
    /// </summary>
    public static event Action LayoutReadyEvent;

    static PuzzlePhase curPhase;
    /// <summary>
    /// Assumes the phase that follows has the next enum value.
    /// </summary>
    PuzzlePhase NextPhase { get { return curPhase + 1; } }
    static int curSubPhase;

    Board board;
    AgentManager agentManager;
    CollisionController collisionController;

    Bath curBath;

    public static Puzzle Instance { get; private set; }
    public PuzzleMode Mode { get; private set; }

    public float PlayerPerformance { get; private set; }

    /// <summary>
    /// Cell chosen by the first touch; a null playerIndex makes later swipes do nothing.
    /// </summary>
    int[] playerCoords;
    int? playerIndex;

    bool supportsPause;

	PuzzleDebugger debugger;

    /// <summary>
    /// Rescales Difficulty to the range above the baseline. Baseline 0.4 with Difficulty 0.6 gives
    /// 0.2 / 0.6 ≈ 0.33. A Difficulty at or below the baseline gives 0, and a baseline clamped to 1
    /// returns 1 before the division by zero can happen.
    /// </summary>
    public static float GetRelativeDifficulty(float baseline)
    {
        baseline = Mathf.Clamp01(baseline);
        return (baseline >= 1) ? 1 : (Difficulty <= baseline) ? 0 : (Difficulty - baseline) / (1 - baseline);
    }

    void Awake()
    {
        Instance = this;

        // Sets LeanTween's capacity to 1000 simultaneous tweens; the environment, timer and paper
        // animations all share it.
        LeanTween.init(1000);

        VectorLine.SetCanvasCamera(Camera.GetComponent<Camera>());

        Dimensions.x = Dimensions.y * 4.0f / 3.0f;

        Debug.Log("Dimensions: " + Dimensions);

        collisionController = GetComponent<CollisionController>();
        agentManager = GetComponent<AgentManager>();
    }

    void Start()
    {
        // Static events keep this instance referenced, so OnDestroy removes each handler. Touch
        // handlers are not added here; only Lock(false) attaches them.
        Bath.DeploymentEndedEvent += Bath_DeploymentEndedEvent;
        Bath.FlushStartedEvent += Bath_FlushStartedEvent;
        Bath.FlushEndedEvent += Bath_FlushEndedEvent;

        Timer.TimeUpEvent += Timer_TimeUpEvent;

        board = Board.Instance;

        // Initialize to safe lighting preset
        Environment.SetLightingMode(PuzzleEnvironment.LightingType.Safe);

		if (ContentModuleDebugger.Debuggable) {
			debugger = GetComponent<PuzzleDebugger> ();
			debugger.Begin ();
		}
	}

    void OnDestroy()
    {
        Bath.DeploymentEndedEvent -= Bath_DeploymentEndedEvent;
        Bath.FlushStartedEvent -= Bath_FlushStartedEvent;
        Bath.FlushEndedEvent -= Bath_FlushEndedEvent;

        TouchController.FirstTouchEvent -= NewTouchController_FirstTouchEvent;
        TouchController.SwipeEvent -= NewTouchController_SwipeEvent;

        Timer.TimeUpEvent -= Timer_TimeUpEvent;
    }

    public void Initialize(Texture2D texture, float difficulty, int randomSeed)
    {
        Initialize(difficulty, randomSeed);
        paper.Initialize(texture);
    }

    public void Initialize(int cols, int rows, float difficulty, int randomSeed)
    {
        Initialize(difficulty, randomSeed);
        paper.Initialize(cols, rows);
    }

    /// <summary>
    /// Order matters here. The size override comes before ScreenDims is computed, ScreenDims must
    /// exist before OnLayoutReady because the handlers read it, and input stays locked until a bath
    /// finishes deploying.
    /// </summary>
    void Initialize(float difficulty, int randomSeed)
    {
        Difficulty = difficulty;
        Seed = randomSeed;

        // Dimensions Override
        if (Board.Aspect > 4.0f / 3.0f)
            Puzzle.Dimensions = new Vector3(10.0f, 7.5f, 1.0f);

        ScreenDims = new Vector3(Dimensions.y * Screen.width / Screen.height, Dimensions.y, 1);

        agentManager.Initialize(bathContainer.transform);
        OnLayoutReady();

        Lock();
    }

    /// <summary>
    /// The board and agents are reset before the first phase bath is added. supportsPause decides
    /// whether the gameplay menu appears in each non-results phase.
    /// </summary>
    public void Begin (PuzzleMode mode, PuzzlePhase startPhase)
    {
        Mode = mode;

        Reset();

        supportsPause = Mode == PuzzleMode.Default || Mode == PuzzleMode.BossFight;

        // Guided mode allows pausing only once the saved "dar_0" artwork state has any completion
        // above zero.
        if (Mode == PuzzleMode.Guided)
            supportsPause = (SaveManager.GameState.GetArtworkState("dar_0").Completion > 0.0f);

        InitializePhase(startPhase);
    }

    /// <summary>
    /// A hard reset is the default; only Replay passes false to the agent manager.
    /// </summary>
    void Reset(bool hard = true)
    {
        // Controller Reset
        board.Reset();
        agentManager.Reset(hard);
    }

    /// <summary>
    /// Randor.BackUp runs before either branch, so it happens on every advance, including the
    /// boss-fight repeat.
    /// </summary>
    void Advance(BathExitStatus exitStatus)
    {
        AgentManager.Randor.BackUp();

        // In boss fight mode, a successful development phase is played once more
        if (Mode == PuzzleMode.BossFight && exitStatus == BathExitStatus.Success && curPhase == PuzzlePhase.Development && curSubPhase == 0) {
            Camera.Shake(2.0f);
            AudioManager.PlaySound("vox/roar");
            curSubPhase++;
            paper.Revert();
            InitializePhase(curPhase);
        } else {
            curSubPhase = 0;
            // The next phase starts only when the environment's step animation calls back, so no
            // bath exists during the transition.
            Environment.Advance(() => InitializePhase(NextPhase));
            MenuWindow<PuzzleGameplayMenuWindow>.Hide();
        }
    }

    /// <summary>
    /// Soft reset. The paper is reset inside the callback, after the environment has moved the old
    /// sheet off screen, and then the same phase restarts.
    /// </summary>
    void Replay()
    {
        Reset(false);
        Environment.Replay(() => {
            paper.Reset();
            InitializePhase(curPhase);
        });
    }

    /// <summary>
    /// Hard reset, and the environment slides back to step 0 before Exposure starts again.
    /// </summary>
    void Rewind()
    {
        Reset();
        Environment.Rewind(() => {
            InitializePhase(PuzzlePhase.Exposure);
        });
    }

    /// <summary>
    /// AddPhaseBath returns null for phases other than Exposure and Development, such as Results,
    /// so no timer is set for them. curPhase is assigned last, so during this method it still holds
    /// the previous phase.
    /// </summary>
    void InitializePhase(PuzzlePhase phase)
    {
        // Initialize phase
        curBath = AddPhaseBath(phase);
        if (curBath != null) {
            if (Mode == PuzzleMode.Default || Mode == PuzzleMode.BossFight) {
                // The timer is set and the bath deployed here only in timed modes;
                // Bath_DeploymentEndedEvent then starts the countdown.
                Timer.Instance.Set(curBath.GetTimeLimit());
                Timer.Instance.Show();
                curBath.Deploy();
            }
        }

        switch (phase) {
            case PuzzlePhase.Results:
                Environment.SetLightingMode(PuzzleEnvironment.LightingType.Normal, 2);
                // Fraction of halides processed. For example, 80 total with 20 unprocessed gives
                // 60 / 80 = 0.75; ExitWithResults reports this value.
                PlayerPerformance = (float)(board.TotalHalides - board.TotalUnprocessedHalides) / board.TotalHalides;
                Debug.LogFormat("[Puzzle] Player performance: {0} (unprocessed: {1}, total: {2})", PlayerPerformance, board.TotalUnprocessedHalides, board.TotalHalides);
                paper.FogNonFixedZones();
                MenuWindow<PuzzleGameplayMenuWindow>.Hide();
                MenuWindow<PuzzleResultsMenuWindow>.Show();
                Camera.FitResultsContent();
                break;
            default:
                Environment.SetLightingMode(PuzzleEnvironment.LightingType.Safe, 1);
                if (supportsPause)
                    MenuWindow<PuzzleGameplayMenuWindow>.Show();
                break;
        }

        curPhase = phase;
    }

    /// <summary>
    /// Starts the countdown and unlocks input once the bath is deployed, in the same two modes that
    /// deployed it.
    /// </summary>
    void Bath_DeploymentEndedEvent()
    {
        if (Mode == PuzzleMode.Default || Mode == PuzzleMode.BossFight) {
            Timer.Instance.Begin();
            Lock(false);
        }
    }

    void Bath_FlushStartedEvent()
    {
        Timer.Instance.Stop();
        Timer.Instance.Show(false);
    }

    /// <summary>
    /// Removes the finished bath component before acting on the status, so the next phase's
    /// AddPhaseBath adds a fresh one.
    /// </summary>
    void Bath_FlushEndedEvent(BathExitStatus exitStatus)
    {
        Destroy(curBath);

        switch (exitStatus) {
            case BathExitStatus.Failure:
                AudioManager.PlayPuzzleSound("end_fail");
                OnFailure();
                break;
            case BathExitStatus.PartialSuccess:
                AudioManager.PlayPuzzleSound("end_partial");
                Advance(exitStatus);
                break;
            case BathExitStatus.Success:
                AudioManager.PlayPuzzleSound("end_success");
                Advance(exitStatus);
                break;
            case BathExitStatus.Retry:
                Replay();
                break;
            case BathExitStatus.Restart:
                Rewind();
                break;
        }
    }

    /// <summary>
    /// Converts the screen touch to a row-major cell index. With 8 columns, coords (3, 2) give 2 *
    /// 8 + 3 = 19. The agent in that cell, if any, is notified.
    /// </summary>
    void NewTouchController_FirstTouchEvent(Vector2 touchPos)
    {
        playerCoords = GetCoordsForPlayerPos(touchPos);

        if (playerCoords[0] < 0 || playerCoords[0] >= Board.Cols || playerCoords[1] < 0 || playerCoords[1] >= Board.Rows)
            playerIndex = null;
        else
            playerIndex = playerCoords[1] * Board.Cols + playerCoords[0];

        if (playerIndex.HasValue && board.GridAgents[playerIndex.Value] != null)
            board.GridAgents[playerIndex.Value].OnUserIntention();
    }

    /// <summary>
    /// Acts on the cell picked by the first touch. Displaceable content is moved by the collision
    /// controller; selectable but fixed content gets the impossible-move response.
    /// </summary>
    void NewTouchController_SwipeEvent(int dir)
    {
        if (!playerIndex.HasValue)
            return;

        if (board.GridAgents[playerIndex.Value] == null)
            return;

        if (board.GridAgents[playerIndex.Value].canDisplace)
            collisionController.MoveTileContentTowardDir(playerIndex.Value, dir);
        else if (board.GridAgents[playerIndex.Value].isSelectable)
            board.GridAgents[playerIndex.Value].AttemptImpossibleMove(dir);
    }

    /// <summary>
    /// Input is locked before the bath is told, so no swipe lands after time runs out.
    /// </summary>
    void Timer_TimeUpEvent()
    {
        Lock(true);
        curBath.OnTimeIsUp();
    }

    public void OnTimeIsRunningOut(bool isRunningOut)
    {
        if (isRunningOut)
            AudioManager.PlayPuzzleSound("end_countdown");
        else
            AudioManager.StopPuzzleSound("end_countdown");
    }

    /// <summary>
    /// Time.timeScale 0 halts WaitForSeconds, which stops the timer's tick coroutine; Timer.Pause
    /// itself only silences the countdown sound.
    /// </summary>
    public void Pause()
    {
        Lock();
        Timer.Instance.Pause();
        Time.timeScale = 0.0f;
        MenuWindow<PuzzlePauseMenuWindow>.Show();
    }

    /// <summary>
    /// Re-enables input without checking the phase; Restart relies on it to undo a pause.
    /// </summary>
    public void Resume()
    {
        Time.timeScale = 1.0f;
        Timer.Instance.Resume();
        Lock(false);
    }

    /// <summary>
    /// Time scale is restored here too, since Exit can be reached from the pause menu.
    /// </summary>
    public void Exit(PuzzleResults results = null)
    {
        Timer.Instance.Stop();
        Time.timeScale = 1.0f;
        MenuWindow<PuzzleGameplayMenuWindow>.Hide();

        if (MenuWindow<StorySlateMenuWindow>.Visible)
            MenuWindow<StorySlateMenuWindow>.Hide();

        Lock();
        Game.Instance.ExitPuzzle(results);
    }

    public void ExitWithResults()
    {
        Exit(new PuzzleResults(PlayerPerformance, paper.ProcessingArray, Board.Cols));
    }

    public void Restart()
    {
        Restart(BathExitStatus.Restart);
    }

    public void Retry()
    {
        Restart(BathExitStatus.Retry);
    }

    /// <summary>
    /// Resume undoes any pause first. Flushing the current bath raises FlushEndedEvent with the
    /// given status, which leads to Replay or Rewind. With no bath (the Results phase), the handler
    /// is called directly.
    /// </summary>
    void Restart(BathExitStatus bathExitStatus)
    {
        Resume();
        MenuWindow<PuzzleGameplayMenuWindow>.Hide();
        Timer.Instance.Stop(true);

        if (curPhase == PuzzlePhase.Results)
            Camera.ResetToDefaultView();

        // Stops only coroutines started on this component; environment and timer coroutines keep
        // running.
        StopAllCoroutines();

        curSubPhase = 0;
        if (curBath != null)
            curBath.Flush(bathExitStatus);
        else
            Bath_FlushEndedEvent(bathExitStatus);
    }

    /// <summary>
    /// Picks the mode-specific bath. Plotted mode differs only in Exposure, and Guided mode in both
    /// phases. The container is offset so local (i, j) is the centre of cell i, j; with 8 columns,
    /// x starts at -8 * 0.5 + 0.5 = -3.5.
    /// </summary>
    Bath AddPhaseBath(PuzzlePhase phase)
    {
        Bath output = null;

        switch (phase) {
            case PuzzlePhase.Exposure:
                switch (Mode) {
                    case PuzzleMode.Plotted:
                        output = bathContainer.AddComponent<ExposurePlot>();
                        break;
                    case PuzzleMode.Guided:
                        output = bathContainer.AddComponent<ExposureGuide>();
                        break;
                    default:
                        output = bathContainer.AddComponent<Exposure>();
                        break;
                }
                break;
            case PuzzlePhase.Development:
                switch (Mode) {
                    case PuzzleMode.Guided:
                        output = bathContainer.AddComponent<DevelopmentGuide>();
                        break;
                    default:
                        output = bathContainer.AddComponent<Development>();
                        break;
                }
                break;
        }

        bathContainer.transform.position = new Vector3(-Board.Cols * 0.5f + 0.5f, -Board.Rows * 0.5f + 0.5f, -1f);

        if (output != null)
            output.Initialize();

        return output;
    }

    /// <summary>
    /// Removing first keeps a handler from ever being attached twice; handlers are added back only
    /// when unlocking.
    /// </summary>
    public void Lock (bool value = true)
    {
        TouchController.FirstTouchEvent -= NewTouchController_FirstTouchEvent;
        TouchController.SwipeEvent -= NewTouchController_SwipeEvent;

        if (!value)
        {
            TouchController.FirstTouchEvent += NewTouchController_FirstTouchEvent;
            TouchController.SwipeEvent += NewTouchController_SwipeEvent;
        }

        collisionController.Lock(value);
    }

    /// <summary>
    /// Shifts the world point by half the board so the board's lower-left corner becomes the
    /// origin, then truncates and clamps. With board dimensions (8, 6), world (-0.5, 1.2) becomes
    /// (3.5, 4.2), which gives cell (3, 4).
    /// </summary>
    static int[] GetCoordsForPlayerPos(Vector3 inputPos)
    {
        Vector3 gamePos = PuzzleCamera.ScreenToWorldPoint(inputPos) + (Vector3)Board.Dimensions * 0.5f;
        return new int[]{ Mathf.Clamp((int)gamePos.x, 0, Board.Cols - 1), Mathf.Clamp((int)gamePos.y, 0, Board.Rows - 1) };
    }

    void OnLayoutReady()
    {
        if (LayoutReadyEvent != null)
            LayoutReadyEvent();
    }

    /// <summary>
    /// Stops the timer and shows the fail menu without advancing the phase.
    /// </summary>
    void OnFailure()
    {
        Timer.Instance.Stop();
        MenuWindow<PuzzleFailMenuWindow>.Show();
    }

    public void DebugFailPhase()
    {
        OnFailure();
    }

    public void DebugShowResults()
    {

    }
}
