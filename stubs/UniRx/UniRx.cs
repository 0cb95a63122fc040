// Stand-in for UniRx (UniRx): MessageBroker, Observable.Timer/TimerFrame, Subscribe, CompositeDisposable and
// AddTo over the BCL's IObservable<T>. Timers and AddTo(component) run on the engine stand-in's frame loop
// (UnityEngine.EngineHost.FrameUpdate); EngineHost.Resetting drops timers, watches and broker subscriptions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// The constructor is private here, so Default is the only broker; UniRx's MessageBroker can
    /// also be created with new.
    /// </summary>
    internal sealed class Subscription : IDisposable
    {
        private Action onDispose;

        public Subscription(Action onDispose)
        {
            this.onDispose = onDispose;
        }

        public void Dispose()
        {
            var action = onDispose;
            onDispose = null;
            action?.Invoke();
        }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribe(observer);
        }
    }

    internal sealed class ActionObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext;

        public ActionObserver(Action<T> onNext)
        {
            this.onNext = onNext;
        }

        public void OnNext(T value)
        {
            onNext(value);
        }

        public void OnError(Exception error)
        {
            throw error;
        }

        public void OnCompleted()
        {
        }
    }

    /// <summary>Runs due timers and ends AddTo(component) subscriptions on the engine loop.</summary>
    internal static class FrameLoop
    {
        private sealed class Entry
        {
            public Func<bool> due;
            public Action fire;
        }

        private static readonly List<Entry> timers = new List<Entry>();
        private static readonly List<KeyValuePair<Component, IDisposable>> watches = new List<KeyValuePair<Component, IDisposable>>();
        internal static event Action Resetting;

        static FrameLoop()
        {
            EngineHost.FrameUpdate += Update;
            EngineHost.Resetting += () =>
            {
                timers.Clear();
                watches.Clear();
                Resetting?.Invoke();
            };
        }

        public static IDisposable Schedule(Func<bool> due, Action fire)
        {
            var entry = new Entry { due = due, fire = fire };
            timers.Add(entry);
            return new Subscription(() => timers.Remove(entry));
        }

        public static void Watch(Component owner, IDisposable disposable)
        {
            if (owner == null)
            {
                disposable.Dispose();
                return;
            }
            watches.Add(new KeyValuePair<Component, IDisposable>(owner, disposable));
        }

        private static void Update()
        {
            foreach (var w in watches.ToArray())
            {
                if (w.Key == null)
                {
                    watches.Remove(w);
                    w.Value.Dispose();
                }
            }
            foreach (var entry in timers.ToArray())
            {
                if (timers.Contains(entry) && entry.due())
                {
                    timers.Remove(entry);
                    entry.fire();
                }
            }
        }
    }

    /// <summary>Publish hands the message at once to every current Receive&lt;T&gt; subscriber of the same T.</summary>
    public class MessageBroker
    {
        public static readonly MessageBroker Default = new MessageBroker();
        private readonly Dictionary<Type, List<object>> observers = new Dictionary<Type, List<object>>();

        private MessageBroker()
        {
            FrameLoop.Resetting += () => observers.Clear();
        }

        public void Publish<T>(T message)
        {
            List<object> list;
            if (observers.TryGetValue(typeof(T), out list))
            {
                foreach (IObserver<T> observer in list.ToArray())
                {
                    if (list.Contains(observer))
                    {
                        observer.OnNext(message);
                    }
                }
            }
        }

        public IObservable<T> Receive<T>()
        {
            return new AnonymousObservable<T>(observer =>
            {
                List<object> list;
                if (!observers.TryGetValue(typeof(T), out list))
                {
                    observers[typeof(T)] = list = new List<object>();
                }
                list.Add(observer);
                return new Subscription(() => list.Remove(observer));
            });
        }
    }

    public static class Observable
    {
        private const float Epsilon = 1e-4f;

        /// <summary>Emits 0 once dueTime of scaled time (Time.time) has passed since Subscribe, then completes.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new AnonymousObservable<long>(observer =>
            {
                float start = Time.time;
                float seconds = (float)dueTime.TotalSeconds;
                return FrameLoop.Schedule(() => Time.time - start >= seconds - Epsilon, () => Emit(observer));
            });
        }

        /// <summary>Emits 0 in the frame dueTimeFrameCount frames after the one it was subscribed in.</summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount)
        {
            return new AnonymousObservable<long>(observer =>
            {
                int start = Time.frameCount;
                return FrameLoop.Schedule(() => Time.frameCount - start >= dueTimeFrameCount, () => Emit(observer));
            });
        }

        private static void Emit(IObserver<long> observer)
        {
            observer.OnNext(0L);
            observer.OnCompleted();
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        /// <summary>Disposed on the first frame that finds the component (or its object) destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component owner) where T : IDisposable
        {
            // UniRx disposes this from the GameObject's OnDestroy as it runs, while here disposal
            // waits for the next FrameLoop update after the destruction.
            FrameLoop.Watch(owner, disposable);
            return disposable;
        }
    }

    public sealed class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> items = new List<IDisposable>();
        private bool disposed;

        public void Add(IDisposable item)
        {
            if (disposed)
            {
                item.Dispose();
                return;
            }
            items.Add(item);
        }

        /// <summary>Disposes every item; the container stays usable.</summary>
        public void Clear()
        {
            var copy = items.ToArray();
            items.Clear();
            foreach (var item in copy)
            {
                item.Dispose();
            }
        }

        public void Dispose()
        {
            disposed = true;
            Clear();
        }
    }
}
