/// <summary>
/// Two access states; Locked comes first, so it is the default.
/// </summary>
public enum NavigationAccessState
{
    Locked,
    Open
}
