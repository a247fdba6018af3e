/*
 * Runs the end-of-battle result window. Opening fills six player rows, with slots 0–2 for the blue
 * team and 3–5 for the red, then sorts each team, shows the result mark and the match time, and
 * shows buttons by battle mode. The first "Next" switches from the score view to the honor view,
 * where rows can be marked good or followed. Closing sends a register-honor request when one is
 * needed. Scene changes and the result sequence wait in coroutines until m_requestState is
 * Complete. Replays also run a countdown that starts the next replay, paused while the follow
 * limit is exceeded.
 */
using Network.WebSocket;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Main;
using uTools;
using structure;
using message;
using common;
using BattleRank = structure.BattleRank;
using BattleResult = common.BattleResult;
using UniRx;

#region CLASS
public class AcBattleGuiResultInfo : Singleton<AcBattleGuiResultInfo> {
	#region ENUM
	/// <summary>
	/// Score is set when the window opens and Honor after the first Next; a Next pressed in Honor
	/// closes the window.
	/// </summary>
	private enum EResultViewState {
		Score,
		Honor,
	}
	/// <summary>
	/// Open is reached only through the open-tween end callback; Close comes from the close-tween
	/// callback or from a skipped close.
	/// </summary>
	private enum EWindowState {
		Close,
		Opening,
		Open,
		Closing,
	}
	/// <summary>
	/// None until the first close; _close moves it to Complete directly or through Requesting, and
	/// every waiting coroutine blocks until Complete.
	/// </summary>
	private enum ERequestState {
		None,
		Requesting,
		Complete,
	}
	#endregion	//ENUM

	#region SERIALIZE_PROPERTY

	#region LINK
	/// <summary>
	/// Rows are indexed in blocks: 0–2 for the first team and 3–5 for the second, so six entries
	/// are needed for two full teams. _sortBattlePoint swaps entries inside each block, so after
	/// opening an index no longer matches its original slot.
	/// </summary>
	[SerializeField]
	private AcBattleGuiResultInfoPlayer[] m_resultInfoPlayerList;

	[SerializeField]
	private GameObject		m_goTwTarget;
	[SerializeField]
	private uTweenScale		m_twInitialScale;
	[SerializeField]
	private uTweener[]		m_twListOpen;
	[SerializeField]
	private uTweener[]		m_twListClose;

	[SerializeField]
	private GameObject[]	m_goResultButtonList;

	[SerializeField]
	private Button		m_btnResultNext;
	[SerializeField]
	private Button		m_btnResultLikeIt;
	[SerializeField]
	private Button		m_btnResultExit;
	[SerializeField]
	private Button		m_btnResultFollow;
	[SerializeField]
	private AcUguiTweenGroup	m_twgrpResultPointClose;
	[SerializeField]
	private AcUguiTweenGroup	m_twgrpResultButtonOpen;

	[SerializeField]
	private GameObject[]	m_goTeamRootList;
	[SerializeField]
	private GameObject[]	m_goWinLoseDrawList;
	[SerializeField]
	private Text			m_txtTime;
	[SerializeField]
	private GameObject[]	m_goGroupSideList;
	[SerializeField]
	private AcTweenTarget	m_twtgtFollowLimit;
	[SerializeField]
	private AcUguiTweenGroup	m_twgrpFollowLimit;
	[SerializeField]
	private GameObject	m_goSubTitle;

	[SerializeField]
	private GameObject	m_goReplayWindow;
	[SerializeField]
	private Image		m_imgAutoReplayDelay;
	/// <summary>
	/// Seconds of unscaled time before the next replay starts; it also divides the fill amount.
	/// With 0 the countdown loop never runs, so the next replay starts during opening.
	/// </summary>
	[SerializeField]
	private float		m_autoReplayDelay = 7.0f;
	[SerializeField]
	private AcUguiTweenGroup	m_twgrpReplayWindow;
	#endregion

	#endregion	//SERIALIZE_PROPERTY

	#region MEMBER_VARIABLE
	private EWindowState m_windowState;
	private EResultViewState m_resultViewState;
	/// <summary>
	/// Advances only on frames where _checkOverflowFollow passes, so the countdown freezes while
	/// too many follows are pending.
	/// </summary>
	private float m_elapsedTimeAutoReplay;
	private ERequestState m_requestState;
	/// <summary>
	/// Kept so that Exit can stop the countdown before it starts another replay.
	/// </summary>
	private Coroutine m_autoReplay;
	/// <summary>
	/// Set once by _playNextReplay so a second trigger does nothing. The honor response reads it to
	/// decide whether to add followed users to the cache or clear the cache.
	/// </summary>
	private bool m_execAutoReplay;
	#endregion	//MEMBER_VARIABLE

