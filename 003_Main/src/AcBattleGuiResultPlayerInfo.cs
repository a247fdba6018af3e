/*
 * Drives the experience-gain part of the battle result screen through a state table that moves
 * from setup to waiting, opening, a running gauge animation, closing, and then to an empty state
 * from which a rematch restarts setup. Static Open and Rematch feed events into the table, and
 * IsReadyStartSequence and IsComplete let callers poll its state. On opening, the player's current
 * experience and level fill the gauge, and a list of bonus entries is built and totalled. The
 * gauge then eases through each entry in turn while that entry's description tween opens and
 * closes. The next button first skips the fill and then closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using uTools;
using UnityEngine.UI;

/// @file AcBattleGuiResultPlayerInfo.cs
/// @brief バトルリザルトの段位獲得演出。

/// バトルリザルトの段位獲得演出。
public class AcBattleGuiResultPlayerInfo : Singleton<AcBattleGuiResultPlayerInfo>
{
	[SerializeField] private AcTweenTarget m_twTarget;
	[SerializeField] private AcUguiTweenGroupList m_twGroupList;
	[SerializeField] private Text m_txtPlayerLevel;
	[SerializeField] private Text m_txtExp;
	[SerializeField] private Image m_imgExpGauge;
	[SerializeField] private Button m_btnNext;
	[SerializeField] private Text m_txtNextButton;
	
	[SerializeField] private AcTweenTarget m_twTargetLevelUp;
	[SerializeField] private AcUguiTweenGroup m_twLevelUp;
	
	[SerializeField] private AcTweenTarget m_twTargetDescription;
	[SerializeField] private AcUguiTweenGroup m_twDescription;
	[SerializeField] private Text m_txtDescription;
	
	[SerializeField] private AcTweenTarget m_twtgtButtonNav;
	[SerializeField] private AcUguiTweenGroup m_twgrpButtonNavi;
	
	private enum EDescriptionState
	{
		None,
		Opening,
		Running,
		Closeing,
	}

	private enum EEvent
	{
		Rematch,

		EndSetup,      ///< 初期化完了

		StartMyTurn,   ///< 自分の番

		EndOpen,       ///< 開き演出終了
		EndMyTurn,     ///< 自分の番終了

		EndClose,      ///< 閉じ演出終了
	}

	private enum EExpFillState
	{
		None,

		Filling,
		Complete,
	}

	private enum EState
	{
		Exception,
		Empty,         ///< 空っぽ
		
		Setup,         ///< 初期化中
		
		WaitMyTurn,    ///< 自分の番待ち
		
		Opening,       ///< 開き演出中
		
		Running,       ///< 実行中
		
		Closeing,      ///< 閉じ演出中

		EndMyTurn,     ///< 自分の番終了
		
		Ignore,        ///< イベント無視状態
	}

	/// <summary>
	/// Built in _initializeMember during Awake and advanced every frame from Update; all
	/// transitions and per-state work go through it.
	/// </summary>
	private LcStateTableTask<EState, EEvent> m_stateTableTask = null;

	/**
	 *@brief ゲージの増加にかかる時間.
	 */
	[SerializeField]
	private uTools.EaseType m_easeGaugeUp = EaseType.easeOutCubic;
	[SerializeField]
	private float m_durationGaugeUp = 1.0f;
	/// <summary>
	/// Seconds spent on the current bonus entry; reset to zero for each entry so the easing
	/// restarts at every entry.
	/// </summary>
	private float m_elapsedTimeExpFill = 0.0f;

	private int m_goalLevel = 0;
	private int m_startLevel = 0;
	/// <summary>
	/// Level shown while filling; recomputed whenever the eased experience crosses
	/// m_nextLevelupExp.
	/// </summary>
	private int m_elapsedLevel = 0;
	
	private long m_getExp  = 0;
	private long m_goalExp = 0;
	private long m_startExp = 0;
	/// <summary>
	/// Experience at the start of the current entry's segment; each finished entry adds its value
	/// here, so the next entry eases on from where the last one stopped.
	/// </summary>
	private long m_processingStartExp = 0;
	
	/// <summary>
	/// Bounds of the level band the gauge currently shows; the fill is (exp - m_currentLevelExp) /
	/// (m_nextLevelupExp - m_currentLevelExp).
	/// </summary>
	private long m_nextLevelupExp = 0;
	private long m_currentLevelExp = 0;
	
	private EExpFillState m_fillState = EExpFillState.None;

	private int m_descriptionIndex = 0;
	private EDescriptionState m_descriptionState = EDescriptionState.None;

	private List<AcBattleResultExpDetail> m_expDetailList = null;

	/// <summary>
	///バトルリザルトの状態が準備完了か.
	/// </summary>
	/// <returns>バトルリザルトで入力を受け付け可能か</returns>
	public static bool IsReadyStartSequence()
	{
		if (false == IsValid)
		{
			return false;
		}

		// True only after setup has finished and before StartMyTurn has been sent.
		return Instance.m_stateTableTask.GetCurrentState() == EState.WaitMyTurn;
	}
	
	/// <summary>
	///シーケンス終了か.
	/// 初期化状態ならfalseを返してください.
	/// </summary>
	/// <returns>true シーケンス終了</returns>
	public static bool IsComplete()
	{
		if (false == IsValid)
		{
			return false;
		}

		return Instance.m_stateTableTask.GetCurrentState() == EState.Empty;
	}

	public static bool Open()
	{
		if (IsValid == false)
		{
			return false;
		}
		// StartMyTurn is registered from WaitMyTurn and Running, and both lead to Opening, which
		// reads the player's experience and starts the fill.
		Instance.m_stateTableTask.TransitionState(EEvent.StartMyTurn);
		return true;
	}

	public static bool Rematch()
	{
		if (IsValid == false)
		{
			return false;
		}
		// Rematch is only registered from Empty, so it restarts setup only after a finished close.
		Instance.m_stateTableTask.TransitionState(EEvent.Rematch);
		return true;
	}

	private void _initializeMember()
	{
		m_fillState = EExpFillState.None;
		m_elapsedTimeExpFill = 0.0f;
		m_elapsedLevel = 0;
		m_descriptionIndex = 0;
		m_descriptionState = EDescriptionState.None;

		m_stateTableTask = new LcStateTableTask<EState, EEvent>(
			EState.Exception, 
			EState.Ignore);
		
		// The cycle is Empty, Setup, WaitMyTurn, Opening, Running, Closeing, and back to Empty;
		// Running also accepts StartMyTurn to reopen.
		m_stateTableTask.RegistStateTransition(EState.Empty, EEvent.Rematch, EState.Setup);
		
		m_stateTableTask.RegistStateTransition(EState.Setup, EEvent.EndSetup, EState.WaitMyTurn);
		
		m_stateTableTask.RegistStateTransition(EState.WaitMyTurn, EEvent.StartMyTurn, EState.Opening);

		m_stateTableTask.RegistStateTransition(EState.Opening, EEvent.EndOpen, EState.Running);

		m_stateTableTask.RegistStateTransition(EState.Running, EEvent.StartMyTurn, EState.Opening, EEvent.EndMyTurn, EState.Closeing);
		
		m_stateTableTask.RegistStateTransition(EState.Closeing, EEvent.EndClose, EState.Empty);
		
		m_stateTableTask.RegistStateTask(
			EState.Setup,
			() => 
			{
				m_twTarget.Initialize(true);
				m_twGroupList.Initialize();
				
				m_twTargetLevelUp.Initialize(true);
				m_twLevelUp.Initialize();
				
				m_twTargetDescription.Initialize(true);
				m_twDescription.Initialize();
				
				m_twtgtButtonNav.Initialize(true);
				m_twgrpButtonNavi.Initialize();
				
				// Setup finishes in one step: once every tween target and group is reset, the
				// table moves straight on to WaitMyTurn.
				m_stateTableTask.TransitionState(EEvent.EndSetup);
			});

		m_stateTableTask.RegistStateTask(
			EState.WaitMyTurn,
			null,
			null,
			null,
			null);
		
		m_stateTableTask.RegistStateTask(
			EState.Opening,
			() => 
			{
				// Without an owning player nothing is read or shown and the open tween is not
				// started.
				AcBattlePlayer battlePlayer = AcBattlePlayerManager.GetBattlePlayerOwner();
				if (battlePlayer == null)
				{
					return;
				}

					m_startExp = battlePlayer.PlayerInfoLink.user.exp;

					m_startLevel = AcBattleResultExp.GetLevelHero(0, m_startExp);
					m_currentLevelExp = AcBattleResultExp.GetCurrentLevelNeedExpHero(0, m_startLevel);
					m_nextLevelupExp = AcBattleResultExp.GetCurrentLevelNeedExpHero(0, m_startLevel + 1);

					// Example: 150 experience in a band from 100 to 200 gives a fill of 50 / 100 =
					// 0.5.
					m_imgExpGauge.fillAmount = (float)(m_startExp - m_currentLevelExp) / (m_nextLevelupExp - m_currentLevelExp);
					m_txtExp.text = "" + (int)m_startExp + " / " + (int)m_nextLevelupExp;

				m_txtPlayerLevel.text = "" + m_startLevel;

				m_expDetailList = _getExpInfoList();
				// With no entries, the panel opens already complete, with the next label and
				// button navigation shown and no fill to run.
				if (LcUtility.IsNullOrEmptyList(m_expDetailList))
				{
					m_txtNextButton.text = _getButtonString(EExpFillState.Complete);

					_open();
					_enableNextButtonNavi();
					m_fillState = EExpFillState.Complete;
					return;	//早期return
				}
				// カスタムは複数リストなので順番に表示する
				m_expDetailList.Sort((lhs, rhs) => lhs.Type - rhs.Type);

				// Entries were just sorted ascending by type value, so the description and the
				// fill both begin with the first entry in that order.
				m_descriptionIndex = 0;
				m_txtDescription.text = _getExpDetail(m_expDetailList[m_descriptionIndex].Id);

				m_descriptionState = EDescriptionState.None;

				// 加算をすべて計算
				m_getExp = AcBattleResultExp.CalcGetExp(m_expDetailList);
				// A total of zero or less opens the panel in the completed state, the same as an
				// empty list.
				if (m_getExp <= 0)
				{
					m_txtNextButton.text = _getButtonString(EExpFillState.Complete);

					_open();
					_enableNextButtonNavi();
					m_fillState = EExpFillState.Complete;
					return;	//早期return
				}

					m_processingStartExp = m_startExp;
					m_goalExp = m_startExp + m_getExp;
					// The goal level is taken from the summed goal experience, so the skip path
					// and the natural end can both jump straight to it.
					m_goalLevel = AcBattleResultExp.GetLevelHero(0, m_goalExp);

				m_elapsedTimeExpFill = 0.0f;
				m_elapsedLevel = m_startLevel;

				m_txtNextButton.text = _getButtonString(EExpFillState.Filling);

				_open();
				// Filling is set here, but the gauge only moves once the open tween ends and the
				// table reaches Running.
				m_fillState = EExpFillState.Filling;
			});

		// ゲージ遷移中
		m_stateTableTask.RegistStateTask(
			EState.Running,
			null,
			null,
			(float aDt) =>
			{
				// Both updates run each frame in Running; the gauge returns early unless filling,
				// while the description keeps cycling its open and close tweens.
				_updateExpGauge(aDt);
				_updateDescription(aDt);
			});

		m_stateTableTask.RegistStateTask(
			EState.Closeing,
			() =>
			{
				// Plays the closing group; its end callback raises EndClose and returns the table
				// to Empty.
				m_twGroupList.Play(1, true);
			},
			null,
			null,
			() =>
			{
				m_twTarget.SetIsTargetActive(false);
			});

		// The end of the open group moves Opening to Running, so the gauge waits until the panel
		// has finished appearing.
		AcGameUtility.RegistTweenListEndCallback(
			m_twGroupList.TweenGroupList[0].TweenList,
			() =>
			{
				m_stateTableTask.TransitionState(EEvent.EndOpen);
			});
		AcGameUtility.RegistTweenListEndCallback(
			m_twGroupList.TweenGroupList[1].TweenList,
			() =>
			{
				m_stateTableTask.TransitionState(EEvent.EndClose);
			});
		
		// One callback serves both directions of the description tween: after opening, the text
		// stays up; after closing, it is hidden and set back to None so that _updateDescription
		// shows the next entry.
		AcGameUtility.RegistTweenListEndCallback(
			m_twDescription.TweenList,
			() =>
			{
				if (m_descriptionState == EDescriptionState.Opening)
				{
					m_descriptionState = EDescriptionState.Running;
				}
				else if (m_descriptionState == EDescriptionState.Closeing)
				{
					m_twTargetDescription.SetIsTargetActive(false);
					m_descriptionState = EDescriptionState.None;
				}
			});
	}

	private void _updateExpGauge(float aDt)
	{
		if (m_fillState != EExpFillState.Filling)
		{
			return;	//! 更新要求が来たがゲージを更新する状態ではない
		}
		
		m_elapsedTimeExpFill += aDt;

		// Eases from 0 to the current entry's value over m_durationGaugeUp and adds the segment
		// start. Example: a segment start of 150 and an entry worth 100 move the value from 150
		// toward 250 as the elapsed time reaches the duration.
		float exp = uTools.EaseManager.EasingFromType(
							0,
							(float)m_expDetailList[m_descriptionIndex].CalcedValue,
							m_elapsedTimeExpFill / m_durationGaugeUp, 
							m_easeGaugeUp)
						+ m_processingStartExp;

		// リザルトでの表示はまずintに変換しているのでそれに合わせる
		long expLong = (long)exp;

		// 次のレベルアップを越えたらレベルアップさせる
		if (m_nextLevelupExp <= expLong)
		{
			// The level is read from the experience itself rather than incremented, so a step that
			// crosses several bands in one frame still lands on the right level; the band bounds
			// and the level-up tween follow.
			m_elapsedLevel = AcBattleResultExp.GetLevelHero(0, expLong);
			m_txtPlayerLevel.text = "" + m_elapsedLevel;

			m_currentLevelExp = AcBattleResultExp.GetCurrentLevelNeedExpHero(0, m_elapsedLevel);
			m_nextLevelupExp = AcBattleResultExp.GetCurrentLevelNeedExpHero(0, m_elapsedLevel + 1);

			m_twTargetLevelUp.SetIsTargetActive(true);
			m_twLevelUp.Play(true);
		}
		
		// Uses the float value so the gauge moves smoothly, while the text shows the truncated
		// number.
		m_imgExpGauge.fillAmount = (exp - m_currentLevelExp) / (m_nextLevelupExp - m_currentLevelExp);
		m_txtExp.text = "" + expLong + " / " + m_nextLevelupExp;

		// ゲージ増加完了
		if (m_durationGaugeUp <= m_elapsedTimeExpFill)
		{
			// 次の情報を表示する
			m_descriptionIndex++;
			// When another entry remains, the next segment starts where the previous entry ended
			// and the description closes; _updateDescription then shows the next text.
			if (m_descriptionIndex < m_expDetailList.Count)
			{
				m_processingStartExp += (int)m_expDetailList[m_descriptionIndex - 1].CalcedValue;
				m_elapsedTimeExpFill = 0.0f;
				m_twDescription.Play(false);
				m_descriptionState = EDescriptionState.Closeing;
			}
			else
			{
				// After the last entry, the display snaps to the goal values exactly as a skip
				// would.
				_endExpFillAnimation();
			}
		}
	}

	private void _updateDescription(float aDt)
	{
		switch (m_descriptionState)
		{
			case EDescriptionState.None:
				// Runs once per entry: it shows the entry text and opens the description tween,
				// whose end callback moves this state to Running.
				m_txtDescription.text = _getExpDetail(m_expDetailList[m_descriptionIndex].Id);
				m_twTargetDescription.SetIsTargetActive(true);
				m_twDescription.Play(true);
				m_descriptionState = EDescriptionState.Opening;
				break;

			case EDescriptionState.Running:
				break;
		}
	}

	private void _open()
	{
		m_twTarget.SetIsTargetActive(true);
		m_twGroupList.Play(0, true);
	}

	private void _enableNextButtonNavi()
	{
		m_twtgtButtonNav.SetIsTargetActive(true);
		m_twgrpButtonNavi.Play(true);
	}

	//========================================
	// unity function
	//========================================

	/// <summary>
	/// Awake.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		_initializeMember();
	}

	/// <summary>
	/// On start event.
	/// </summary>
	private void Start()
	{
		// Entering Setup here resets the tweens before any caller can send StartMyTurn.
		m_stateTableTask.SetInitialState(EState.Setup);

		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// フレーム更新.
	/// </summary>
	private void Update()
	{
		// Advances the state table by the game timer's delta, which is the value the Running gauge
		// update receives.
		m_stateTableTask.Update(AcTimer.GetTimer(TIMER.GAME).deltaTime);
	}

	//========================================
	// event
	//========================================
	/// <summary>
	/// リザルト進行コールバック.
	/// </summary>
	public void OnButtonNext()
	{
		// The first press while filling skips to the final values; any later press raises
		// EndMyTurn, which closes the panel from Running.
		if (m_fillState == EExpFillState.Filling)
		{
			_endExpFillAnimation();
		}
		else
		{
			// AcBattleGuiResultRankingを開始する
			m_stateTableTask.TransitionState(EEvent.EndMyTurn);
		}
	}

	/// <summary>
	/// Sets the display to the goal level and experience, switches the button label and enables its
	/// navigation; this is used both by a skip and at the natural end of the fill.
	/// </summary>
	private void _endExpFillAnimation()
	{
		m_txtPlayerLevel.text = "" + m_goalLevel;
		m_currentLevelExp = AcBattleResultExp.GetCurrentLevelNeedExpHero(0, m_goalLevel);
		m_nextLevelupExp = AcBattleResultExp.GetCurrentLevelNeedExpHero(0, m_goalLevel + 1);
		m_txtExp.text = "" + (int)m_goalExp + " / " + (int)m_nextLevelupExp;
		m_imgExpGauge.fillAmount = (float)(m_goalExp - m_currentLevelExp) / (m_nextLevelupExp - m_currentLevelExp);

		m_txtNextButton.text = _getButtonString(EExpFillState.Complete);

		_enableNextButtonNavi();
		m_fillState = EExpFillState.Complete;
	}


	//==============================================
	// 以下言語対応
	//==============================================
	private List<AcBattleResultExpDetail> _getExpInfoList()
	{
		List<AcBattleResultExpDetail> expList = new List<AcBattleResultExpDetail>();
		// Random.Range with int bounds excludes the upper bound, so this yields 1 to 7 entries,
		// each with an id from 1 to 5.
		int num = Random.Range(1, 8);
		for (int i = 0; i < num; i++)
		{
			expList.Add(_generateExpInfo(Random.Range(1, 6)));
		}
		return expList;
	}
	
	/// <summary>
	/// Fills the id, type and base value from the id-keyed lookups below.
	/// </summary>
	private AcBattleResultExpDetail _generateExpInfo(int aId)
	{
		AcBattleResultExpDetail exp = new AcBattleResultExpDetail();
		exp.Id = aId;
		exp.Type = _getExpType(exp.Id);
		exp.BaseValue = _getExpValue(exp.Id);
		return exp;
	}

	/// <summary>
	/// Ids 1 to 4 are additive bonuses and id 5 is a scaling bonus; any other id gets None.
	/// </summary>
	private EBattleExpType _getExpType(int aId)
	{
		switch(aId)
		{
			case 1: return EBattleExpType.Add;
			case 2: return EBattleExpType.Add;
			case 3: return EBattleExpType.Add;
			case 4: return EBattleExpType.Add;
			case 5: return EBattleExpType.Scale;
			default: return EBattleExpType.None;
		}
	}

	/// <summary>
	/// Values follow the ids of _getExpType: 100 or 20 for the additive ids and 3.5 for the scaling
	/// id; unknown ids give 0.
	/// </summary>
	private float _getExpValue(int aId)
	{
		switch(aId)
		{
			case 1: return 100.0f;
			case 2: return 20.0f;
			case 3: return 20.0f;
			case 4: return 20.0f;
			case 5: return 3.5f;
			default: return 0.0f;
		}
	}

	/// <summary>
	/// Description text for each entry id; unknown ids give an empty string.
	/// </summary>
	private string _getExpDetail(int aIndex)
	{
		switch(aIndex)
		{
			case 1:	return "バトルボーナス + 100\n（あと4回, 毎日0時にリセット）";
			case 2:	return "勝利ボーナス +20\n（あと2回, 毎日0時にリセット）";
			case 3:	return "XXXXXXXさん初招待ボーナス +20\n （あと9回, 毎日0時にリセット）";
			case 4:	return "XXXXXXXさんプレミアムボーナス +20\n （あと9回, 毎日0時にリセット）";
			case 5:	return "プレミアムアカウントボーナス\nx 3.5";			
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Filling shows the skip label and Complete shows the next label, matching what OnButtonNext
	/// does in each state.
	/// </summary>
	private string _getButtonString(EExpFillState aFillState)
	{
		switch (aFillState)
		{
			case EExpFillState.Filling:	return "スキップ";
			case EExpFillState.Complete: return "次へ";
			default: return string.Empty;
		}
	}
}
