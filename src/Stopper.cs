/// <summary>
/// A combo agent type that adds nothing of its own beyond ComboAgent.
/// </summary>
public class Stopper : ComboAgent
{
	public Stopper ()
	{
	}
}
