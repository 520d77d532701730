/// <summary>
/// Contract for a content module that can be enabled and locked separately.
/// </summary>
public interface IGameContentModule {
	void Enable (bool enable);
	void Lock (bool _lock);
}
