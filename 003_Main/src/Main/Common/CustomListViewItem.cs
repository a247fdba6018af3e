using UIWidgets;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Main.Common;
using EasyLayout;

namespace Main.Common
{
	/// <summary>
	/// Item options.
	/// </summary>
	public abstract class CustomListViewItem<T> : ListViewItem
	{
		EasyLayout.EasyLayout m_EasyLayout;

		public T Item{ get; set;}
		/// <summary>
		/// The lookup result is cached, but stays null with no EasyLayout and is searched again on
		/// each read.
		/// </summary>
		public EasyLayout.EasyLayout EasyLayout{
			get{ 
				if (m_EasyLayout == null) 
				{
					m_EasyLayout = gameObject.GetComponent<EasyLayout.EasyLayout> ();
				}
				return m_EasyLayout; 
			}
		}

		/// <summary>
		/// Sets the data to display.
		/// </summary>
		public abstract void SetData(T item);

		/// <summary>
		/// Subclasses add subscriptions here. Dispose disposes and clears them so the item can be
		/// reused.
		/// </summary>
		protected ICollection<IDisposable> disposables = new List<IDisposable>(); // RX Disposable 

		public void Dispose()
		{
			disposables.ForEach(d => d.Dispose());
			disposables.Clear();
		}
	}
}



namespace Main.Common
{
	/// <summary>
	/// Item options.
	/// </summary>
	public abstract class NestedItem<T> : MonoBehaviour
	{
		public T Item{ get; set;}

		/// <summary>
		/// Sets the data to display.
		/// </summary>
		public abstract void SetData(T item);
	}
}

namespace Main.Common{
	/// <summary>
	/// Item options.
	/// </summary>
	public class VoidItem
	{
	}
}

namespace Main.Common
{
	/// <summary>
	/// Item options.
	/// </summary>
	public abstract class CustomListViewItemHeight<T> : ListViewItem, IItemHeight
	{
		public T Item{ get; set;}
		/// <summary>
		/// Stored for IItemHeight; nothing here computes it.
		/// </summary>
		public float Height{ get; set;}

		/// <summary>
		/// Sets the data to display.
		/// </summary>
		public abstract void SetData(T item);
	}
}
