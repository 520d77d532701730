/*
 * Describes one story sequence to run: its id in the story repository, an optional teller with its
 * appearance options, a coroutine callback run after each node with that node's action, and a
 * callback run once the sequence ends. LuxSequenceDescriptor fixes the teller to Lux.Instance,
 * read at construction time. Teller is the only property with a public setter, so callbacks can
 * swap or clear it while the sequence plays.
 */
using UnityEngine;

public class LuxSequenceDescriptor : SequenceDescriptor
{
    public LuxSequenceDescriptor(string seqId) : 
        base(seqId, Lux.Instance, TellerOptions.Default, null, null) { }

    public LuxSequenceDescriptor(string seqId, StoryManager.NodeCallback nodeCallback) : 
        base(seqId, Lux.Instance, TellerOptions.Default, nodeCallback) { }

    public LuxSequenceDescriptor(string seqId, StoryManager.SequenceCallback seqCallback) : 
        base(seqId, Lux.Instance, TellerOptions.Default, null, seqCallback) { }

    public LuxSequenceDescriptor(string seqId, TellerOptions tellerOptions, StoryManager.NodeCallback nodeCallback,
        StoryManager.SequenceCallback seqCallback) : base(seqId, Lux.Instance, tellerOptions, nodeCallback, seqCallback) { }
}

public class SequenceDescriptor
{
    public string SequenceId { get; private set; }
    public IStoryteller Teller { get; set; }
    public TellerOptions TellerOptions { get; private set; }
    public IScriptwriter Scriptwriter { get; private set; }
    public StoryManager.NodeCallback NodeCallback { get; private set; }
    public StoryManager.SequenceCallback SequenceCallback { get; private set; }

    /// <summary>
    /// With no teller, StoryManager skips the come-out and leave steps and shows the lines on the
    /// slate without any talking animation.
    /// </summary>
    public SequenceDescriptor(string seqId) : this(seqId, null, null, null, null) { }

    public SequenceDescriptor(string seqId, IStoryteller teller, TellerOptions tellerOptions, StoryManager.NodeCallback nodeCallback) :
        this(seqId, teller, tellerOptions, nodeCallback, null) { }

    /// <summary>
    /// These two overloads use the default options but no teller, as the slideshow narration does.
    /// </summary>
    public SequenceDescriptor(string seqId, StoryManager.NodeCallback nodeCallback) : this(seqId, null, TellerOptions.Default, nodeCallback, null) { }

    public SequenceDescriptor(string seqId, StoryManager.SequenceCallback seqCallback) : this(seqId, null, TellerOptions.Default, null, seqCallback) { }

    public SequenceDescriptor(string seqId, IStoryteller teller, TellerOptions tellerOptions, StoryManager.NodeCallback nodeCallback, StoryManager.SequenceCallback seqCallback)
    {
        SequenceId = seqId;
        Teller = teller;
        TellerOptions = tellerOptions;
        NodeCallback = nodeCallback;
        SequenceCallback = seqCallback;
    }
}
