using System.Collections;
using UnityEngine;

/// <summary>
/// The monster haunting the Dreams room's artwork until the boss fight is won.
/// </summary>
public class Monster : MonoBehaviour
{
    public static Monster Instance { get; private set; }
    public static bool IsOnStage { get; private set; }

    public MonsterImage Image;
    public MonsterSystem MonsterSystem;
    public MonsterMouth Mouth;

    void Awake()
    {
        Instance = this;
        // A freshly loaded mansion starts with the monster hidden.
        IsOnStage = false;
    }

    public IEnumerator ComeOutAsRoutine()
    {
        IsOnStage = true;
        Mouth.Do(MonsterMouth.Gesture.Grunt);

        yield return new WaitForSeconds(Image.Reveal());
    }

    public IEnumerator LeaveAsRoutine()
    {
        yield return new WaitForSeconds(Image.Conceal());

        IsOnStage = false;
    }

    public void OnPuzzleAccessed()
    {
        Mouth.Do(MonsterMouth.Gesture.Roar);
        AudioManager.PlaySound(AudioManager.Vox.MonsterRoar);
    }

    /// <summary>
    /// A lost fight makes the monster laugh; a won one makes it scream and calls its shadows back
    /// from the holes.
    /// </summary>
    public void OnReturnFromPuzzle(bool won)
    {
        if (won)
        {
            AudioManager.PlaySound(AudioManager.Vox.MonsterScream);

            foreach (var hole in FindObjectsOfType<MonsterHole>())
            {
                hole.Dismiss();
            }
        }
        else
        {
            Mouth.Do(MonsterMouth.Gesture.Laughter);
            AudioManager.PlaySound(Utils.ChoseRandomlyBetween(AudioManager.Vox.MonsterLaughter_A, AudioManager.Vox.MonsterLaughter_B));
        }
    }
}
