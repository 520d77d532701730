/// <summary>
/// Five bath exit statuses; Success comes first, so it is the default value.
/// </summary>
public enum BathExitStatus {
	Success,
	PartialSuccess,
	Failure,
	Restart,
	Retry
}
