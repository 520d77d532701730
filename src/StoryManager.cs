/*
 * Loads the story repository from the "Story" resource and plays sequences one at a time.
 * TellSequence queues a descriptor while another is ongoing. SequenceRoutine brings the teller
 * out, shows the slate, tells each node and awaits the node callback with its action; it then
 * hides the slate, dismisses the teller, calls the sequence callback and starts the next queued
 * sequence. Episodes also start here, one at a time, and memories play by swapping to the
 * Slideshow scene between screen transitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class StoryManager : Singleton<StoryManager>
{
    public delegate IEnumerator NodeCallback(string nodeAction);
    public delegate void SequenceCallback();

    public static StoryRepository Repository { get; private set; }

    private static List<SequenceDescriptor> sequenceQueue = new List<SequenceDescriptor>();
    private static Coroutine sequenceCoroutine;
    private static SequenceDescriptor ongoingSequence;

    public static void Initialize()
    {
        var textAsset = Resources.Load("Story") as TextAsset;

        // Must run before any sequence is told, since SequenceRoutine indexes Repository directly.
        Repository = JsonConvert.DeserializeObject<StoryRepository>(textAsset.text);
    }

    public static void TellSequence(SequenceDescriptor descriptor)
    {
        if (ongoingSequence != null)
        {
            // Queued first in, first out; the queued sequence starts when the ongoing one
            // finishes.
            sequenceQueue.Add(descriptor);
            return;
        }

        Instance.StartCoroutine(SequenceRoutine(descriptor));
    }

    /// <summary>
    /// Runs inside the caller's coroutine without checking the queue, and it overwrites
    /// ongoingSequence.
    /// </summary>
    public static IEnumerator TellSequenceAsRoutine(SequenceDescriptor descriptor)
    {
        yield return SequenceRoutine(descriptor);
    }

    public static void TellEpisode(System.Type episode, System.Action onEpisodeCompleted = null)
    {
        // Only one episode runs at a time; a second request is logged and dropped.
        if(Episode.Instance != null)
        {
            Debug.LogWarningFormat("[StoryManager] Episode '{0}' is already running.", Episode.Instance.GetType());
            return;
        }

        (new GameObject("Episode_" + episode.Name).AddComponent(episode) as Episode).Begin(onEpisodeCompleted);
    }

    public static IEnumerator TellMemory(System.Action onMemoryStartCallback)
    {
        // transition out

        yield return new WaitForSeconds(SceneTransition.Instance.TransitionIn());
        yield return Game.LoadScene("Slideshow");

        Mansion.Enabled = false;

        // transition in

        yield return new WaitForSeconds(SceneTransition.Instance.TransitionOut());
        yield return SlideShowController.Instance.Begin();

        // Runs after the slideshow sequence completes and before the Slideshow scene is unloaded.
        if (onMemoryStartCallback != null) onMemoryStartCallback();

        // transition out

        yield return new WaitForSeconds(SceneTransition.Instance.TransitionIn());
        
        Game.UnloadScene("Slideshow");
        Mansion.Enabled = true;

        // transition in

        yield return new WaitForSeconds(SceneTransition.Instance.TransitionOut());
    }

    /// <summary>
    /// Stops every coroutine on the instance, including running sequences and memories, and drops
    /// the queue.
    /// </summary>
    public static void CancelAll()
    {
        Instance.StopAllCoroutines();
        ongoingSequence = null;
        sequenceQueue.Clear();
    }

    public static void Continue()
    {
        if(ongoingSequence == null) return;

        // Forwards to the slate only while a sequence is ongoing.
        MenuWindow<StorySlateMenuWindow>.Instance.Continue();
    }

    private static IEnumerator SequenceRoutine(SequenceDescriptor descriptor)
    {
        ongoingSequence = descriptor;

        StorySequence sequence = Repository.Sequences[descriptor.SequenceId];

        if(descriptor.Teller != null) yield return descriptor.Teller.ComeOutAsRoutine(descriptor.TellerOptions);
        
        MenuWindow<StorySlateMenuWindow>.Show();

        for (int i = 0; i < sequence.Nodes.Count; i++)
        {           
            yield return TellNode(sequence.Nodes[i], descriptor.Teller);
            // Runs after each node's lines, even for a node with no lines, and receives the node's
            // Action, which may be null.
            if (descriptor.NodeCallback != null) yield return descriptor.NodeCallback(sequence.Nodes[i].Action);
        }

        MenuWindow<StorySlateMenuWindow>.Hide();
        if(descriptor.Teller != null) yield return descriptor.Teller.LeaveAsRoutine();
        if(descriptor.SequenceCallback != null) descriptor.SequenceCallback();

        // Cleared before the queue is drained, so TellSequence starts the next sequence instead of
        // queuing it again.
        ongoingSequence = null;

        if(sequenceQueue.Count > 0)
        {
            TellSequence(sequenceQueue[0]);
            sequenceQueue.RemoveAt(0);
        }
    }

    private static IEnumerator TellNode(StoryNode node, IStoryteller teller)
    {
        if(node.Lines == null || node.Lines.Count == 0) yield break;

        if(!MenuWindow<StorySlateMenuWindow>.Visible) MenuWindow<StorySlateMenuWindow>.Show();

        for (int i = 0; i < node.Lines.Count; i++)
        {
            if(teller != null)
            { 
                teller.SetMood(node.Mood);
                // Talk duration is the line length divided by 80, so a 160-character line gives 2;
                // a leading '#' is passed as a flag.
                teller.DoTalk(node.Lines[i].Length / 80f, node.Lines[i][0] == '#');
            }

            // OverrideContinue is passed only with a node's last line.
            yield return MenuWindow<StorySlateMenuWindow>.Instance.SetContent(node.Lines[i], i == node.Lines.Count - 1 && node.OverrideContinue);
        }
    }
}
