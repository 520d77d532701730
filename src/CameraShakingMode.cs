/// <summary>
/// Two camera shaking modes, Position and FOV; Position is the default value.
/// </summary>
public enum CameraShakingMode
{
	Position,
	FOV
}
