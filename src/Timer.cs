/*
 * HUD countdown. Set loads seconds and redraws, and Begin starts a one-second tick that counts
 * down to zero and then raises the static TimeUpEvent. Below 10 seconds the state turns to
 * CountingDown, with its own color and a looping sound; Add above 10 seconds returns it to
 * Running. Show slides the panel between anchoredPosition zero and its own size.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class Timer : MonoBehaviour {

	public Text DisplayText;
    public Image Marking;
	
    int secondsLeft;

    public Color[] displayColors;

    public static event Action TimeUpEvent;

    public static Timer Instance { get; private set; }

    public enum TimerState { Set, Disabled, Running, CountingDown }
    public TimerState State { get; private set; }

    Coroutine TickCoroutine;
    RectTransform rectTransform;
    LTDescr showingAnimation;

    void Awake ()
    {
        Instance = this;

        rectTransform = GetComponent<RectTransform>();
        // Starts offset by its own size, the same position Show(false) slides to.
        rectTransform.anchoredPosition = rectTransform.rect.size;
    }

    public void Begin ()
    {
        if (!isActiveAndEnabled)
            gameObject.SetActive(true);

        TickCoroutine = StartCoroutine(TickDownRoutine());

        ChangeState(TimerState.Running);
    }

	public void Stop (bool alsoHide = false)
    {
        ChangeState(TimerState.Disabled);

        if (TickCoroutine != null)
            StopCoroutine(TickCoroutine);

        if (alsoHide)
            Show(false);
	}

    /// <summary>
    /// Only silences the sound; ticking halts because Puzzle.Pause sets the time scale to 0.
    /// </summary>
    public void Pause()
    {
        AudioManager.StopPuzzleSound("end_countdown");
    }

    /// <summary>
    /// Restarts the warning sound only if the timer was in CountingDown.
    /// </summary>
    public void Resume()
    {
        if (State != TimerState.Disabled) {
            if (State == TimerState.CountingDown)
                AudioManager.PlayPuzzleSound("end_countdown");
        }
    }

    public void Show(bool show = true)
    {
        // Cancels a running slide so the show and hide tweens never run at once.
        if (showingAnimation != null)
            LeanTween.cancel(gameObject, showingAnimation.id);

        if (show)
            showingAnimation = LeanTween.value(gameObject, rectTransform.anchoredPosition, Vector2.zero, 0.5f).setOnUpdate((Vector2 value) => { OnShowingUpdate(value); }).setEase(LeanTweenType.easeOutQuart);
        else {
            ChangeState(TimerState.Disabled);
            showingAnimation = LeanTween.value(gameObject, rectTransform.anchoredPosition, rectTransform.rect.size, 0.5f).setOnUpdate((Vector2 value) => { OnShowingUpdate(value); }).setEase(LeanTweenType.easeInQuart);
        }
    }

    public void Set (int mins, int secs)
    {
        Set(mins * 60 + secs);
    }

    public void Set (int secs)
    {
        secondsLeft = secs;
        UpdateDisplay();

        ChangeState(TimerState.Set);
    }

    public void Add (int mins, int secs)
    {
        Add(mins * 60 + secs);
    }

    public void Add (int secs)
    {
        secondsLeft += secs;
        // Uses a threshold above 10, while UpdateDisplay enters the warning below 10, so exactly
        // 10 seconds changes neither state.
        if (secondsLeft > 10 && State == TimerState.CountingDown) {
            ChangeState(TimerState.Running);
            Puzzle.Instance.OnTimeIsRunningOut(false);
        }
        UpdateDisplay();
    }

    /// <summary>
    /// Uses displayColors[1] for Set and Running and displayColors[2] for CountingDown, so the
    /// array needs at least three entries. Disabled fades text and marking to clear.
    /// </summary>
    void ChangeState (TimerState newState)
    {
        Color newDisplayColor = Color.clear;

        switch (newState) {
            case TimerState.Set:
            case TimerState.Running:
                newDisplayColor = displayColors[1];
                break;
            case TimerState.CountingDown:
                newDisplayColor = displayColors[2];
                break;
            case TimerState.Disabled:
                newDisplayColor = Color.clear;
                AudioManager.StopPuzzleSound("end_countdown");
                break;
        }

        LeanTween.value(gameObject, DisplayText.color, newDisplayColor, 0.4f).setOnUpdate(OnGlobalColorUpdate);

        State = newState;
    }

    /// <summary>
    /// Uses scaled time. If secondsLeft is already 0, OnTimeUp fires on the first frame.
    /// </summary>
    IEnumerator TickDownRoutine ()
    {
        while (secondsLeft > 0) {
            yield return new WaitForSeconds(1);

            secondsLeft--;
            UpdateDisplay();
        }

        OnTimeUp();
    }
	
    void UpdateDisplay ()
    {
        // 75 seconds shows "1:15" and 5 seconds shows "0:05".
        int tempSecs = secondsLeft % 60;
        DisplayText.text = (secondsLeft / 60).ToString() + ":" + ((tempSecs < 10) ? "0" : string.Empty) + tempSecs;

        if (secondsLeft < 10 && State != TimerState.CountingDown)
            OnTimeRunningOut();

        // Turns the marking 6 degrees per redraw, one full turn per 60 updates.
        Marking.transform.Rotate(0, 0, -6);
    }

    void OnGlobalColorUpdate(Color value)
    {
        DisplayText.color = Marking.color = value;
    }

    void OnShowingUpdate(Vector2 value)
    {
        rectTransform.anchoredPosition = value;
    }

    void OnTimeRunningOut ()
    {
        ChangeState(TimerState.CountingDown);

        AudioManager.PlayPuzzleSound("end_countdown");
    }

    void OnTimeUp ()
    {
        AudioManager.StopPuzzleSound("end_countdown");
        AudioManager.PlayPuzzleSound("end_timeup");

        if (TimeUpEvent != null)
            TimeUpEvent();
    }
}
