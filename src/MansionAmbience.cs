/// <summary>
/// Captures the scene's ambient light colour and intensity in Awake so that ResetAmbientLighting
/// can restore them, as Mansion does when it is re-enabled.
/// </summary>
public class MansionAmbience : UnityEngine.MonoBehaviour {

    public static MansionAmbience Instance { get; private set; }

    private UnityEngine.Color startAmbientLightColor;
    private float startAmbientLightIntensity;

    void Awake() {
        Instance = this;
        startAmbientLightColor = UnityEngine.RenderSettings.ambientLight;
        startAmbientLightIntensity = UnityEngine.RenderSettings.ambientIntensity;
    }

    public void ResetAmbientLighting() {
        UnityEngine.RenderSettings.ambientLight = startAmbientLightColor;
        UnityEngine.RenderSettings.ambientIntensity = startAmbientLightIntensity;
    }
}
