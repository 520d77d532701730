/// <summary>
/// Staircase piece with no behaviour beyond the mansion component base.
/// </summary>
public class Staircase : AbstractMansionComponent {

}
