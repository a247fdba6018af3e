/*
 * Shows one card of the deck-edit card list. SetData looks up the card's master record and the
 * user's own copy, then derives the level text, the colours and the overlay states from them. It
 * loads the card and rarity sprites asynchronously. Start hooks the click to the item's
 * OnClickCard callback and the long press to the shared args and an inspector event. Both handlers
 * remove the card's id from DeckNewCardIdList and hide the New overlay, so later redraws no longer
 * mark it.
 */
namespace Main.Account.DeckEdit
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.Events;
	using UniRx;
	using Main.Common;

	public class CardListCell : FixedListPanelComponent<CardListCellItem>
	{
		// カード
		[SerializeField]
		Image imgCard;

		// レアリティ
		[SerializeField]
		Image imgRarity;

		// レベル
		[SerializeField]
		Text txtLevel;

		// レベル上限解放
		[SerializeField]
		Text txtLimitBrake;

		// New
		[SerializeField] GameObject m_ImgNewPrefab;
		[SerializeField] Transform m_ImgNewParent;
		GameObject _ImgNew;
		/// <summary>
		/// The overlay is created from its prefab only the first time it is set to true, and is
		/// only toggled after that. Setting false before it exists does nothing. The getter reports
		/// false while the overlay has never been created.
		/// </summary>
		bool ImgNewEnable
		{
			get { return _ImgNew != null && _ImgNew.activeSelf; }
			set
			{
				if (value)
				{
					if(_ImgNew == null)
					{
						_ImgNew = GameObject.Instantiate(m_ImgNewPrefab, m_ImgNewParent);
						var rt = _ImgNew.GetComponent<RectTransform>();
						// The offset is relative to m_ImgNewParent, placing the badge away from
						// the parent's anchor.
						rt.anchoredPosition = new Vector2(-70, -40);
					}
					if(_ImgNew.activeSelf == false)
					{
						_ImgNew.SetActive(true);
					}
				}
				else
				{
					if(_ImgNew != null && _ImgNew.activeSelf){
						_ImgNew.SetActive(false);
					}
				}
			}
		}

		// データ選択状態
		[SerializeField] GameObject m_ImgSelectedPrefab;
		[SerializeField] Transform m_ImgSelectedParent;
		GameObject _ImgSelected;
		/// <summary>
		/// Works the same way as ImgNewEnable but has no getter. SetData drives it from
		/// item.isSelected.
		/// </summary>
		bool ImgSelectedEnable
		{
			set
			{
				if(value)
				{
					if(_ImgSelected == null)
					{
						_ImgSelected = GameObject.Instantiate(m_ImgSelectedPrefab, m_ImgSelectedParent);
						var rt = _ImgSelected.GetComponent<RectTransform>();
						rt.anchoredPosition = Vector2.zero;
					}
					if(_ImgSelected.activeSelf == false)
					{
						_ImgSelected.SetActive(true);
					}
				}
				else
				{
					if(_ImgSelected != null && _ImgSelected.activeSelf){
						_ImgSelected.SetActive(false);
					}
				}
			}
		}

		// データ使用状態
		[SerializeField] GameObject m_ImgUsingPrefab;
		[SerializeField] Transform m_ImgUsingParent;
		GameObject _ImgUsing;
		bool ImgUsingEnable
		{
			set
			{
				if(value)
				{
					if(_ImgUsing == null)
					{
						_ImgUsing = GameObject.Instantiate(m_ImgUsingPrefab, m_ImgUsingParent);
						var rt = _ImgUsing.GetComponent<RectTransform>();
						rt.anchoredPosition = new Vector2(0, -25);
					}
					if(_ImgUsing.activeSelf == false)
					{
						_ImgUsing.SetActive(true);
					}
				}
				else
				{
					if(_ImgUsing != null && _ImgUsing.activeSelf){
						_ImgUsing.SetActive(false);
					}
				}
			}
		}

		// 限界解放
		[SerializeField] GameObject m_ImgBrakeablePrefab;
		[SerializeField] GameObject m_ImgBrakeablePrefabLow;
		[SerializeField] Transform m_ImgBrakeableParent;
		GameObject _ImgBrakeable;
		/// <summary>
		/// Created lazily like the other overlays. The high- or low-quality prefab is chosen only
		/// at creation, so a later quality-level change does not affect an overlay that already
		/// exists.
		/// </summary>
		bool ImgBrakeableEnable
		{
			set
			{
				if(value)
				{
					if(_ImgBrakeable == null)
					{
						var prefab = !(AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_DECK_EFFECT_HIGH)) ? m_ImgBrakeablePrefabLow : m_ImgBrakeablePrefab;

						_ImgBrakeable = GameObject.Instantiate(prefab, m_ImgBrakeableParent);
						var rt = _ImgBrakeable.GetComponent<RectTransform>();
						rt.anchoredPosition = Vector2.zero;
					}
					if(_ImgBrakeable != null && _ImgBrakeable.activeSelf == false)
					{
						_ImgBrakeable.SetActive(true);
					}
				}
				else
				{
					if(_ImgBrakeable != null && _ImgBrakeable.activeSelf){
						_ImgBrakeable.SetActive(false);
					}
				}
			}
		}

		// 回収ロック
		[SerializeField] GameObject m_ImgLockPrefab;
		[SerializeField] Transform m_ImgLockParent;
		GameObject _ImgLock;
		/// <summary>
		/// Lock overlay, shown by SetData only for cards the user does not own whose rank is above
		/// the user's mostBattleRank.
		/// </summary>
		bool ImgLock
		{
			set
			{
				if(value)
				{
					if(_ImgLock == null)
					{
						_ImgLock = GameObject.Instantiate(m_ImgLockPrefab, m_ImgLockParent);
						RectTransform rt = (RectTransform)_ImgLock.transform;
						rt.anchoredPosition = Vector2.zero;
					}
					if(_ImgLock != null && _ImgLock.activeSelf == false)
					{
						_ImgLock.SetActive(true);
					}
				}
				else
				{
					if(_ImgLock != null && _ImgLock.activeSelf){
						_ImgLock.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Both the card image and the rarity image get the same tint: enabled for owned cards,
		/// disabled for unowned or unknown ones.
		/// </summary>
		[SerializeField]
		Color imgEnableColor;
		[SerializeField]
		Color imgDisableColor;

		// カードの大枠
		[SerializeField]
		Button btnSelect;

		[SerializeField]
		UnityEvent OnLongPress;

		[SerializeField]
		ObservableLongPointerDownTrigger m_ObservableLongPointerDownTrigger;

		/// <summary>
		/// The handlers read Item when they fire, so they act on whatever data the last SetData
		/// call assigned.
		/// </summary>
		protected override void Start()
		{
			btnSelect.OnClickAsObservable().Subscribe (_ => {
				Item.OnClickCard(Item.cardId, Index);
				if(ImgNewEnable){
					ImgNewEnable = false;
					// RemoveAll also drops duplicate entries of the id, so the next SetData finds
					// no match and keeps the badge hidden.
					Main.CacheData.ObservableUserData.DeckNewCardIdList.RemoveAll(x => { return x == Item.cardId; });
				}
			});

			m_ObservableLongPointerDownTrigger.OnLongPointerDownAsObservable()
				.Subscribe(_ =>
					{
						// The card id is stored in the shared args before the inspector event
						// runs, so its listeners can read which card was pressed.
						MainControl.Instance.Args().CardId = Item.cardId;
						OnLongPress.Invoke();
						if(ImgNewEnable){
							ImgNewEnable = false;
							Main.CacheData.ObservableUserData.DeckNewCardIdList.RemoveAll(x => { return x == Item.cardId; });
						}
				});
		}

		public override void SetData(CardListCellItem item)
		{
			Item = item;
			int cardId = item.cardId;

			var card = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
			// A card id with no master record leaves an empty, tinted, non-clickable cell and
			// returns before any level or overlay update.
			if(card == null)
			{
				imgCard.sprite = null;
				imgCard.color = imgRarity.color = imgDisableColor;
				btnSelect.interactable = false;
				return;
			}

			// These stay zero when the user has no record of the card, and a count of zero is then
			// treated as not owned.
			int cardCount = 0;
			int cardExp = 0;
			int limitBreak = 0;

			// ユーザーのカード情報
			var userCard = CacheData.ObservableUserData.Card.Get (cardId);
			if (userCard != null) {
				cardCount = userCard.count;
				cardExp = userCard.exp;
				limitBreak = userCard.limitBreak;
			}

			// レベル情報
			var levelDatum = Singleton<AcMasterDataCardExp> .Instance
				.GetLevelInfoByExp(card.id, cardCount, cardExp, limitBreak);

			// 画像の表示
			card.DeckImage().LoadAssetAsObservable<Sprite>(true)
				.Subscribe(obj => { imgCard.sprite = obj; });

			// レアリティの表示
			card.ImageRarity().LoadAssetAsObservable<Sprite>(true)
				.Subscribe(obj => { imgRarity.sprite = obj; });

			// レベル表示
			if(cardCount == 0) {
				txtLevel.text = string.Empty;
				txtLimitBrake.text = string.Empty;

				ImgBrakeableEnable = false;
				imgCard.color = imgRarity.color = imgDisableColor;

				// Example: a card of rank 5 with mostBattleRank 3 shows the lock; with
				// mostBattleRank 5 it does not.
				ImgLock = (card.rank > CacheData.ObservableUserData.User.mostBattleRank);
			} else {
				var strLv = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_FOLLOW_DIALOG_LV) + " ";
				// The level label text plus a space, followed by levelDatum.level.
				txtLevel.text = StringBufferTemporary.Sbt.i + strLv + levelDatum.level;

				// Example: limitBreak 2 gives "+2". A value of 0 or below leaves the text empty.
				txtLimitBrake.text = (limitBreak <= 0) ? string.Empty : StringBufferTemporary.Sbt.i + "+" + limitBreak;

				// Shown while the current limitBreak is below the one given by the level data,
				// e.g. 1 against 3 shows it and 3 against 3 hides it.
				ImgBrakeableEnable = (limitBreak < levelDatum.limitBreak);
				imgCard.color = imgRarity.color = imgEnableColor;

				ImgLock = false;
			}

			ImgSelectedEnable = item.isSelected;

			// A deckPos of 0 means the card is not placed in the deck; any other value shows the
			// in-use overlay.
			ImgUsingEnable = (item.deckPos != 0);
			ImgNewEnable = CacheData.ObservableUserData.DeckNewCardIdList.Contains(item.cardId);

			// Set back to true because the unknown-card branch above turns it off, and cells are
			// reused for other items.
			btnSelect.interactable = true;
		}

		/// <summary>
		/// Stores the current card id in the shared args, as the long-press handler does, without
		/// raising any event.
		/// </summary>
		public void SetMainArgCardId()
		{
			MainControl.Instance.Args().CardId = Item.cardId;
		}

	}
}
