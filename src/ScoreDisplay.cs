/*
 * Spreads a 0 to 1 completion across the star row. With three stars, 0.6 becomes 1.8, so the stars
 * get 1, 0.8 and -0.2, each starting a quarter second after the previous one.
 */
using UnityEngine;

public class ScoreDisplay : MonoBehaviour
{
  public ScoreStar[] Stars;

  public void Initialize(float completion, bool animated = false, float startDelay = 0)
  {
    completion *= Stars.Length;

    for (int i = 0; i < Stars.Length; i++)
    {
      float amount = completion > 1 ? 1 : completion;
      Stars[i].Initialize(amount, animated, startDelay + i * 0.25f);

      completion--;
    }
  }
}
