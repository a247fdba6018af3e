/*
 * Runs the battle deck's row of card slots, from loading them to handling their skills, through
 * static calls that do nothing, or return false, when no instance exists; ResetCardColor is the
 * one call without that check. SetDeck stores the deck and starts _crtnStart. That coroutine sets
 * up each slot with its card and waits for every slot's resources, then for
 * AcBattleDeckHeroManager's. It then enables the slots that hold a card and switches m_readyState
 * to Ready. AcBattleDeckHeroManager also waits on this manager's loading, so neither becomes ready
 * until both have been set up.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AcBattleDeckCardManager :	Singleton<AcBattleDeckCardManager> {
	#region UNITY_PARAMS
	[SerializeField]
	private AcBattleGuiDeckCard[]			m_deckCardList;
	#endregion //UNITY_PARAMS


	private enum EReadyState {
		Setup = 0,
		Ready,
	};


	/// <summary>
	/// Set to Setup in Awake and changed only at the end of _crtnStart, so IsReady stays false
	/// until all loading is finished.
	/// </summary>
	private EReadyState								m_readyState;
	/// <summary>
	/// Stays null until SetDeck is given a deck, and while it is null the equip, exec and cancel
	/// calls return false without touching any slot.
	/// </summary>
	private AcCardDeck								m_cardDeckLink;


	#region UNITY_FUNCTION
	public static bool IsReady() {
		if (!IsValid) {
			return false;
		}
		return (Instance.m_readyState == EReadyState.Ready);
	}


	public static bool IsResourceLoadComplate() {
		if (!IsValid) {
			return false;
		}
		return Instance._isResourceLoadComplate();
	}


	//カードセット
	public static void EquipCard( int aSlotNo ) {
		if (!IsValid) {
			return;
		}
		Instance._equipCard(aSlotNo);
	}


	//スキルの発動
	public static void ExecCard( int aSlotNo ) {
		if (!IsValid) {
			return;
		}
		Instance._execCard(aSlotNo);
	}


	//カード選択キャンセル
	public static void CancelCard( int aSlotNo ) {
		if (!IsValid) {
			return;
		}
		Instance._cancelCard(aSlotNo);
	}


	//カード選択キャンセルAll
	public static void CancelCardAll() {
		if (!IsValid) {
			return;
		}
		Instance._cancelCardAll();
	}
	#endregion //UNITY_FUNCTION


	#region PUBLIC_FUNCTION
	//デッキセット
	public static bool SetDeck( AcCardDeck aCardDeck ) {
		if (!IsValid) {
			return false;
		}
		return Instance._setDeck(aCardDeck);
	}


	/// <summary>
	/// カードのスキル使用ブロック
	/// </summary>
	/// <param name="aIsBlock">ブロックするか</param>
	/// <param name="aSlotNo">カードスロットのno 省略した場合は全カードをブロック</param>
	static public void BlockCardSkill( bool aIsBlock, int aSlotNo = -1 ) {
		if (!IsValid) {
			return;
		}

		// A negative slot number, including the default -1, blocks or unblocks every slot. Any
		// other value is used directly as an array index, so it must be less than the array's
		// length.
		if (aSlotNo < 0) {
			for (int i = 0; i < Instance.m_deckCardList.Length; i++) {
				Instance.m_deckCardList[i].BlockInputSkill(aIsBlock);
			}
		}
		else {
			Instance.m_deckCardList[aSlotNo].BlockInputSkill(aIsBlock);
		}
	}


	// カード装備ブロック
	static public void BlockCardEquip( bool aIsBlock ) {
		if (!IsValid) {
			return;
		}

		for (int i = 0; i < Instance.m_deckCardList.Length; i++) {
			Instance.m_deckCardList[i].BlockInputEquip(aIsBlock);
		}
	}


	/// <summary>
	/// カードの色をリセット
	/// </summary>
	static public void ResetCardColor( int aSlotNo ) {
		Instance.m_deckCardList[aSlotNo].ResetCardColor();
	}
	#endregion //PUBLIC_FUNCTION


	#region UNITY_CALLBACK
	protected override void Awake() {
		base.Awake();
		m_readyState = EReadyState.Setup;
	}


	private void Start() {
		
	}
	#endregion //UNITY_CALLBACK


	#region PRIVATE_FUNCTION
	//デッキセットループ
	private bool _setDeck( AcCardDeck aCardDeck ) {
		// The link is stored before the null check, so SetDeck(null) clears any earlier deck,
		// which turns off equip, exec and cancel, and starts no coroutine.
		m_cardDeckLink = aCardDeck;
		if (aCardDeck == null) {
			return false;
		}
		
		// Returns true as soon as loading starts; callers poll IsReady or IsResourceLoadComplate
		// to learn when it has finished.
		StartCoroutine(_crtnStart());
		return true;
	}


	//カードセット
	private bool _equipCard( int aSlotNo ) {
		if (m_cardDeckLink == null) {
			return false;
		}
		// The slot range is checked before the array is indexed.
		if (!AcGameDefine.IsRangeSlotNo(aSlotNo)) {
			return false;
		}

		m_deckCardList[aSlotNo].EquipCard();

		return true;
	}


	//カードスキルの発動
	private bool _execCard( int aSlotNo ) {
		if (!AcGameDefine.IsRangeSlotNo(aSlotNo)) {
			return false;
		}
		if (m_cardDeckLink == null) {
			return false;
		}

		m_deckCardList[aSlotNo].ExecCardSkill();

		return true;
	}


	//カードセットキャンセル
	private bool _cancelCard( int aSlotNo ) {
		if (m_cardDeckLink == null) {
			return false;
		}

		// Unlike equip and exec, there is no range check here, so aSlotNo must already be a valid
		// index into m_deckCardList.
		m_deckCardList[aSlotNo].CancelCardSkill();

		return true;
	}


	//カードセットキャンセル
	private bool _cancelCardAll() {
		if (m_cardDeckLink == null) {
			return false;
		}

		for (int i = 0 ; i < m_deckCardList.Length ; ++i) {
			// Empty array entries are skipped so the other slots are still cancelled.
			if (m_deckCardList[i] == null) {
				continue;
			}
			m_deckCardList[i].CancelCardSkill();
		}

		return true;
	}


	private bool _isResourceLoadComplate() {
		// True only when no slot reports an unfinished load. With three slots and one still
		// loading the result is false, and an empty array gives true.
		bool ret = !m_deckCardList.Any(elm => { return !elm.IsCompleteResourceLoadCard(); });
		return ret;
	}


	#region COROUTINE
	//リソースロードとスキル取得ループ
	private IEnumerator _crtnStart() {
		
		if (m_cardDeckLink == null) {
			yield break;
		}

		// Waits one frame before reading the owner group id.
		yield return 0;

		int groupId = AcBattlePlayerManager.GetBattlePlayerOwnerGroupId();

		for (int i = 0 ; i < m_deckCardList.Length ; ++i) {
			var deckCard = m_deckCardList[i];

			// The result of Setup is ignored. Each slot gets the card stored under its own SlotNo,
			// which need not match its array index.
			if (!deckCard.Setup(m_cardDeckLink.GetCardReal(deckCard.SlotNo), groupId)) {
			}
		}

		//全部のフラグが折れるか
		while (!_isResourceLoadComplate()) {
			yield return 0;
		}

		//ヒーローの居るヘッダーマネージャーのロードが終わったら
		while (!AcBattleDeckHeroManager.IsResourceLoadComplate()) {
			yield return 0;
		}

		for (int i = 0 ; i < m_deckCardList.Length ; ++i) {
			var deckCard = m_deckCardList[i];
			// Slots that got no card stay disabled.
			if (deckCard.CardRealLink == null) {
				continue;
			}
			deckCard.SetIsEnable(true, false);
		}

		m_readyState = EReadyState.Ready;
	}
	#endregion //COROUTINE

	#endregion //PRIVATE_FUNCTION
}
