// Stand-in for UIWidgets (the uGUI list/dialog add-on): a list that tells its list view when it
// changes. Changes between BeginUpdate and EndUpdate are reported once, at EndUpdate.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UIWidgets
{
	/// <summary>
	/// Keeps a List&lt;T&gt; and a nesting depth: each mutating call (Remove and RemoveAll only
	/// when something was removed) raises OnChange at once when the depth is zero, and otherwise
	/// only sets a flag; EndUpdate clears that flag and reports once when the depth falls back to
	/// zero, and an extra EndUpdate leaves the depth at zero.
	/// </summary>
	public delegate void OnChange();

	public class ObservableList<T> : IList<T>, IReadOnlyList<T>
	{
		private readonly List<T> m_items;
		private int m_updateDepth;
		private bool m_changed;

		/// <summary>Raised after each change (after the outermost EndUpdate when updating).</summary>
		public event OnChange OnChange;

		public ObservableList()
		{
			m_items = new List<T>();
		}

		public int Count { get { return m_items.Count; } }
		public bool IsReadOnly { get { return false; } }

		public T this[int index]
		{
			get { return m_items[index]; }
			set { m_items[index] = value; Changed(); }
		}

		public void BeginUpdate()
		{
			m_updateDepth++;
		}

		public void EndUpdate()
		{
			if (m_updateDepth > 0)
			{
				m_updateDepth--;
			}
			if (m_updateDepth == 0 && m_changed)
			{
				m_changed = false;
				RaiseChange();
			}
		}

		public void Add(T item) { m_items.Add(item); Changed(); }
		public void AddRange(IEnumerable<T> items) { m_items.AddRange(items); Changed(); }
		public void Insert(int index, T item) { m_items.Insert(index, item); Changed(); }
		public void InsertRange(int index, IEnumerable<T> items) { m_items.InsertRange(index, items); Changed(); }

		public bool Remove(T item)
		{
			bool removed = m_items.Remove(item);
			if (removed) Changed();
			return removed;
		}

		public void RemoveAt(int index) { m_items.RemoveAt(index); Changed(); }
		public void RemoveRange(int index, int count) { m_items.RemoveRange(index, count); Changed(); }

		public int RemoveAll(Predicate<T> match)
		{
			int removed = m_items.RemoveAll(match);
			if (removed > 0) Changed();
			return removed;
		}

		public void Clear() { m_items.Clear(); Changed(); }
		public void Sort(Comparison<T> comparison) { m_items.Sort(comparison); Changed(); }

		public bool Contains(T item) { return m_items.Contains(item); }
		public int IndexOf(T item) { return m_items.IndexOf(item); }
		public void CopyTo(T[] array, int arrayIndex) { m_items.CopyTo(array, arrayIndex); }

		public T Find(Predicate<T> match) { return m_items.Find(match); }
		public void ForEach(Action<T> action) { m_items.ForEach(action); }

		/// <summary>Runs the function on each entry with its index, last entry first, until it returns false.</summary>
		public void ForEachReverse(Func<T, int, bool> action)
		{
			for (int i = m_items.Count - 1; i >= 0; i--)
			{
				if (i >= m_items.Count)
				{
					continue;
				}
				if (!action(m_items[i], i))
				{
					break;
				}
			}
		}

		public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }

		private void Changed()
		{
			if (m_updateDepth > 0)
			{
				m_changed = true;
				return;
			}
			RaiseChange();
		}

		private void RaiseChange()
		{
			OnChange handler = OnChange;
			if (handler != null)
			{
				handler();
			}
		}
	}

	public static class Extensions
	{
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (T item in source)
			{
				action(item);
			}
		}

		public static List<TOutput> Convert<TInput, TOutput>(this List<TInput> source, Converter<TInput, TOutput> converter)
		{
			return source.ConvertAll(converter);
		}
	}
}
