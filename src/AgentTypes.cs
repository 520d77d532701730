/// <summary>
/// Two separate enums, a broad AgentType and a finer AgentKind, each defaulting to its first
/// member.
/// </summary>
public enum AgentType {
	Bubble,
	Developer,
	Stopper,
	Fixer,
	Exposer,
	Halide,
	Monster
}

public enum AgentKind
{
	BasicBubble,
	BasicDeveloper,
	ComboDeveloper,
	BasicStopper,
	BasicFixer,
	BasicLight,
	ExposingHalide,
	DeveloperHalide,
	StoppingHalide,
	FixingHalide,
	Lux,
    BasicMonster
}
