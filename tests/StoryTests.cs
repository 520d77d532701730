/*
 * Two tests of the story slate: one plays the game through PlayerRun and checks the dumped lines
 * and tap hint, the other builds a bare window hierarchy in process and drives StoryManager
 * directly. In the second, three sequences are queued at once and must be told one after another,
 * each teller logging its moods and its coming and going into one shared list. EngineHost.Step and
 * RunSeconds advance frames, and StoryManager.Continue acts as a tap on the slate.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
    [Fact]
    public void LuxTellsTheUserFrameLinesAndTheSlateWaitsForTapsWithAHint()
    {
        using (var player = new PlayerRun())
        {
            player.WriteSave(Saves.SecondFloor(""));
            // The first tap opens the user frame; after 1.6 s the first line is up, after a
            // further 2.5 s without a tap the gesture hint appears, and each tap on the slate
            // moves on until it closes.
            var output = player.Run("wait 3\ntap 760 439\nwait 1.6\nscreen\nwait 2.5\nscreen\ntap 500 400\nwait 0.5\nscreen\ntap 500 400\nwait 2\nscreen\nquit\n");
            var screens = PlayerRun.Screens(output);
            // The teller's entry sound and a vox line come right before the first dump.
            Assert.Contains("Fabric: museum/lux_in\nFabric: vox/neutral\n> screen", output);
            Assert.Contains("text \"This frame is for a photo you take.\"\n  button Continue\nmansion", screens[0]);
            Assert.Contains("teller Lux at 768 384", screens[0]);
            Assert.DoesNotContain("PhotoShootingMenuWindow", screens[0]);
            Assert.Contains("photo you take.\"\n  button Continue\nwindow GestureHintsMenuWindow\n  hint Tap", screens[1]);
            Assert.Contains("text \"We need a camera first. Keep looking around.\"\n  button Continue\nmansion", screens[2]);
            Assert.Contains("window MansionGameplayMenuWindow\n  button ShowSettings \"Settings\"\nmansion room Darkroom\n", screens[3]);
            Assert.Contains("fov 28.07", screens[3]);
            Assert.True((bool)player.Saved()["PlayerContinuedStorySequence"]);
        }
    }

    /// <summary>
    /// A teller with no visuals: DoTalk logs its name with the current mood, and coming out and
    /// leaving each log a line then wait 0.5 s, so the manager's waits on them take stepped time.
    /// </summary>
    sealed class Teller : IStoryteller
    {
        readonly List<string> log;
        CharacterMood mood;
        public Teller(string name, List<string> log) { Name = name; this.log = log; }
        public bool IsOnStage { get { return false; } }
        public string Name { get; private set; }
        public void DoTalk(float duration, bool forceVox = false) { log.Add(Name + " " + mood); }
        public void SetMood(CharacterMood mood) { this.mood = mood; }
        public IEnumerator ComeOutAsRoutine(TellerOptions options) { log.Add(Name + " out"); yield return new WaitForSeconds(0.5f); }
        public IEnumerator LeaveAsRoutine(float delay = 0) { log.Add(Name + " leaves"); yield return new WaitForSeconds(0.5f); }
    }

    // In process: a slate window prefab alone, and tellers that log.
    [Fact]
    public void SequencesToldMeanwhileWaitInOrderAndEachWaitsForItsNodeCallbacks()
    {
        // Both parents start inactive, so components added to them do not wake before their fields
        // are set; activating windows later lets MenuWindowManager start with its slate prefab
        // already assigned.
        var windows = new GameObject("Windows", typeof(RectTransform));
        windows.SetActive(false);
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var slate = new GameObject("StorySlate", typeof(RectTransform), typeof(CanvasGroup));
        slate.transform.SetParent(prefabs.transform);
        var window = slate.AddComponent<StorySlateMenuWindow>();
        window.Content = window.GetComponent<CanvasGroup>();
        window.ContentText = new GameObject("ContentText", typeof(RectTransform)).AddComponent<Text>();
        window.ContentText.transform.SetParent(window.transform);
        windows.AddComponent<MenuWindowManager>().StorySlateWindowPrefab = window;
        windows.SetActive(true);
        StoryManager.Initialize();
        // CancelAll after Initialize makes the test start with no sequence queued.
        StoryManager.CancelAll();

        var log = new List<string>();
        bool played = false;
        // The first sequence's node callback: it logs each non-null action and, for play, yields
        // every frame until played is set, so the sequence cannot pass that node before then.
        IEnumerator Advance(string action)
        {
            if (action != null)
                log.Add("A " + action);
            while (action == "play" && !played)
                yield return null;
        }
        // The second sequence has no callback and the third no teller; the final log shows each
        // one begins only after the previous one's done callback.
        StoryManager.TellSequence(new SequenceDescriptor("exposure_guide", new Teller("A", log), TellerOptions.Default, Advance, () => log.Add("A done")));
        StoryManager.TellSequence(new SequenceDescriptor("intro_frame", new Teller("B", log), TellerOptions.Default, null, () => log.Add("B done")));
        StoryManager.TellSequence(new SequenceDescriptor("lux_freed", () => log.Add("C done")));

        // The line is fed a word at a time, sized and highlighted; taps come within the 2.5 s before the tap hint.
        var shown = new List<string>();
        // The slate text is recorded over 90 stepped frames; Distinct keeps the successive texts,
        // showing a word added at a time with the name in a color tag.
        for (int i = 0; i < 90; i++, EngineHost.Step())
            shown.Add(MenuWindow<StorySlateMenuWindow>.Visible ? Slate().text : "");
        Assert.Equal(new[] { "", "Hello! ", "Hello! I ", "Hello! I am ", "Hello! I am <color='#FFE170'>Lux</color>, " }, shown.Distinct().Take(5));
        Assert.Equal("Hello! I am <color='#FFE170'>Lux</color>, a little ray of light.", shown.Last());
        Assert.Equal(62, Slate().fontSize);
        Continue(1f);
        Continue(2f);
        // After two taps the first sequence sits at its play node, since played is still false.
        Assert.Equal(new[] { "A out", "A Happy", "A Neutral", "A deploy_light", "A Neutral", "A play" }, log);
        played = true;
        // Once played is set, 1.5 s lets the callback finish before the next tap.
        EngineHost.RunSeconds(1.5f);
        Continue(1.5f);
        Assert.Equal("Free at last!", Slate().text);
        Assert.Equal(74, Slate().fontSize);
        Continue(1f);
        Assert.Equal("Thank you. The <color='#FFFFFF'>upstairs</color> and the <color='#FFFFFF'>lobby</color> art are open now.", Slate().text);
        Assert.Equal(50, Slate().fontSize);
        Continue(1f);
        Assert.Equal(new[] { "A out", "A Happy", "A Neutral", "A deploy_light", "A Neutral", "A play", "A leaves", "A done",
            "B out", "B Neutral", "B leaves", "B done", "C done" }, log);

        StoryManager.CancelAll();
        // The manager destroyed, as a scene's own would be on unloading, is made again when next needed.
        Object.DestroyImmediate(StoryManager.Instance.gameObject);
        Assert.NotNull(StoryManager.Instance);
        Object.DestroyImmediate(windows);
    }

    static Text Slate()
    {
        return MenuWindow<StorySlateMenuWindow>.Instance.ContentText;
    }

    /// <summary>
    /// Taps once, then lets the given seconds pass so the next line has time to appear before it is
    /// checked.
    /// </summary>
    static void Continue(float seconds)
    {
        StoryManager.Continue();
        EngineHost.RunSeconds(seconds);
    }
}
