// Stand-in for UniRx (old .NET 3.5 flavour): its own observable interfaces and small value types
// (IObservable, IObserver, Unit, Tuple, Pair, CancellationToken, IProgress, FrameCountType).
using System;
using System.Collections.Generic;

namespace UniRx
{
	public interface IObservable<out T>
	{
		IDisposable Subscribe(IObserver<T> observer);
	}

	public interface IObserver<in T>
	{
		void OnNext(T value);
		void OnError(Exception error);
		void OnCompleted();
	}

	public interface IProgress<in T>
	{
		void Report(T value);
	}

	internal interface ICancelable : IDisposable
	{
		bool IsDisposed { get; }
	}

	[Serializable]
	public struct Unit : IEquatable<Unit>
	{
		public static Unit Default { get { return default(Unit); } }
		public bool Equals(Unit other) { return true; }
		public override bool Equals(object obj) { return obj is Unit; }
		public override int GetHashCode() { return 0; }
		public override string ToString() { return "()"; }
	}

	/// <summary>Last and present value of a stream.</summary>
	[Serializable]
	public struct Pair<T> : IEquatable<Pair<T>>
	{
		readonly T previous;
		readonly T current;

		public Pair(T previous, T current)
		{
			this.previous = previous;
			this.current = current;
		}

		public T Previous { get { return previous; } }
		public T Current { get { return current; } }

		public bool Equals(Pair<T> other)
		{
			var c = EqualityComparer<T>.Default;
			return c.Equals(previous, other.previous) && c.Equals(current, other.current);
		}
		public override bool Equals(object obj) { return obj is Pair<T> && Equals((Pair<T>)obj); }
		public override int GetHashCode()
		{
			var c = EqualityComparer<T>.Default;
			return c.GetHashCode(previous) * 31 + c.GetHashCode(current);
		}
		public override string ToString() { return "(" + previous + ", " + current + ")"; }
	}

	public static class Tuple
	{
		/// <summary>
		/// This stub defines only the three-item Create, unlike UniRx, whose Tuple class also has
		/// Create overloads for the other arities (one to eight items), so a call such as
		/// Tuple.Create(a, b) finds no overload here.
		/// </summary>
		public static Tuple<T1, T2, T3> Create<T1, T2, T3>(T1 item1, T2 item2, T3 item3) { return new Tuple<T1, T2, T3>(item1, item2, item3); }
	}

	/// <summary>Value tuple with structural equality (used as a dictionary key by the game).</summary>
	[Serializable]
	public class Tuple<T1, T2> : IEquatable<Tuple<T1, T2>>
	{
		readonly T1 item1;
		readonly T2 item2;

		public Tuple(T1 item1, T2 item2)
		{
			this.item1 = item1;
			this.item2 = item2;
		}

		public T1 Item1 { get { return item1; } }
		public T2 Item2 { get { return item2; } }

		public bool Equals(Tuple<T1, T2> other)
		{
			if (ReferenceEquals(other, null)) return false;
			return EqualityComparer<T1>.Default.Equals(item1, other.item1) && EqualityComparer<T2>.Default.Equals(item2, other.item2);
		}
		public override bool Equals(object obj) { return Equals(obj as Tuple<T1, T2>); }
		public override int GetHashCode()
		{
			return EqualityComparer<T1>.Default.GetHashCode(item1) * 31 + EqualityComparer<T2>.Default.GetHashCode(item2);
		}
		public override string ToString() { return "(" + item1 + ", " + item2 + ")"; }
	}

	[Serializable]
	public class Tuple<T1, T2, T3> : IEquatable<Tuple<T1, T2, T3>>
	{
		readonly T1 item1;
		readonly T2 item2;
		readonly T3 item3;

		public Tuple(T1 item1, T2 item2, T3 item3)
		{
			this.item1 = item1;
			this.item2 = item2;
			this.item3 = item3;
		}

		public T1 Item1 { get { return item1; } }
		public T2 Item2 { get { return item2; } }
		public T3 Item3 { get { return item3; } }

		public bool Equals(Tuple<T1, T2, T3> other)
		{
			if (ReferenceEquals(other, null)) return false;
			return EqualityComparer<T1>.Default.Equals(item1, other.item1) && EqualityComparer<T2>.Default.Equals(item2, other.item2)
				&& EqualityComparer<T3>.Default.Equals(item3, other.item3);
		}
		public override bool Equals(object obj) { return Equals(obj as Tuple<T1, T2, T3>); }
		public override int GetHashCode()
		{
			return (EqualityComparer<T1>.Default.GetHashCode(item1) * 31 + EqualityComparer<T2>.Default.GetHashCode(item2)) * 31
				+ EqualityComparer<T3>.Default.GetHashCode(item3);
		}
		public override string ToString() { return "(" + item1 + ", " + item2 + ", " + item3 + ")"; }
	}

	/// <summary>Cancellation seen by a coroutine: requested once the subscription is disposed.</summary>
	public struct CancellationToken
	{
		readonly ICancelable source;

		internal CancellationToken(ICancelable source)
		{
			this.source = source;
		}

		public bool IsCancellationRequested { get { return source != null && source.IsDisposed; } }
	}

	public enum FrameCountType
	{
		Update,
		FixedUpdate,
		EndOfFrame,
	}
}
