/*
 * Evaluates a GameCondition against saved state, using the first artwork's completion and mansion
 * story flags.
 */
using UnityEngine;




public static class InteractionHelper
{
    public static bool IsGameConditionMet(GameCondition condition)
    {
        switch (condition)
        {
            case GameCondition.HaveNoneArtworksBeenCompleted:
                return SaveManager.GameState.GetArtworkState("dar_0").Completion <= 0;
            case GameCondition.HasFirstArtworkBeenPlayed:
                return SaveManager.GameState.GetArtworkState("dar_0").Completion > 0;
            case GameCondition.WasMonsterDefeated:
                return SaveManager.MansionState.WasMonsterDefeated;
            case GameCondition.WasFluxIntroduced:
                return SaveManager.MansionState.WasFluxIntroduced;
        }
        // Any condition not listed above, including the default, counts as met.
        return true;
    }
}
