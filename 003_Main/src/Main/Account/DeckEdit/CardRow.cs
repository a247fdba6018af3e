/*
 * Each list-view row either shows a separator label or a row of cards, optionally with a card edit
 * window beneath it. CardRowItem holds all of the row's state, so a reused row object can rebuild
 * itself in SetData. SetData then writes the resulting height back for the list's variable-height
 * layout. A card click goes through OnClickCard, which records the card, lets the window decide
 * whether it is shown, syncs the selection highlight and the shared args, and reports to
 * editDeckView with the vertical offset the window adds.
 */
namespace Main.Account.DeckEdit
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using UIWidgets;
	using EasyLayout.Internal;
	using Main.Common;

	[Serializable]
	public class CardRowItem : IItemHeight
	{
		/// <summary>
		/// ランクでの区切りを設置するか
		/// </summary>
		public bool rankSeparater;

		/// <summary>
		/// Rank passed to GetLabelByGetRank when rankSeparater is set, and ignored otherwise.
		/// </summary>
		public int separaterValue;
		
		/// <summary>
		/// 区切りを表示しているか
		/// </summary>
		public bool separaterIsActive;

		/// <summary>
		/// カードデータのリスト
		/// </summary>
		public List<CardListCellItem> items;

		/// <summary>
		/// カード編集ウィンドウが開いているか
		/// </summary>
		public bool cardEditWindowIsActive;

		/// <summary>
		/// Card id and index of the card whose edit window was opened. Kept in the item so SetData
		/// can refill the window after the row object is reused.
		/// </summary>
		public struct CardEdit
		{
			public int m_CardId;
			public int m_CardIndex;
		}

		public CardEdit m_CardEditParam;

		/// <summary>
		/// UIWidgetsのDataSourceで必要
		/// </summary>
		/// <value>The height of this.</value>
		[SerializeField] public float Height { get; set; }
	}

	public class CardRow : CustomListViewItem<CardRowItem>, IListViewItemHeight
	{
		[SerializeField] EditDeckView2 editDeckView;
		[SerializeField] CardListRow cardListRow;
		[SerializeField] RectTransform m_CardListRowTrans;

		/// <summary>
		/// 区切り線。カード編集ウィンドウを表示した時、これの挿入位置によって、
		/// カード編集ウィンドウが現在アイテムが配置されている行の上に配置されるか
		/// 次の行に配置されるかが決まる。
		/// </summary>
		[SerializeField] GameObject m_SeparaterPrefab;
		GameObject m_Separater;
		Text m_SeparaterText;

		/// <summary>
		/// カード編集ウィンドウ
		/// </summary>
		[SerializeField] GameObject m_CardEditWindowPrefab;
		CardEditWindow2 m_CardEditWindow;
		/// <summary>
		/// Accessing this creates the window on first use.
		/// </summary>
		public CardEditWindow2 CardEditWindow { get { CreateCardEditWindow(); return m_CardEditWindow; } }
		RectTransform m_CardEditWindowRectTransform;

		EasyLayout.EasyLayout easylayout;

		public override void SetData(CardRowItem item)
		{
			Item = item;

			// Separator rows hide the card list and collapse any existing edit window, because the
			// same row object may earlier have shown cards.
			if (item.separaterIsActive)
			{
				CreateSeparater();
				m_Separater.gameObject.SetActive(true);
				if (item.rankSeparater)
				{
					m_SeparaterText.text = StringBufferTemporary.Sbt.i 
						+ AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 248487945)
						+ Singleton<AcMasterDataCard>.Instance.GetLabelByGetRank(Item.separaterValue) 
						+ AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 248487931);
				}
				else
				{
					m_SeparaterText.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -572436688);
				}

				cardListRow.gameObject.SetActive(false);
				if (m_CardEditWindow != null)
				{
					// A Y scale of 0 hides the window without deactivating it, and Vector3.one
					// restores it.
					m_CardEditWindow.transform.localScale = new Vector3(1, 0, 1);
				}
			}
			else
			{
				if (m_Separater != null)
				{
					m_Separater.gameObject.SetActive(false);
				}
				cardListRow.gameObject.SetActive(true);
				// The callback is rewired on every call so a click always reports to the row
				// object currently showing these items.
				item.items.ForEach(i => { i.OnClickCard = OnClickCard; });
				cardListRow.SetData(item.items);

				if (item.cardEditWindowIsActive)
				{
					CreateCardEditWindow();
					m_CardEditWindow.SetData(Item.m_CardEditParam.m_CardId, Item.m_CardEditParam.m_CardIndex);
					m_CardEditWindow.transform.localScale = Vector3.one;
				}
				else
				{
					if (m_CardEditWindow != null)
					{
						m_CardEditWindow.transform.localScale = new Vector3(1, 0, 1);
					}
				}
			}

			// The height is stored on the item so the list can lay out rows of differing size.
			Item.Height = this.GetHeight(item);
		}

		#region セパレーター
		void CreateSeparater()
		{
			if (m_Separater == null)
			{
				m_Separater = GameObject.Instantiate(m_SeparaterPrefab, this.transform);
				m_SeparaterText = m_Separater.GetComponentInChildren<Text>();
				RectTransform rt = m_Separater.GetComponent<RectTransform>();
				rt.anchoredPosition = Vector2.zero;
			}
		}
		#endregion

		#region カード編集ウィンドウ
		void CreateCardEditWindow()
		{
			if (m_CardEditWindow == null)
			{
				var prefab = GameObject.Instantiate(m_CardEditWindowPrefab, this.transform);
				m_CardEditWindow = prefab.GetComponent<CardEditWindow2>();
				RectTransform rt = prefab.GetComponent<RectTransform>();
				// A fixed offset that places the window beneath the card row inside this row.
				rt.anchoredPosition = new Vector2(0, -406);
			}
		}
		#endregion

		/// <summary>
		/// カードリストの高さ
		/// </summary>
		public float Height { get { return this.GetHeight(Item); } }

		/// <summary>
		/// アイテム全体の高さを取得
		/// </summary>
		/// <returns>The height.</returns>
		/// <param name="item">Item.</param>
		public float GetHeight(CardRowItem item)
		{
			// Adds top margin, then either the separator height or the card row height, plus
			// spacing and window height when the window is open, then bottom margin. Example:
			// margins 10 and 10, row 200, spacing 6, window 400 gives 626. Prefab rects are used,
			// so this works before anything is instantiated.
			var value = 0.0f;

			float marginTop = this.EasyLayout.GetMarginTop();
			float marginBottom = this.EasyLayout.GetMarginBottom();
			float scY = this.EasyLayout.Spacing.y;

			value += marginTop;
			if (item.separaterIsActive)
			{
				value += m_SeparaterPrefab.GetComponent<RectTransform>().rect.height;
			}
			else
			{
				value += m_CardListRowTrans.rect.height;

				if (item.cardEditWindowIsActive)
				{
					value += scY;
					value += m_CardEditWindowPrefab.GetComponent<RectTransform>().rect.height;
				}
			}
			value += marginBottom;

			return value;
		}

		/// <summary>
		/// カードをクリックすると
		/// </summary>
		/// <param name="cardId">Card identifier.</param>
		/// <param name="cardIndex">Card index.</param>
		public void OnClickCard(int cardId, int cardIndex)
		{
			CreateCardEditWindow();

			Item.m_CardEditParam.m_CardId = cardId;
			Item.m_CardEditParam.m_CardIndex = cardIndex;

			// Show returns whether the window is now displayed for this card, and that result
			// drives the args, the highlight and the report below.
			var isShow = m_CardEditWindow.Show(cardId, cardIndex);

			float offsetCardEidtWindow;
			var r = m_CardEditWindow.GetComponent<RectTransform>().sizeDelta;
			// Offset that the window adds to the row: its height plus the layout spacing, passed
			// on to editDeckView.
			offsetCardEidtWindow = r.y + this.EasyLayout.Spacing.y;

			Item.Height = this.GetHeight(Item);

			if (isShow){
				MainControl.Instance.Args().CardId = cardId;
			}else{
				MainControl.Instance.Args().CardId = 0;
			}

			// 0 clears every highlight when the window is not shown.
			cardListRow.UpdateSelection(isShow ? cardId : 0);
			editDeckView.OnClickCardAtCardList(cardId, isShow, offsetCardEidtWindow);
		}

		/// <summary>
		/// Clears the highlight first; the window is closed only if it was ever created.
		/// </summary>
		public void CloseEditWindow()
		{
			cardListRow.UpdateSelection(0);
			if (m_CardEditWindow != null)
			{
				m_CardEditWindow.Close();
			}
		}

		/// <summary>
		/// Refreshes the cells in place, and refreshes the edit window too only while the item says
		/// it is open.
		/// </summary>
		public void UpdateItemsCardListRow()
		{
			cardListRow.UpdateItems();
			if (Item.cardEditWindowIsActive && m_CardEditWindow != null)
			{
				m_CardEditWindow.UpdateData();
			}
		}
	}
}
