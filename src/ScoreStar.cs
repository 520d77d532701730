/*
 * One score star whose fill stays hidden at scale zero until it is initialized with a positive
 * amount. It then either pops in from double size with a sound after the delay, or appears at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreStar : MonoBehaviour
{
  public Image Fill;

  public void Initialize(float completion, bool animated = false, float animationDelay = 0)
  {
    if (completion <= 0)
      return;

    // Rounds to the nearest half, so 0.8 fills fully and 0.3 fills half.
    Fill.fillAmount = Mathf.RoundToInt(completion * 2) * 0.5f; //0, 0.5 or 1

    if (animated)
    {
      LeanTween.scale(Fill.gameObject, Vector3.one,
          time: 1
      ).setEase(LeanTweenType.easeOutElastic).setFrom(Vector3.one * 2).setDelay(animationDelay);

      AudioManager.PlayPuzzleSound("light_match", delay: animationDelay);
    }
    else
      Fill.transform.localScale = Vector3.one;
  }

  void Awake()
  {
    Fill.transform.localScale = Vector3.zero;
  }
}
