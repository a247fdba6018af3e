using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Main.Common
{
	/// <summary>
	/// One row of a FixedListPanel: shows one item. Index is its position in the panel's DataSource.
	/// </summary>
	public abstract class FixedListPanelComponent<TItem> : MonoBehaviour
	{
		public TItem Item { get; set; }

		public int Index { get; set; }

		/// <summary>Subscriptions of the row; disposed when the row gets new data or is destroyed.</summary>
		protected CompositeDisposable disposables = new CompositeDisposable();

		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDestroy()
		{
			disposables.Dispose();
		}

		/// <summary>Shows item.</summary>
		public abstract void SetData(TItem item);

		/// <summary>Shows Item again after it was changed in place.</summary>
		public virtual void UpdateData()
		{
			SetData(Item);
		}
	}

	/// <summary>
	/// A list with one component per item, all laid out (no recycling): UpdateItems makes the
	/// children under the container match DataSource, cloning the template (DefaultItem) as needed.
	/// </summary>
	public abstract class FixedListPanel<TComponent, TItem> : MonoBehaviour
		where TComponent : FixedListPanelComponent<TItem>
	{
		[SerializeField] protected TComponent DefaultItem;
		[SerializeField] protected RectTransform Container;
		[SerializeField] protected ScrollRect scrollRect;

		private List<TItem> dataSource = new List<TItem>();

		/// <summary>The components shown, one per item of DataSource, in the same order.</summary>
		protected List<TComponent> components = new List<TComponent>();

		public List<TItem> DataSource
		{
			get { return dataSource; }
			set { dataSource = (value != null) ? value : new List<TItem>(); }
		}

		public ScrollRect ScrollRect
		{
			get { return scrollRect; }
		}


		protected virtual void Awake()
		{
			if (DefaultItem != null)
			{
				DefaultItem.gameObject.SetActive(false);
			}
		}

		/// <summary>Shows item on component (the row's own SetData by default).</summary>
		protected virtual void SetData(TComponent component, TItem item)
		{
			component.SetData(item);
		}

		/// <summary>Builds or removes rows so there is one per item, then shows each item.</summary>
		public virtual void UpdateItems()
		{
			while (components.Count < dataSource.Count)
			{
				components.Add(CreateComponent());
			}
			while (components.Count > dataSource.Count)
			{
				var last = components[components.Count - 1];
				components.RemoveAt(components.Count - 1);
				last.gameObject.SetActive(false);
				Destroy(last.gameObject);
			}

			for (int i = 0; i < dataSource.Count; i++)
			{
				var component = components[i];
				component.gameObject.SetActive(true);
				component.Index = i;
				component.Item = dataSource[i];
				SetData(component, dataSource[i]);
			}
		}

		/// <summary>Enables or disables every Button of the rows.</summary>
		public void SetButtonInteractable(bool interactable)
		{
			foreach (var component in components)
			{
				foreach (var button in component.GetComponentsInChildren<Button>(true))
				{
					button.interactable = interactable;
				}
			}
		}

		private TComponent CreateComponent()
		{
			Transform parent = (Container != null) ? (Transform)Container : transform;
			TComponent component;
			if (DefaultItem != null)
			{
				component = Instantiate(DefaultItem, parent);
			}
			else
			{
				var go = new GameObject(typeof(TComponent).Name);
				go.transform.SetParent(parent, false);
				component = go.AddComponent<TComponent>();
			}
			component.gameObject.SetActive(true);
			return component;
		}
	}

	/// <summary>A FixedListPanel whose rows show their item with their own SetData.</summary>
	public class NomalListPanel<TComponent, TItem> : FixedListPanel<TComponent, TItem>
		where TComponent : FixedListPanelComponent<TItem>
	{
	}

	/// <summary>A FixedListPanel filled once up front (its rows are all built before they are shown), inside a scroll view.</summary>
	public class PreInstantiatePanel<TComponent, TItem> : FixedListPanel<TComponent, TItem>
		where TComponent : FixedListPanelComponent<TItem>
	{
	}

	/// <summary>
	/// A CustomListView laid out as tiles: ItemsPerBlock items per row (vertical) or column
	/// (horizontal), as many as fit across the view.
	/// </summary>
	public class CustomTileView<TComponent, TItem> : CustomListView<TComponent, TItem>
		where TComponent : CustomListViewItem<TItem>
	{
		protected override void SetData(TComponent component, TItem item)
		{
			component.SetData(item);
		}

		/// <summary>How many items fit across the view.</summary>
		public int ItemsPerBlock()
		{
			if (scrollRect == null)
			{
				return 1;
			}
			var size = (scrollRect.transform as RectTransform).rect.size;
			float across = IsHorizontal() ? size.y : size.x;
			float item = IsHorizontal() ? itemHeight : itemWidth;
			if (item <= 0f)
			{
				return 1;
			}
			return Mathf.Max(1, Mathf.FloorToInt(across / item));
		}
	}
}
