/// <summary>
/// Four character moods; Neutral comes first and is the zero default.
/// </summary>
public enum CharacterMood {
  Neutral,
  Happy,
  Sad,
  Angry
}
