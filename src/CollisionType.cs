/// <summary>
/// Source and target are the two agents of one collision; the value decides which survives and
/// whose data passes on.
/// </summary>
public enum CollisionType {
	NoReaction,
	DestroysDestination, // the target destroys the source agent, no further reaction
	DestroysSource, // the source destroys the target agent, no further reaction
	DestroysBoth, // both target and source are destroyed
	AdoptsDestination, // the source agent takes the target agent's data, the target is destroyed
    InfusesDestination, // the target agent takes the source agent's data, then is destroyed
	InfusesSource, // the source agent takes the target agent's data, then is destroyed
	/// <summary>
	/// Only the emitted target goes on to collide with further agents.
	/// </summary>
	CreatesChainReaction, // the source agent emit the target, which collides with other agents
	Combines, // for 2 halides
	TriggersHalide, // halide and agent
	TriggersHalide2, // halide and halide
}
