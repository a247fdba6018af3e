// Stand-in for UniRx: Observable factories (Create, Defer, Return, Throw, Start, FromEvent, WhenAll,
// Zip, ToObservable) and the Subscribe overloads.
using System;
using System.Collections.Generic;
using UniRx.Operators;

namespace UniRx.Operators
{
	/// <summary>Observable over a subscribe function; the observer it gets stops after the first
	/// OnError/OnCompleted and then disposes the subscription (an exception from OnNext does not).</summary>
	internal sealed class AnonymousObservable<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> subscribe;

		public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }

		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (observer == null) throw new ArgumentNullException("observer");
			var detach = new AutoDetachObserver<T>(observer);
			detach.SetResource(subscribe(detach));
			return detach;
		}
	}

	internal sealed class AutoDetachObserver<T> : IObserver<T>, ICancelable
	{
		readonly IObserver<T> observer;
		readonly SingleAssignmentDisposable resource = new SingleAssignmentDisposable();
		bool stopped;

		public AutoDetachObserver(IObserver<T> observer) { this.observer = observer; }

		public void SetResource(IDisposable d) { resource.Disposable = d ?? Disposable.Empty; }

		public bool IsDisposed { get { return resource.IsDisposed; } }

		public void OnNext(T value)
		{
			if (stopped) return;
			// A failing onNext passes to the caller; the subscription stays.
			observer.OnNext(value);
		}

		public void OnError(Exception error)
		{
			if (stopped) return;
			stopped = true;
			try { observer.OnError(error); }
			finally { resource.Dispose(); }
		}

		public void OnCompleted()
		{
			if (stopped) return;
			stopped = true;
			try { observer.OnCompleted(); }
			finally { resource.Dispose(); }
		}

		public void Dispose()
		{
			stopped = true;
			resource.Dispose();
		}
	}
}

namespace UniRx
{
	public static partial class Observable
	{
		public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
		{
			if (subscribe == null) throw new ArgumentNullException("subscribe");
			return new AnonymousObservable<T>(subscribe);
		}

		public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory)
		{
			return Create<T>(o =>
			{
				IObservable<T> source;
				try { source = observableFactory(); }
				catch (Exception e) { o.OnError(e); return Disposable.Empty; }
				return source.Subscribe(o);
			});
		}

		public static IObservable<T> Return<T>(T value)
		{
			return Create<T>(o =>
			{
				o.OnNext(value);
				o.OnCompleted();
				return Disposable.Empty;
			});
		}

		public static IObservable<Unit> ReturnUnit()
		{
			return Return(Unit.Default);
		}

		/// <summary>
		/// This stub makes Empty internal, so game code cannot call it; UniRx's Observable.Empty is
		/// public.
		/// </summary>
		internal static IObservable<T> Empty<T>()
		{
			return Create<T>(o => { o.OnCompleted(); return Disposable.Empty; });
		}

		public static IObservable<T> Throw<T>(Exception error)
		{
			return Create<T>(o => { o.OnError(error); return Disposable.Empty; });
		}

		/// <summary>Runs the action as the background work the game asks of the pool; here it runs
		/// on the engine loop, in the dispatcher's next Update. Then emits Unit and completes.</summary>
		public static IObservable<Unit> Start(Action action)
		{
			// In this stub the action runs anew at each subscription, and not at all without one.
			// UniRx's Start runs it once as soon as Start is called and replays that one result to
			// every subscriber through an AsyncSubject.
			return Create<Unit>(o => Scheduler.ThreadPool.Schedule(() =>
			{
				try { action(); }
				catch (Exception e) { o.OnError(e); return; }
				o.OnNext(Unit.Default);
				o.OnCompleted();
			}));
		}

		public static IObservable<TEventArgs> FromEvent<TDelegate, TEventArgs>(Func<Action<TEventArgs>, TDelegate> conversion,
			Action<TDelegate> addHandler, Action<TDelegate> removeHandler)
		{
			return Create<TEventArgs>(o =>
			{
				TDelegate handler = conversion(o.OnNext);
				addHandler(handler);
				return Disposable.Create(() => removeHandler(handler));
			});
		}

		/// <summary>Emits the items of the sequence at subscription, then completes.</summary>
		public static IObservable<T> ToObservable<T>(this IEnumerable<T> source)
		{
			return Create<T>(o =>
			{
				var cancel = new BooleanDisposable();
				try
				{
					foreach (var x in source)
					{
						if (cancel.IsDisposed) return cancel;
						o.OnNext(x);
					}
				}
				catch (Exception e)
				{
					o.OnError(e);
					return cancel;
				}
				o.OnCompleted();
				return cancel;
			});
		}

		// ---- WhenAll: waits for every source to complete, emits the last value of each ----

		public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources)
		{
			return WhenAllCore<T>(sources);
		}

		public static IObservable<T[]> WhenAll<T>(IEnumerable<IObservable<T>> sources)
		{
			return Defer(() => WhenAllCore<T>(new List<IObservable<T>>(sources).ToArray()));
		}

		public static IObservable<Unit> WhenAll(params IObservable<Unit>[] sources)
		{
			return WhenAllCore<Unit>(sources).Select(_ => Unit.Default);
		}

		static IObservable<T[]> WhenAllCore<T>(IObservable<T>[] sources)
		{
			return Create<T[]>(o =>
			{
				var values = new T[sources.Length];
				if (sources.Length == 0)
				{
					o.OnNext(values);
					o.OnCompleted();
					return Disposable.Empty;
				}
				int completed = 0;
				var group = new CompositeDisposable();
				for (int i = 0; i < sources.Length; i++)
				{
					int index = i;
					group.Add(sources[i].Subscribe(
						x => values[index] = x,
						o.OnError,
						() =>
						{
							if (++completed == sources.Length)
							{
								o.OnNext(values);
								o.OnCompleted();
							}
						}));
				}
				return group;
			});
		}

		// ---- Zip: pairs the n-th values of every source ----

		public static IObservable<IList<T>> Zip<T>(params IObservable<T>[] sources)
		{
			return ZipCore<T>(sources);
		}

		static IObservable<IList<T>> ZipCore<T>(IObservable<T>[] sources)
		{
			return Create<IList<T>>(o =>
			{
				int n = sources.Length;
				var queues = new Queue<T>[n];
				var done = new bool[n];
				for (int i = 0; i < n; i++) queues[i] = new Queue<T>();
				var group = new CompositeDisposable();
				for (int i = 0; i < n; i++)
				{
					int index = i;
					group.Add(sources[i].Subscribe(
						x =>
						{
							queues[index].Enqueue(x);
							for (int k = 0; k < n; k++) if (queues[k].Count == 0) return;
							var list = new List<T>(n);
							for (int k = 0; k < n; k++) list.Add(queues[k].Dequeue());
							o.OnNext(list);
							for (int k = 0; k < n; k++) if (done[k] && queues[k].Count == 0) { o.OnCompleted(); return; }
						},
						o.OnError,
						() =>
						{
							done[index] = true;
							if (queues[index].Count == 0) o.OnCompleted();
						}));
				}
				return group;
			});
		}
	}

	public static class ObservableExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source)
		{
			return source.Subscribe(new AnonymousObserver<T>(_ => { }, Stubs.Throw, Stubs.Nop));
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new AnonymousObserver<T>(onNext, Stubs.Throw, Stubs.Nop));
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
		{
			return source.Subscribe(new AnonymousObserver<T>(onNext, onError, Stubs.Nop));
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
		{
			return source.Subscribe(new AnonymousObserver<T>(onNext, onError, onCompleted));
		}
	}
}