	#region METHOD

	#region PUBLIC_METHOD
	/// <summary>
	/// Closes with the tweens skipped, so the state becomes Close at once; returns false when no
	/// instance exists.
	/// </summary>
	public static bool Close(){
		if(Singleton<AcBattleGuiResultInfo>.IsValid == false){return(false);}
		Singleton<AcBattleGuiResultInfo>.Instance._close(true);
		return(true);
	}
	/// <summary>
	/// Also opens the base-destruction result view; returns false without an instance.
	/// </summary>
	public static bool OpenResult(){
		if(Singleton<AcBattleGuiResultInfo>.IsValid == false){return(false);}
		Singleton<AcBattleGuiResultInfo>.Instance._openResult();
		AcBattleGuiResultInfoBaseDestruction.OpenResult();
		return(true);
	}
	public static bool IsOpen(){
		if(Singleton<AcBattleGuiResultInfo>.IsValid == false){return(false);}
		return(Singleton<AcBattleGuiResultInfo>.Instance.m_windowState == EWindowState.Open);
	}
	public static void CheckOverflowFollow(){
		if(Singleton<AcBattleGuiResultInfo>.IsValid == false){return;}
		Singleton<AcBattleGuiResultInfo>.Instance._checkOverflowFollow();
	}
	#endregion	//PUBLIC_METHOD

	#region UNITY_MESSAGE
	protected override void OnDestroy(){base.OnDestroy();}
	protected override void Awake(){
		base.Awake();
		this._initializeMember();
	}

	/// <summary>
	/// Escape acts like the visible button; Exit is checked before Next, and both only while the
	/// window is fully Open.
	/// </summary>
	void Update(){
		if(IsOpen() == true){
			if(Input.GetKeyDown(KeyCode.Escape) == true){
				if(m_btnResultExit.IsActive() == true){
					this.OnClickExit();
				}else if(m_btnResultNext.IsActive() == true){
					this.OnClickNext();
				}
			}
		}
	}
	#endregion	//UNITY_MESSAGE

	#region PRIVATE_METHOD

	/// <summary>
	/// Registers the tween end callbacks that drive the Open and Close states, and hides result
	/// buttons, result marks, side markers and the replay window. The scale starts at the initial
	/// tween's from value.
	/// </summary>
	private void _initializeMember(){
		AcGameUtility.SetIsEnableTweenList(m_twListOpen, false);
		AcGameUtility.RegistTweenListEndCallback(m_twListOpen, this._cbWindowOpen);
		AcGameUtility.SetIsEnableTweenList(m_twListClose, false);
		AcGameUtility.RegistTweenListEndCallback(m_twListClose, this._cbWindowClose);

		m_goTwTarget.transform.localScale = m_twInitialScale.from;

		LcUtility.SetIsGameObjectActiveArray(m_goResultButtonList, false);
		LcUtility.SetIsGameObjectActiveArray(m_goWinLoseDrawList, false);
		LcUtility.SetIsGameObjectActiveArray(m_goGroupSideList, false);

		LcUtility.SetIsGameObjectActive(m_goReplayWindow, false);

		m_twtgtFollowLimit.Initialize(true);
		m_twgrpFollowLimit.Initialize();

		m_windowState = EWindowState.Close;
		m_autoReplay = null;
		m_execAutoReplay = false;
	}

