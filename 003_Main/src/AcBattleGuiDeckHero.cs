/*
 * Drives the hero card button of the battle deck: Setup links an AcBattlePlayer, loads its card
 * picture and applies its name and team colours. Pointer down, drag and up move a card operation
 * state between select, skill setup, taunt setup and their cancels. The nested drag helper
 * measures the vertical movement, and on release the card either dispatches the hero skill or
 * sends a taunt. Each frame Update copies the player's skill gauge into the power gauge, opens the
 * skill info window after a long press, cancels active setups when the focus player is silenced or
 * the hero dies, and leaves SkillRunning once the owner's special attack ends. The touch,
 * operation and info window states are shared by all these paths, and each handler checks them
 * before acting.
 */
using UnityEngine;
using System;

using UnityEngine.EventSystems;	//取扱にはUnityEngine.EventSystemsが必要

//! Gui デッキ ヒーロー クラス
public class			AcBattleGuiDeckHero
	: LcMonoBehaviour
	, IPointerDownHandler
	, IPointerUpHandler
	, IDragHandler
{
	/// <summary>
	/// Select is entered on press, and SkillSetup or TauntSetup by dragging up or down. Their
	/// Cancel states come from dragging back, SkillExec follows a successful skill dispatch on
	/// release, and ExecSkill sets SkillRunning.
	/// </summary>
	private enum ECardOperationState
	{
		None				= 0,	//なし

		Select,						//! 選択
		SkillSetup,					//! スキル起動
		SkillExec,					//! スキル実行
		SkillRunning,				//! スキル実行中
		SkillCancel,				//! スキル取消
		TauntSetup,					//! 挑発起動
		TauntExec,					//! 挑発実行
		TauntCancel,				//! 挑発取消

		//Replay
		AttributeExec,				//! 属性実行

	}

	private enum ETouchState
	{
		None,						//! なし
		Press,						//! 押した
	}

	private enum ESkillInfomationState
	{
		None,						//! なし
		InfomationOpen,				//! 情報Window表示
	}

	/// <summary>
	/// Keeps the press position and a turn position in pointer coordinates. The Start checks test
	/// only the sign of the vertical movement, while the Darg checks need more than the 30 unit
	/// threshold.
	/// </summary>
	private class AcBattleUiDeckCardDrag
	{
		private Vector2		m_dragStartPos;		//! 指スワイプ開始位置
		private Vector2		m_dragTurnPos;		//! 指スワイプUターン位置

		/// <summary>
		/// Example: with a start y of 100, a pointer at y 131 gives +31 and IsDargUp is true, while
		/// y 130 gives exactly +30 and it is false.
		/// </summary>
		const float			THRESHOLD_SKILL_USE_UP	= 30.0f;
		const float			THRESHOLD_SKILL_USE_DOWN	= 30.0f;

		public bool						IsUpStart;
		public bool						IsDownStart;

		//! getter
		//------------------------------------------------------------------
		//! 指スワイプ開始位置
		public Vector2					DragStartPos{ get{ return m_dragStartPos; } }
		//! 指スワイプターン位置
		public Vector2					DragTurnPos{ get{ return m_dragTurnPos; } }

		public void						Begin(PointerEventData e)
		{
			//位置
			m_dragStartPos =		e.position;
		}
		public void						Begin(Vector2 e)
		{
			//位置
			m_dragStartPos =		e;
		}
		/// <summary>
		/// OnDrag moves the turn position along while the pointer keeps going the current way, so a
		/// reversal is measured from the farthest point reached.
		/// </summary>
		public void						Turn(PointerEventData e) { m_dragTurnPos =		e.position; }

		//上に引っ張った
		public bool						IsDargUp(PointerEventData e) { return(THRESHOLD_SKILL_USE_UP < (e.position - m_dragStartPos).y); }
		//上に引っ張り始め
		public bool						IsDragUpStart(PointerEventData e) { return(0 < (e.position - m_dragStartPos).y); }
		//上に引っ張った折り返し
		public bool						IsDargTurnUp(PointerEventData e) { return(THRESHOLD_SKILL_USE_UP < (e.position - m_dragTurnPos).y); }
		//上に引っ張った折り返し始め
		public bool						IsDragTurnUpStart(PointerEventData e) { return(0 < (e.position - m_dragTurnPos).y); }

		//下に引っ張った
		public bool						IsDargDown(PointerEventData e) { return(((e.position - m_dragStartPos).y) < -THRESHOLD_SKILL_USE_DOWN); }
		//下に引っ張り始め
		public bool						IsDragDownStart(PointerEventData e) { return(((e.position - m_dragStartPos).y) < 0); }
		//下に引っ張った折り返し
		public bool						IsDargTurnDown(PointerEventData e) { return(((e.position - m_dragTurnPos).y) < -THRESHOLD_SKILL_USE_DOWN); }
		//下に引っ張った折り返し始め
		public bool						IsDragTurnDownStart(PointerEventData e) { return(((e.position - m_dragTurnPos).y) < 0); }
	}


	[SerializeField]
	private UnityEngine.UI.Button			m_btn;								//! ボタン
	[SerializeField]
	private UnityEngine.UI.Image			m_imgButtonBg;						//! ボタン背景 
	[SerializeField]
	private AcBattleGuiDeckCardImage		m_cardImage;						//! カードイメージ
	[SerializeField]
	private UnityEngine.UI.Text				m_txtName;							//! 名前
	[SerializeField]
	private UnityEngine.UI.Image			m_imgPowerGauge;					//! パワー ゲージ
	[SerializeField]
	private UnityEngine.UI.Image			m_imgUseableArrow;					//! 使用可能矢印
	[SerializeField]
	private GameObject[]					m_goUsableList;						//! 使用可能リスト
	[SerializeField]
	private UnityEngine.UI.Image[]			m_imgBlockList;						//! ブロックリスト
	[SerializeField]
	private UnityEngine.UI.Graphic[]		m_imgTeamColor;						//! チームカラー

	/// <summary>
	/// Null until Setup succeeds and again after destroy; the pointer handlers and Update return
	/// early while it is null.
	/// </summary>
	private AcBattlePlayer					m_battlePlayerLink;					//! バトルプレイヤー リンク

	/// <summary>
	/// Timed from pointer down; _updateSkillInfomation advances it and OnPointerUp ends it, so it
	/// measures how long the press has been held.
	/// </summary>
	private AcStopwatch						m_stopwatch;						//! ストップウォッチ

	private ETouchState						m_touchState;						//! タッチ状態
	private ECardOperationState				m_cardOperationState;				//! カード操作状態
	private AcBattleUiDeckCardDrag			m_drag;								//! ドラッグ

	private ESkillInfomationState			m_skillInfomationState;				//! スキル情報状態

	/// <summary>
	/// Cached in Setup; Update only copies a changed level over it.
	/// </summary>
	private int								m_lastHeroLevel;					//! 最後のHeroレベル

	//public
	//------------------------------------------------------------------
	//! 取扱場面追加イベント
	public bool								Setup(AcBattlePlayer aBattlePlayer)
	{
		// A null or invalid player returns false before anything is linked. Otherwise the hero
		// deck icon is requested, and IsCompleteResourceLoadHero reports when its callback has
		// run.
		if(aBattlePlayer == null){ return(false); }
		if(!aBattlePlayer.IsValid()){ return(false); }

		//リンク設定
		m_battlePlayerLink = aBattlePlayer;

		//カード画像読み込み
		m_cardImage.LoadImage(
			(string)(StringBufferTemporary.Sbt.i + aBattlePlayer.BattleHeroReal.HeroRecordLink.NameShortcut + "_" + 
				StringBufferTemporary.Sbt.ToStringBuilder(aBattlePlayer.PlayerInfoLink.heroInfo.costumeNo, 2)), true);

		//名前
		m_txtName.text =		aBattlePlayer.GetName();

		//Levelキャッシュ
		m_lastHeroLevel = aBattlePlayer.BattleHeroReal.HeroLevel;

		//! ボタン背景カラー
		m_imgButtonBg.color = AcBattleUtility.GetTeamColor(aBattlePlayer.GroupId);

		//! チームカラー
		var count	= m_imgTeamColor.Length;
		// Only red, green and blue are taken from the aura colour, so each team colour graphic
		// keeps its own alpha.
		var color	= AcBattleFxSetupper.GetAuraColor(aBattlePlayer.GroupId);
		for(int i = 0; i < count; ++i) {
			var cc = m_imgTeamColor[i].color;
			cc.r = color.r;
			cc.g = color.g;
			cc.b = color.b;
			m_imgTeamColor[i].color = cc;
		}

		// True means the player is linked and the load has been requested, not that the picture
		// has arrived.
		return(true);
	}

	//! Hero読み込み完了しているか
	public bool								IsCompleteResourceLoadHero()
	{
		return(m_cardImage.IsLoadComplete());
	}

	//! イネーブル設定
	public void								SetIsEnable(bool aIsEnable)
	{
		_setIsEnable(aIsEnable);
	}

	//! スキル実行
	public void								ExecSkill()
	{
		if(m_battlePlayerLink == null){ return; }

		//リチャージ中にはスキルを実行できない
		if(m_battlePlayerLink.IsCoolDown()){ return; }

		//fillAmountで管理すると誤差がでたための対応
		//一旦修正したが、誤差でも激しく条件に引っ掛かるなら元に戻し変数管理を復活させる
		if(m_imgPowerGauge.fillAmount < 1.0f){ return; }

		//スキルを使用
		m_cardImage.PlayTweenSkillExec(true);

		//ゲージをリセット
		m_imgPowerGauge.fillAmount = 0.0f;

		//矢印消去
		m_imgUseableArrow.enabled = false;
		// The shown gauge is zeroed here, but the next Update sets it again from the player's
		// skill gauge ratio.
		LcUtility.SetIsGameObjectActiveArray(m_goUsableList, false);

		//状態変更
		m_cardOperationState = ECardOperationState.SkillRunning;
	}

	//! カードスキルのキャンセル
	public void								CancelCardSkill()
	{
		// Closes the window and skill range whatever the state, passing -1 when no player is
		// linked. It then plays the matching setup tween backward only if a skill or taunt setup
		// or exec was active, before clearing all three states.
		AcBattleGuiSkillInfoWindow.Close();
		AcBattleGuiUtility.CloseSkillRangeOwner(m_battlePlayerLink == null? -1: m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.id, false);

		if(m_cardOperationState == ECardOperationState.SkillSetup || m_cardOperationState == ECardOperationState.SkillExec){
			m_cardImage.PlayTweenSkillSetup(false);
		} else if(m_cardOperationState == ECardOperationState.TauntSetup || m_cardOperationState == ECardOperationState.TauntExec){
			m_cardImage.PlayTweenEquipSetup(false);
		}

		m_skillInfomationState =	ESkillInfomationState.None;
		m_cardOperationState = ECardOperationState.None;
		m_touchState = ETouchState.None;
	}

	//! 必殺技操作のON OFF
	public void								SetIsEnableSpecialSkill(bool aIsEnable)
	{
		// Runs only when interactable actually changes, so repeated calls with the same value
		// change nothing. For example, an RGB of 0.8 becomes 0.4 when disabled and 0.8 again when
		// enabled, with alpha kept, while block images get alpha 0.5 or 1.
		if(m_btn.interactable != aIsEnable){
			var c = m_cardImage.UguiImage.ImageLink.color;
			float a = c.a;

			c = aIsEnable? c * 2.0f: c / 2.0f;
			c.a =		a;
			m_cardImage.UguiImage.SetColor(c);

			for(int i=0; i<m_imgBlockList.Length; i++){
				c = m_imgBlockList[i].color;
				c.a = aIsEnable? 1.0f: 0.5f;
				m_imgBlockList[i].color = c;
			}
			m_btn.interactable = aIsEnable;
		}
	}

	//! 破壊時
	protected override void					_onDestroy()
	{
		m_battlePlayerLink =	null;
		base._onDestroy();
	}
	
	//! 起動時_初期化
	protected override void					_onAwake()
	{
		base._onAwake();

		m_stopwatch =		new AcStopwatch();

		m_cardOperationState =	ECardOperationState.None;
		m_drag =			new AcBattleUiDeckCardDrag();

		//ゲージ
		m_imgPowerGauge.fillAmount =		0.0f;

		m_lastHeroLevel =	0;

		//非表示
		_setIsEnable(false);

		//矢印消去
		m_imgUseableArrow.enabled = false;
		LcUtility.SetIsGameObjectActiveArray(m_goUsableList, false);
	}

	//! 状態設定
	private void							_setIsEnable(bool aIsEnable)
	{
		//ボタン
		m_btn.enabled =				aIsEnable;

		//カードイメージ
		m_cardImage.SetIsEnable(aIsEnable);

		//ボタン背景 
		m_imgButtonBg.enabled = true;
	}

	//! スキル情報更新
	private void							_updateSkillInfomation(float aDt)
	{
		// Runs only while a press is held, no window is open and the card is not in SkillCancel.
		// Once 0.6 seconds have passed, about 36 frames at 60 per second, the skill info window
		// and range open.
		if(m_touchState != ETouchState.Press){ return; }
		if(m_skillInfomationState != ESkillInfomationState.None){ return; }
		if(m_cardOperationState == ECardOperationState.SkillCancel){ return; }

		m_stopwatch.Update(aDt);
		if(0.6f <= m_stopwatch.GetElapsedTimeSec()){
			//情報Window表示
			AcBattleGuiSkillInfoWindow.Open(m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink, false, (EAttributeType.None));

			//攻撃可能範囲内表示
			AcBattleGuiUtility.OpenSkillRangeOwner(m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.id, m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth);

			//横隊変更
			m_skillInfomationState = ESkillInfomationState.InfomationOpen;
		}
	}
	
	//! ゲージ更新
	private void							_updatePowerGauge(float aDt)
	{
		// The arrow is switched on every frame the ratio reaches 1, but the usable objects and the
		// off state only change when the ratio differs from the shown fill. For example, 0.5 shows
		// half a gauge with arrow and objects off, and 1.0 turns both on.
		float		r = m_battlePlayerLink.BattlePlayerSkillGauge.GetFillRatio();

		//ゲージが溜まったら矢印点灯
		if(1.0f <= r){
			_setIsEnableUsableArrow(true);
		}

		if(m_imgPowerGauge.fillAmount != r){
			m_imgPowerGauge.fillAmount = r;

			if(1.0f <= r){
				LcUtility.SetIsGameObjectActiveArray(m_goUsableList, true);
			} else {
				_setIsEnableUsableArrow(false);
				LcUtility.SetIsGameObjectActiveArray(m_goUsableList, false);
			}
		}
	}

	//! スキル終了待ち更新
	private void							_updateWaitSkillEnd()
	{
		//スキル実行中以外は待つ必要なし
		if(m_cardOperationState != ECardOperationState.SkillRunning){ return; }
		
		// Waits on the owner player from the manager, not the linked player. While that player's
		// hero is still in a special attack the state stays SkillRunning; with no owner or no
		// linked hero controller the wait ends at once.
		AcBattlePlayer						bp =	AcBattlePlayerManager.GetBattlePlayerOwner();
		if(bp != null && bp.IsHeroControllerLinked() && bp.HeroLink.IsSpecialAttaking()){ return; }

		//攻撃可能範囲内終了
		AcBattleGuiUtility.CloseSkillRangeOwner(m_battlePlayerLink == null? -1: m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.id, false);

		//状態変更
		m_cardOperationState = ECardOperationState.None;
	}

	//! スキル情報Open
	private void							_openSkillInfoWindow()
	{
		//情報Window表示
		AcBattleGuiSkillInfoWindow.Open(m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink, false, (EAttributeType.None));

		//攻撃可能範囲内表示
		AcBattleGuiUtility.OpenSkillRangeOwner(m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.id, m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth);

		//横隊変更
		m_skillInfomationState = ESkillInfomationState.InfomationOpen;
	}

	//! 挑発情報Open
	private void							_openTauntInfoWindow()
	{
		//情報Window表示
		AcBattleGuiSkillInfoWindow.Open(String.Empty, AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_TAUNT), false, (EAttributeType.None));

		//横隊変更
		m_skillInfomationState = ESkillInfomationState.InfomationOpen;
	}

	//! 情報Windowを閉じる
	private void							_closeInfoWindow()
	{
		// Returns when no window is open, so the close calls run only once per opened window.
		if(m_skillInfomationState == ESkillInfomationState.None){ return; }

		//情報Window非表示
		AcBattleGuiSkillInfoWindow.Close();

		//攻撃可能範囲内非表示
		AcBattleGuiUtility.CloseSkillRangeOwner(m_battlePlayerLink == null? -1: m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.id, false);

		//横隊変更
		m_skillInfomationState = ESkillInfomationState.None;
	}

