// Stand-in for UniRx: disposables (Disposable.Create/Empty, CompositeDisposable, single-assignment,
// serial and boolean disposables).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
	public static class Disposable
	{
		public static readonly IDisposable Empty = new EmptyDisposable();

		public static IDisposable Create(Action disposeAction)
		{
			return new AnonymousDisposable(disposeAction);
		}

		sealed class EmptyDisposable : IDisposable
		{
			public void Dispose() { }
		}

		sealed class AnonymousDisposable : ICancelable
		{
			Action action;
			public AnonymousDisposable(Action action) { this.action = action; }
			public bool IsDisposed { get { return action == null; } }
			public void Dispose()
			{
				var a = action;
				action = null;
				if (a != null) a();
			}
		}
	}

	internal sealed class BooleanDisposable : ICancelable
	{
		public bool IsDisposed { get; private set; }
		public void Dispose() { IsDisposed = true; }
	}

	/// <summary>Holds one disposable, set once; disposing first disposes whatever is set later.</summary>
	internal sealed class SingleAssignmentDisposable : ICancelable
	{
		IDisposable current;
		bool disposed;

		public bool IsDisposed { get { return disposed; } }

		public IDisposable Disposable
		{
			get { return current; }
			set
			{
				if (current != null) throw new InvalidOperationException("Disposable is already set");
				if (disposed) { if (value != null) value.Dispose(); return; }
				current = value;
			}
		}

		public void Dispose()
		{
			if (disposed) return;
			disposed = true;
			var c = current;
			current = null;
			if (c != null) c.Dispose();
		}
	}

	/// <summary>Holds one disposable at a time; setting a new one disposes the old.</summary>
	internal sealed class SerialDisposable : ICancelable
	{
		IDisposable current;
		bool disposed;

		public bool IsDisposed { get { return disposed; } }

		public IDisposable Disposable
		{
			get { return current; }
			set
			{
				if (disposed) { if (value != null) value.Dispose(); return; }
				var old = current;
				current = value;
				if (old != null) old.Dispose();
			}
		}

		public void Dispose()
		{
			if (disposed) return;
			disposed = true;
			var c = current;
			current = null;
			if (c != null) c.Dispose();
		}
	}

	/// <summary>Thread-safe: socket events may add to it off the engine loop.</summary>
	public sealed class CompositeDisposable : ICollection<IDisposable>, ICancelable
	{
		readonly object gate = new object();
		readonly List<IDisposable> items = new List<IDisposable>();
		bool disposed;

		public CompositeDisposable() { }
		public CompositeDisposable(params IDisposable[] disposables) { items.AddRange(disposables); }

		public bool IsDisposed { get { lock (gate) return disposed; } }
		public int Count { get { lock (gate) return items.Count; } }
		public bool IsReadOnly { get { return false; } }

		/// <summary>Adding to a disposed composite disposes the item at once.</summary>
		public void Add(IDisposable item)
		{
			if (item == null) throw new ArgumentNullException("item");
			lock (gate)
			{
				if (!disposed) { items.Add(item); return; }
			}
			item.Dispose();
		}

		public bool Remove(IDisposable item)
		{
			// A null item gives false in this stub, unlike UniRx's CompositeDisposable, which
			// throws ArgumentNullException for it.
			if (item == null) return false;
			lock (gate)
			{
				if (disposed || !items.Remove(item)) return false;
			}
			item.Dispose();
			return true;
		}

		/// <summary>Disposes and removes every item; the composite stays usable.</summary>
		public void Clear()
		{
			IDisposable[] copy;
			lock (gate)
			{
				copy = items.ToArray();
				items.Clear();
			}
			foreach (var d in copy) d.Dispose();
		}

		public void Dispose()
		{
			IDisposable[] copy;
			lock (gate)
			{
				if (disposed) return;
				disposed = true;
				copy = items.ToArray();
				items.Clear();
			}
			foreach (var d in copy) d.Dispose();
		}

		public bool Contains(IDisposable item) { lock (gate) return items.Contains(item); }
		public void CopyTo(IDisposable[] array, int arrayIndex) { lock (gate) items.CopyTo(array, arrayIndex); }
		public IEnumerator<IDisposable> GetEnumerator() { lock (gate) return new List<IDisposable>(items).GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
