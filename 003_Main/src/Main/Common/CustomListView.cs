/*
 * Generic UIWidgets list view that can scroll to an item, optionally with an anchored-position
 * tween, fills in item sizes from a LayoutElement and turns off the base item coloring.
 * ScrollToAnim picks a target offset from the item's position and passes it to SetScrollValueAnim.
 * SetScrollValueAnim moves the content either directly or by tween, and raises onFinished when a
 * tween ends. CopyItems keeps a snapshot of DataSource in copyItems.
 */
using System;
using System.Collections.Generic;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;

namespace Main.Common
{
	/// <summary>
	/// List view custom.
    /// 自動スクロール機能追加
	/// </summary>
	public class CustomListView<TComponent, TItem> : UIWidgets.ListViewCustom<TComponent, TItem>
		where TComponent : CustomListViewItem<TItem>
	{
		public UnityEvent onFinished = new UnityEvent();

		protected bool isStartedListViewCustomSample = false;

		protected List<TItem> copyItems = new List<TItem>();

		protected override void Awake()
		{
			// Initialising from Awake makes the list ready before any Start runs. The flag in
			// Start keeps Unity's own later Start call from running the base setup a second time.
			Start();
		}

		public override void Start()
		{
			if (isStartedListViewCustomSample)
			{
				return;
			}

			isStartedListViewCustomSample = true;

			base.Start();
		}

		/// <summary>
		/// 子要素の幅をListViewに通知
		/// 子からListViewを取得できないのでここに記載
		/// </summary>
		protected override void CalculateItemSize()
		{
            //default item size
            base.CalculateItemSize();

            if (layout is UnityEngine.UI.HorizontalOrVerticalLayoutGroup)
			{
				// Fills only the sizes the base left at 0, using the default item's LayoutElement
				// preferred sizes; without a LayoutElement they stay 0.
				if (itemHeight == 0 || itemWidth == 0)
				{
					//childが縦横で統一されてればこっちでいける
					var childLayout = DefaultItem.gameObject.GetComponent<LayoutElement>();
					if (itemHeight == 0 && childLayout != null)
					{
						itemHeight = childLayout.preferredHeight;
					}
					if (itemWidth == 0 && childLayout != null)
					{
						itemWidth = childLayout.preferredWidth;
					}
				}
			}
		}

		protected void ScrollToAnim(int index, bool animation = false)
        {
            if (!CanOptimize())
            {
                return;
            }

            // An item already between the first and last visible index leaves the scroll
            // unchanged.
            var first = GetFirstVisibleIndex(true);
            var last = GetLastVisibleIndex(true);
            if (first > index)
            {
                if (IsHorizontal())
                {
                    // Horizontal offsets are negated because the content moves left to show later
                    // items.
                    SetScrollValueAnim(-GetItemPosition(index), true, animation);
                }
                else
                {
                    SetScrollValueAnim(GetItemPosition(index), true, animation);
                }
            }
            else if (last < index)
            {
                if (IsHorizontal())
                {
                    // An item past the last visible one is aligned by its bottom edge, so it
                    // appears at the far end of the view.
                    SetScrollValueAnim(-GetItemPositionBottom(index), true,animation);
                }
                else
                {
                    SetScrollValueAnim(GetItemPositionBottom(index), true,animation);
                }
            }
        }

        protected void SetScrollValueAnim(float value, bool callScrollUpdate = true, bool animation = false)
        {
            if (scrollRect.content == null)
            {
                return;
            }

            var vect = scrollRect.content.anchoredPosition;

            var changeVector = IsHorizontal() ? new Vector2(value, vect.y) : new Vector2(vect.x, value);

            // ScrollRectのContentを移動させると、ScrollRectのサイズによって自動でコンテンツの移動量を調整して、スクロールしすぎないようにしてくれるので
            // 微妙にずれているはず...
            bool changeHorizontal = IsHorizontal() && Mathf.Abs(vect.x - changeVector.x) > 0.1f;
            bool changeVertical = !IsHorizontal() && Mathf.Abs(vect.y - changeVector.y) > 0.1f;

            // Moves of 0.1 or less are skipped: from y 200, a target of 200.05 starts no tween,
            // update or onFinished.
            if (changeHorizontal || changeVertical)
            {
                if (animation)
                {
                    uTools.uTweenAnchoredPosition.Begin(scrollRect.content.gameObject, vect, changeVector, 0.25f, 0).onFinished
                           .AsObservable().Subscribe(_ =>
                           {
                               onFinished.Invoke();
                           });
                }
                else
                {
                    scrollRect.content.anchoredPosition = changeVector;
                }


                if (callScrollUpdate)
                {
                    // When animating, ScrollUpdate runs at once while the content is still at its
                    // old position, before the tween moves it.
                    ScrollUpdate();
                }
            }
        }
        #region override function

        /// <summary>
        /// These empty overrides stop the base list from recoloring items on highlight, select or
        /// default.
        /// </summary>
        protected override void HighlightColoring(TComponent component)
		{
		}

		protected override void SelectColoring(TComponent component)
		{
		}

		protected override void DefaultColoring(TComponent component)
		{
		}

		#endregion override function


		public void CopyItems()
		{
			copyItems.Clear();
			copyItems.AddRange(DataSource);
		}
	}
}
