/*
 * Drives the single hero element of the battle deck GUI. SetBattlePlayer stores the owning player
 * and starts _crtnStart. After one frame, that coroutine sets up the hero for that player and
 * waits for the hero's resources and then for AcBattleDeckCardManager's. It then enables the hero
 * and switches m_readyState to Ready. Special-skill blocking and execution go straight to the hero
 * element.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcBattleDeckHeroManager :	Singleton<AcBattleDeckHeroManager> {
	#region UNITY_PARAMS
	[SerializeField]
	private AcBattleGuiDeckHero			m_deckHero;
	#endregion //UNITY_PARAMS


	private enum EReadyState {
		Setup = 0,
		Ready,
	};


	private EReadyState						m_readyState;
	/// <summary>
	/// Stays null until SetBattlePlayer is called; _execSkill compares incoming players against it.
	/// </summary>
	private AcBattlePlayer					m_btlPlayerOwnerLink;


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


	public static bool SetBattlePlayer( AcBattlePlayer aBattlePlayer ) {
		if (!IsValid) {
			return false;
		}
		return Instance._setBattlePlayer(aBattlePlayer);
	}


	//必殺技発動
	public static void ExecSkill( AcBattlePlayer aBattlePlayer ) {
		if (!IsValid) {
			return;
		}
		Instance._execSkill(aBattlePlayer);
	}


	/// <summary>
	/// 必殺スキルをブロックするかしないか
	/// </summary>
	/// <param name="aIsBlock">必殺スキルをブロックするか</param>
	public static void BlockSpecialSkill( bool aIsBlock ) {
		if (!IsValid) {
			return;
		}
		Instance.m_deckHero.SetIsEnableSpecialSkill(!aIsBlock);
	}
	#endregion //UNITY_FUNCTION


	#region UNITY_CALLBACK
	protected override void Awake() {
		base.Awake();
		m_readyState = EReadyState.Setup;
	}


	private void Start() {
		
	}
	#endregion //UNITY_CALLBACK
	
	
	#region PRIVATE_FUNCTION
	private bool _setBattlePlayer( AcBattlePlayer aBattlePlayer ) {
		m_btlPlayerOwnerLink = aBattlePlayer;

		StartCoroutine(_crtnStart());

		return true;
	}


	private void _execSkill( AcBattlePlayer aBattlePlayer ) {
		// Compares references, so a skill request is ignored unless it comes from the same player
		// that was given to SetBattlePlayer.
		if (m_btlPlayerOwnerLink == aBattlePlayer) {
			m_deckHero.ExecSkill();
		}
	}


	private bool _isResourceLoadComplate() {
		if (m_deckHero == null) {
			return false;
		}
		return m_deckHero.IsCompleteResourceLoadHero();
	}


	#region COROUTINE
	private IEnumerator _crtnStart() {

		yield return 0;

		// The result of Setup is ignored and loading continues either way.
		if (!m_deckHero.Setup(m_btlPlayerOwnerLink)) {}

		//Deckカードマネージャーのロードチェック
		while (!_isResourceLoadComplate()) {
			yield return 0;
		}

		// This wait depends on SetDeck having been called on the card manager; until then its
		// IsResourceLoadComplate may stay false.
		while (!AcBattleDeckCardManager.IsResourceLoadComplate()) {
			yield return 0;
		}

		m_deckHero.SetIsEnable(true);

		m_readyState = EReadyState.Ready;
	}
	#endregion //COROUTINE
	
	#endregion //PRIVATE_FUNCTION
}
