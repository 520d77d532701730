/*
 * Animates the scene between puzzle steps and sets the lighting. Advance, Replay and Rewind each
 * start StepRoutine with a destination step. The routine lifts the paper, slides Content and the
 * background texture by one screen width per step, can swap in a fresh sheet, records curStep and
 * then invokes the callback Puzzle uses to start the next phase. Layout sizes come from
 * Puzzle.ScreenDims when LayoutReadyEvent fires.
 */
using UnityEngine;
using System;
using System.Collections;

public class PuzzleEnvironment : MonoBehaviour
{
    const float PhaseTransitionDuration = 1.6f;

    public GameObject Content;

    public Paper Paper;

    public Light Light;

    public CanvasGroup Trays;
    public UnityEngine.UI.Image Tray2;

    public MeshRenderer Background;

    public Material LiquidSurfaceMaterial;

    public enum StepMode { Default = 0, ReplacePaper = 1 }

    /// <summary>
    /// Indexed by the int value of LightingType, so entry 0 must be Normal and entry 1 Safe.
    /// </summary>
    public LightingMode[] lightingModes = new LightingMode[2];

    Canvas canvas;

    /// <summary>
    /// Horizontal distance between steps: the screen width plus 2 units, set on layout.
    /// </summary>
    float phaseExtentX;
    int curStep;

    public static PuzzleEnvironment Instance { get; private set; }

    void Awake ()
    {
        Instance = this;

        Puzzle.LayoutReadyEvent += Puzzle_LayoutReadyEventHandler;
    }

    void Start ()
    {

    }

    void Update()
    {
        // Loops the liquid shader's time parameter from 0 to 1 every 20 seconds.
        LiquidSurfaceMaterial.SetFloat("_T", Time.time * 0.05f % 1);
    }

    void OnDestroy()
    {
        Puzzle.LayoutReadyEvent -= Puzzle_LayoutReadyEventHandler;
    }

    public void Advance(Action callback)
    {
        StartCoroutine(StepRoutine(callback, curStep + 1));
    }

    public void Replay(Action callback)
    {
        StartCoroutine(StepRoutine(callback, curStep, StepMode.ReplacePaper));
    }

    public void Rewind(Action callback)
    {
        StartCoroutine(StepRoutine(callback, 0, StepMode.ReplacePaper));
    }

    /// <summary>
    /// A zero-step Replay is timed as one step. Transition time is 1.6 * sqrt(steps): one step
    /// takes 1.6 s (preparation 0.32 s, displacement 1.28 s, paper 0.62 s), and four steps take 3.2
    /// s.
    /// </summary>
    IEnumerator StepRoutine (Action callback, int destStep, StepMode stepMode = StepMode.Default)
    {
        int deltaStep = Mathf.Abs(destStep - curStep);
        float fixedDeltaStep = (deltaStep == 0) ? 1 : deltaStep;

        float dir = Mathf.Sign(destStep - curStep);

        // Rounds the current offset up and moves it by one screen aspect per step. Going forward
        // one step from 0 on a 16:9 screen gives about 1.78.
        float textureOffset = Mathf.Ceil(Background.material.mainTextureOffset.x) + 1.0f * dir * fixedDeltaStep * Puzzle.ScreenDims.x / Puzzle.ScreenDims.y;

        float transitionTime = PhaseTransitionDuration * fixedDeltaStep / Mathf.Sqrt(fixedDeltaStep);
        float preparationTime = PhaseTransitionDuration * 0.2f;
        float displacementTime = transitionTime - preparationTime;
        float paperAnimationTime = preparationTime + 0.3f;

        float paperRotation = 0.0f;
        // While the z tween lifts the paper, it shrinks by up to 15% and turns by paperRotation.
        Action<float> paperUpdateCallback = (value) => {
            Paper.transform.localScale = Vector3.one * (1 - value * 0.15f);
            Paper.transform.localRotation = Quaternion.Euler(0, 0, -value * paperRotation);
        };

        switch (stepMode) {
            case StepMode.ReplacePaper:
                paperRotation = GetRandomAngle(5.0f, 10.0f);
                // The old sheet also leaves toward +Y, after a delay of 40% of its animation time.
                LeanTween.moveLocalY(Paper.gameObject, GetYPosWhenHidden(), paperAnimationTime).setEase(LeanTweenType.easeInQuad).setDelay(paperAnimationTime * 0.4f);
                break;
            default:
                paperRotation = GetRandomAngle(1.0f, 4.0f);
                break;
        }

        LeanTween.moveLocalZ(Paper.gameObject, -1, paperAnimationTime).setFrom(0).setEase(LeanTweenType.easeInOutQuad).setOnUpdate(paperUpdateCallback);

        // Waits 0.12 s for one step, so the slide starts while the paper is still lifting.
        yield return new WaitForSeconds(preparationTime - 0.2f);

        // A replay at the same step does not slide; the paper swap happens in place.
        if (deltaStep != 0) {
            LeanTween.value(Background.gameObject, Background.material.mainTextureOffset.x, textureOffset, displacementTime).setEase(LeanTweenType.easeInOutCubic).setOnUpdate((value) => {
                Background.material.mainTextureOffset = new Vector2(value, 0);
            });

            LeanTween.moveLocalX(Content, -phaseExtentX * destStep, displacementTime).setEase(LeanTweenType.easeInOutCubic);
        }

        yield return new WaitForSeconds(displacementTime + ((deltaStep == 0) ? 0 : -.2f));

        // The new sheet gets a fresh random tilt and rises from -Y back to 0.
        switch (stepMode) {
            case StepMode.ReplacePaper:
                Paper.Reset();
                paperRotation = GetRandomAngle(5.0f, 10.0f);
                Paper.transform.localRotation = Quaternion.Euler(paperRotation * Vector3.forward);
                LeanTween.moveLocalY(Paper.gameObject, 0, paperAnimationTime).setEase(LeanTweenType.easeOutCubic).setFrom(-GetYPosWhenHidden());
                break;
        }

        LeanTween.moveLocalZ(Paper.gameObject, 0, paperAnimationTime).setEase(LeanTweenType.easeInOutQuad).setDelay(paperAnimationTime * 0.25f).setOnUpdate(paperUpdateCallback);

        yield return new WaitForSeconds(preparationTime + 0.2f);

        // curStep changes only here, so Advance called mid-transition would compute its target
        // from the old step.
        curStep = destStep;

        callback();
    }