//===========================================================================================================
//UnityEditor
//===========================================================================================================
	// IPointerDownHandler implementation
	public void OnPointerDown(PointerEventData e)	
	{
		// All three pointer handlers start with the same guards: a running battle, a focus player
		// that is not silenced, no replay or spectating, an interactable button and a linked
		// player.
		if(!AcBattleUtility.IsBattleRunning())			{ return; }
		if(AcBattlePlayerManager.IsForcusPlayerSilent()){ return; }
		if(AcBattleController.IsReplayOrSpectate())		{ return; }
		if(!m_btn.interactable)						{ return; }
		if(m_battlePlayerLink == null)				{ return; }

		//実行中はできない
		if(m_cardOperationState == ECardOperationState.SkillExec){ return; }

		//タッチ中はできない
		if(m_touchState != ETouchState.None){ return; }


		// The stopwatch and Press state are set before the cooldown check, so holding during
		// cooldown can still open the info window even though drag and release then do nothing.
		m_stopwatch.Begin();

		m_touchState = ETouchState.Press;

		//ゲージが溜まってない場合は何もしない
		if(m_battlePlayerLink.IsCoolDown()){
			// On cooldown the state becomes None, which makes OnPointerUp return after closing any
			// window.
			m_cardOperationState = ECardOperationState.None;
			return;
		}

		//選択状態
		m_cardImage.PlayTweenSelect(true);

		//ドラッグ開始
		m_drag.Begin(e);

		//カードの状態変更
		m_cardOperationState = ECardOperationState.Select;
	}

	// IPointerUpHandler implementation
	public void OnPointerUp(PointerEventData e)	
	{
		if(!AcBattleUtility.IsBattleRunning())			{ return; }
		if(AcBattlePlayerManager.IsForcusPlayerSilent()){ return; }
		if(AcBattleController.IsReplayOrSpectate())		{ return; }
		if(!m_btn.interactable)						{ return; }
		if(m_battlePlayerLink == null)				{ return; }

		m_touchState = ETouchState.None;

		bool		is_skill_infomation_open = false;
		if(m_stopwatch.IsRunning()){
			m_stopwatch.End();
		}
		// The skill range stays open when releasing from SkillSetup because the skill may be
		// dispatched next; some of the branches below close it when the setup is undone.
		if(m_skillInfomationState == ESkillInfomationState.InfomationOpen){
			//情報Window非表示
			AcBattleGuiSkillInfoWindow.Close();

			//攻撃可能範囲内非表示
			if(m_cardOperationState != ECardOperationState.SkillSetup){
				AcBattleGuiUtility.CloseSkillRangeOwner(m_battlePlayerLink == null? -1: m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.id, false);
			}

			//横隊変更
			m_skillInfomationState = ESkillInfomationState.None;

			is_skill_infomation_open = true;
		}

		if(m_cardOperationState == ECardOperationState.None){ return; }

		// Releasing in SkillSetup undoes the setup when the gauge is below 1 or ExecHeroSkill
		// returns false, and moves to SkillExec when the dispatch succeeds.
		if(m_cardOperationState == ECardOperationState.SkillSetup){
			//リチャージ中にはスキルを実行できない
			if(m_battlePlayerLink.IsCoolDown()){ return; }

			//fillAmountで管理すると誤差がでたための対応
			//一旦修正したが、誤差でも激しく条件に引っ掛かるなら元に戻し変数管理を復活させる
			if(m_imgPowerGauge.fillAmount < 1.0f){
				if(is_skill_infomation_open){
					//攻撃可能範囲内非表示
					AcBattleGuiUtility.CloseSkillRangeOwner(m_battlePlayerLink == null? -1: m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.id, false);
				}

				//攻撃可能範囲内非表示
				AcBattleGuiUtility.CloseSkillRangeOwner(m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.id, false);

				//起動を解除
				m_cardImage.PlayTweenSkillSetup(false);
				m_cardOperationState =	ECardOperationState.None;
				return;
			}

			//スキルを使用
			if(AcBattleDispatchSkill.ExecHeroSkill(m_battlePlayerLink)){
				m_cardOperationState = ECardOperationState.SkillExec;
			} else {
				if(is_skill_infomation_open){
					//攻撃可能範囲内非表示
					AcBattleGuiUtility.CloseSkillRangeOwner(m_battlePlayerLink == null? -1: m_battlePlayerLink.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.id, false);
				}

				//起動を解除
				m_cardImage.PlayTweenSkillSetup(false);
				m_cardOperationState =	ECardOperationState.None;
			}
		}else if(m_cardOperationState == ECardOperationState.SkillCancel){
			m_cardOperationState = ECardOperationState.None;

		} else if(m_cardOperationState == ECardOperationState.TauntSetup){

			//リチャージ中には挑発できない
			if(m_battlePlayerLink.IsCoolDown()){ return; }

			//挑発
			if(m_battlePlayerLink.HeroControlLink.IsLocalPlayer && m_battlePlayerLink.HeroControlLink.Taunt()){
				// The taunt message is sent only for the local player and only when Taunt
				// succeeds; the equip setup tween plays backward either way.
				AcNetworkController.SendActionTaunt(m_battlePlayerLink.PlayerInfoLink.user.userId);
			}
			m_cardImage.PlayTweenEquipSetup(false);

		}else if(m_cardOperationState == ECardOperationState.Select){

			//選択を取消
			m_cardOperationState = ECardOperationState.None;
		}
	}

	// IDragHandler
	//
	public void OnDrag(PointerEventData e)	
	{
		if(!AcBattleUtility.IsBattleRunning())			{ return; }
		if(AcBattlePlayerManager.IsForcusPlayerSilent()){ return; }
		if(AcBattleController.IsReplayOrSpectate())		{ return; }
		if(!m_btn.interactable)						{ return; }
		if(m_battlePlayerLink == null)				{ return; }
		
		//リチャージ中にはスキルを実行できない
		if(m_battlePlayerLink.IsCoolDown()){ return; }

		// Example from a press at y 200: reaching 231 enters SkillSetup with the turn at 231, and
		// going on to 260 moves the turn to 260. Dropping to 229 is 31 below it and enters
		// SkillCancel, and rising to 260 returns to SkillSetup.
		if(m_cardOperationState == ECardOperationState.Select){
			// Up is tested before down; the Start check is already implied by the threshold check.
			if(m_drag.IsDragUpStart(e) && m_drag.IsDargUp(e)){
				m_drag.Turn(e);

				//スキル起動
				m_cardImage.PlayTweenSkillSetup(true);

				//状態変更
				m_cardOperationState = ECardOperationState.SkillSetup;

				_openSkillInfoWindow();
			}
			else if(m_drag.IsDragDownStart(e) && m_drag.IsDargDown(e)){
				m_drag.Turn(e);

				//装備起動
				m_cardImage.PlayTweenEquipSetup(true);

				//状態変更
				m_cardOperationState = ECardOperationState.TauntSetup;

				_openTauntInfoWindow();
			}
		}else if(m_cardOperationState == ECardOperationState.SkillSetup){
			// A movement of zero or upward moves the turn point to the pointer, so the 30 unit
			// reversal counts from the highest point reached.
			if(!m_drag.IsDragTurnDownStart(e)){
				m_drag.Turn(e);
			}
			else if(m_drag.IsDargTurnDown(e)){
				m_drag.Turn(e);

				//起動を解除
				m_cardImage.PlayTweenSkillSetup(false);

				//状態変更
				m_cardOperationState = ECardOperationState.SkillCancel;

				_closeInfoWindow();
			}
		}else if(m_cardOperationState == ECardOperationState.TauntSetup){
			// Mirror of the skill case: the turn point follows downward movement, and a rise of
			// more than 30 from the lowest point cancels the taunt.
			if(!m_drag.IsDragTurnUpStart(e)){
				m_drag.Turn(e);
			}
			else if(m_drag.IsDargTurnUp(e)){
				m_drag.Turn(e);

				//起動を解除
				m_cardImage.PlayTweenEquipSetup(false);
				
				//状態変更
				m_cardOperationState = ECardOperationState.TauntCancel;

				_closeInfoWindow();
			}
		}
		else if(m_cardOperationState == ECardOperationState.SkillCancel){
			// From a cancel state, dragging back past the threshold re-enters the matching setup
			// and reopens its window.
			if(!m_drag.IsDragTurnUpStart(e)){
				m_drag.Turn(e);
			}
			else if(m_drag.IsDargTurnUp(e)){
				m_drag.Turn(e);

				//スキル起動
				m_cardImage.PlayTweenSkillSetup(true);

				//状態変更
				m_cardOperationState = ECardOperationState.SkillSetup;

				_openSkillInfoWindow();
			}
		}else if(m_cardOperationState == ECardOperationState.TauntCancel){
			if(!m_drag.IsDragTurnDownStart(e)){
				m_drag.Turn(e);
			}
			else if(m_drag.IsDargTurnDown(e)){
				m_drag.Turn(e);

				//装備起動
				m_cardImage.PlayTweenEquipSetup(true);
		
				//状態変更
				m_cardOperationState = ECardOperationState.TauntSetup;

				_openTauntInfoWindow();
			}
		}
	}

