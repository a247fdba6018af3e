/// <summary>
/// AC専用ネットワーク 送受信
/// </summary>
public static class AcNetworkController
{
	/// <summary>
	/// The one manager that every member forwards to. It is set by SetNetwork, and most members
	/// dereference it without a null check, so they throw NullReferenceException if called before
	/// SetNetwork. Only IsOnline and Close test it for null first.
	/// </summary>
	private static AcNetworkManager m_network;

	/// <summary>
	/// マネージャオブジェクトをセットする。
	/// </summary>
	/// <param name="aNetwork"></param>
	public static void SetNetwork( AcNetworkManager aNetwork )
	{
		// Plain assignment: a manager set earlier is overwritten without Close being called on it
		// here. Any later call uses the new instance.
		m_network = aNetwork;
	}

	/// <summary>
	/// 通信が途切れているか
	/// </summary>
	/// <returns></returns>
	public static bool IsHeartbeatOver()
	{
		// Pure forward to the manager. Like most queries in this class, it throws if SetNetwork
		// has not run yet.
		return m_network.IsHeartbeatOver();
	}

	/// <summary>
	/// The public name ends in "Timer" but it forwards to the manager's ResetHeartbeatTime. Search
	/// for both names when tracing heartbeat reset logic.
	/// </summary>
	public static void ResetHeartbeatTimer()
	{
		m_network.ResetHeartbeatTime();
	}

	public static void StopSendHeartbeat()
	{
		m_network.StopSendHeartbeat();
	}

	/// <summary>
	/// 通信中か
	/// </summary>
	/// <returns></returns>
	public static bool IsOnline()
	{
		// The short-circuit && means a null manager yields false instead of throwing. That makes
		// this the query to check before calling the unguarded members.
		return ( m_network != null && m_network.IsOnline() );
	}
	#region Room check alarm
	/// <summary>部屋切れ監視を担当する方か</summary>
	public static bool IsGameRoomLost()
	{
		// Forwarded as-is. The result is whatever the manager last recorded, which SetGameRoomLost
		// below can set from a received room-check result.
		return m_network.IsGameRoomLost();
	}

	/// <summary>部屋切れ監視信号の受信結果</summary>
	public static void SetGameRoomLost( bool isLost )
	{	
		// Writes the lost flag into the manager, and IsGameRoomLost reads it back. Nothing in this
		// class clears it, so any reset must also go through this setter or the manager.
		m_network.SetGameRoomLost( isLost );
	}
	#endregion Room check alarm

	public static System.Collections.Generic.List<int> RealPlayerIds
	{
		get
		{
			// The getter returns whatever list the manager's property returns. Adding or removing
			// entries on it affects whatever that list object is shared with.
			return m_network.RealPlayerIds;
		}
	}

	/// <summary>
	/// ホストユーザーか？
	/// </summary>
	/// <returns></returns>
	public static bool IsHost()
	{
		// IsHost and IsHostUser below forward to two different manager methods. They are separate
		// queries here and are not aliases of each other.
		return (m_network.IsHost());
	}

	public static bool IsClient()
	{
		// Forwards to the manager's own client check. This class does not derive it from IsHost or
		// IsServer, so any relation between the three lives in the manager.
		return (m_network.IsClient());
	}

	public static bool IsServer()
	{
		return ( m_network.IsServer() );
	}

	public static bool IsReplay()
	{
		return ( m_network.IsReplay() );
	}

	/// <summary>
	/// ホストユーザーか。
	/// </summary>
	/// <returns></returns>
	public static bool IsHostUser()
	{
		return ( m_network.IsHostUser() );
	}

	/// <summary>
	/// ルームIDを取得する。
	/// </summary>
	/// <returns></returns>
	public static string GetRoomId()
	{
		return m_network.RoomId;
	}

	/// <summary>
	/// カスタムバトルか？
	/// </summary>
	/// <returns></returns>
	public static bool IsCustomBattle()
	{
		return m_network.IsCustomBattle;
	}

	public static bool IsEventBattle()
	{
		// Compares the manager's BattleType against EVENT. This and IsCompeBattle cannot both be
		// true, and both are false for any other battle type.
		return m_network.BattleType == common.BattleType.EVENT;
	}

	public static bool IsCompeBattle()
	{
		return m_network.BattleType == common.BattleType.COMPETITION;
	}

	/// <summary>
	/// バトルタイプを取得する。
	/// </summary>
	/// <returns></returns>
	public static common.BattleType GetBattleType()
	{
		// Returns the same value that IsEventBattle and IsCompeBattle compare, so those two are
		// shorthand for equality tests on this result.
		return m_network.BattleType;
	}

	/// <summary>
	/// サーバーとの接続が切れているか？
	/// </summary>
	/// <returns>切れているtrue。それ以外false。</returns>
	public static bool IsConnectionLost()
	{
		return m_network.IsConnectionLost();
	}

	/// <summary>
	/// サーバーとの接続を切れた状態にする。
	/// </summary>
	public static void SetConnectionLost()
	{
		// Only sets the lost state in the manager. It does not call Close or clear any callbacks,
		// so subscribers stay attached while a relogin is prepared.
		m_network.SetConnectionLost();
	}

	/// <summary>
	/// 再接続の準備をする。
	/// </summary>
	public static void OnPrepareRelogin()
	{
		// Relogin steps are plain forwards. Any required order among OnPrepareRelogin,
		// OnStartRelogin and IsDuringRelogin is enforced, if at all, inside the manager.
		m_network.OnPrepareRelogin();
	}

	/// <summary>
	/// 再接続を開始する。
	/// </summary>
	public static void OnStartRelogin()
	{
		m_network.OnStartRelogin();
	}

	/// <summary>
	/// 再接続中か?
	/// </summary>
	/// <returns></returns>
	public static bool IsDuringRelogin()
	{
		return m_network.IsDuringRelogin();
	}

	/// <summary>
	/// マルチ送信用の内部カウンタを取得する。
	/// </summary>
	public static int GetSuspendCount()
	{
		// Read-only view of the manager's SuspendCount. This class never changes it.
		return m_network.SuspendCount;
	}

	/// <summary>
	/// 自分のステート状態情報をヘッダに埋め込む形でセットしておく
	/// </summary>
	public static void SetHeaderPlayerState( structure.HeaderPlayerState aState )
	{
		// The state is handed to the manager for embedding in outgoing packet headers. It applies
		// to sends made after this call, not to packets already built.
		m_network.SetHeaderPlayerState( aState );
	}

	public static void ResetResendPacketCache()
	{
		// Clears the manager's cache of packets kept for resending.
		// RemoveSendPacketCacheWithFromId below removes only one sender's entries instead.
		m_network.ResetResendPacketCache();
	}

	/// <summary>
	/// 再送可能回数を指定された値に変更する。
	/// </summary>
	/// <param name="value">1以上の整数。</param>
	public static void SetPacketResendTimesLimit(int value)
	{
		// The documented range is 1 or more, but no check is made here; the value goes to the
		// manager unchanged.
		m_network.SetPacketResendTimesLimit(value);
	}

	/// <summary>通信を遮断する。</summary>
	public static void Reset()
	{
		// Reset is an alias: it does exactly what Close does, including the callback reset.
		Close();
	}