    void Puzzle_LayoutReadyEventHandler()
    {
        phaseExtentX = Puzzle.ScreenDims.x + 2;

        SetLightingMode(LightingType.Normal);

        // Background
        Background.gameObject.transform.localScale = Puzzle.ScreenDims + new Vector3(2.0f * PuzzleCamera.ResultsDeltaZoom * Camera.main.aspect, 2 * (PuzzleCamera.ResultsDeltaZoom + PuzzleCamera.ResultsDeltaPos.y));
        // HUD
        canvas = GetComponent<Canvas>();
        canvas.GetComponent<RectTransform>().sizeDelta = Puzzle.ScreenDims;

        RectTransform trayRectTransform = Trays.GetComponent<RectTransform>();
        trayRectTransform.sizeDelta = Puzzle.Dimensions;
        // Trays sit one step to the right, where Content moves them into view after the first
        // Advance.
        trayRectTransform.localPosition = phaseExtentX * Vector3.right;
        Tray2.gameObject.SetActive(false);

        // Paper
        Paper.transform.localPosition = Vector3.zero;

        Trays.gameObject.SetActive(true);
    }

    /// <summary>
    /// A transition time of zero applies at once. Otherwise the color (shared by ambient light and
    /// the point light), the ambient intensity and the light intensity each tween over that time.
    /// </summary>
    public void SetLightingMode(LightingType mode, float transitionTime = 0)
    {
        int index = ((int)mode);

        if (transitionTime > 0) {
            LeanTween.value(gameObject, Light.color, lightingModes[index].lightColor, transitionTime).setOnUpdate((Color color) => {
                RenderSettings.ambientLight = color;
                Light.color = color;
            });

            LeanTween.value(gameObject, RenderSettings.ambientIntensity, lightingModes[index].ambientIntensity, transitionTime).setOnUpdate((float value) => {
                RenderSettings.ambientIntensity = value;
            });

            LeanTween.value(gameObject, Light.intensity, lightingModes[index].pointIntensity, transitionTime).setOnUpdate((float value) => {
                Light.intensity = value;
            });
        }
        else {
            RenderSettings.ambientIntensity = lightingModes[index].ambientIntensity;
            Light.intensity = lightingModes[index].pointIntensity;

            RenderSettings.ambientLight = lightingModes[index].lightColor;
            Light.color = lightingModes[index].lightColor;
        }
    }

    /// <summary>
    /// Magnitude is random in [min, max] and the sign is chosen with even odds.
    /// </summary>
    static float GetRandomAngle (float min, float max)
    {
        return UnityEngine.Random.Range(min, max) * (UnityEngine.Random.value > 0.5f ? 1.0f : -1.0f);
    }

    static float GetYPosWhenHidden ()
    {
        // Half the puzzle height plus the board diagonal places the sheet beyond that edge at any
        // rotation.
        return Puzzle.Dimensions.y * 0.5f + Board.DiagonalLength;
    }

    public enum LightingType { Normal, Safe }

    [Serializable]
    public class LightingMode
    {
        public LightingType type;
        public Color lightColor;
        public float ambientIntensity;
        public float pointIntensity;
    }
}
