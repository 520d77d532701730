// Stand-in for the UniRx reactive library: subjects, reactive properties and operators on the stand-in engine's frame clock.
using System;

namespace UniRx
{
    public struct Unit { public static readonly Unit Default = new Unit(); }
    public class Subject<T> { }
    public class ReactiveProperty<T> { }
    public class BoolReactiveProperty : ReactiveProperty<bool> { }
    public class IntReactiveProperty : ReactiveProperty<int> { }
    public static class Observable { }
    public struct CancellationToken { }
}

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions { }
}