//===========================================================================================================
//UnityEditor
//===========================================================================================================
	
	private void							Update()
	{
		// The game timer's delta is read first; the gauge and hold timer only advance while the
		// button is interactable.
		float		dt = AcTimer.GetTimer(TIMER.GAME).deltaTime;

		//バトル中ではないならば何もしない
		if(!AcBattleUtility.IsBattleRunning()){ return; }
		if(m_battlePlayerLink == null){ return; }

		//ボタンが選択行動可能ならば
		if(m_btn.interactable){
			//-----------------------------------------------------------
			//! ゲージ更新
			//-----------------------------------------------------------
			_updatePowerGauge(dt);

			//! スキル情報更新
			_updateSkillInfomation(dt);
		}

		//-----------------------------------------------------------
		//! 所有権のPlayerならば
		//-----------------------------------------------------------
		if(AcBattlePlayerManager.IsForcusPlayerSilent()){
			//-----------------------------------------------------------
			//! カードの状態を初期化
			//-----------------------------------------------------------
			if(_canCardOperationStateCancel()){
				// While the focus player is silenced, active setups or executions are cancelled
				// and the arrow is hidden each frame, after _updatePowerGauge may have turned it
				// on.
				CancelCardSkill();
			}

			//-----------------------------------------------------------
			//! 矢印消去
			//-----------------------------------------------------------
			_setIsEnableUsableArrow(false);

		}

		//-----------------------------------------------------------
		//! スキル終了待ち更新
		//-----------------------------------------------------------
		_updateWaitSkillEnd();

		//-----------------------------------------------------------
		//! Level変化
		//-----------------------------------------------------------
		if(m_lastHeroLevel != m_battlePlayerLink.BattleHeroReal.HeroLevel){
			m_lastHeroLevel = m_battlePlayerLink.BattleHeroReal.HeroLevel;
		}

		//-----------------------------------------------------------
		//! プレイヤーが死亡したらカードの状態を初期化
		//-----------------------------------------------------------
		if(m_battlePlayerLink.IsDead() && _canCardOperationStateCancel()){
			// A dead hero cancels any cancellable state, the same as silence does.
			CancelCardSkill();
		}

	}

		//! 使用可能矢印の設定
	private void							_setIsEnableUsableArrow(bool aIsEnable)
	{
		if(m_imgUseableArrow.enabled == aIsEnable){ return; }

		m_imgUseableArrow.enabled =		aIsEnable;	
	}

	private bool							_canCardOperationStateCancel()
	{
		// Select, SkillRunning and the two Cancel states are left alone by the cancel paths in
		// Update.
		return(
			(m_cardOperationState == ECardOperationState.SkillSetup) || 
			(m_cardOperationState == ECardOperationState.SkillExec) || 
			(m_cardOperationState == ECardOperationState.TauntSetup) || 
			(m_cardOperationState == ECardOperationState.TauntExec)); 
	}
}
