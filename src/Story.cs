/*
 * JSON-mapped story data: a repository of named sequences, each a list of nodes. Every node
 * carries its lines, a mood, an optional action string and a flag that StoryManager applies to the
 * node's last line.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class StoryRepository
{
    [JsonProperty("Sequences")]
    public Dictionary<string, StorySequence> Sequences { get; private set; }

    public bool ContainsSequence(string key)
    {
        return Sequences.ContainsKey(key);
    }
}

public class StorySequence 
{
    [JsonProperty("Nodes")]
    public List<StoryNode> Nodes { get; private set; }
}

public class StoryNode
{
    [JsonProperty("Lines")]
    public List<string> Lines { get; private set; }

    [JsonProperty("Mood")]
    public CharacterMood Mood { get; private set; }

    [JsonProperty("Action")]
    public string Action { get; private set; }

    [JsonProperty("OverrideContinue")]
    public bool OverrideContinue { get; private set; }
}