	/// <summary>
	/// 動作を停止させる。
	/// </summary>
	public static void Close()
	{
		// Close resets only the three per-session callbacks, ResJoinGame, ResJoinGameAudience and
		// Relogin, to no-op lambdas. Their old subscribers are dropped, and raising them later
		// does nothing instead of throwing. Every other event keeps its subscribers across Close.
		ResJoinGameCallback		= ( a ) => { };
		ResJoinGameAudienceCallback	= ( a ) => { };
		ReloginCallback				= ( a ) => { };
		// The null test lets Close and Reset run before SetNetwork, in which case only the
		// callback reset happens.
		if ( m_network != null )
		{
			m_network.Close();
		}
	}

	/// <summary>
	/// リプレイデータをセットする。
	/// </summary>
	/// <param name="list"></param>
	/// <param name="totalNum">リプレイパケットの総数</param>
	public static void SetReplayData( System.Collections.Generic.List<structure.BattleReplayData> list, int totalNum )
	{
		// totalNum is the total replay packet count and is stored alongside the list.
		// getReplayPacketTotalNum reads it back from the manager's replayPacketTotalNum.
		m_network.SetReplayData( list, totalNum );
	}

	/// <summary>
	/// リプレイパケットの総数を取得する。
	/// </summary>
	/// <returns></returns>
	public static int getReplayPacketTotalNum()
	{
		return m_network.replayPacketTotalNum;
	}

	/// <summary>
	/// リプレイデータをロード中か
	/// </summary>
	/// <returns></returns>
	public static bool isLoadReplay()
	{
		// Forwarded query on the manager's replay loading state. Together with canPlayReplay it
		// lets callers wait until SetReplayData has been applied.
		return m_network.isLoadReplay();
	}

	/// <summary>
	/// リプレイ開始が可能か？
	/// </summary>
	/// <returns>開始可能なら true。それ以外 false。</returns>
	public static bool canPlayReplay()
	{
		return m_network.canPlayReplay();
	}

	/// <summary>
	/// リプレイデータをクリアする。
	/// </summary>
	public static void clearReplayData()
	{
		// Clears replay data in the manager. Whether the total count is reset too is decided
		// there, not here.
		m_network.clearReplayData();
	}

	/// <summary>
	/// リプレイデータを返す。
	/// </summary>
	public static System.Collections.Generic.List<structure.BattleReplayData> ReplayData
	{
		get
		{
			// Returns the manager's replay list object as-is.
			return m_network.ReplayData;
		}
	}

	public static AcNetworkManager.UserInfo RegistUser( System.Net.IPEndPoint aSender, int aHeroId, int aCostumeId, bool aIsBot )
	{
		// Registers the sender endpoint with hero id, costume id and bot flag, and returns the
		// manager's UserInfo. GetRegistedUser looks it up later by the same endpoint.
		return m_network.RegistUser( aSender, aHeroId, aCostumeId, aIsBot );
	}

	/// <summary>
	/// 登録ユーザーを取得する。
	/// </summary>
	/// <returns></returns>
	public static AcNetworkManager.UserInfo GetRegistedUser( System.Net.IPEndPoint aSender )
	{
		// Lookup by endpoint only. The result for an endpoint never passed to RegistUser comes
		// from the manager.
		return m_network.GetRegistedUser( aSender );
	}

	/// <summary>
	/// バトルを開始する。
	/// </summary>
	/// <param name="aHostId"></param>
	public static System.Collections.IEnumerator BeginBattle
	(
		structure.Player aPlayer,
		string aBattleId,
		int aHostId,
		common.BattleType aBattleType,
		System.Collections.Generic.List<structure.Player> aBotPlayers,
		System.Action<message.ResJoinGame> aCallback
	)
	{
		// The callback is assigned, not added, so it replaces every earlier ResJoinGame
		// subscriber. It is stored before Begin so that a response routed through onReceivePacket
		// reaches this caller.
		ResJoinGameCallback = aCallback;
		// Whatever Begin returns is yielded to the coroutine runner. SendJoinGame runs only when
		// the runner resumes this enumerator after that yield.
		yield return m_network.Begin( aPlayer, aBattleId, aHostId, aBattleType );
		// A null callback means no join request is sent. The session is still begun through Begin,
		// but SendJoinGame is skipped.
		if ( aCallback != null )
		{
			// aHostId and the bot list are handed to the manager's SendJoinGame, which builds and
			// sends the join request itself.
			m_network.SendJoinGame( aHostId, aBotPlayers );
		}
	}

	/// <summary>
	/// リプレイを開始する。
	/// </summary>
	public static void BeginReplay( string aBattleId, bool aIsCustom )
	{
		// Two overloads exist. This one passes a custom-battle flag to the manager, and the next
		// passes a full BattleType.
		m_network.BeginReplay( aBattleId, aIsCustom );
	}

	/// <summary>
	/// リプレイを開始する。
	/// </summary>
	public static void BeginReplay( string aBattleId, common.BattleType aBattleType )
	{
		m_network.BeginReplay( aBattleId, aBattleType );
	}

	/// <summary>
	/// 観戦を開始する。
	/// </summary>
	/// <param name="aHostId"></param>
	public static System.Collections.IEnumerator BeginAudience
	(
		structure.Profile aProfile,
		string aBattleId,
		int aHostId,
		common.BattleType aBattleType,
		System.Action<message.ResJoinGameAudience> aCallback
	)
	{
		// As in BeginBattle, this replaces all ResJoinGameAudience subscribers with the caller's
		// callback before the manager starts the audience session.
		ResJoinGameAudienceCallback = aCallback;
		// The audience join request goes out only after the runner resumes past this yield, and
		// only for a non-null callback.
		yield return m_network.BeginAudience( aProfile, aBattleId, aHostId, aBattleType );
		if ( aCallback != null )
		{
			m_network.SendJoinGameAudience();
		}
	}

	/// <summary>
	/// 本物プレイヤー情報登録
	/// </summary>
	public static void RegistRealPlayer( structure.Player aPlayer )
	{
		// RegistRealPlayer and UnregistRealPlayer forward to the manager, which owns the
		// real-player set that RealPlayerIds exposes.
		m_network.RegistRealPlayer( aPlayer );
	}

	/// <summary>
	/// 本物プレイヤー情報解除
	/// </summary>
	public static void UnregistRealPlayer( structure.Player aPlayer )
	{
		m_network.UnregistRealPlayer( aPlayer );
	}

	public static float GetUserHeartbeatTimer( int aUserId )
	{
		// Returns the manager's per-user heartbeat timer value for the given user id.
		return m_network.GetUserHeartbeatTimer( aUserId );
	}
	
	public static void RemoveSendPacketCacheWithFromId( int aFromUserId )
	{
		// Drops cached outgoing packets whose sender id equals aFromUserId, leaving other senders'
		// cached packets in place.
		m_network.RemoveSendPacketCacheWithFromId( aFromUserId );
	}

