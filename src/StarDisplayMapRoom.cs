/*
 * Shows a room's star count. The label and icon are tinted by completion, from half-transparent
 * white toward GameColors.Yellow; a completion of 0.5 gives the midpoint color. With zero or fewer
 * stars the display hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using D = GraphicUtil;

public class StarDisplayMapRoom : MonoBehaviour
{
    public Text Label;
    public Image Icon;

    public void Populate(int count, float completion)
    {
        if (count > 0)
        {
            Label.text = count.ToString();
            Label.color = (Icon.color = Color.Lerp(D.SetAlpha(Color.white, 0.5f), GameColors.Yellow, completion));
        }
        else
        {
            Label.color = D.SetAlpha(Color.white, 0.5f);
            gameObject.SetActive(false);
        }
    }
}
