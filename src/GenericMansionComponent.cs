/// <summary>
/// Concrete mansion component that adds nothing to the abstract base.
/// </summary>
public class GenericMansionComponent : AbstractMansionComponent {

}
