/*
 * Variable-height list view that adopts item objects already under the container into the
 * component cache when it starts. It ignores size-change notifications while a new item list is
 * being set. The Start guard keeps this setup, and the base start, from running more than once.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UIWidgets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Main.Common
{
	/// <summary>
	/// IItemHeightの余計なサイズ更新イベント呼び出しを止めたバージョン.
	/// TUtils.LayoutGroupUtils.CalculateLayout(StartRebuildLayout(); EndRebuildLayout();)実行時だと、余計なメソッドコールがされてしまいます。
	/// List view custom height.
	/// </summary>
	/// <typeparam name="TComponent">Component type.</typeparam>
	/// <typeparam name="TItem">Item type.</typeparam>
	public class CustomListViewHeight<TComponent, TItem> : ListViewCustomHeight<TComponent, TItem>
		where TComponent : CustomListViewItem<TItem>
		where TItem : IItemHeight
	{
		protected bool blockSizeChanged = false;

		/// <summary>
		/// Gets a value indicating whether '_isStartedCustomListViewHeight' is started.
		/// </summary>
		/// <value><c>true</c> if is '_isStartedCustomListViewHeight' started; otherwise, <c>false</c>.</value>
		public bool IsStartedCustomListViewHeight { get; protected set; }

		/// <summary>
		/// Start this instance.
		/// </summary>
		public override void Start()
		{
			if (IsStartedCustomListViewHeight)
			{
				return;
			}

			IsStartedCustomListViewHeight = true;

			// Reset resued componets cache.
			Func<TComponent, bool> filter = (component) =>
			{
				if (component.transform.parent != Container)
				{
					return false;
				}

				if (component == DefaultItem)
				{
					return false;
				}

				if (component == DefaultItemCopy)
				{
					return false;
				}

				if (!component.name.Contains(DefaultItem.name))
				{
					return false;
				}

				return true;
			};
			// Keeps direct children of Container that are neither the default item nor its copy
			// and whose names contain the default item's name, such as Item(Clone). They go into
			// componentsCache before base.Start runs.
			var filteredComponents = Container.GetComponentsInChildren<TComponent>().Where(filter).ToList();
			componentsCache.AddRange(filteredComponents);

			base.Start();
		}

		#region override function

		protected override void HighlightColoring(TComponent component)
		{
		}

		protected override void SelectColoring(TComponent component)
		{
		}

		protected override void DefaultColoring(TComponent component)
		{
		}

		protected override void SizeChanged(int index, Vector2 size)
		{
			if (!blockSizeChanged)
			{
				base.SizeChanged(index, size);
			}
		}

		protected override void SetNewItems(ObservableList<TItem> newItems)
		{
			// SizeChanged calls made during base.SetNewItems are dropped, and the flag is cleared
			// afterwards. If SetNewItems throws, the flag stays set and later size changes are
			// dropped too.
			blockSizeChanged = true;
			base.SetNewItems(newItems);
			blockSizeChanged = false;
		}

		#endregion override function
	}
}
