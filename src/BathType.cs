/// <summary>
/// Four bath types; None comes first, so it is the zero default.
/// </summary>
public enum BathType {
	None,
	Exposing,
	Developing,
	Sealing
}
