/// <summary>
/// Hole for a monster shadow: Invoke brings the shadow out on a random coin flip, and Dismiss sends
/// it away unless the monster is already defeated.
/// </summary>
public class MonsterHole : AbstractMansionComponent {

    public MonsterShadow Shadow;

    public void Invoke() {
        if (Utils.GetRandomBoolean() && Shadow != null) {
            Shadow.ComeOut();
        }
    }

    public void Dismiss() {
        if (SaveManager.MansionState.WasMonsterDefeated) {
            return;
        }

        if (Shadow != null) {
            Shadow.Leave();
        }
    }
}
