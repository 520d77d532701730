// Stand-in for the UniRx reactive library (not UniRx itself): subjects, reactive properties and operators,
// all run on the stand-in engine's frame clock by a hidden runner object; nothing runs on other threads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace UniRx
{
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();

        public bool Equals(Unit other) { return true; }
        public override bool Equals(object obj) { return obj is Unit; }
        public override int GetHashCode() { return 0; }
        public override string ToString() { return "()"; }
    }

    // Handed to a coroutine started by Observable.FromCoroutine.
    public struct CancellationToken
    {
    }

    internal sealed class BooleanDisposable : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose() { IsDisposed = true; }
    }

    internal sealed class ActionDisposable : IDisposable
    {
        private Action action;

        public ActionDisposable(Action action) { this.action = action; }

        public void Dispose()
        {
            Action a = action;
            action = null;
            if (a != null)
            {
                a();
            }
        }
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext;
        private readonly Action<Exception> onError;
        private readonly Action onCompleted;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value) { onNext(value); }
        public void OnError(Exception error) { onError(error); }
        public void OnCompleted() { onCompleted(); }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }

        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        private bool stopped;
        private Exception error;

        public void OnNext(T value)
        {
            if (stopped)
            {
                return;
            }
            foreach (IObserver<T> o in observers.ToArray())
            {
                o.OnNext(value);
            }
        }

        public void OnError(Exception e)
        {
            if (stopped)
            {
                return;
            }
            stopped = true;
            error = e;
            IObserver<T>[] all = observers.ToArray();
            observers.Clear();
            foreach (IObserver<T> o in all)
            {
                o.OnError(e);
            }
        }

        public void OnCompleted()
        {
            if (stopped)
            {
                return;
            }
            stopped = true;
            IObserver<T>[] all = observers.ToArray();
            observers.Clear();
            foreach (IObserver<T> o in all)
            {
                o.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (stopped)
            {
                if (error != null)
                {
                    observer.OnError(error);
                }
                else
                {
                    observer.OnCompleted();
                }
                return new BooleanDisposable();
            }
            observers.Add(observer);
            return new ActionDisposable(() => observers.Remove(observer));
        }
    }

    // A value whose changes are published; a new subscriber gets the current value first.
    public class ReactiveProperty<T> : IObservable<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        private T value;

        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                foreach (IObserver<T> o in observers.ToArray())
                {
                    o.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            observers.Add(observer);
            return new ActionDisposable(() => observers.Remove(observer));
        }

        public override string ToString() { return value == null ? "null" : value.ToString(); }
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    // The hidden runner: polls timers and AddTo bindings each frame and hosts FromCoroutine's coroutines.
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher instance;

        private readonly List<Func<bool>> tickers = new List<Func<bool>>();
        private readonly List<KeyValuePair<GameObject, IDisposable>> bindings = new List<KeyValuePair<GameObject, IDisposable>>();

        private static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("MainThreadDispatcher");
                    instance = go.AddComponent<MainThreadDispatcher>();
                    DontDestroyOnLoad(go);
                }
                return instance;
            }
        }

        // Runs the ticker every frame until it returns false.
        internal static void AddTicker(Func<bool> ticker) { Instance.tickers.Add(ticker); }

        // Disposes the subscription once the object is destroyed.
        internal static void Bind(GameObject go, IDisposable disposable) { Instance.bindings.Add(new KeyValuePair<GameObject, IDisposable>(go, disposable)); }

        internal static void Run(IEnumerator routine) { Instance.StartCoroutine(routine); }

        private void Update()
        {
            for (int i = bindings.Count - 1; i >= 0; i--)
            {
                // Bindings are found by polling here, so a bound subscription is disposed on the
                // runner's next Update after its object is destroyed, unlike UniRx, which disposes
                // it from that object's own OnDestroy.
                if (bindings[i].Key == null)
                {
                    IDisposable d = bindings[i].Value;
                    bindings.RemoveAt(i);
                    d.Dispose();
                }
            }
            foreach (Func<bool> ticker in tickers.ToArray())
            {
                bool keep = false;
                try
                {
                    keep = ticker();
                }
                finally
                {
                    if (!keep)
                    {
                        tickers.Remove(ticker);
                    }
                }
            }
        }
    }

    public static class Observable
    {
        // Publishes 0 once the scaled game time has advanced by dueTime, then completes.
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new AnonymousObservable<long>(observer =>
            {
                float start = Time.time;
                float due = (float)dueTime.TotalSeconds;
                BooleanDisposable cancel = new BooleanDisposable();
                MainThreadDispatcher.AddTicker(() =>
                {
                    if (cancel.IsDisposed)
                    {
                        return false;
                    }
                    if (Time.time - start < due)
                    {
                        return true;
                    }
                    observer.OnNext(0L);
                    observer.OnCompleted();
                    return false;
                });
                return cancel;
            });
        }

        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return FromCoroutine(_ => coroutine());
        }

        // Each subscription starts the coroutine on the runner; it publishes Unit and completes when the
        // coroutine ends. Disposing stops it at its next step.
        public static IObservable<Unit> FromCoroutine(Func<CancellationToken, IEnumerator> coroutine)
        {
            return new AnonymousObservable<Unit>(observer =>
            {
                BooleanDisposable cancel = new BooleanDisposable();
                // The token handed to the coroutine is a fresh empty struct that never reports
                // cancellation, so disposing only stops the wrapper from stepping the coroutine,
                // unlike UniRx, where the token tells the coroutine that the subscription was
                // disposed.
                MainThreadDispatcher.Run(Wrap(coroutine(new CancellationToken()), observer, cancel));
                return cancel;
            });
        }

        private static IEnumerator Wrap(IEnumerator routine, IObserver<Unit> observer, BooleanDisposable cancel)
        {
            while (true)
            {
                if (cancel.IsDisposed)
                {
                    yield break;
                }
                bool hasNext;
                try
                {
                    hasNext = routine.MoveNext();
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    yield break;
                }
                if (!hasNext)
                {
                    break;
                }
                yield return routine.Current;
            }
            if (!cancel.IsDisposed)
            {
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            }
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return new AnonymousObservable<T>(observer =>
            {
                // A negative count completes at once in this stub, the same as zero, unlike UniRx,
                // which throws ArgumentOutOfRangeException for a negative count.
                if (count <= 0)
                {
                    observer.OnCompleted();
                    return new BooleanDisposable();
                }
                int left = count;
                bool done = false;
                IDisposable upstream = null;
                upstream = source.Subscribe(new AnonymousObserver<T>(x =>
                {
                    if (done)
                    {
                        return;
                    }
                    left--;
                    observer.OnNext(x);
                    if (left == 0)
                    {
                        done = true;
                        observer.OnCompleted();
                        if (upstream != null)
                        {
                            upstream.Dispose();
                        }
                    }
                }, e => { if (!done) { done = true; observer.OnError(e); } }, () => { if (!done) { done = true; observer.OnCompleted(); } }));
                if (done)
                {
                    upstream.Dispose();
                }
                return upstream;
            });
        }

        // Completes as soon as other publishes anything, and stops the source.
        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other)
        {
            return new AnonymousObservable<T>(observer =>
            {
                bool done = false;
                IDisposable sourceSub = null;
                IDisposable otherSub = null;
                Action stop = () =>
                {
                    if (sourceSub != null)
                    {
                        sourceSub.Dispose();
                    }
                    if (otherSub != null)
                    {
                        otherSub.Dispose();
                    }
                };
                otherSub = other.Subscribe(new AnonymousObserver<TOther>(_ =>
                {
                    if (!done)
                    {
                        done = true;
                        observer.OnCompleted();
                        stop();
                    }
                }, e => { if (!done) { done = true; observer.OnError(e); stop(); } }, () => { }));
                if (done)
                {
                    otherSub.Dispose();
                    return otherSub;
                }
                sourceSub = source.Subscribe(new AnonymousObserver<T>(x => { if (!done) { observer.OnNext(x); } },
                    e => { if (!done) { done = true; observer.OnError(e); stop(); } },
                    () => { if (!done) { done = true; observer.OnCompleted(); stop(); } }));
                if (done)
                {
                    stop();
                }
                return new ActionDisposable(stop);
            });
        }

        // Publishes a value only once no newer one has come for dueTime of scaled game time.
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return new AnonymousObservable<T>(observer =>
            {
                float due = (float)dueTime.TotalSeconds;
                bool pending = false;
                bool stopped = false;
                T latest = default(T);
                float since = 0f;
                BooleanDisposable cancel = new BooleanDisposable();
                IDisposable upstream = source.Subscribe(new AnonymousObserver<T>(x =>
                {
                    latest = x;
                    pending = true;
                    since = Time.time;
                }, e =>
                {
                    stopped = true;
                    pending = false;
                    observer.OnError(e);
                }, () =>
                {
                    stopped = true;
                    if (pending)
                    {
                        pending = false;
                        observer.OnNext(latest);
                    }
                    observer.OnCompleted();
                }));
                MainThreadDispatcher.AddTicker(() =>
                {
                    if (cancel.IsDisposed || stopped)
                    {
                        return false;
                    }
                    if (pending && Time.time - since >= due)
                    {
                        pending = false;
                        observer.OnNext(latest);
                    }
                    return true;
                });
                return new ActionDisposable(() =>
                {
                    cancel.Dispose();
                    upstream.Dispose();
                });
            });
        }
    }

    public static class ObservableExtensions
    {
        private static readonly Action<Exception> Throw = e => ExceptionDispatchInfo.Capture(e).Throw();

        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return source.Subscribe(new AnonymousObserver<T>(_ => { }, Throw, () => { }));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext, Throw, () => { }));
        }
    }

    public static class DisposableExtensions
    {
        // Disposes the subscription when the object is destroyed (at once if it is already gone).
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
            }
            else
            {
                MainThreadDispatcher.Bind(gameObject, disposable);
            }
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            return disposable.AddTo(component.gameObject);
        }
    }
}

namespace UniRx.Triggers
{
    // src imports this namespace but uses none of its triggers.
    public static class ObservableTriggerExtensions { }
}