    /// <summary>
    /// Returns early when already Close or Closing, so a repeated call neither replays the close
    /// tweens nor sends a second honor request.
    /// </summary>
    private void _close(bool aIsTweenSkip) {
		if((m_windowState == EWindowState.Close) || (m_windowState == EWindowState.Closing)){
			return;
		}

		// The open tweens are disabled first so a close during opening does not run against them.
		AcGameUtility.SetIsEnableTweenList(m_twListOpen, false);
		if(m_goTwTarget.activeSelf == false){
			m_goTwTarget.SetActive(true);
		}
		// A skipped close jumps the tweens to their end and sets Close at once; otherwise the
		// state stays Closing until _cbWindowClose.
		if(aIsTweenSkip == true){
			AcGameUtility.PlayTweenListSkip(m_twListClose, true);
			if(AcGameUtility.IsReplayOrSpectateBattle() == true){
				m_twgrpReplayWindow.PlaySkip(false);
			}
			m_windowState = EWindowState.Close;
		}else{
			AcGameUtility.PlayTweenListBegining(m_twListClose, true);
			if(AcGameUtility.IsReplayOrSpectateBattle() == true){
				m_twgrpReplayWindow.Play(false);
			}
			m_windowState = EWindowState.Closing;
		}
		AcAudioManager.PlaySe("se_common/se_ui_window_close00");
		AcBattleUtility.CloseChat();

		// Both branches must end with m_requestState Complete, because _waitAndChangeScene and
		// _waitAndCallResultRoot block until then.
		if(this._isNeedRequestRegistHonor() == true){
			StartCoroutine(this._crtnRequestRegistHonor());
		}else{
			m_requestState = ERequestState.Complete;
		}
	}
	/// <summary>
	/// With no logged-in user, no request is made. A non-custom multi battle always requests, even
	/// with nothing marked. A custom multi battle requests only if any row has good, bad or follow
	/// marked. A replay requests only if any follow is marked, and other modes never request.
	/// </summary>
	private bool _isNeedRequestRegistHonor(){
		if(Singleton<AcGameStatus>.Instance.user == null){
			return(false);
		}
		if(AcBattleController.IsMulti() == true){
			if(AcBattleController.IsCustomBattle == false){
				return(true);
			}
			for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
				var pMember = m_resultInfoPlayerList[i];
				if(pMember.IsPushedBad == true || pMember.IsPushedGood == true || pMember.IsPushedFollow == true){
					return(true);
				}
			}
		}else if(AcBattleController.IsReplay() == true){
			for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
				var pMember = m_resultInfoPlayerList[i];
				if(pMember.IsPushedFollow == true){
					return(true);
				}
			}
		}
		return(false);
	}
	/// <summary>
	/// Builds one request from the rows, skipping rows without a full player and user link, and the
	/// owner's own id. Follow ids may include bots, while good and bad ids exclude them. Outside
	/// multi play, the request is sent as a custom battle.
	/// </summary>
	private IEnumerator _crtnRequestRegistHonor(){
		var request = new ReqRegistHonor();
		{
			var ownerUid = _getOwnerUserId();
			var followPlayerList = new List<AcBattleGuiResultInfoPlayer>();
			for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
				var player = m_resultInfoPlayerList[i];
				if(player.BattlePlayerLink == null){continue;}
				if(player.BattlePlayerLink.PlayerInfoLink == null){continue;}
				if(player.BattlePlayerLink.PlayerInfoLink.user == null){continue;}
				int uid = player.BattlePlayerLink.PlayerInfoLink.user.userId;
				if(uid == ownerUid){continue;}
				if(player.IsPushedFollow == true){
					request.followUserId.Add(uid);
					followPlayerList.Add(player);
				}
				if(player.BattlePlayerLink.PlayerInfoLink.isBot == false){	//	CPUのUIDは送らない.
					if(player.IsPushedGood == true){
						request.goodUserId.Add(uid);
					}
					if(player.IsPushedBad == true){
						request.badUserId.Add(uid);
					}
				}
			}
			if(AcBattleController.IsMulti() == true){
				request.isCustom = AcBattleController.IsCustomBattle;
				request.battleType = Singleton<AcGameStatus>.Instance.battleRoom.battleType;
			}else{
				request.isCustom = true;
				request.battleType = BattleType.custom;
			}
			// Read before sending so the response handler uses the mode at send time.
			var isReplay = AcBattleController.IsReplay();
			m_requestState = ERequestState.Requesting;
			var connection = ObservableSocket.Request(request);
			connection.Subscribe(
				(ResRegistHonor r)=>{
					// Counts followed players not already in the follow cache. They are added to
					// the cache only when an auto replay was triggered, and followNum grows by
					// that count; otherwise the cache is cleared. For example, two follows with
					// one already cached raise followNum by 1.
					if(isReplay == true){
						int addFollowNum = 0;
						for(int i = 0,max = followPlayerList.Count; i < max; ++i){
							var player = followPlayerList[i].BattlePlayerLink;
							if(_isFollow(player) != true){
								if(m_execAutoReplay == true){
									var userFollow = new UserFollowProfile();
									userFollow.profile = player.PlayerInfoLink.user.ToProfile();
									Main.CacheData.ObservableUserData.Follow.Add(userFollow);
								}
								addFollowNum++;
							}
						}
						Main.CacheData.ObservableUserData.User.followNum += addFollowNum;
						if(m_execAutoReplay == false){
							Main.CacheData.ObservableUserData.Follow.Clear();
						}
					}else{
						// Writes the cached followNum plus the number of ids sent into the battle
						// result's user, e.g. 10 + 2 = 12, then clears the follow cache.
						int followCount = request.followUserId.Count;
						if(followCount > 0){
							int followNum = Main.CacheData.ObservableUserData.User.followNum;
							var result = AcBattleGuiController.GetBattleResult();
							if(result != null){
								result.user.followNum = followNum + followCount;
							}

							Main.CacheData.ObservableUserData.Follow.Clear();
						}
					}
					m_requestState = ERequestState.Complete;
				},
				(System.Exception e)=>{
					m_requestState = ERequestState.Complete;
				}
			);
			// Both handlers set Complete, so this coroutine, and every scene change
			// waiting on m_requestState, stays pending until the request succeeds or fails.
			while(m_requestState != ERequestState.Complete){
				yield return 0;
			}
		}
	}
	/// <summary>
	/// In a normal battle, the owner battle player's user id; in replay or spectate, the logged-in
	/// user's id.
	/// </summary>
	private int _getOwnerUserId(){return((AcBattleController.IsReplayOrSpectate() == false) ? AcBattlePlayerManager.GetBattlePlayerOwnerUserId() : Singleton<AcGameStatus>.Instance.userId);}
	/// <summary>
	/// Members with GroupId 1 fill rows from index 0 and GroupId 2 from index 3, in list order.
	/// Returns false if either array is null or empty.
	/// </summary>
	private bool _setupInfo(AcBattlePlayer[] aBattlePlayerList, AcBattlePlayer aBattlePlayerOwner){
		if(LcUtility.IsNullOrEmptyArray(m_resultInfoPlayerList) == true){
			return(false);
		}
		if(LcUtility.IsNullOrEmptyArray(aBattlePlayerList) == true){
			return(false);
		}

		// ai user
		bool dispAi = this._isDispAiIcon();

		// blue team
		var teamFirst = aBattlePlayerList.Where(elm => elm.GroupId == 1).ToArray();
		if(LcUtility.IsNullOrEmptyArray(teamFirst) == false){
			for(int i = 0; i < teamFirst.Length; i++){
				m_resultInfoPlayerList[i].Setup(teamFirst[i], this._isFollow(teamFirst[i]), dispAi);
			}
		}
		var teamSecond = aBattlePlayerList.Where(elm => elm.GroupId == 2).ToArray();
		if(LcUtility.IsNullOrEmptyArray(teamSecond) == false){
			for(int i = 0; i < teamSecond.Length; i++){
				m_resultInfoPlayerList[i + 3].Setup(teamSecond[i], this._isFollow(teamSecond[i]), dispAi);
			}
		}
		return(true);
	}
	/// <summary>
	/// True when the player's user id is in the cached follow list; false when any link is missing.
	/// </summary>
	private bool _isFollow(AcBattlePlayer aBattlePlayer){
		if(aBattlePlayer == null){return(false);}
		if(aBattlePlayer.PlayerInfoLink == null){return(false);}
		if(aBattlePlayer.PlayerInfoLink.user == null){return(false);}
		return(Main.CacheData.ObservableUserData.Follow.List().Any(e => e.profile.userId == aBattlePlayer.PlayerInfoLink.user.userId));
	}
	/// <summary>
	/// Excludes the owner, players already followed and bots flagged by the AI icon. When the rank
	/// hides the AI icon, bots are not excluded here.
	/// </summary>
	private bool _canFollow(AcBattlePlayer aBattlePlayer){
		if(aBattlePlayer == null){return(false);}
		if(aBattlePlayer.PlayerInfoLink == null){return(false);}
		if(aBattlePlayer.PlayerInfoLink.user == null){return(false);}
		if(aBattlePlayer.PlayerInfoLink.user.userId == this._getOwnerUserId()){return(false);}
		if(this._isDispAiIconPlayer(aBattlePlayer) == true){return(false);}
		return(Main.CacheData.ObservableUserData.Follow.List().Any(e => e.profile.userId == aBattlePlayer.PlayerInfoLink.user.userId) == false);
	}

	/// <summary>
	/// Rows are filled and sorted before the open tween plays. The state stays Opening until that
	/// tween's end callback sets Open.
	/// </summary>
	private void _openResult(){
		LcUtility.SetIsGameObjectActiveArray(m_goResultButtonList, true);
		AcGameUtility.SetIsEnableTweenList(m_twListClose, false);
		if(m_goTwTarget.activeSelf == false){
			m_goTwTarget.SetActive(true);
		}

		this._setupInfoResult();

		// Activates exactly one result mark for Win, Loss or Draw, and none for any other value.
		var result = AcBattleController.GetBattleResult();
		if(result == BattleResult.Win){
			LcUtility.SetIsGameObjectActive(m_goWinLoseDrawList[0], true);
		}else if(result == BattleResult.Loss){
			LcUtility.SetIsGameObjectActive(m_goWinLoseDrawList[1], true);
		}else if(result == BattleResult.Draw){
			LcUtility.SetIsGameObjectActive(m_goWinLoseDrawList[2], true);
		}
		AcGameUtility.PlayTweenListBegining(m_twListOpen, true);
		AcAudioManager.ScriptOnlyPlayShowScoreWindow();

		// Next appears only in multi and replay battles; spectate and every other mode show Exit
		// alone, and Like and Follow stay hidden until the honor view.
		if(AcBattleController.IsMulti() == true || AcBattleController.IsReplay() == true){
			LcUtility.SetIsGameObjectActive(m_btnResultNext.gameObject, true);
			LcUtility.SetIsGameObjectActive(m_btnResultExit.gameObject, false);
			LcUtility.SetIsGameObjectActive(m_btnResultLikeIt.gameObject, false);
			LcUtility.SetIsGameObjectActive(m_btnResultFollow.gameObject, false);
		}else if(AcBattleController.IsSpectate() == true){
			LcUtility.SetIsGameObjectActive(m_btnResultNext.gameObject, false);
			LcUtility.SetIsGameObjectActive(m_btnResultExit.gameObject, true);
			LcUtility.SetIsGameObjectActive(m_btnResultLikeIt.gameObject, false);
			LcUtility.SetIsGameObjectActive(m_btnResultFollow.gameObject, false);
		}else{
			LcUtility.SetIsGameObjectActive(m_btnResultNext.gameObject, false);
			LcUtility.SetIsGameObjectActive(m_btnResultExit.gameObject, true);
			LcUtility.SetIsGameObjectActive(m_btnResultLikeIt.gameObject, false);
			LcUtility.SetIsGameObjectActive(m_btnResultFollow.gameObject, false);
		}

		// Only replays show the replay window and start the countdown; the coroutine handle is
		// kept for Exit.
		if(AcBattleController.IsReplay() == true){
			LcUtility.SetIsGameObjectActive(m_goReplayWindow, true);
			m_autoReplay = StartCoroutine(_crtnWaitAutoReplayDelay());
		}

		m_resultViewState = EResultViewState.Score;
		// Activates the marker for the player's own side. When the owner's group id is 2, the
		// positions of side markers 0 and 1 are swapped.
		LcUtility.SetIsGameObjectActive(m_goGroupSideList[(int)AcBattlePlayerManager.GetMyGroupSideIndex()], true);
		var pNativeGroupId = AcBattlePlayerManager.GetBattlePlayerOwnerGroupId();
		if(pNativeGroupId == 2){
			var pu = m_goGroupSideList[0].transform.position;
			m_goGroupSideList[0].transform.position = m_goGroupSideList[1].transform.position;
			m_goGroupSideList[1].transform.position = pu;
		}

		m_windowState = EWindowState.Opening;
	}
	/// <summary>
	/// Takes at most three members per team; extra members are ignored, and slots without a member
	/// keep their earlier setup.
	/// </summary>
	private bool _setupInfoResult(){
		// ai user
		bool dispAi = this._isDispAiIcon();
		// blue team
		var teamMemberList = AcBattlePlayerManager.GetTeamMemberList(EGroupId.Blue, false);
		for(int i = 0; i < 3; i++){
			if(i < teamMemberList.Count){
				m_resultInfoPlayerList[i].Setup(teamMemberList[i], this._isFollow(teamMemberList[i]), dispAi);
			}
		}
		// red team
		teamMemberList = AcBattlePlayerManager.GetTeamMemberList(EGroupId.Red, false);
		for(int i = 0; i < 3; i++){
			if(i < teamMemberList.Count){
				m_resultInfoPlayerList[i + 3].Setup(teamMemberList[i], this._isFollow(teamMemberList[i]), dispAi);
			}
		}
		for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
			m_resultInfoPlayerList[i].OpenResult();
		}
		//--------------------------------
		//バトル時間表示
		var time = AcBattleController.GameTimer;
		m_txtTime.text = (string)(StringBufferTemporary.Sbt.i + StringBufferTemporary.Sbt.ToStringBuilder((int)time / 60, 2) + ':' + StringBufferTemporary.Sbt.ToStringBuilder((int)time % 60, 2));
		this._sortBattlePoint(0);
		this._sortBattlePoint(3);

		// Deactivating and then reactivating the team roots makes Unity run their disable and
		// enable handling again after the reorder.
		LcUtility.SetIsGameObjectActiveArray(m_goTeamRootList, false);
		LcUtility.SetIsGameObjectActiveArray(m_goTeamRootList, true);
		return(true);
	}
	/// <summary>
	/// False when no user is cached or the rank is Bronze 1–3 or Silver 1–3; true for any other
	/// rank.
	/// </summary>
	private bool _isDispAiIcon() {
		if(Main.CacheData.ObservableUserData.User == null) {
			return false;
		}
		var battleRank = Main.CacheData.ObservableUserData.User.battleRank;
		if(battleRank == BattleRank.BRONZE1
		 || battleRank == BattleRank.BRONZE2
		 || battleRank == BattleRank.BRONZE3
		 || battleRank == BattleRank.SILVER1
		 || battleRank == BattleRank.SILVER2
		 || battleRank == BattleRank.SILVER3) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// True only when AI icons are shown and the player's info marks it as a bot.
	/// </summary>
	private bool _isDispAiIconPlayer(AcBattlePlayer aPlayer) {
		if(!this._isDispAiIcon()) {
			return false;
		}
		return aPlayer != null
		 && aPlayer.PlayerInfoLink != null
		 && aPlayer.PlayerInfoLink.isBot;
	}
	/// <summary>
	/// Swap sort over the three entries from aStartIndex, comparing pairs (0,1), (0,2), (1,2).
	/// Higher battle points come first, then more kills, then the higher player index. Points 5, 9,
	/// 9 with kills -, 2, 4 become 9/k2, 5, 9/k4, then 9/k4, 5, 9/k2, then 9/k4, 9/k2, 5.
	/// </summary>
	private void _sortBattlePoint(int aStartIndex){
		for(int iMember = aStartIndex; iMember < (aStartIndex + 2); iMember++){
			for(int jMember = iMember + 1; jMember < (aStartIndex + 3); jMember++){
				bool isChangeTarget = false;
				if(m_resultInfoPlayerList[iMember].GetBattlePoint() == m_resultInfoPlayerList[jMember].GetBattlePoint()){
					if(m_resultInfoPlayerList[iMember].GetKillCount() == m_resultInfoPlayerList[jMember].GetKillCount()){
						isChangeTarget = m_resultInfoPlayerList[iMember].GetPlayerIndex() < m_resultInfoPlayerList[jMember].GetPlayerIndex();
					}else{
						isChangeTarget = m_resultInfoPlayerList[iMember].GetKillCount() < m_resultInfoPlayerList[jMember].GetKillCount();
					}
				}else{
					isChangeTarget = m_resultInfoPlayerList[iMember].GetBattlePoint() < m_resultInfoPlayerList[jMember].GetBattlePoint();
				}
				if(isChangeTarget == true){
					var swapObj = m_resultInfoPlayerList[iMember];
					m_resultInfoPlayerList[iMember] = m_resultInfoPlayerList[jMember];
					m_resultInfoPlayerList[jMember] = swapObj;
				}
			}
		}
		// Sibling order is set to match the sorted array, so the display follows the ranking.
		for(int i = 0; i < 3; i++){
			m_resultInfoPlayerList[aStartIndex + i].TransformLink.SetSiblingIndex(i);
		}
	}
	/// <summary>
	/// The limit comes from the follower count; a missing user counts as zero follows and
	/// followers. Returns false and shows the warning only when follows plus pending pushes exceed
	/// the limit, e.g. limit 50, follows 49 and 2 pushed gives 51 &gt; 50. With nothing pushed it
	/// passes even when already over the limit.
	/// </summary>
	private bool _checkOverflowFollow(){
		var followNum = (Singleton<AcGameStatus>.Instance.user != null) ? Singleton<AcGameStatus>.Instance.user.followNum : 0;
		var followerNum = (Singleton<AcGameStatus>.Instance.user != null) ? Singleton<AcGameStatus>.Instance.user.followerNum : 0;
		var followLimit = AcGameUtility.GetFollowLimit(followerNum);
		int pushCount = 0;
		for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
			if(m_resultInfoPlayerList[i].IsPushedFollow == true){++pushCount;}
		}

		if(pushCount == 0 && followLimit < followNum){
			m_twtgtFollowLimit.SetIsTargetActive(false);
			return(true);
		}
		else if(followLimit < (followNum + pushCount)){
			m_twtgtFollowLimit.SetIsTargetActive(true);
			m_twgrpFollowLimit.Play(true);
			return(false);
		}

		m_twtgtFollowLimit.SetIsTargetActive(false);
		return(true);
	}
	#endregion	//PRIVATE_METHOD

	#region EVENT_LISTENER
	/// <summary>
	/// The first press switches rows to honor, hides the subtitle children and shows Follow if any
	/// row can be followed. A press in the honor view is blocked by the follow limit; otherwise it
	/// closes with tweens.
	/// </summary>
	public void OnClickNext(){
		if(m_resultViewState == EResultViewState.Score){
			for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
				m_resultInfoPlayerList[i].OpenResultHonor();
			}

			for(int i = 0,max = m_goSubTitle.transform.childCount; i < max; ++i){
				m_goSubTitle.transform.GetChild(i).gameObject.SetActive(false);
			}
			bool canFollow = false;
			for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
				if(this._canFollow(m_resultInfoPlayerList[i].BattlePlayerLink) == true){
					canFollow = true;
					break;
				}
			}

			// In replay or spectate, Exit replaces Next and Like stays hidden. Elsewhere Next
			// stays, and Like shows only in non-custom battles when some row is another user not
			// flagged as AI.
			if(AcGameUtility.IsReplayOrSpectateBattle() == true){
				LcUtility.SetIsGameObjectActive(m_btnResultNext.gameObject, false);
				LcUtility.SetIsGameObjectActive(m_btnResultExit.gameObject, true);
				LcUtility.SetIsGameObjectActive(m_btnResultLikeIt.gameObject, false);
				LcUtility.SetIsGameObjectActive(m_btnResultFollow.gameObject, canFollow);
			}else{
				bool canDispLike = false;
				if(AcBattleController.IsCustomBattle == false){
					for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
						if(m_resultInfoPlayerList[i] == null){continue;}
						if(m_resultInfoPlayerList[i].BattlePlayerLink == null){continue;}
						if(m_resultInfoPlayerList[i].BattlePlayerLink.PlayerInfoLink == null){continue;}
						if(m_resultInfoPlayerList[i].BattlePlayerLink.PlayerInfoLink.user == null){continue;}
						var player = m_resultInfoPlayerList[i].BattlePlayerLink;
						if(player.PlayerInfoLink.user.userId == this._getOwnerUserId()){continue;}
						if(this._isDispAiIconPlayer(player) == true){continue;}
						canDispLike = true;
						break;
					}
				}
				LcUtility.SetIsGameObjectActive(m_btnResultLikeIt.gameObject, canDispLike);
				LcUtility.SetIsGameObjectActive(m_btnResultFollow.gameObject, canFollow);
			}

			m_resultViewState = EResultViewState.Honor;
		}else if(m_resultViewState == EResultViewState.Honor){
			if(this._checkOverflowFollow() == false){
				return;
			}

			// Runs when the close tweens finish, then waits for the honor request before starting
			// the result sequence.
			AcGameUtility.RegistTweenListEndCallback(m_twListClose, () => {
				StartCoroutine("_waitAndCallResultRoot");
			});
			this._close(false);
		}
	}

	/// <summary>
	/// Works as a toggle: if any row has good pushed, all rows are cleared; otherwise every row's
	/// good button is pressed.
	/// </summary>
	public void OnClickLikeIt(){
		bool isPushGood = false;
		for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
			if(m_resultInfoPlayerList[i].IsPushedGood == true){
				isPushGood = true;
				break;
			}
		}

		if(isPushGood == true){
			for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
				m_resultInfoPlayerList[i].ClearPushedGood();
			}
		}else{
			for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
				m_resultInfoPlayerList[i].OnButtonGood();
			}
		}
	}

	/// <summary>
	/// Blocked while the follow limit is exceeded. The countdown is stopped so it cannot start a
	/// replay after exit. _close runs first so it sets m_requestState before the wait loop reads
	/// it.
	/// </summary>
	public void OnClickExit(){
		if(this._checkOverflowFollow() == false){
			return;
		}

		if(m_autoReplay != null){
			StopCoroutine(m_autoReplay);
			m_autoReplay = null;
		}
		this._close(false);
		StartCoroutine(this._waitAndChangeScene("Main"));
	}

	/// <summary>
	/// The same toggle for follow, then the limit check shows or hides the warning for the new
	/// pushes.
	/// </summary>
	public void OnClickFollow(){
		bool isPushGood = false;
		for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
			if(m_resultInfoPlayerList[i].IsPushedFollow == true){
				isPushGood = true;
				break;
			}
		}

		if(isPushGood == true){
			for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
				m_resultInfoPlayerList[i].ClearPushedFollow();
			}
		}else{
			for(int i = 0; i < m_resultInfoPlayerList.Length; i++){
				var playerInfo = m_resultInfoPlayerList[i];
				playerInfo.OnButtonFollow();
			}
		}

		CheckOverflowFollow();
	}
	/// <summary>
	/// Registered on the open tweens in _initializeMember.
	/// </summary>
	private void _cbWindowOpen(){
		m_windowState = EWindowState.Open;
	}
	/// <summary>
	/// Registered on the close tweens in _initializeMember.
	/// </summary>
	private void _cbWindowClose(){
		m_windowState = EWindowState.Close;
	}
	/// <summary>
	/// Yields before counting, so time is added from the next frame. The fill is elapsed over
	/// delay, e.g. 3.5 / 7 = 0.5, and frozen while the limit is exceeded.
	/// </summary>
	private IEnumerator _crtnWaitAutoReplayDelay(){
		m_elapsedTimeAutoReplay = 0.0f;
		while(m_elapsedTimeAutoReplay < m_autoReplayDelay){
			yield return null;
			if(_checkOverflowFollow() == true){
				m_elapsedTimeAutoReplay += AcGameTimer.Game.unscaledDeltaTime;
				m_imgAutoReplayDelay.fillAmount = m_elapsedTimeAutoReplay / m_autoReplayDelay;
			}
		}
		m_imgAutoReplayDelay.fillAmount = 1.0f;
		this._playNextReplay();
		yield break;
	}

	/// <summary>
	/// Starts the next replay without waiting; the countdown may still finish later, but
	/// _playNextReplay then returns at its guard.
	/// </summary>
	public void OnButtonAutoReplay(){
		if(_checkOverflowFollow() == false){
			return;
		}
		_playNextReplay();
	}

	/// <summary>
	/// The flag is set before the replay-info check, so with no replay info nothing happens, and
	/// later calls return at the guard too.
	/// </summary>
	private void _playNextReplay(){
		if(m_execAutoReplay == true){
			return;
		}
		m_execAutoReplay = true;
		if(Singleton<AcGameStatus>.Instance.replayGame == null
		|| Singleton<AcGameStatus>.Instance.replayGame.replayInfo == null){
			return;
		}

		var battleId = Singleton<AcGameStatus>.Instance.replayGame.replayInfo.battleId;
		// Its result picks "Game" to continue with the next battle or "Main" to leave; the close
		// and the scene change then run as on Exit.
		bool isAuto = Singleton<AcGameStatus>.Instance.UpdateNextBattleInfo(battleId);
		var sceneName = (isAuto == false) ? "Main" :"Game";
		AcGameStatus.ResetHomeCustomRule();
		this._close(false);
		StartCoroutine(this._waitAndChangeScene(sceneName));
	}

	/// <summary>
	/// Waits for the honor request to succeed or fail before the scene transition.
	/// </summary>
	private IEnumerator _waitAndChangeScene(string nextSceneName){
		while(m_requestState != ERequestState.Complete){
			yield return null;
		}
		Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransition(nextSceneName);
	}

	/// <summary>
	/// Waits for the honor request before handing over to the result root.
	/// </summary>
	private IEnumerator _waitAndCallResultRoot(){
		while(m_requestState != ERequestState.Complete){
			yield return null;
		}
		AcBattleGuiResultRoot.StartResultSequence();
	}
	#endregion	//EVENT_LISTENER

	#endregion	//METHOD
}
#endregion	//CLASS