	#region プレイヤー交代
	/// <summary>
	/// プレイヤー交代条件を満たした接続断検出時/接続断確定時に送信する
	/// </summary>
	public static void SendReqAltPlayer( int aClientId )
	{
		// Builds the alternate-player request carrying only the client id.
		message.ReqAltPlayer data = new message.ReqAltPlayer();

		data.userId = aClientId;

		// The manager's AlterPlayer is called before the request is sent, so local state already
		// reflects the replacement when the packet goes out. The call then resolves to the
		// SendReqAltPlayer(message.ReqAltPlayer) overload, not back into this method.
		m_network.AlterPlayer( aClientId );
		SendReqAltPlayer( data );
	}
	#endregion

	#region プレイヤー復帰
	/// <summary>
	/// 切断前にアプリケーション終了していた場合に送信する
	/// </summary>
	public static void SendResPlayerReturn( int aClientId )
	{
		// The reply carries two resume indices, each the larger of the returning client's count
		// and this side's own send count.
		message.ResPlayerReturn data = new message.ResPlayerReturn();

		data.userId		   = aClientId;

		int ReqUserPacketIndex = m_network.GetUserPacketCount( aClientId );
		int mySendPacketIndex  = m_network.SendPacketCount;
		// The index is max(client count, own count). For example, a client count of 120 and own
		// count of 95 give 120, and a client count of 80 against 95 gives 95. On a tie the own
		// count is used, which is the same number.
		data.packetIndex	   = ( ReqUserPacketIndex <= mySendPacketIndex ) ? mySendPacketIndex : ReqUserPacketIndex;

		int ReqUserGuaranteePacketIndex = m_network.GetUserGuaranteePacketCount( aClientId );
		int mySendGuaranteePacketIndex  = m_network.SendGuaranteePacketCount;
		// Same max rule applied separately to the guaranteed-delivery counters. The two indices
		// are computed independently and may come from different sides.
		data.guaranteePacketIndex       = ( ReqUserGuaranteePacketIndex <= mySendGuaranteePacketIndex ) ? mySendGuaranteePacketIndex : ReqUserGuaranteePacketIndex;
		
		// Resolves to the SendResPlayerReturn(message.ResPlayerReturn, int) overload, which sends
		// the reply to aClientId.
		SendResPlayerReturn( data, aClientId );
	}
	#endregion

	#region 受信通知
	public static void SendNtfReceiveArrivalTime( message.NtfReceiveArrivalTime aData, int aToId )
	{
		// This overload takes an explicit destination id. The one-argument
		// SendNtfReceiveArrivalTime in the Send action region calls a different manager overload
		// without one.
		m_network.SendNtfReceiveArrivalTime( aData, aToId );
	}
	#endregion

