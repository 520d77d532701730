/*
 * Bit flags for game conditions, so several combine in one value; None is zero.
 */
using System;

[Flags]
public enum GameCondition {
    None = 0,
    HaveNoneArtworksBeenCompleted = 1 << 0,
    HasFirstArtworkBeenPlayed = 1 << 1,
    WasMonsterDefeated = 1 << 2,
    WasFluxIntroduced = 1 << 3,
}
