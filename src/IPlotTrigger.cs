/// <summary>
/// Contract for anything that exposes a string plot key.
/// </summary>
public interface IPlotTrigger {
	string PlotKey { get; }
}