	#region ACTION
	/// <summary>
	/// アクション：攻撃開始を送信する
	/// </summary>
	public static void SendActionBeginAttack( battle.TARGET_TYPE aType, int aTargetId, int aTargetGenerateCount, ref UnityEngine.Vector3 aFrom, ref UnityEngine.Vector3 aTo, int aUserId )
	{
		// Every Send* action helper builds an MltAction through CreateMltAction and sends it with
		// SendMltAction. Vectors passed by ref reach CreateMltAction by reference, so any write it
		// makes lands in the caller's variables.
		message.MltAction data = AcNetworkUtility.CreateMltAction( aType, aTargetId, battle.ACTION_ID.BEGIN_ATTACK, aTargetGenerateCount, ref aFrom, ref aTo );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：攻撃終了を送信する
	/// </summary>
	public static void SendActionEndAttack( battle.TARGET_TYPE aType, int aTargetId, ref UnityEngine.Vector3 aFrom, ref UnityEngine.Vector3 aTo, int aUserId )
	{
		// Unlike BEGIN_ATTACK, END_ATTACK passes no target generate count, so a different
		// CreateMltAction overload is chosen.
		message.MltAction data = AcNetworkUtility.CreateMltAction( aType, aTargetId, battle.ACTION_ID.END_ATTACK, ref aFrom, ref aTo );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：ダッシュ攻撃開始を送信する
	/// </summary>
	public static void SendActionDashAttack( battle.TARGET_TYPE aType, int aTargetId, int aTargetGenerateCount, ref UnityEngine.Vector3 aFrom, ref UnityEngine.Vector3 aTo, int aUserId )
	{
		message.MltAction data = AcNetworkUtility.CreateMltAction( aType, aTargetId, battle.ACTION_ID.DASH_ATTACK, aTargetGenerateCount, ref aFrom, ref aTo );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：スキル攻撃開始を送信する
	/// </summary>
	public static void SendActionSkillAttack( int aSlotId, battle.TARGET_TYPE aType, int aTargetId, ref UnityEngine.Vector3 aFrom, ref UnityEngine.Vector3 aTo, int aUserId, int skillSequenceNo, float syncedParameter )
	{
		// The slot id takes the argument position that the attack variants use for the target
		// generate count. The sequence number, synced parameter and a trailing 0f fill the
		// remaining slots.
		message.MltAction data = AcNetworkUtility.CreateMltAction( aType, aTargetId, battle.ACTION_ID.SKILL_ATTACK, aSlotId, ref aFrom, ref aTo, skillSequenceNo, syncedParameter, 0f );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：必殺攻撃を送信する
	/// </summary>
	public static void SendActionSpecialAttack( battle.TARGET_TYPE aType, int aTargetId, ref UnityEngine.Vector3 aFrom, ref UnityEngine.Vector3 aTo, int aUserId, int skillSequenceNo, float syncedParameter )
	{
		// Same as the skill attack without a slot id or trailing 0f, so a shorter CreateMltAction
		// overload is selected.
		message.MltAction data = AcNetworkUtility.CreateMltAction( aType, aTargetId, battle.ACTION_ID.SPECIAL_ATTACK, ref aFrom, ref aTo, skillSequenceNo, syncedParameter );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：中ダメージを送信する
	/// </summary>
	public static void SendActionMidDamage( int aUserId )
	{
		// The damage, respawn, back-step and taunt helpers send only an ACTION_ID, with no target
		// or position data.
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.MID_DAMAGE );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：大ダメージを送信する
	/// </summary>
	public static void SendActionLargeDamage( int aUserId )
	{
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.LARGE_DAMAGE );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：ダッシュアクションからの被弾を送信する
	/// </summary>
	public static void SendActionDashDamage( int aUserId )
	{
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.DASH_DAMAGE );
		SendMltAction( data, aUserId );
	}

	public static void SendActionDashSkillJump( int aUserId, ref UnityEngine.Vector3 aFrom, ref UnityEngine.Vector3 aTo, UnityEngine.Vector3 speed)
	{
		// The speed vector is split into three float arguments x, y and z, in that order, after
		// the from and to positions.
		message.MltAction data = AcNetworkUtility.CreateMltAction(battle.ACTION_ID.DASH_SKILLJUMP, ref aFrom, ref aTo, speed.x, speed.y, speed.z);
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：リスポーン完了を送信する
	/// </summary>
	public static void SendActionRespawn( int aUserId )
	{
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.RESPAWN );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：装備カードの変更を送信する
	/// </summary>
	public static void SendActionEquipCard( int aSlotNo, int aUserId )
	{
		// The slot number is the only payload besides the action id. The land capture and skill
		// range helpers below use the same overload with a land id or object id.
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.EQUIP_CARD, aSlotNo );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：バックステップを送信する
	/// </summary>
	public static void SendActionBackStep( int aUserId )
	{
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.BACK_STEP );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：土地の占領を送信する
	/// </summary>
	public static void SendActionCapturingLand( int aLandId, int aUserId )
	{
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.CAPTURE_LAND, aLandId );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：ダッシュ開始を送信
	/// </summary>
	public static void SendActionDashBegin( int aUserId, ref UnityEngine.Vector3 aFrom, ref UnityEngine.Vector3 aTo )
	{
		// Only the start and end positions are sent. No target or generate count is included.
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.DASH_BEGIN, ref aFrom, ref aTo );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：挑発を送信ことを選択した
	/// </summary>
	public static void SendActionTaunt( int aUserId )
	{
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.TAUNT );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：遅延が必要なスキル範囲の実行
	/// </summary>
	public static void SendActionSkillRangeExec( int aObjId, int aUserId )
	{
		// aObjId identifies the delayed skill-range object whose execution is announced.
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.SKILL_RANGE_EXEC, aObjId );
		SendMltAction( data, aUserId );
	}

	/// <summary>
	/// アクション：打ち上げ攻撃
	/// </summary>
	public static void SendActionForceAttack( battle.TARGET_TYPE aType, int aTargetId, int aTargetGenerateCount, ref UnityEngine.Vector3 aFrom, ref UnityEngine.Vector3 aTo, int aUserId, float power, battle.ATK_ATTR attr )
	{
		// attr is cast to float to fit a float parameter slot. An underlying enum value of 2 is
		// sent as 2.0f, preceded by power and followed by a 0.
		message.MltAction data = AcNetworkUtility.CreateMltAction( aType, aTargetId, battle.ACTION_ID.FORCE_ATTACK, aTargetGenerateCount, ref aFrom, ref aTo, power, (float)attr, 0 );
		SendMltAction( data, aUserId );
	}
	#endregion ACTION

	#region DEAD
	/// <summary>
	/// デッド
	/// </summary>
	public static void SendActionDead( message.MltDamage aLastDamage, int aUserId )
	{
		// The dead message wraps the last damage received together with a battle event header and
		// the attacker's identity.
		message.MltDead data = new message.MltDead();

		data.damage = aLastDamage;

		// May be null. CreateBattleEventHeader then leaves the hero, position and elapsed-time
		// fields at their defaults.
		AcBattlePlayer	batlePlayer			= AcBattlePlayerManager.GetBattlePlayerByUserId( aUserId );
		structure.BattleEvent.Header header = CreateBattleEventHeader( batlePlayer );
		data.battleEventHeader				= header;

		// Reads aLastDamage.from_id.id, so aLastDamage and its from_id must be non-null.
		data.attackerId					    = data.damage.from_id.id;
		AcBattlePlayer	attacker			= AcBattlePlayerManager.GetBattlePlayerByUserId( data.attackerId );

		// attackerHeroId is filled only when the attacker id resolves to a battle player.
		// Otherwise it keeps the message's default value.
		if( attacker != null )
		{
			data.attackerHeroId				= attacker.BattleHeroReal.HeroRecordLink.Id;
		}
		// Sent with the dying user's id, not the attacker's.
		SendMltDead( data, aUserId );
	}
	#endregion

	#region 戦果同期
	public static void SendMltBattleScoreSync( AcBattleHeroControl aPlayer )
	{
		// aPlayer, its BattlePlayer and that player's BattlePlayerScore are all dereferenced, so
		// each must be non-null.
		AcBattlePlayer		player	= aPlayer.BattlePlayer;
		AcBattlePlayerScore score	= player.BattlePlayerScore;
		message.MltSyncBattleScore data = new message.MltSyncBattleScore();
		data.score						= score.ToBattleScoreStructure();
		// The score structure is sent under the hero control's UserId, so receivers see it as that
		// user's score.
		SendMltSyncBattleScore( data, aPlayer.UserId );
	}
	#endregion

	#region 土地同期
	/// <summary>
	/// Snapshots the full state of every land in the list, in list order, into one sync message.
	/// </summary>
	public static void SendSyncLand( System.Collections.Generic.List<AcStageLand> aLandList )
	{
		message.MltSyncLand data = new message.MltSyncLand();
		// An empty list still sends a message, with no land entries.
		for( int i = 0; i < aLandList.Count; ++i )
		{
			AcStageLand land = aLandList[i];
			structure.LandInfo info		= new structure.LandInfo();
			info.landId					= land.LandId;
			info.groupId				= land.GroupId;
			info.isCapturing			= land.IsCapturing;
			info.capturingId			= land.CapturingGroupId;
			info.isGuarding				= land.IsGuarding;
			info.areaSize				= land.AreaSize;
			// The cooldown timer is copied at the moment of sending, so receivers get the value as
			// of this call.
			info.timer					= land.CooldownTimer;
			info.completeGroupId		= land.CompleteGroupId;
			data.land.Add( info );
		}
		// Sent with user id 0 rather than a specific player's id.
		SendMltSyncLand( data, 0 );
	}
	#endregion 土地同期

	#region 土地の占領が変更されたときに送信する
	public static void SendCaptureLand( AcStageLand aLand, AcBattleHero aHero )
	{
		message.MltCaptureLand data = new message.MltCaptureLand();
		data.landId					= aLand.LandId;
		// from_id identifies the hero whose action triggered the change, separate from the list of
		// capturing heroes built next.
		data.from_id				= AcNetworkUtility.CreateTargetId( aHero );

		// Walks the land's linked list of capturing heroes from First via Next, so entries keep
		// the list's order.
		for( System.Collections.Generic.LinkedListNode<AcBattleHeroControl> hero = aLand.CapturingHeroList.First; hero != null; hero = hero.Next )
		{
			structure.Target addTarget = AcNetworkUtility.CreateTargetId( hero.Value.Hero );
			// Heroes for which CreateTargetId returns null are skipped, so entry can hold fewer
			// targets than the list has heroes.
			if( addTarget != null )
			{
				data.entry.Add( addTarget );
			}
		}
		SendMltCaptureLand( data, 0 );
	}

	public static void SendChat( string aText, int aUserId, string aExMsg = null )
	{
		// Null or empty text sends nothing at all, even when aExMsg is set.
		if( string.IsNullOrEmpty( aText ) )
		{
			return;
		}
		message.MltChat data = new message.MltChat();
		data.chat			 = aText;
        // ex_msg is assigned only for non-empty aExMsg. Otherwise the message keeps its default
        // value for that field.
        if(!string.IsNullOrEmpty( aExMsg ) )
        {
            data.ex_msg = aExMsg;
        }
		SendMltChat( data, aUserId );
	}
	#endregion 土地の占領が変更されたときに送信する

	public static void SendActionEndHeroAction( ref UnityEngine.Vector3 aFrom, ref UnityEngine.Vector3 aTo, float totalElapsedTime, int aUserId, int skillSeqNo )
	{
		// Sends the total elapsed time and the skill sequence number alongside the from and to
		// positions.
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.END_HERO_ACTION, ref aFrom, ref aTo, totalElapsedTime, skillSeqNo );
		SendMltAction( data, aUserId );
	}

	public static void SendActionRespawnState( int aUserId )
	{
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.RESPAWN_STATE );
		SendMltAction( data, aUserId );
	}

	public static void SendActionSendSkillSync( int aUserId, int skillNumber, UnityEngine.Vector3 position, UnityEngine.Vector3 to, float attackRate, int attribute, int targetId, int targetType )
	{
		// position and to are value parameters of this method, passed on by ref. Any write
		// CreateMltAction makes changes only these local copies, not the caller's vectors.
		message.MltAction data = AcNetworkUtility.CreateMltAction( battle.ACTION_ID.HERO_ACTION_SEND_SKILL, skillNumber, ref position, ref to, attackRate, attribute, targetId, targetType );
		SendMltAction( data, aUserId );
	}



	public static void ReceivePacket( datagram.GameData aPacket, System.Net.IPEndPoint aSender )
	{
		// aPacket and aPacket.data are read here before onReceivePacket's null checks, so this
		// entry point requires both to be non-null.
		if( aPacket.data.mltHeartbeat != null )
		{
			// ハートビートは受信タイマーを延長しただけのドミノでスルーされるためココでスルー
			return;
		}
		// Every packet that is not a heartbeat reaches the dispatcher, which raises at most one
		// callback.
		onReceivePacket( aPacket );
	}

	#region Received event

	/// <summary>
	/// Raised by StartRelogin with the host user id. Close and ClearCallbacks reset it to a no-op,
	/// dropping its subscribers.
	/// </summary>
	public static event System.Action<int>							ReloginCallback					= ( a ) => { }; //自身のログイン通知

	/// <summary>
	/// ホストを変更する。
	/// </summary>
	public static void ChangeHostUser(int userId)
	{
		// Forwarded to the manager. No event here is raised by this call.
		m_network.ChangeHostUser(userId);
	}

	#endregion

	/// <summary>
	/// Builds the header that SendActionDead attaches. Each field is filled only when its source
	/// exists, so a missing room or player leaves the matching fields at their defaults.
	/// </summary>
	public static structure.BattleEvent.Header CreateBattleEventHeader(AcBattlePlayer player)
	{
		structure.BattleEvent.Header   aHeader 		 = new structure.BattleEvent.Header();

		// Battle and stage ids come from the global game status room. With no room set they stay
		// at their defaults.
		if( Singleton<AcGameStatus>.Instance.battleRoom != null )
		{
			aHeader.battleId						 = Singleton<AcGameStatus>.Instance.battleRoom.battleId;
			aHeader.stageId							 = Singleton<AcGameStatus>.Instance.battleRoom.stageId;
		}
		if(player !=null){
			// Reads HeroRealLink.HeroRecordLink.Id, a longer path than the
			// BattleHeroReal.HeroRecordLink.Id used for the attacker in SendActionDead.
			aHeader.heroId							 = player.BattleHeroReal.HeroRealLink.HeroRecordLink.Id;
			aHeader.position						 = AcProtoHelper.ToProto( player.HeroLink.trans.position );
			// Elapsed time is (RuleTime - GameTimer) seconds converted to milliseconds and
			// truncated. A RuleTime of 300 and a GameTimer of 245.5 give 54.5 s, which becomes
			// 54500.
			aHeader.elapsedTimeMilliseconds			 = (long)( ( AcBattleController.RuleTime - AcBattleController.GameTimer ) * 1000 );
		}
		return	aHeader;
	}

	public static void ClearCallbacks()
	{
		// Resets the same three callbacks as Close but leaves the manager running. Use it to drop
		// session subscribers without closing the connection.
		ResJoinGameCallback		= ( a ) => { };
		ResJoinGameAudienceCallback	= ( a ) => { };
		ReloginCallback				= ( a ) => { };
	}

	/// <summary>
	/// リログを開始しますー
	/// </summary>
	/// <param name="aHostUserId"></param>
	public static void StartRelogin( int aHostUserId )
	{
		// Invokes every Relogin subscriber synchronously on the calling thread, in subscription
		// order. With none attached, the no-op default makes this do nothing.
		ReloginCallback( aHostUserId );
	}

	#region Received event
	/// <summary>
	/// Every event starts as a no-op lambda, so raising one with no subscribers does nothing
	/// instead of throwing. The Req, Ntf and Mlt events receive the sender's header userId first.
	/// Res and Psh events get only the message.
	/// </summary>
	public static event System.Action<int, message.ReqJoinGame>			ReqJoinGameCallback					= ( a, b ) => { };

	/// <summary>
	/// Assigned directly by BeginBattle, which replaces rather than adds subscribers. Reset to a
	/// no-op by Close and ClearCallbacks.
	/// </summary>
	public static event System.Action<message.ResJoinGame>				ResJoinGameCallback					= ( a ) => { };

	public static event System.Action<int, message.ReqAltPlayer>			ReqAltPlayerCallback				= ( a, b ) => { };

	public static event System.Action<message.ResAltPlayer>				ResAltPlayerCallback				= ( a ) => { };

	public static event System.Action<int, message.ReqChangeHostComplete>	ReqChangeHostCompleteCallback		= ( a, b ) => { };

	public static event System.Action<message.ResChangeHostComplete>		ResChangeHostCompleteCallback		= ( a ) => { };

	public static event System.Action<int, message.ReqJoinGameAudience>	ReqJoinGameAudienceCallback			= ( a, b ) => { };

	/// <summary>
	/// Assigned directly by BeginAudience. Like ResJoinGameCallback, it is cleared by Close and
	/// ClearCallbacks.
	/// </summary>
	public static event System.Action<message.ResJoinGameAudience>			ResJoinGameAudienceCallback			= ( a ) => { };

	public static event System.Action<int, message.ReqCheckRoomAlive>		ReqCheckRoomAliveCallback			= ( a, b ) => { };

	public static event System.Action<message.ResCheckRoomAlive>			ResCheckRoomAliveCallback			= ( a ) => { };

	public static event System.Action<int, message.ReqGameRule>			ReqGameRuleCallback					= ( a, b ) => { };

	public static event System.Action<message.ResGameRule>					ResGameRuleCallback					= ( a ) => { };

	public static event System.Action<int, message.ReqPlayerReturn>		ReqPlayerReturnCallback				= ( a, b ) => { };

	public static event System.Action<message.ResPlayerReturn>				ResPlayerReturnCallback				= ( a ) => { };

	public static event System.Action<int, message.ReqReceivedGameEnd>		ReqReceivedGameEndCallback			= ( a, b ) => { };

	public static event System.Action<message.ResReceivedGameEnd>			ResReceivedGameEndCallback			= ( a ) => { };

	public static event System.Action<message.PshGameCountdown>			PshGameCountdownCallback			= ( a ) => { };

	public static event System.Action<message.PshGameStart>				PshGameStartCallback				= ( a ) => { };

	public static event System.Action<message.PshGameEnd>					PshGameEndCallback					= ( a ) => { };

	public static event System.Action<message.PshGameTeamAppearance>		PshGameTeamAppearanceCallback		= ( a ) => { };

	public static event System.Action<message.PshGameReady>				PshGameReadyCallback				= ( a ) => { };

	public static event System.Action<message.PshAllReceivedGameEnd>		PshAllReceivedGameEndCallback		= ( a ) => { };

	public static event System.Action<message.PshSyncGame>					PshSyncGameCallback					= ( a ) => { };

	public static event System.Action<message.PshSyncLastKill>				PshSyncLastKillCallback				= ( a ) => { };

	public static event System.Action<message.PshRequestSyncHero>			PshRequestSyncHeroCallback			= ( a ) => { };

	public static event System.Action<message.PshRequestSyncGame>			PshRequestSyncGameCallback			= ( a ) => { };

	public static event System.Action<message.PshPlayerTimeOut>			PshPlayerTimeOutCallback			= ( a ) => { };

	public static event System.Action<message.PshTimeOut>					PshTimeOutCallback					= ( a ) => { };

	public static event System.Action<message.PshChangeHost>				PshChangeHostCallback				= ( a ) => { };

	public static event System.Action<message.PshGameLost>					PshGameLostCallback					= ( a ) => { };

	public static event System.Action<message.PshHostTimeOut>				PshHostTimeOutCallback				= ( a ) => { };

	public static event System.Action<int, message.NtfReceived>			NtfReceivedCallback					= ( a, b ) => { };

	public static event System.Action<int, message.NtfReceiveArrivalTime>	NtfReceiveArrivalTimeCallback		= ( a, b ) => { };

	/// <summary>
	/// Subscribers are raised only when onReceivePacket is called directly, because ReceivePacket
	/// returns before dispatch for heartbeat packets.
	/// </summary>
	public static event System.Action<int, message.MltHeartbeat>			MltHeartbeatCallback				= ( a, b ) => { };

	public static event System.Action<int, message.MltChat>				MltChatCallback						= ( a, b ) => { };

	public static event System.Action<int, message.MltPos>					MltPosCallback						= ( a, b ) => { };

	public static event System.Action<int, message.MltDamage>				MltDamageCallback					= ( a, b ) => { };

	public static event System.Action<int, message.MltSyncPlayer>			MltSyncPlayerCallback				= ( a, b ) => { };

	public static event System.Action<int, message.MltSyncLand>			MltSyncLandCallback					= ( a, b ) => { };

	public static event System.Action<int, message.MltPosSkillRangeObject>			MltPosSkillRangeObjectCallback	= ( a, b ) => { };

	public static event System.Action<int, message.MltSyncBattleScore>		MltSyncBattleScoreCallback			= ( a, b ) => { };

	public static event System.Action<int, message.MltSyncHero>			MltSyncHeroCallback					= ( a, b ) => { };

	public static event System.Action<int, message.MltCheckArrivalTime>	MltCheckArrivalTimeCallback			= ( a, b ) => { };

	public static event System.Action<int, message.MltSyncSkillObject>		MltSyncSkillObjectCallback			= ( a, b ) => { };

	public static event System.Action<int, message.MltCreateSkillObject>		MltCreateSkillObjectCallback	= ( a, b ) => { };

	public static event System.Action<int, message.MltSyncHeroBuff>		MltSyncHeroBuffCallback				= ( a, b ) => { };

	public static event System.Action<int, message.MltAction>				MltActionCallback					= ( a, b ) => { };

	public static event System.Action<int, message.MltDead>				MltDeadCallback						= ( a, b ) => { };

	public static event System.Action<int, message.MltCaptureLand>			MltCaptureLandCallback				= ( a, b ) => { };
	#endregion

	#region Send action
	/// <summary>
	/// Each Send method is a one-line forward to the manager method of the same name. Req, Psh and
	/// Ntf sends take only the message, Res sends add the target client id, and Mlt sends add a
	/// user id.
	/// </summary>
	public static void SendReqJoinGame( message.ReqJoinGame					 aData ) { m_network.SendReqJoinGame(						aData ); }

	public static void SendResJoinGame( message.ResJoinGame					 aData, int aClientId ) { m_network.SendResJoinGame(						aData, aClientId ); }

	/// <summary>
	/// This is the overload that SendReqAltPlayer(int) calls after updating the manager through
	/// AlterPlayer.
	/// </summary>
	public static void SendReqAltPlayer( message.ReqAltPlayer				 aData ) { m_network.SendReqAltPlayer(						aData ); }

	public static void SendResAltPlayer( message.ResAltPlayer				 aData, int aClientId ) { m_network.SendResAltPlayer(						aData, aClientId ); }

	public static void SendReqChangeHostComplete( message.ReqChangeHostComplete		 aData ) { m_network.SendReqChangeHostComplete(				aData ); }

	public static void SendResChangeHostComplete( message.ResChangeHostComplete		 aData, int aClientId ) { m_network.SendResChangeHostComplete(				aData, aClientId ); }

	public static void SendReqJoinGameAudience( message.ReqJoinGameAudience	 aData ) { m_network.SendReqJoinGameAudience(				aData ); }

	public static void SendResJoinGameAudience( message.ResJoinGameAudience	 aData, int aClientId ) { m_network.SendResJoinGameAudience(			aData, aClientId ); }

	public static void SendReqCheckRoomAlive( message.ReqCheckRoomAlive		 aData ) { m_network.SendReqCheckRoomAlive(					aData ); }

	public static void SendResCheckRoomAlive( message.ResCheckRoomAlive		 aData, int aClientId ) { m_network.SendResCheckRoomAlive(					aData, aClientId ); }

	public static void SendReqGameRule( message.ReqGameRule					 aData ) { m_network.SendReqGameRule(						aData ); }

	public static void SendResGameRule( message.ResGameRule					 aData, int aClientId ) { m_network.SendResGameRule(						aData, aClientId ); }

	public static void SendReqPlayerReturn( message.ReqPlayerReturn			 aData ) { m_network.SendReqPlayerReturn(					aData ); }

	/// <summary>
	/// Target of SendResPlayerReturn(int). Calling this one directly skips the max-index
	/// calculation there.
	/// </summary>
	public static void SendResPlayerReturn( message.ResPlayerReturn			 aData, int aClientId ) { m_network.SendResPlayerReturn(					aData, aClientId ); }

	public static void SendReqReceivedGameEnd( message.ReqReceivedGameEnd	 aData ) { m_network.SendReqReceivedGameEnd(				aData ); }

	public static void SendResReceivedGameEnd( message.ResReceivedGameEnd	 aData, int aClientId ) { m_network.SendResReceivedGameEnd(				aData, aClientId ); }

	public static void SendPshGameCountdown( message.PshGameCountdown		 aData ) { m_network.SendPshGameCountdown(					aData ); }

	public static void SendPshGameStart( message.PshGameStart				 aData ) { m_network.SendPshGameStart(						aData ); }

	public static void SendPshGameEnd( message.PshGameEnd					 aData ) { m_network.SendPshGameEnd(						aData ); }

	public static void SendPshGameTeamAppearance( message.PshGameTeamAppearance	 aData ) { m_network.SendPshGameTeamAppearance(				aData ); }

	public static void SendPshGameReady( message.PshGameReady				 aData ) { m_network.SendPshGameReady(						aData ); }

	public static void SendPshAllReceivedGameEnd( message.PshAllReceivedGameEnd	 aData ) { m_network.SendPshAllReceivedGameEnd(				aData ); }

	public static void SendPshSyncGame( message.PshSyncGame					 aData ) { m_network.SendPshSyncGame(						aData ); }

	public static void SendPshSyncLastKill( message.PshSyncLastKill			 aData ) { m_network.SendPshSyncLastKill(					aData ); }

	public static void SendPshRequestSyncHero( message.PshRequestSyncHero	 aData ) { m_network.SendPshRequestSyncHero(				aData ); }

	public static void SendPshRequestSyncGame( message.PshRequestSyncGame	 aData ) { m_network.SendPshRequestSyncGame(				aData ); }

	public static void SendPshPlayerTimeOut( message.PshPlayerTimeOut		 aData ) { m_network.SendPshPlayerTimeOut(					aData ); }

	public static void SendPshTimeOut( message.PshTimeOut					 aData ) { m_network.SendPshTimeOut(						aData ); }

	public static void SendPshChangeHost( message.PshChangeHost				 aData ) { m_network.SendPshChangeHost(						aData ); }

	public static void SendPshGameLost( message.PshGameLost					 aData ) { m_network.SendPshGameLost(						aData ); }

	public static void SendPshHostTimeOut( message.PshHostTimeOut			 aData ) { m_network.SendPshHostTimeOut(					aData ); }

	public static void SendNtfReceived( message.NtfReceived					 aData ) { m_network.SendNtfReceived(						aData ); }

	/// <summary>
	/// One-argument form with no destination id, distinct from SendNtfReceiveArrivalTime(aData,
	/// aToId) earlier.
	/// </summary>
	public static void SendNtfReceiveArrivalTime( message.NtfReceiveArrivalTime	 aData ) { m_network.SendNtfReceiveArrivalTime(				aData ); }

	public static void SendMltHeartbeat( message.MltHeartbeat				 aData, int aUserId ) { m_network.SendMltHeartbeat(						aData, aUserId ); }

	public static void SendMltChat( message.MltChat							 aData, int aUserId ) { m_network.SendMltChat(							aData, aUserId ); }

	public static void SendMltPos( message.MltPos							 aData, int aUserId ) { m_network.SendMltPos(							aData, aUserId ); }

	public static void SendMltDamage( message.MltDamage						 aData, int aUserId ) { m_network.SendMltDamage(						aData, aUserId ); }

	public static void SendMltSyncPlayer( message.MltSyncPlayer				 aData, int aUserId ) { m_network.SendMltSyncPlayer(						aData, aUserId ); }

	public static void SendMltSyncLand( message.MltSyncLand					 aData, int aUserId ) { m_network.SendMltSyncLand(						aData, aUserId ); }

	public static void SendMltPosSkillRangeObject( message.MltPosSkillRangeObject	 aData, int aUserId ) { m_network.SendMltPosSkillRangeObject(				aData, aUserId ); }

	public static void SendMltSyncBattleScore( message.MltSyncBattleScore	 aData, int aUserId ) { m_network.SendMltSyncBattleScore(					aData, aUserId ); }

	public static void SendMltSyncHero( message.MltSyncHero					 aData, int aUserId ) { m_network.SendMltSyncHero(						aData, aUserId ); }

	public static void SendMltCheckArrivalTime( message.MltCheckArrivalTime	 aData, int aUserId ) { m_network.SendMltCheckArrivalTime(					aData, aUserId ); }

	public static void SendMltSyncSkillObject( message.MltSyncSkillObject	 aData, int aUserId ) { m_network.SendMltSyncSkillObject(					aData, aUserId ); }

	public static void SendMltCreateSkillObject( message.MltCreateSkillObject	 aData, int aUserId ) { m_network.SendMltCreateSkillObject(					aData, aUserId ); }

	public static void SendMltSyncHeroBuff( message.MltSyncHeroBuff			 aData, int aUserId ) { m_network.SendMltSyncHeroBuff(					aData, aUserId ); }

	/// <summary>
	/// Common sink for every SendAction helper above.
	/// </summary>
	public static void SendMltAction( message.MltAction						 aData, int aUserId ) { m_network.SendMltAction(						aData, aUserId ); }

	public static void SendMltDead( message.MltDead							 aData, int aUserId ) { m_network.SendMltDead(							aData, aUserId ); }

	public static void SendMltCaptureLand( message.MltCaptureLand			 aData, int aUserId ) { m_network.SendMltCaptureLand(					aData, aUserId ); }
	#endregion

	#region OnReceive
	/// <summary>
	/// Dispatches a received packet to one event. Fields are tested in the order below, and the
	/// first non-null one wins, so a packet with several fields set raises only the earliest. A
	/// packet with no recognised field raises nothing.
	/// </summary>
	public static void onReceivePacket( datagram.GameData aPacket )
	{
		// A null packet or null data returns silently. The Req, Ntf and Mlt branches also read
		// header.userId, so header must be set for those.
		if( aPacket == null )
		{
			return;
		}

		if( aPacket.data == null )
		{
			return;
		}

		#region メッセージ
		if( aPacket.data.reqJoinGame != null )
		{
			// The header's userId is passed as the sender id. Handlers use it to know which client
			// sent the request.
			ReqJoinGameCallback( aPacket.header.userId, aPacket.data.reqJoinGame );
		}
		else if( aPacket.data.resJoinGame != null )
		{	// 呼び出し時に上書きされる
			// Goes to whatever callback BeginBattle last assigned, or the no-op if Close or
			// ClearCallbacks ran since.
			ResJoinGameCallback( aPacket.data.resJoinGame );
		}
		else if( aPacket.data.reqAltPlayer != null )
		{
			ReqAltPlayerCallback( aPacket.header.userId, aPacket.data.reqAltPlayer );
		}
		else if( aPacket.data.resAltPlayer != null )
		{	
			ResAltPlayerCallback( aPacket.data.resAltPlayer );
		}
		else if( aPacket.data.reqChangeHostComplete != null )
		{
			ReqChangeHostCompleteCallback( aPacket.header.userId, aPacket.data.reqChangeHostComplete );
		}
		else if( aPacket.data.resChangeHostComplete != null )
		{	
			ResChangeHostCompleteCallback( aPacket.data.resChangeHostComplete );
		}
		else if( aPacket.data.reqJoinGameAudience != null )
		{
			ReqJoinGameAudienceCallback( aPacket.header.userId, aPacket.data.reqJoinGameAudience );
		}
		else if( aPacket.data.resJoinGameAudience != null )
		{	// 呼び出し時に上書きされる
			// Goes to the callback BeginAudience last assigned, or the no-op after Close or
			// ClearCallbacks.
			ResJoinGameAudienceCallback( aPacket.data.resJoinGameAudience );
		}
		else if( aPacket.data.reqCheckRoomAlive != null )
		{
			ReqCheckRoomAliveCallback( aPacket.header.userId, aPacket.data.reqCheckRoomAlive );
		}
		else if( aPacket.data.resCheckRoomAlive != null )
		{	
			ResCheckRoomAliveCallback( aPacket.data.resCheckRoomAlive );
		}
		else if( aPacket.data.reqGameRule != null )
		{
			ReqGameRuleCallback( aPacket.header.userId, aPacket.data.reqGameRule );
		}
		else if( aPacket.data.resGameRule != null )
		{	
			ResGameRuleCallback( aPacket.data.resGameRule );
		}
		else if( aPacket.data.reqPlayerReturn != null )
		{
			ReqPlayerReturnCallback( aPacket.header.userId, aPacket.data.reqPlayerReturn );
		}
		else if( aPacket.data.resPlayerReturn != null )
		{	
			ResPlayerReturnCallback( aPacket.data.resPlayerReturn );
		}
		else if( aPacket.data.reqReceivedGameEnd != null )
		{
			ReqReceivedGameEndCallback( aPacket.header.userId, aPacket.data.reqReceivedGameEnd );
		}
		else if( aPacket.data.resReceivedGameEnd != null )
		{	
			ResReceivedGameEndCallback( aPacket.data.resReceivedGameEnd );
		}
		else if( aPacket.data.pshGameCountdown != null )
		{	
			PshGameCountdownCallback( aPacket.data.pshGameCountdown );
		}
		else if( aPacket.data.pshGameStart != null )
		{	
			PshGameStartCallback( aPacket.data.pshGameStart );
		}
		else if( aPacket.data.pshGameEnd != null )
		{	
			PshGameEndCallback( aPacket.data.pshGameEnd );
		}
		else if( aPacket.data.pshGameTeamAppearance != null )
		{	
			PshGameTeamAppearanceCallback( aPacket.data.pshGameTeamAppearance );
		}
		else if( aPacket.data.pshGameReady != null )
		{	
			PshGameReadyCallback( aPacket.data.pshGameReady );
		}
		else if( aPacket.data.pshAllReceivedGameEnd != null )
		{	
			PshAllReceivedGameEndCallback( aPacket.data.pshAllReceivedGameEnd );
		}
		else if( aPacket.data.pshSyncGame != null )
		{	
			PshSyncGameCallback( aPacket.data.pshSyncGame );
		}
		else if( aPacket.data.pshSyncLastKill != null )
		{	
			PshSyncLastKillCallback( aPacket.data.pshSyncLastKill );
		}
		else if( aPacket.data.pshRequestSyncHero != null )
		{	
			PshRequestSyncHeroCallback( aPacket.data.pshRequestSyncHero );
		}
		else if( aPacket.data.pshRequestSyncGame != null )
		{	
			PshRequestSyncGameCallback( aPacket.data.pshRequestSyncGame );
		}
		else if( aPacket.data.pshPlayerTimeOut != null )
		{	
			PshPlayerTimeOutCallback( aPacket.data.pshPlayerTimeOut );
		}
		else if( aPacket.data.pshTimeOut != null )
		{	
			PshTimeOutCallback( aPacket.data.pshTimeOut );
		}
		else if( aPacket.data.pshChangeHost != null )
		{	
			PshChangeHostCallback( aPacket.data.pshChangeHost );
		}
		else if( aPacket.data.pshGameLost != null )
		{	
			PshGameLostCallback( aPacket.data.pshGameLost );
		}
		else if( aPacket.data.pshHostTimeOut != null )
		{	
			PshHostTimeOutCallback( aPacket.data.pshHostTimeOut );
		}
		else if( aPacket.data.ntfReceived != null )
		{
			// Receive notifications carry the sender's userId like requests do, unlike the Psh
			// broadcasts above.
			NtfReceivedCallback( aPacket.header.userId, aPacket.data.ntfReceived );
		}
		else if( aPacket.data.ntfReceiveArrivalTime != null )
		{	
			NtfReceiveArrivalTimeCallback( aPacket.header.userId, aPacket.data.ntfReceiveArrivalTime );
		}
		#endregion
		#region ゲーム中

		//データ受信
		else if( aPacket.data.mltHeartbeat != null )
		{	
			// Reached only through a direct call to onReceivePacket, since ReceivePacket drops
			// heartbeats before dispatch.
			MltHeartbeatCallback( aPacket.header.userId, aPacket.data.mltHeartbeat );
		}
		else if( aPacket.data.mltChat != null )
		{	
			MltChatCallback( aPacket.header.userId, aPacket.data.mltChat );
		}
		else if( aPacket.data.mltPos != null )
		{	
			MltPosCallback( aPacket.header.userId, aPacket.data.mltPos );
		}
		else if( aPacket.data.mltDamage != null )
		{	
			MltDamageCallback( aPacket.header.userId, aPacket.data.mltDamage );
		}
		else if( aPacket.data.mltSyncPlayer != null )
		{	
			MltSyncPlayerCallback( aPacket.header.userId, aPacket.data.mltSyncPlayer );
		}
		else if( aPacket.data.mltSyncLand != null )
		{	
			// Carries the land snapshot that SendSyncLand builds on the sending side.
			MltSyncLandCallback( aPacket.header.userId, aPacket.data.mltSyncLand );
		}
		else if( aPacket.data.mltPosSkillRangeObject != null )
		{
			MltPosSkillRangeObjectCallback( aPacket.header.userId, aPacket.data.mltPosSkillRangeObject );
		}
		else if( aPacket.data.mltSyncBattleScore != null )
		{	
			MltSyncBattleScoreCallback( aPacket.header.userId, aPacket.data.mltSyncBattleScore );
		}
		else if( aPacket.data.mltSyncHero != null )
		{
			MltSyncHeroCallback( aPacket.header.userId, aPacket.data.mltSyncHero );
		}
		else if( aPacket.data.mltCheckArrivalTime != null )
		{	
			MltCheckArrivalTimeCallback( aPacket.header.userId, aPacket.data.mltCheckArrivalTime );
		}
		else if( aPacket.data.mltSyncSkillObject != null )
		{	
			MltSyncSkillObjectCallback( aPacket.header.userId, aPacket.data.mltSyncSkillObject );
		}
		else if( aPacket.data.mltCreateSkillObject != null )
		{	
			MltCreateSkillObjectCallback( aPacket.header.userId, aPacket.data.mltCreateSkillObject );
		}
		else if( aPacket.data.mltSyncHeroBuff != null )
		{	
			MltSyncHeroBuffCallback( aPacket.header.userId, aPacket.data.mltSyncHeroBuff );
		}
		else if( aPacket.data.mltAction != null )
		{	
			// Receives the messages built by the SendAction helpers. Subscribers must tell the
			// kinds apart by the ACTION_ID inside.
			MltActionCallback( aPacket.header.userId, aPacket.data.mltAction );
		}
		else if( aPacket.data.mltDead != null )
		{	
			// Carries the MltDead message built by SendActionDead.
			MltDeadCallback( aPacket.header.userId, aPacket.data.mltDead );
		}
		else if( aPacket.data.mltCaptureLand != null )
		{
			// Last branch. Land capture messages arrive here with the sender's userId, matching
			// what SendCaptureLand sends.
			MltCaptureLandCallback( aPacket.header.userId, aPacket.data.mltCaptureLand );
		}
		#endregion
	}
	#endregion
}
