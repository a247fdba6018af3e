// Stand-in for UIWidgets (the uGUI list/dialog add-on): paginators. A ScrollRectPaginator splits a
// ScrollRect's content into pages (one viewport each, or one per child when sizes are unknown),
// moves the content to the page chosen and reports it through OnPageSelect; the prev/next page
// buttons (ScrollRectPage) turn the page.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UIWidgets
{
	[Serializable]
	public class ScrollRectPageSelect : UnityEvent<int>
	{
	}

	/// <summary>A page button: a tap selects its page (prev/next buttons turn the page).</summary>
	public class ScrollRectPage : MonoBehaviour, IPointerClickHandler
	{
		public int Page;
		public ScrollRectPageSelect OnPageSelect = new ScrollRectPageSelect();

		public void OnPointerClick(PointerEventData eventData)
		{
			OnPageSelect.Invoke(Page);
		}
	}

	public class ScrollRectPaginator : MonoBehaviour
	{
		public ScrollRect ScrollRect;
		/// <summary>The previous-page button.</summary>
		public ScrollRectPage SRPrevPage;
		/// <summary>The next-page button.</summary>
		public ScrollRectPage SRNextPage;
		/// <summary>When on, Next from the last page goes to the first and Prev from the first to the last.</summary>
		public bool Loop;

		public ScrollRectPageSelect OnPageSelect = new ScrollRectPageSelect();

		protected int currentPage;

		public int CurrentPage
		{
			get { return currentPage; }
			set { GoToPage(value, false); }
		}

		/// <summary>How many pages the content has.</summary>
		public virtual int Pages
		{
			get
			{
				if (ScrollRect == null || ScrollRect.content == null)
				{
					return 1;
				}
				float page = PageSize();
				float content = IsHorizontal() ? ScrollRect.content.rect.width : ScrollRect.content.rect.height;
				if (page > 0f && content > page)
				{
					return Mathf.Max(1, Mathf.CeilToInt(content / page - 0.001f));
				}
				int children = 0;
				foreach (Transform child in ScrollRect.content)
				{
					if (child.gameObject.activeSelf)
					{
						children++;
					}
				}
				return Mathf.Max(1, children);
			}
		}

		protected virtual void Start()
		{
			if (SRPrevPage != null)
			{
				SRPrevPage.OnPageSelect.AddListener(page => Prev());
			}
			if (SRNextPage != null)
			{
				SRNextPage.OnPageSelect.AddListener(page => Next());
			}
		}

		public void Next()
		{
			if (currentPage + 1 < Pages)
			{
				GoToPage(currentPage + 1, false);
			}
			else if (Loop)
			{
				GoToPage(0, false);
			}
		}

		public void Prev()
		{
			if (currentPage > 0)
			{
				GoToPage(currentPage - 1, false);
			}
			else if (Loop)
			{
				GoToPage(Pages - 1, false);
			}
		}

		/// <summary>Shows the page: the content moves to it and OnPageSelect reports it (when it changed or forced).</summary>
		protected virtual void GoToPage(int page, bool forceUpdate)
		{
			page = Mathf.Clamp(page, 0, Mathf.Max(0, Pages - 1));
			if (page == currentPage && !forceUpdate)
			{
				return;
			}
			currentPage = page;
			if (ScrollRect != null && ScrollRect.content != null)
			{
				Vector2 pos = ScrollRect.content.anchoredPosition;
				float offset = page * PageSize();
				ScrollRect.content.anchoredPosition = IsHorizontal() ? new Vector2(-offset, pos.y) : new Vector2(pos.x, offset);
			}
			OnPageSelect.Invoke(currentPage);
		}

		protected bool IsHorizontal()
		{
			return ScrollRect != null && ScrollRect.horizontal && !ScrollRect.vertical;
		}

		protected float PageSize()
		{
			if (ScrollRect == null)
			{
				return 0f;
			}
			RectTransform view = ScrollRect.viewport != null ? ScrollRect.viewport : ScrollRect.transform as RectTransform;
			if (view == null)
			{
				return 0f;
			}
			return IsHorizontal() ? view.rect.width : view.rect.height;
		}
	}

	/// <summary>A paginator over a list view's scroll view.</summary>
	public class ListViewPaginator : ScrollRectPaginator
	{
	}
}
