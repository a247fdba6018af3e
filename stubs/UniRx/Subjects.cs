// Stand-in for UniRx: observers, Subject, AsyncSubject, ReactiveProperty.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace UniRx
{
	/// <summary>
	/// This stub declares only Value; UniRx's IReactiveProperty also derives from
	/// IReadOnlyReactiveProperty, which adds HasValue.
	/// </summary>
	public interface IReactiveProperty<T> : IObservable<T>
	{
		T Value { get; set; }
	}

	/// <summary>Observer built from delegates; stops after the first OnError/OnCompleted.</summary>
	internal sealed class AnonymousObserver<T> : IObserver<T>
	{
		readonly Action<T> onNext;
		readonly Action<Exception> onError;
		readonly Action onCompleted;
		bool stopped;

		public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
		{
			this.onNext = onNext;
			this.onError = onError;
			this.onCompleted = onCompleted;
		}

		public void OnNext(T value) { if (!stopped) onNext(value); }
		public void OnError(Exception error) { if (stopped) return; stopped = true; onError(error); }
		public void OnCompleted() { if (stopped) return; stopped = true; onCompleted(); }
	}

	internal static class Stubs
	{
		public static readonly Action Nop = () => { };
		/// <summary>An error nobody handles is thrown where it was raised.</summary>
		public static readonly Action<Exception> Throw = ex => ExceptionDispatchInfo.Capture(ex).Throw();
	}

	/// <summary>The observer list is guarded: socket events may push values off the engine loop.</summary>
	public sealed class Subject<T> : IObserver<T>, IObservable<T>
	{
		/// <summary>
		/// Unlike UniRx's Subject, this one is not IDisposable and has no Dispose.
		/// </summary>
		readonly List<IObserver<T>> observers = new List<IObserver<T>>();
		bool isStopped;
		Exception lastError;


		public void OnNext(T value)
		{
			if (isStopped) return;
			IObserver<T>[] copy;
			lock (observers) copy = observers.ToArray();
			foreach (var o in copy) o.OnNext(value);
		}

		public void OnError(Exception error)
		{
			if (error == null) throw new ArgumentNullException("error");
			if (isStopped) return;
			isStopped = true;
			lastError = error;
			IObserver<T>[] copy;
			lock (observers)
			{
				copy = observers.ToArray();
				observers.Clear();
			}
			foreach (var o in copy) o.OnError(error);
		}

		public void OnCompleted()
		{
			if (isStopped) return;
			isStopped = true;
			IObserver<T>[] copy;
			lock (observers)
			{
				copy = observers.ToArray();
				observers.Clear();
			}
			foreach (var o in copy) o.OnCompleted();
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (observer == null) throw new ArgumentNullException("observer");
			if (isStopped)
			{
				if (lastError != null) observer.OnError(lastError); else observer.OnCompleted();
				return Disposable.Empty;
			}
			lock (observers) observers.Add(observer);
			return Disposable.Create(() => { lock (observers) observers.Remove(observer); });
		}
	}

	/// <summary>Keeps the last value and hands it out, with completion, once completed (also to late subscribers).</summary>
	public sealed class AsyncSubject<T> : IObserver<T>, IObservable<T>
	{
		readonly List<IObserver<T>> observers = new List<IObserver<T>>();
		bool isStopped;
		bool hasValue;
		/// <summary>
		/// UniRx's AsyncSubject also exposes this as a Value property and can be awaited; this stub
		/// offers neither.
		/// </summary>
		T lastValue;
		Exception lastError;

		public void OnNext(T value)
		{
			if (isStopped) return;
			hasValue = true;
			lastValue = value;
		}

		public void OnError(Exception error)
		{
			if (error == null) throw new ArgumentNullException("error");
			if (isStopped) return;
			isStopped = true;
			lastError = error;
			IObserver<T>[] copy;
			lock (observers)
			{
				copy = observers.ToArray();
				observers.Clear();
			}
			foreach (var o in copy) o.OnError(error);
		}

		public void OnCompleted()
		{
			if (isStopped) return;
			isStopped = true;
			IObserver<T>[] copy;
			lock (observers)
			{
				copy = observers.ToArray();
				observers.Clear();
			}
			foreach (var o in copy) Finish(o);
		}

		void Finish(IObserver<T> o)
		{
			if (hasValue) o.OnNext(lastValue);
			o.OnCompleted();
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (observer == null) throw new ArgumentNullException("observer");
			if (isStopped)
			{
				if (lastError != null) observer.OnError(lastError); else Finish(observer);
				return Disposable.Empty;
			}
			lock (observers) observers.Add(observer);
			return Disposable.Create(() => { lock (observers) observers.Remove(observer); });
		}
	}

	/// <summary>A value that pushes its current value to each new subscriber and every change after it.</summary>
	[Serializable]
	public class ReactiveProperty<T> : IReactiveProperty<T>
	{
		static readonly IEqualityComparer<T> comparer = EqualityComparer<T>.Default;

		/// <summary>
		/// Unlike UniRx's ReactiveProperty, this one is not IDisposable, so disposing the property
		/// cannot complete its subscribers.
		/// </summary>
		T value;
		Subject<T> publisher;

		public ReactiveProperty() : this(default(T)) { }
		public ReactiveProperty(T initialValue) { value = initialValue; }

		public T Value
		{
			get { return value; }
			set
			{
				if (comparer.Equals(this.value, value)) return;
				this.value = value;
				if (publisher != null) publisher.OnNext(value);
			}
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (publisher == null) publisher = new Subject<T>();
			var subscription = publisher.Subscribe(observer);
			observer.OnNext(value);
			return subscription;
		}

		public override string ToString() { return value == null ? "(null)" : value.ToString(); }
	}
}
