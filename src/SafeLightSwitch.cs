/// <summary>
/// Tapping toggles the Darkroom safe light, but only after the Darkroom has been passed; earlier
/// taps do nothing.
/// </summary>
public class SafeLightSwitch : InteractiveObject {

    public override void OnTapped() {
		if (Darkroom.Instance.HasBeenPassed) {
			Darkroom.Instance.UseSafeLight = !Darkroom.Instance.UseSafeLight;
		}
	}
}
