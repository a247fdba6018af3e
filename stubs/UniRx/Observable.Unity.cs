// Stand-in for UniRx: time, frame and coroutine based factories and operators (Timer, Interval,
// TimerFrame, NextFrame, EveryUpdate, FromCoroutine, FromMicroCoroutine, Delay, DelayFrame,
// Throttle*, ObserveOnMainThread, SubscribeOn, ObserveEveryValueChanged, StartAsCoroutine). They run
// on the engine's frame loop through MainThreadDispatcher, in game time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static partial class Observable
	{
		// ---- timers ----

		/// <summary>Emits 0 once game time has advanced by dueTime, then completes.</summary>
		public static IObservable<long> Timer(TimeSpan dueTime)
		{
			return Create<long>(o => MainThreadDispatcher.ScheduleAfter(dueTime, () =>
			{
				o.OnNext(0L);
				o.OnCompleted();
			}));
		}

		/// <summary>Emits 0, 1, 2, ... every period of game time (counted from the subscription, without drift).</summary>
		public static IObservable<long> Interval(TimeSpan period)
		{
			return Create<long>(o =>
			{
				float start = Time.time;
				float step = (float)period.TotalSeconds;
				long count = 0;
				var serial = new SerialDisposable();
				Action tick = null;
				tick = () =>
				{
					long value = count++;
					serial.Disposable = MainThreadDispatcher.ScheduleAtTime(start + step * (count + 1), tick);
					o.OnNext(value);
				};
				serial.Disposable = MainThreadDispatcher.ScheduleAtTime(start + step, tick);
				return serial;
			});
		}

		/// <summary>Emits 0 after dueFrameCount frames of the loop, then completes.</summary>
		public static IObservable<long> TimerFrame(int dueFrameCount, FrameCountType frameCountType = FrameCountType.Update)
		{
			return Create<long>(o => MainThreadDispatcher.ScheduleAfterFrames(dueFrameCount, frameCountType, () =>
			{
				o.OnNext(0L);
				o.OnCompleted();
			}));
		}

		public static IObservable<Unit> NextFrame(FrameCountType frameCountType = FrameCountType.Update)
		{
			return Create<Unit>(o => MainThreadDispatcher.ScheduleAfterFrames(1, frameCountType, () =>
			{
				o.OnNext(Unit.Default);
				o.OnCompleted();
			}));
		}

		/// <summary>Emits 0, 1, 2, ... once per frame, starting with the next frame.</summary>
		public static IObservable<long> EveryUpdate()
		{
			return FromMicroCoroutine<long>((observer, token) => EveryCycle(observer, token));
		}

		static IEnumerator EveryCycle(IObserver<long> observer, CancellationToken token)
		{
			long count = 0;
			while (true)
			{
				yield return null;
				if (token.IsCancellationRequested) yield break;
				observer.OnNext(count++);
			}
		}

		// ---- coroutines ----

		/// <summary>Runs the coroutine on the dispatcher; emits Unit when it ends (with
		/// publishEveryYield, at each of its yields instead), then completes.</summary>
		public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false)
		{
			return FromCoroutine<Unit>((observer, token) => WrapUnit(coroutine(), observer, token, publishEveryYield));
		}

		public static IObservable<Unit> FromCoroutine(Func<IObserver<Unit>, IEnumerator> coroutine)
		{
			return FromCoroutine<Unit>((observer, token) => coroutine(observer));
		}

		public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine)
		{
			return FromCoroutine<T>((observer, token) => coroutine(observer));
		}

		/// <summary>The coroutine drives the observer itself; disposing the subscription stops it
		/// (the token reports the cancellation).</summary>
		public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine)
		{
			return Create<T>(o =>
			{
				var cancel = new BooleanDisposable();
				var token = new CancellationToken(cancel);
				MainThreadDispatcher.StartCoroutineOnDispatcher(Run(coroutine(o, token), o, token));
				return cancel;
			});
		}

		public static IObservable<Unit> FromMicroCoroutine(Func<IEnumerator> coroutine, FrameCountType frameCountType = FrameCountType.Update)
		{
			return FromMicroCoroutine<Unit>((observer, token) => WrapUnit(coroutine(), observer, token, false), frameCountType);
		}

		public static IObservable<T> FromMicroCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine, FrameCountType frameCountType = FrameCountType.Update)
		{
			return FromMicroCoroutine<T>((observer, token) => coroutine(observer), frameCountType);
		}

		/// <summary>Like FromCoroutine, but stepped by the dispatcher once per frame (whatever it yields waits one frame).</summary>
		public static IObservable<T> FromMicroCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine, FrameCountType frameCountType = FrameCountType.Update)
		{
			return Create<T>(o =>
			{
				var cancel = new BooleanDisposable();
				var token = new CancellationToken(cancel);
				MainThreadDispatcher.StartMicroCoroutine(Run(coroutine(o, token), o, token), frameCountType);
				return cancel;
			});
		}

		/// <summary>Steps the inner coroutine, passing its yields on; stops when cancelled; an exception becomes OnError.</summary>
		static IEnumerator Run<T>(IEnumerator inner, IObserver<T> observer, CancellationToken token)
		{
			while (true)
			{
				if (token.IsCancellationRequested) yield break;
				bool more;
				try { more = inner.MoveNext(); }
				catch (Exception e)
				{
					// Cancelled while it ran: nobody listens any more; the engine logs it.
					if (token.IsCancellationRequested) throw;
					observer.OnError(e);
					yield break;
				}
				if (!more) yield break;
				yield return inner.Current;
			}
		}

		static IEnumerator WrapUnit(IEnumerator inner, IObserver<Unit> observer, CancellationToken token, bool publishEveryYield)
		{
			while (true)
			{
				if (token.IsCancellationRequested) yield break;
				if (!inner.MoveNext()) break;
				if (publishEveryYield) observer.OnNext(Unit.Default);
				yield return inner.Current;
			}
			if (token.IsCancellationRequested) yield break;
			if (!publishEveryYield) observer.OnNext(Unit.Default);
			observer.OnCompleted();
		}

		/// <summary>Starts an engine coroutine that ends when the source ends; onResult gets the last
		/// value. Without onError an error is thrown in the coroutine.</summary>
		public static Coroutine StartAsCoroutine<T>(this IObservable<T> source, Action<T> onResult, Action<Exception> onError = null)
		{
			return MainThreadDispatcher.StartCoroutineOnDispatcher(WaitFor(source, onResult, onError ?? Stubs.Throw));
		}

		static IEnumerator WaitFor<T>(IObservable<T> source, Action<T> onResult, Action<Exception> onError)
		{
			bool done = false, hasValue = false;
			T last = default(T);
			Exception error = null;
			source.Subscribe(new AnonymousObserver<T>(x => { hasValue = true; last = x; }, e => { error = e; done = true; }, () => done = true));
			while (!done) yield return null;
			if (error != null) { onError(error); yield break; }
			if (hasValue) onResult(last);
		}

		// ---- time and frame operators ----

		/// <summary>Shifts OnNext and OnCompleted later by dueTime of game time; OnError passes at once.</summary>
		public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			return Create<T>(o =>
			{
				var group = new CompositeDisposable();
				group.Add(source.Subscribe(new AnonymousObserver<T>(
					x => ScheduleIn(group, a => MainThreadDispatcher.ScheduleAfter(dueTime, a), () => o.OnNext(x)),
					o.OnError,
					() => ScheduleIn(group, a => MainThreadDispatcher.ScheduleAfter(dueTime, a), o.OnCompleted))));
				return group;
			});
		}

		/// <summary>Shifts OnNext and OnCompleted later by frameCount frames; OnError passes at once.</summary>
		public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update)
		{
			return Create<T>(o =>
			{
				var group = new CompositeDisposable();
				group.Add(source.Subscribe(new AnonymousObserver<T>(
					x => ScheduleIn(group, a => MainThreadDispatcher.ScheduleAfterFrames(frameCount, frameCountType, a), () => o.OnNext(x)),
					o.OnError,
					() => ScheduleIn(group, a => MainThreadDispatcher.ScheduleAfterFrames(frameCount, frameCountType, a), o.OnCompleted))));
				return group;
			});
		}

		/// <summary>Emits a value only after dueTime of game time passed without a newer one.</summary>
		public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			return Create<T>(o =>
			{
				var serial = new SerialDisposable();
				bool hasValue = false;
				T latest = default(T);
				var subscription = source.Subscribe(new AnonymousObserver<T>(x =>
				{
					hasValue = true;
					latest = x;
					serial.Disposable = MainThreadDispatcher.ScheduleAfter(dueTime, () =>
					{
						hasValue = false;
						o.OnNext(latest);
					});
				}, e =>
				{
					serial.Dispose();
					o.OnError(e);
				}, () =>
				{
					serial.Dispose();
					if (hasValue) { hasValue = false; o.OnNext(latest); }
					o.OnCompleted();
				}));
				return new CompositeDisposable(subscription, serial);
			});
		}

		/// <summary>Emits a value, then drops the values of the next dueTime of game time.</summary>
		public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			return Create<T>(o =>
			{
				bool open = true;
				var serial = new SerialDisposable();
				var subscription = source.Subscribe(new AnonymousObserver<T>(x =>
				{
					if (!open) return;
					open = false;
					serial.Disposable = MainThreadDispatcher.ScheduleAfter(dueTime, () => open = true);
					o.OnNext(x);
				}, o.OnError, o.OnCompleted));
				return new CompositeDisposable(subscription, serial);
			});
		}

		/// <summary>Emits a value, then drops the values of the next frameCount frames.</summary>
		public static IObservable<T> ThrottleFirstFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update)
		{
			return Create<T>(o =>
			{
				bool open = true;
				var serial = new SerialDisposable();
				var subscription = source.Subscribe(new AnonymousObserver<T>(x =>
				{
					if (!open) return;
					open = false;
					serial.Disposable = MainThreadDispatcher.ScheduleAfterFrames(frameCount, frameCountType, () => open = true);
					o.OnNext(x);
				}, o.OnError, o.OnCompleted));
				return new CompositeDisposable(subscription, serial);
			});
		}

		// ---- threads (all on the engine loop) ----

		/// <summary>Delivers every notification in the dispatcher's next Update, in order.</summary>
		public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
		{
			return ObserveOn(source, Scheduler.MainThread);
		}

		static IObservable<T> ObserveOn<T>(IObservable<T> source, IScheduler scheduler)
		{
			return Create<T>(o =>
			{
				// Subscribed on the loop's thread: the dispatcher exists before other threads post.
				if (MainThreadDispatcher.IsInMainThread) MainThreadDispatcher.Instance.GetType();
				var group = new CompositeDisposable();
				group.Add(source.Subscribe(new AnonymousObserver<T>(
					x => ScheduleIn(group, scheduler.Schedule, () => o.OnNext(x)),
					e => ScheduleIn(group, scheduler.Schedule, () => o.OnError(e)),
					() => ScheduleIn(group, scheduler.Schedule, o.OnCompleted))));
				return group;
			});
		}

		/// <summary>Schedules the action and keeps its handle in the group until it has run, so
		/// disposing the group cancels what is still pending.</summary>
		static void ScheduleIn(CompositeDisposable group, Func<Action, IDisposable> schedule, Action action)
		{
			IDisposable handle = null;
			handle = schedule(() =>
			{
				group.Remove(handle);
				action();
			});
			group.Add(handle);
		}

		/// <summary>Subscribes to the source later, when the scheduler runs the work.</summary>
		public static IObservable<T> SubscribeOn<T>(this IObservable<T> source, IScheduler scheduler)
		{
			return Create<T>(o =>
			{
				var serial = new SerialDisposable();
				serial.Disposable = scheduler.Schedule(() => serial.Disposable = source.Subscribe(o));
				return serial;
			});
		}

		/// <summary>Polls the value once per frame (from the subscription on) and emits the first
		/// one and every change; completes when the polled engine object is destroyed.</summary>
		public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector,
			FrameCountType frameCountType = FrameCountType.Update)
			where TSource : class
		{
			return FromMicroCoroutine<TProperty>((observer, token) => PollValue(source, propertySelector, observer, token), frameCountType);
		}

		static IEnumerator PollValue<TSource, TProperty>(TSource source, Func<TSource, TProperty> propertySelector, IObserver<TProperty> observer, CancellationToken token)
			where TSource : class
		{
			var comparer = EqualityComparer<TProperty>.Default;
			var unityObject = source as UnityEngine.Object;
			bool isUnityObject = unityObject is object;
			bool first = true;
			TProperty previous = default(TProperty);
			while (!token.IsCancellationRequested)
			{
				if (source == null || (isUnityObject && unityObject == null))
				{
					observer.OnCompleted();
					yield break;
				}
				TProperty current;
				try { current = propertySelector(source); }
				catch (Exception e) { observer.OnError(e); yield break; }
				if (first || !comparer.Equals(current, previous))
				{
					first = false;
					previous = current;
					observer.OnNext(current);
				}
				yield return null;
			}
		}
	}
}
