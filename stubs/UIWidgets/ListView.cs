// Stand-in for UIWidgets (the uGUI list/dialog add-on): list views. A list view keeps its items in
// DataSource and shows them: one item component per entry, made from DefaultItem under Container,
// given its entry through SetData(component, item). Scroll position, item size and fillers follow
// the ScrollRect and the item template's rect.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UIWidgets
{
	/// <summary>An item's height, read by height-aware list views.</summary>
	public interface IItemHeight
	{
		float Height { get; set; }
	}

	/// <summary>Named by the game's list rows, which give their own Height (a marker only).</summary>
	public interface IListViewItemHeight
	{
	}

	/// <summary>One shown entry of a list view; a tap selects its entry.</summary>
	public class ListViewItem : MonoBehaviour, IPointerClickHandler
	{
		/// <summary>The entry's index in the list's DataSource (-1 when it shows none).</summary>
		public int Index = -1;

		public UnityEvent onClick = new UnityEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			onClick.Invoke();
		}

		protected virtual void Start()
		{
		}
	}

	/// <summary>Spacing and the top/bottom fillers that stand for the entries scrolled out of view.</summary>
	public interface ILayoutBridge
	{
		void SetFiller(float top, float bottom);
		void UpdateLayout();
		float GetSpacing();
	}

	/// <summary>The bridge over a layout group (standard or EasyLayout).</summary>
	public class StandardLayoutBridge : ILayoutBridge
	{
		private readonly LayoutGroup m_layout;

		public StandardLayoutBridge(LayoutGroup layout)
		{
			m_layout = layout;
		}

		public void SetFiller(float top, float bottom) { }

		public void UpdateLayout()
		{
			m_layout.CalculateLayoutInputHorizontal();
			m_layout.CalculateLayoutInputVertical();
			m_layout.SetLayoutHorizontal();
			m_layout.SetLayoutVertical();
		}

		public float GetSpacing()
		{
			EasyLayout.EasyLayout easy = m_layout as EasyLayout.EasyLayout;
			if (easy != null)
			{
				return easy.Spacing.y;
			}
			HorizontalOrVerticalLayoutGroup group = m_layout as HorizontalOrVerticalLayoutGroup;
			return group != null ? group.spacing : 0f;
		}
	}

	/// <summary>The common part of list views: the selection.</summary>
	public abstract class ListViewBase : MonoBehaviour
	{
		/// <summary>Where the item components are placed.</summary>
		public Transform Container;

		private int m_selectedIndex = -1;

		/// <summary>The selected entry (-1 for none).</summary>
		public int SelectedIndex
		{
			get { return m_selectedIndex; }
			set { m_selectedIndex = value; }
		}

		protected virtual void Awake()
		{
		}
	}

	/// <summary>A list view of TItem entries shown by TComponent components.</summary>
	public class ListViewCustom<TComponent, TItem> : ListViewBase
		where TComponent : ListViewItem
	{
		/// <summary>The template each item component is made from.</summary>
		public TComponent DefaultItem;

		/// <summary>When on, SortFunc orders the entries each time they change.</summary>
		public bool Sort = true;
		public Func<IEnumerable<TItem>, IEnumerable<TItem>> SortFunc;

		[SerializeField]
		private ScrollRect scrollRectSource;

		protected List<TComponent> components = new List<TComponent>();
		/// <summary>Components not in use, kept for reuse.</summary>
		protected List<TComponent> componentsCache = new List<TComponent>();
		protected ScrollRect scrollRect;
		protected LayoutGroup layout;
		protected ILayoutBridge LayoutBridge;
		protected float itemHeight;
		protected float itemWidth;
		protected int maxVisibleItems;
		protected int visibleItems;
		protected int topHiddenItems;
		protected int bottomHiddenItems;

		private ObservableList<TItem> m_dataSource;
		private bool m_isStartedListViewCustom;

		public ScrollRect ScrollRect
		{
			get { return scrollRect != null ? scrollRect : scrollRectSource; }
			set
			{
				if (scrollRect != null)
				{
					scrollRect.onValueChanged.RemoveListener(OnScrollRectUpdate);
				}
				scrollRectSource = value;
				scrollRect = value;
				if (scrollRect != null && m_isStartedListViewCustom)
				{
					scrollRect.onValueChanged.AddListener(OnScrollRectUpdate);
				}
			}
		}

		/// <summary>The scroll view the entries scroll in.</summary>
		public virtual ScrollRect GetScrollRect()
		{
			return ScrollRect;
		}

		/// <summary>The entries. Changing the list updates the view; setting a new list shows it.</summary>
		public ObservableList<TItem> DataSource
		{
			get
			{
				if (m_dataSource == null)
				{
					m_dataSource = new ObservableList<TItem>();
					m_dataSource.OnChange += UpdateItems;
				}
				return m_dataSource;
			}
			set
			{
				SetNewItems(value);
			}
		}

		/// <summary>A copy of the template kept beside it (none is made here); never one of the shown components.</summary>
		[NonSerialized]
		protected TComponent DefaultItemCopy;

		public virtual void Start()
		{
			if (m_isStartedListViewCustom)
			{
				return;
			}
			m_isStartedListViewCustom = true;

			if (Container == null)
			{
				Container = transform;
			}
			if (scrollRect == null)
			{
				scrollRect = scrollRectSource != null ? scrollRectSource : Container.GetComponentInParent<ScrollRect>();
			}
			if (DefaultItem != null)
			{
				DefaultItem.gameObject.SetActive(false);
			}
			layout = Container.GetComponent<LayoutGroup>();
			if (layout != null)
			{
				LayoutBridge = new StandardLayoutBridge(layout);
			}
			CalculateItemSize();
			if (scrollRect != null)
			{
				scrollRect.onValueChanged.AddListener(OnScrollRectUpdate);
			}
			SetNewItems(DataSource);
		}

		/// <summary>Adds an entry (shown at once) and gives its index.</summary>
		public virtual int Add(TItem item)
		{
			DataSource.Add(item);
			return DataSource.IndexOf(item);
		}

		/// <summary>Shows the entries as they are now.</summary>
		public virtual void UpdateItems()
		{
			SetNewItems(DataSource);
		}

		/// <summary>Makes newItems the entries (sorted by SortFunc when on) and shows them.</summary>
		protected virtual void SetNewItems(ObservableList<TItem> newItems)
		{
			if (m_dataSource != null)
			{
				m_dataSource.OnChange -= UpdateItems;
			}
			if (newItems == null)
			{
				newItems = new ObservableList<TItem>();
			}
			if (Sort && SortFunc != null)
			{
				TItem[] sorted = SortFunc(newItems).ToArray();
				newItems.BeginUpdate();
				newItems.Clear();
				newItems.AddRange(sorted);
				newItems.EndUpdate();
			}
			m_dataSource = newItems;
			if (SelectedIndex >= m_dataSource.Count)
			{
				SelectedIndex = -1;
			}
			CalculateMaxVisibleItems();
			UpdateView();
			m_dataSource.OnChange += UpdateItems;
		}

		/// <summary>Gives every entry its component (made or reused) and its data.</summary>
		protected void UpdateView()
		{
			if (!m_isStartedListViewCustom)
			{
				return;
			}
			visibleItems = DataSource.Count;
			topHiddenItems = 0;
			bottomHiddenItems = 0;
			SetComponentsCount(visibleItems);
			for (int i = 0; i < components.Count; i++)
			{
				components[i].Index = topHiddenItems + i;
				SetData(components[i], DataSource[topHiddenItems + i]);
				Coloring(components[i]);
			}
			if (LayoutBridge != null)
			{
				LayoutBridge.SetFiller(CalculateTopFillerSize(), CalculateBottomFillerSize());
				LayoutBridge.UpdateLayout();
			}
		}

		private void SetComponentsCount(int count)
		{
			while (components.Count > count)
			{
				TComponent extra = components[components.Count - 1];
				components.RemoveAt(components.Count - 1);
				extra.gameObject.SetActive(false);
				componentsCache.Add(extra);
			}
			while (components.Count < count)
			{
				TComponent component;
				componentsCache.RemoveAll(c => c == null);
				if (componentsCache.Count > 0)
				{
					component = componentsCache[componentsCache.Count - 1];
					componentsCache.RemoveAt(componentsCache.Count - 1);
				}
				else
				{
					if (DefaultItem == null)
					{
						// The scene's item template is not shipped: a blank one stands in, with its
						// own serialized fields filled as the engine fills a scene's.
						GameObject template = new GameObject("DefaultItem");
						template.SetActive(false);
						template.transform.SetParent(transform, false);
						DefaultItem = template.AddComponent<TComponent>();
						UnityEngine.FieldCopier.FillNullFields(DefaultItem);
					}
					component = Instantiate(DefaultItem, Container);
					TComponent made = component;
					made.onClick.AddListener(() => Select(made.Index));
				}
				component.gameObject.SetActive(true);
				component.transform.SetAsLastSibling();
				components.Add(component);
			}
		}

		/// <summary>Selects the entry and recolours the shown components.</summary>
		public void Select(int index)
		{
			SelectedIndex = index;
			foreach (TComponent component in components)
			{
				Coloring(component);
			}
		}

		/// <summary>Shows the entry in the component.</summary>
		protected virtual void SetData(TComponent component, TItem item)
		{
		}

		protected void Coloring(ListViewItem component)
		{
			TComponent c = component as TComponent;
			if (c == null)
			{
				return;
			}
			if (component.Index == SelectedIndex)
			{
				SelectColoring(c);
			}
			else
			{
				DefaultColoring(c);
			}
		}

		protected virtual void HighlightColoring(TComponent component)
		{
		}

		protected virtual void SelectColoring(TComponent component)
		{
		}

		protected virtual void DefaultColoring(TComponent component)
		{
		}

		/// <summary>Takes the item size from the template's rect.</summary>
		protected virtual void CalculateItemSize()
		{
			if (DefaultItem == null)
			{
				return;
			}
			RectTransform rect = DefaultItem.transform as RectTransform;
			if (rect != null)
			{
				itemHeight = rect.rect.height;
				itemWidth = rect.rect.width;
			}
		}

		/// <summary>How many entries fit in the scroll view at once (plus one partly shown).</summary>
		protected virtual void CalculateMaxVisibleItems()
		{
			float size = ScrollViewSize();
			float item = GetItemSize();
			maxVisibleItems = (size > 0f && item > 0f) ? Mathf.CeilToInt(size / item) + 1 : DataSource.Count;
		}

		/// <summary>Rebinds the shown entries after the scroll position changed.</summary>
		protected virtual void ScrollUpdate()
		{
			int first = GetFirstVisibleIndex(false);
			if (first != topHiddenItems)
			{
				UpdateView();
			}
		}

		private void OnScrollRectUpdate(Vector2 position)
		{
			ScrollUpdate();
		}

		public bool IsHorizontal()
		{
			return scrollRect != null && scrollRect.horizontal && !scrollRect.vertical;
		}

		/// <summary>True when the view can work out positions (it has a scroll view with content).</summary>
		protected bool CanOptimize()
		{
			return scrollRect != null && scrollRect.content != null;
		}

		protected float ScrollViewSize()
		{
			if (scrollRect == null)
			{
				return 0f;
			}
			RectTransform view = scrollRect.viewport != null ? scrollRect.viewport : scrollRect.transform as RectTransform;
			if (view == null)
			{
				return 0f;
			}
			return IsHorizontal() ? view.rect.width : view.rect.height;
		}

		/// <summary>How far the content is scrolled from its start.</summary>
		protected float GetScrollValue()
		{
			if (scrollRect == null || scrollRect.content == null)
			{
				return 0f;
			}
			Vector2 pos = scrollRect.content.anchoredPosition;
			return Mathf.Max(0f, IsHorizontal() ? -pos.x : pos.y);
		}

		/// <summary>Moves the content to that scroll value.</summary>
		protected void SetScrollValue(float value, bool callScrollUpdate = true)
		{
			if (scrollRect == null || scrollRect.content == null)
			{
				return;
			}
			Vector2 pos = scrollRect.content.anchoredPosition;
			scrollRect.content.anchoredPosition = IsHorizontal() ? new Vector2(value, pos.y) : new Vector2(pos.x, value);
			if (callScrollUpdate)
			{
				ScrollUpdate();
			}
		}

		/// <summary>The size one entry takes along the scroll direction, spacing included.</summary>
		protected virtual float GetItemSize()
		{
			float spacing = LayoutBridge != null ? LayoutBridge.GetSpacing() : 0f;
			return (IsHorizontal() ? itemWidth : itemHeight) + spacing;
		}

		protected virtual int GetFirstVisibleIndex(bool strict = false)
		{
			float item = GetItemSize();
			if (item <= 0f)
			{
				return 0;
			}
			int first = strict ? Mathf.CeilToInt(GetScrollValue() / item) : Mathf.FloorToInt(GetScrollValue() / item);
			first = Mathf.Max(0, first);
			if (strict)
			{
				return first;
			}
			return Mathf.Min(first, Mathf.Max(0, DataSource.Count - visibleItems));
		}

		protected virtual int GetLastVisibleIndex(bool strict = false)
		{
			float item = GetItemSize();
			if (item <= 0f)
			{
				return DataSource.Count - 1;
			}
			float window = GetScrollValue() + ScrollViewSize();
			int last = strict ? Mathf.FloorToInt(window / item) : Mathf.CeilToInt(window / item);
			return last - 1;
		}

		/// <summary>The scroll value at which the entry starts.</summary>
		protected virtual float GetItemPosition(int index)
		{
			return index * GetItemSize();
		}

		/// <summary>The scroll value at which the entry is the last one in view.</summary>
		protected virtual float GetItemPositionBottom(int index)
		{
			return GetItemPosition(index) + GetItemSize() - ScrollViewSize();
		}

		/// <summary>Scrolls so the entry is in view.</summary>
		public virtual void ScrollTo(int index)
		{
			if (!CanOptimize())
			{
				return;
			}
			if (GetFirstVisibleIndex(true) > index)
			{
				SetScrollValue(IsHorizontal() ? -GetItemPosition(index) : GetItemPosition(index));
			}
			else if (GetLastVisibleIndex(true) < index)
			{
				SetScrollValue(IsHorizontal() ? -GetItemPositionBottom(index) : GetItemPositionBottom(index));
			}
		}

		/// <summary>Scrolls as ScrollTo does, moving the content there over a quarter of a second.</summary>
		public virtual void ScrollToAnim(int index)
		{
			if (!CanOptimize())
			{
				return;
			}
			float target;
			if (GetFirstVisibleIndex(true) > index)
			{
				target = GetItemPosition(index);
			}
			else if (GetLastVisibleIndex(true) < index)
			{
				target = GetItemPositionBottom(index);
			}
			else
			{
				return;
			}
			if (m_scrollAnimation != null)
			{
				StopCoroutine(m_scrollAnimation);
			}
			m_scrollAnimation = StartCoroutine(ScrollAnimation(IsHorizontal() ? -target : target));
		}

		private Coroutine m_scrollAnimation;

		private System.Collections.IEnumerator ScrollAnimation(float target)
		{
			Vector2 start = scrollRect.content.anchoredPosition;
			float from = IsHorizontal() ? start.x : start.y;
			for (float t = 0f; t < 0.25f; t += Time.deltaTime)
			{
				SetScrollValue(Mathf.Lerp(from, target, t / 0.25f));
				yield return null;
			}
			SetScrollValue(target);
		}

		protected virtual float CalculateTopFillerSize()
		{
			return topHiddenItems <= 0 ? 0f : topHiddenItems * GetItemSize();
		}

		protected virtual float CalculateBottomFillerSize()
		{
			return bottomHiddenItems <= 0 ? 0f : bottomHiddenItems * GetItemSize();
		}

		/// <summary>Hides a component (it stays made, for reuse).</summary>
		protected void DeactivateComponent(TComponent component)
		{
			component.gameObject.SetActive(false);
		}

		/// <summary>Destroys a component's object at once, so a list rebuilt in the same frame makes new ones.</summary>
		protected void Free(TComponent component)
		{
			DestroyImmediate(component.gameObject);
		}

		protected int GetComponentIndex(TComponent component)
		{
			return component.Index;
		}

		protected int ComponentsComparer(TComponent x, TComponent y)
		{
			return x.Index.CompareTo(y.Index);
		}

		protected void SetComponentAsLastSibling(ListViewItem component)
		{
			component.transform.SetAsLastSibling();
		}
	}

	/// <summary>A list view whose entries have their own heights (IItemHeight).</summary>
	public class ListViewCustomHeight<TComponent, TItem> : ListViewCustom<TComponent, TItem>
		where TComponent : ListViewItem
		where TItem : IItemHeight
	{
		/// <summary>Counts how many entries fit from the smallest height among them.</summary>
		protected override void CalculateMaxVisibleItems()
		{
			CalculateMaxVisibleItems(DataSource);
		}

		protected virtual void CalculateMaxVisibleItems(ObservableList<TItem> items)
		{
			float size = ScrollViewSize();
			float min = 0f;
			foreach (TItem item in items)
			{
				if (item.Height > 0f && (min <= 0f || item.Height < min))
				{
					min = item.Height;
				}
			}
			maxVisibleItems = (size > 0f && min > 0f) ? Mathf.CeilToInt(size / min) + 1 : items.Count;
		}

		/// <summary>An entry's shown size changed: its height is kept and the fillers redone.</summary>
		protected virtual void SizeChanged(int index, Vector2 size)
		{
			if (index < 0 || index >= DataSource.Count)
			{
				return;
			}
			DataSource[index].Height = IsHorizontal() ? size.x : size.y;
			if (LayoutBridge != null)
			{
				LayoutBridge.SetFiller(CalculateTopFillerSize(), CalculateBottomFillerSize());
				LayoutBridge.UpdateLayout();
			}
		}

		protected override float GetItemPosition(int index)
		{
			float spacing = LayoutBridge != null ? LayoutBridge.GetSpacing() : 0f;
			float pos = 0f;
			for (int i = 0; i < index && i < DataSource.Count; i++)
			{
				pos += DataSource[i].Height + spacing;
			}
			return pos;
		}

		protected override float GetItemPositionBottom(int index)
		{
			float height = index >= 0 && index < DataSource.Count ? DataSource[index].Height : 0f;
			return GetItemPosition(index) + height - ScrollViewSize();
		}

		protected override int GetFirstVisibleIndex(bool strict = false)
		{
			float scroll = GetScrollValue();
			float spacing = LayoutBridge != null ? LayoutBridge.GetSpacing() : 0f;
			float pos = 0f;
			int first = 0;
			for (; first < DataSource.Count; first++)
			{
				float end = pos + DataSource[first].Height + spacing;
				if (strict ? pos >= scroll : end > scroll)
				{
					break;
				}
				pos = end;
			}
			if (strict)
			{
				return first;
			}
			return Mathf.Min(first, Mathf.Max(0, DataSource.Count - visibleItems));
		}

		protected override int GetLastVisibleIndex(bool strict = false)
		{
			float window = GetScrollValue() + ScrollViewSize();
			float spacing = LayoutBridge != null ? LayoutBridge.GetSpacing() : 0f;
			float pos = 0f;
			int last = -1;
			for (int i = 0; i < DataSource.Count; i++)
			{
				float end = pos + DataSource[i].Height + spacing;
				if (strict ? end > window : pos >= window)
				{
					break;
				}
				last = i;
				pos = end;
			}
			return last;
		}

		protected override float CalculateTopFillerSize()
		{
			return GetItemPosition(topHiddenItems);
		}

		protected override float CalculateBottomFillerSize()
		{
			float spacing = LayoutBridge != null ? LayoutBridge.GetSpacing() : 0f;
			float size = 0f;
			for (int i = DataSource.Count - bottomHiddenItems; i < DataSource.Count; i++)
			{
				if (i >= 0)
				{
					size += DataSource[i].Height + spacing;
				}
			}
			return size;
		}
	}

	/// <summary>A list view of strings (the Combobox's list).</summary>
	public class ListView : ListViewCustom<ListViewStringComponent, string>
	{
		protected override void SetData(ListViewStringComponent component, string item)
		{
			component.SetData(item);
		}
	}

	/// <summary>Shows one string of a ListView.</summary>
	public class ListViewStringComponent : ListViewItem
	{
		public Text Text;

		public void SetData(string text)
		{
			if (Text == null)
			{
				Text = GetComponentInChildren<Text>();
			}
			if (Text != null)
			{
				Text.text = text;
			}
		}
	}

	/// <summary>The debug menu's icon lists (only placed, never filled by the game).</summary>
	public class ListViewIcons : ListViewBase
	{
	}

	/// <summary>An input field with a ListView of choices under it.</summary>
	public class Combobox : MonoBehaviour
	{
		[SerializeField]
		private ListView listView;
		private bool m_isStarted;

		public ListView ListView
		{
			get { return listView; }
			set { listView = value; }
		}

		public virtual void Start()
		{
			if (m_isStarted)
			{
				return;
			}
			m_isStarted = true;
			if (listView != null)
			{
				listView.Start();
			}
		}
	}
}
