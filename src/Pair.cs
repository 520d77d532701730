/// <summary>
/// Immutable two-value holder; its constructor is internal, so other assemblies create pairs
/// through Pair.New, which infers both types from the arguments.
/// </summary>
public class Pair<T1, T2>
{
  public T1 First { get; private set; }
  public T2 Second { get; private set; }
  internal Pair(T1 first, T2 second)
  {
    First = first;
    Second = second;
  }
}

public static class Pair
{
  public static Pair<T1, T2> New<T1, T2>(T1 first, T2 second)
  {
    return new Pair<T1, T2>(first, second);
  }
}
