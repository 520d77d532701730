/*
 * A map tile for one room. Its background starts transparent, and Pulsate loops its alpha between
 * 0 and 0.12 each second. Populate fills the star display first and then copies that display's
 * label color onto the room label.
 */
using UnityEngine;
using UnityEngine.UI;
using D = GraphicUtil;

[RequireComponent(typeof(Image))]
public class MapRoom : MonoBehaviour
{
    public Theme Theme;
    public StarDisplayMapRoom StarDisplay;
    public Text Label;
    public Image Background;

    private void Awake()
    {
        D.SetAlpha(Background, 0);
    }

    public void Populate(int starCount, float starCompletion)
    {
        StarDisplay.Populate(starCount, starCompletion);
        Label.color = StarDisplay.Label.color;
    }

    public void Pulsate()
    {
        // Fade In/Out the Background
        LeanTween.value(Background.gameObject, 0.00f, 0.12f, 1.0f)
            .setOnUpdate((value) => D.SetAlpha(Background, value))
            .setEase(LeanTweenType.easeInOutSine)
            .setLoopPingPong();
    }
}
