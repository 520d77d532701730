/*
 * Character contract: stage presence and name, talking for a duration, setting moods, and
 * coroutine-based arrival and departure.
 */
using System.Collections;

public interface IStoryteller {
  bool IsOnStage { get; }
  string Name { get; }
  void DoTalk(float duration, bool forceVox = false);
  void SetMood(CharacterMood mood);
  IEnumerator ComeOutAsRoutine(TellerOptions options);
  IEnumerator LeaveAsRoutine(float delay = 0);
}
