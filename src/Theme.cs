/// <summary>
/// Theme values; None is declared last, so its value is eight, not zero.
/// </summary>
public enum Theme {
	Lobby,
	Darkroom,
	Adventure,
	SummerOfLove,
	Hair,
	Solitude,
	Winter,
	Dreams,
    None
}
