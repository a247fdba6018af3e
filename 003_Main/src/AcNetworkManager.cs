/*
 * Runs the battle's UDP transport as a Unity component. Outgoing messages are wrapped with a
 * protocol id and given a header from one shared header object. They are then serialized,
 * encrypted and sent to the server endpoint or to registered peers, and guaranteed ones are cached
 * until every targeted real player acknowledges them. Incoming datagrams arrive on socket
 * callbacks, are decrypted, checked for duplicates per sender and queued under a lock; Update
 * drains that queue on the main thread, handles acknowledgements and join replies itself and
 * passes the rest to AcNetworkController. Update also advances heartbeat timers, resends
 * unacknowledged packets, drives reconnection over a second socket after a loss, and feeds
 * recorded packets into the same queue in replay mode. Begin, BeginAudience or BeginReplay must
 * run before traffic flows, and Close resets all of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using battle;
using common;
using datagram;
using message;
using P2PWrapper = structure.P2P;
using PlayerBuilder = structure.Player;
using PositionBuilder = structure.Position;
using ResJoinGameTypeBuilder = message.ResJoinGame.ResultType;
using ResReceivedGameEndTypeBuilder = message.ResReceivedGameEnd.ResultType;
using structure;
using TargetBuilder = structure.Target;
using UnityEngine;
using UserBuilder = structure.User;

/// <summary>
/// 通信マネージャ
/// </summary>
public class AcNetworkManager : MonoBehaviour
{
	/// <summary>
	/// 送受信用UdpClient
	/// </summary>
	private UdpClient        m_udpClient   = null;//送受信はここに登録された方のソケットを使う
	/// <summary>
	/// Traffic counters for datagrams and bytes sent and received. Socket callbacks and send paths
	/// update them through Interlocked, and UdpInfo returns them in the order send count, send
	/// bytes, receive count, receive bytes.
	/// </summary>
	private long sndCnt  = 0;
	private long sndSize = 0;
	private long rcvCnt  = 0;
	private long rcvSize = 0;
	
	public long[] UdpInfo()
	{
		return new long[] { sndCnt, sndSize, rcvCnt, rcvSize };
	}
	
	/// <summary>
	/// ネットワーク通信モード
	/// </summary>
	public enum Mode
	{
		WAIT,
		CLIENT,
		HOST,
		SERVER,
		REPLAY,
	}
	
	/// <summary>
	/// 通信情報
	/// </summary>
	public enum State
	{
		OFFLINE,
		ONLINE,
	}

	/// <summary>
	/// ハートビートの送信間隔
	/// </summary>
	private float HEARTBEAT_TIME_INTERVAL = 1.0f;
	
	/// <summary>
	/// ゲームルーム消失判定
	/// </summary>
	private float HEARTBEAT_TIME_ALIVE    = 10.0f;

	/// <summary>
	/// 再接続時のインターバル時間
	/// </summary>
	private float RELOGIN_INTERVAL_TIME = 1.0f;

	/// <summary>
	/// データ再送間隔
	/// </summary>
	private float RESEND_TIME_INTERVAL    = 1.0f;
	/// <summary>
	/// Spectator timing: a room-alive request goes out every CHECK_ROOM_ALIVE_INTERVAL seconds, and
	/// sync-game requests start once no PshSyncGame has arrived for more than
	/// CHECK_REQ_SYNC_GAME_THRESHOLD seconds.
	/// </summary>
	private float CHECK_ROOM_ALIVE_INTERVAL = 5.0f;
	private float CHECK_REQ_SYNC_GAME_THRESHOLD = 5.0f;
	
	/// <summary>
	/// ネットワーク通信モード
	/// </summary>
	private Mode              m_mode        = Mode.WAIT;
	
	/// <summary>
	/// 通信状態
	/// </summary>
	private State             m_state       = State.OFFLINE;
	
	/// <summary>
	/// ゲームルーム消失フラグ
	/// </summary>
	private bool              m_isGameRoomLost = false;

	/// <summary>
	/// 受信データ格納リスト
	/// </summary>
	private List<ReceivePacket> m_receivedPacketList = new List<ReceivePacket>();
	/// <summary>
	/// m_receiveLockObj guards the incoming queue and the duplicate tables, which socket callbacks
	/// fill while Update reads them. m_sendLockObj guards the single shared header object that
	/// every send mutates and then serializes.
	/// </summary>
	private object              m_receiveLockObj     = new object();
	private object              m_sendLockObj        = new object();
	
	/// <summary>
	/// 送信したパケットにユーザー単位で通番を振る形に変更
	/// 他ユーザーから受信したパケットの通番管理
	/// </summary>
	private Dictionary<int, int> m_receivedPacketIndexList = new Dictionary<int, int>();

	/// <summary>
	/// 他ユーザーから受信したパケットの通番管理(プロトコル単位)
	/// </summary>
	private Dictionary<int, Dictionary<int, int>> m_receivedPacketIndexListForProtocol = new Dictionary<int, Dictionary<int, int>>();

	/// <summary>
	/// 自分が送信したパケットにユーザー単位で通番を振る形に変更
	/// 他ユーザーから受信したパケットの通番管理
	/// </summary>
	private Dictionary<int, ReceivedPacketIdCache> m_receivedGuaranteePacketList = new Dictionary<int, ReceivedPacketIdCache>();
	
	/// <summary>
	/// One queued incoming packet. sender is the datagram's source endpoint, or null for packets
	/// fed in from replay data.
	/// </summary>
	public class ReceivePacket
	{
		public GameData packet;
		public IPEndPoint sender = null;
	}

	/// <summary>
	/// Per-sender window of the last MAX_COUNT guaranteed packet ids, used to detect repeats of
	/// packets that were already received.
	/// </summary>
	public class ReceivedPacketIdCache
	{
		public const int MAX_COUNT = 64;

		public int currentIndex = 0;  // 現在のパケットID配列の値             
		public List<int> packetIds = new List<int>();

		/// <summary>
		/// パケットIDを追加していく
		/// 指定数を超えると先頭から上書き
		/// リングバッファの様な使い方
		/// </summary>
		/// <param name="aId"></param>
		public void AddPacketId(int aId)
		{
			// Fills the list up to 64 entries, then overwrites it in ring order. Example: after 64
			// adds currentIndex is 63, so the 65th id goes to index 0 and currentIndex becomes 0.
			if (this.packetIds.Count < MAX_COUNT)
			{
				this.packetIds.Add(aId);
				this.currentIndex = (this.packetIds.Count - 1);
			}
			else
			{
				currentIndex = (currentIndex + 1) % MAX_COUNT;
				this.packetIds[currentIndex] = aId;
			}
		}

		/// <summary>
		/// コンテンツ内検索
		/// </summary>
		/// <param name="aId"></param>
		/// <returns></returns>
		public bool Contains(int aId)
		{
			// Returns true when the id is in the window, and also when it is below every id still
			// held, so an id older than the window counts as already received. Example: with the
			// window holding 100..163, id 50 returns true and id 164 returns false.
			var count = this.packetIds.Count;
			if (count <= 0)
			{
				return false;
			}

			int minValue = Int32.MaxValue;

			for (int i = 0; i < count; ++i)
			{
				if (this.packetIds[i] == aId)
				{
					return true;
				}

				if (this.packetIds[i] < minValue)
				{
					minValue = this.packetIds[i];
				}
			}

			if (aId < minValue)
				return true;

			return false;
		}

		/// <summary>
		/// 最新のパケットIDを取得する
		/// </summary>
		/// <returns></returns>
		public int GetLatestPacketId()
		{
			// Returns 0 when nothing has been added yet; otherwise it returns the id written most
			// recently, which is not necessarily the largest.
			int id = 0;

			if (this.currentIndex < this.packetIds.Count)
			{
				id = this.packetIds[currentIndex];				
			}

			return id;
		}

	}
	

	/// <summary>
	/// 初期化時に設定
	/// User管理と送受信パケットのサーバー側上限数制御
	/// </summary>
	private int m_sendPacketCount          = 0;
	/// <summary>
	/// Outgoing id counters. CreateGamePacket pre-increments one for Ack-less packets and the other
	/// for guaranteed ones, so the two sequences each start at 1 independently.
	/// </summary>
	private int m_sendGuaranteePacketCount = 0;
	
	/// <summary>
	/// 送受信するデータ格納
	/// </summary>
	private datagram.Header m_gameDataHeader  = new datagram.Header();
	
	/// <summary>
	/// 再送情報
	/// </summary>
	public class PacketCache
	{
		/// <summary>
		/// packet holds only the body, because ResendPacket builds a fresh header from userId and
		/// packetIndex on every resend. unreached_users lists the ids that still owe an
		/// acknowledgement, timer counts seconds since the last send, and resendCount counts the
		/// resends so far.
		/// </summary>
		public Data packet;
		public int  userId;  // パケットの送り主
		public int packetIndex;
		public List<int> unreached_users = new List<int>();
		public float timer = 0.0f;
		public int resendCount = 0;
	}

	/// <summary>
	/// 再送用パケットキャッシュ
	/// </summary>
	private LinkedList<PacketCache> m_sendPacketChache = new LinkedList<PacketCache>();
	
	/// <summary>
	/// ハートビートの送信タイマー
	/// </summary>
	private float           m_sendHeartBeatTimer = 0.0f;
	/// <summary>
	/// Seconds since the last room-alive request while spectating; it is reset after each request.
	/// </summary>
	float           m_sendRoomAliveTimer = 0.0f;

	/// <summary>
	/// ハートビートの送信判定
	/// </summary>
	private bool            m_bSendHeartbeat   = false;
	
	/// <summary>
	/// パケット再送回数の上限(0で無制限)
	/// </summary>
	private int             m_packetResendLimit = 0;

	/// <summary>
	/// リアルプレイヤーのIDリスト
	/// </summary>
	private List<int> m_realPlayerUserIds = new List<int>();
	
	/// <summary>
	/// 接続ユーザー情報
	/// </summary>
	public class UserInfo
	{
		/// <summary>
		/// heartbeat_time counts seconds since the last packet from end_point. Update adds dt while
		/// online and resets it when a queued packet's sender matches this endpoint.
		/// </summary>
		public PlayerBuilder  player_info;
		public IPEndPoint     end_point;
		public float          heartbeat_time;
	}
	
	/// <summary>
	/// 接続ユーザーリスト
	/// </summary>
	private List<UserInfo>      m_peerList  = new List<UserInfo>();
	
	/// <summary>
	/// 接続ユーザー用ディクショナリ
	/// </summary>
	private Dictionary<IPEndPoint, UserInfo> m_peerDic = new Dictionary<IPEndPoint, UserInfo>();
	
	/// <summary>
	/// 接続を確立したユーザーの数
	/// </summary>
	private int                  m_peerRegistCount = 0;
	
	/// <summary>
	/// 送信先ポイント
	/// </summary>
	private IPEndPoint m_HostPoint      = null;

	/// <summary>
	/// 自分のユーザーID
	/// </summary>
	private int        m_playerUserId   = 0;

	/// <summary>
	/// ゲーム内リアルプレイヤーの生存確認用タイマー
	/// </summary>
	/// <value>The m_user heartbeat timer.</value>
	private Dictionary<int, float> m_userHeartbeatTimer = new Dictionary<int, float>();
	
	/// <summary>
	/// ルーム管理ユーザーのユーザーID
	/// </summary>
	private int        m_HostUserId     = 0;
	
	/// <summary>
	/// ハートビートタイマー
	/// </summary>
	private float      m_heartbeatTimer = 0.0f;
	
	/// <summary>
	/// プレイヤー情報
	/// </summary>
	private PlayerBuilder m_playerInfo  = null;
	
	/// <summary>
	/// ゲーム参加情報
	/// </summary>
	private ReqJoinGame   m_joinGamePacket = null;

	/// <summary>
	/// 同期パケット受信タイマー
	/// </summary>
	private float               m_receiveSyncGameTimer   = 0.0f;
	/// <summary>
	/// Handle of the running StateRequestSyncGame coroutine, or null when none runs; Update checks
	/// it so a second one is not started.
	/// </summary>
	private Coroutine           m_crReqSyncGame          = null;
	
	/// <summary>
	/// 回線切断フラグ
	/// </summary>
	private bool                m_isConnectionLost       = false;
	/// <summary>
	/// Relogin state. m_reloginGameTimer counts down to the next relogin send, m_reloginClient is
	/// the replacement socket used while the connection is lost, and m_isReturnFromSuspend is
	/// copied into the relogin request.
	/// </summary>
	private float               m_reloginGameTimer       = 0.0f;
	private UdpClient           m_reloginClient          = null;
	private bool                m_isReturnFromSuspend    = false;
	private RendarenSerializer       m_serializer             = new RendarenSerializer();
	/// <summary>
	/// YET and REQUEST both let Update send relogin packets on its timer while the connection is
	/// lost. PREPARE holds them back until OnStartRelogin switches to REQUEST.
	/// </summary>
	private ReloginState        m_reloginState           = ReloginState.YET;
	private enum ReloginState
	{
		YET,
		PREPARE,
		REQUEST,
	}
	
	/// <summary>
	/// m_pauseTime marks the first frame after a paused replay resumes. m_audienceInfo is the
	/// spectator profile set by BeginAudience.
	/// </summary>
	private int                 m_suspendCount           = 0;
	private bool                m_pauseTime              = false;
	private Profile             m_audienceInfo           = null;

	/// <summary>
	/// Replay cursor. m_replayPacketCount indexes the next entry in m_replayData, and m_replayTime
	/// is the playback position in seconds, compared against each entry's timeDiff in milliseconds.
	/// </summary>
	private int                 m_replayPacketCount      = 0;
	private float               m_replayTime             = 0.0f;
	private bool                m_replayLoaded            = false;
	private int                 m_replayPaketTotal       = 0;
	private List<BattleReplayData> m_replayData          = new List<BattleReplayData>();

	/// <summary>
	/// 0 means resends are unlimited. A positive value drops a cached packet once it has been
	/// resent that many times.
	/// </summary>
	public void SetPacketResendTimesLimit(int value) { m_packetResendLimit = value; }
	public List<int> RealPlayerIds { get { return m_realPlayerUserIds; } }

	/// <summary>
	/// 再接続中か？
	/// </summary>
	/// <returns><c>true</c> , if duand reloging was ised, <c>false</c> otherwise.</returns>
	public bool IsDuringRelogin() { return m_reloginState == ReloginState.PREPARE || m_reloginState == ReloginState.REQUEST; }

	/// <summary>
	/// 再接続開始のフラグをたてる
	/// </summary>
	public void OnPrepareRelogin() { m_reloginState = ReloginState.PREPARE; }

	/// <summary>
	/// アドレス変更に合わせて再接続処理を開始させる
	/// </summary>
	public void OnStartRelogin()
	{
		// Zeroing the timer makes Update send the first relogin packet on its next pass.
		m_reloginState = ReloginState.REQUEST;
		m_reloginGameTimer = 0.0f;
	}
	public int replayPacketTotalNum { get { return m_replayPaketTotal; } }
	public void SetReplayData(List<BattleReplayData> list, int totalNum)
	{ 
		// Appends to the existing list rather than replacing it, so clearReplayData must run
		// before another battle is loaded. The total is stored as given, independent of the list
		// length.
		m_replayData.AddRange(list);
		m_replayPaketTotal = totalNum;
		m_replayLoaded = true;
	}
	public bool isLoadReplay() { return m_replayLoaded; }
	/// <summary>
	/// canPlayReplay only checks that entries exist, while isLoadReplay reports whether
	/// SetReplayData has run.
	/// </summary>
	public bool canPlayReplay() { return m_replayData != null && m_replayData.Count > 0; }
	public void clearReplayData()
	{
		m_replayData.Clear();
		m_replayLoaded = false;
	}
	public List<BattleReplayData> ReplayData { get { return m_replayData; } }

	/// <summary>
	/// クライアント動作中か
	/// </summary>
	public bool IsClient()    { return m_mode == Mode.CLIENT; }
	
	/// <summary>
	/// ホスト動作中か
	/// </summary>
	public bool IsHost()      { return m_mode == Mode.HOST;   }
	
	/// <summary>
	/// サーバー動作中か
	/// </summary>
	public bool IsServer()    { return m_mode == Mode.SERVER; }
	
	/// <summary>
	/// ネットワークリプレイか
	/// </summary>
	public bool IsReplay()    { return m_mode == Mode.REPLAY; }
	
	/// <summary>
	/// オンライン状態か
	/// </summary>
	public bool IsOnline()    { return m_state == State.ONLINE; }
	
	/// <summary>
	/// オンライン状態に開始
	/// </summary>
	public void SetOnline()   { m_state = State.ONLINE; }
	
	/// <summary>
	/// ゲームルーム消失フラグを返す
	/// </summary>
	public bool IsGameRoomLost() { return m_isGameRoomLost; }
	
	/// <summary>
	/// ゲームルーム消失フラグをセットする
	/// </summary>
	public void SetGameRoomLost(bool isLost) { m_isGameRoomLost = isLost; }
	
	/// <summary>
	/// ハートビートが生存時間を超えている
	/// </summary>
	public bool IsHeartbeatOver() 
	{
		// Ten seconds without any incoming packet counts as lost. In HOST mode Update zeroes the
		// timer every frame, so this never returns true there.
		return m_heartbeatTimer > HEARTBEAT_TIME_ALIVE; 
	}

	/// <summary>
	/// ハートビートのタイマを初期化する
	/// </summary>
	public void ResetHeartbeatTime() 
	{
		m_heartbeatTimer = 0.0f; 
	}
	
	/// <summary>
	/// ハートビートの送信を停止する
	/// </summary>
	public void StopSendHeartbeat() 
	{
		m_bSendHeartbeat = false; 
	}

	/// <summary>
	/// ルームIDを取得する
	/// </summary>
	public string RoomId
	{
		get { return m_gameDataHeader.battleId; }
	}

	/// <summary>
	/// カスタムマッチかどうかを取得する
	/// </summary>
	public bool IsCustomBattle
	{
		get { return m_gameDataHeader.battleType == BattleType.CUSTOM_BATTLE; }
	}
	
	/// <summary>
	/// バトルタイプを取得する
	/// </summary>
	public BattleType BattleType
	{
		get { return m_gameDataHeader.battleType; }
	}

	/// <summary>
	/// 自分がルーム管理者であるか
	/// </summary>
	public bool IsHostUser() 
	{
		return m_HostUserId == m_playerUserId; 
	}
	
	/// <summary>
	/// 回線切断情報
	/// </summary>
	public bool IsConnectionLost() { return m_isConnectionLost; }

	/// <summary>
	/// 回線が切断された事を通知する
	/// </summary>
	public void SetConnectionLost() { m_isConnectionLost = true; }

	/// <summary>
	/// 回線切断の回数
	/// </summary>
	public int SuspendCount { get { return m_suspendCount; } }

	/// <summary>
	/// 送信済みAck不要パケットの送信カウント
	/// </summary>
	public int SendPacketCount { get { return m_sendPacketCount; } }

	/// <summary>
	/// 送信済みAck必要パケットの送信カウント
	/// </summary>
	public int SendGuaranteePacketCount { get { return this.m_sendGuaranteePacketCount; } }

	/// <summary>
	/// 特定ユーザーからの受信カウント取得
	/// </summary>
	/// <param name="aUserId"></param>
	/// <returns></returns>
	public int GetUserPacketCount(int aUserId)
	{
		// Returns the highest Ack-less packet id seen from that user, or 0 if none.
		int count = 0;
		lock (m_receiveLockObj)
			this.m_receivedPacketIndexList.TryGetValue(aUserId, out count);
		return count;
	}

	/// <summary>
	/// 特定ユーザーからの受信カウント取得(送信Ack必要パケット)
	/// </summary>
	/// <param name="aUserId"></param>
	/// <returns></returns>
	public int GetUserGuaranteePacketCount(int aUserId)
	{
		// Returns the latest guaranteed id recorded in that user's window, or 0 if none.
		lock (m_receiveLockObj)
		{
			ReceivedPacketIdCache cache = null;
			if (this.m_receivedGuaranteePacketList.TryGetValue(aUserId, out cache))
			{
				return cache.GetLatestPacketId();
			}
		}
		return 0;
	}

	/// <summary>
	/// プレイヤーステータスのセット
	/// </summary>
	/// <param name="aState"></param>
	public void SetHeaderPlayerState(structure.HeaderPlayerState aState)
	{
		// All sends share this header, so the state set here travels with every later packet.
		if(m_gameDataHeader == null)
		{
			return;
		}
		m_gameDataHeader.playerState = aState;
	}
	
	/// <summary>
	/// バトル開始
	/// チーム戦の時の対戦相手ルーム設定
	/// </summary>
	/// <returns></returns>
	public IEnumerator Begin(PlayerBuilder aPlayer, string aBattleId, int aHostId, BattleType aBattleType)
	{
		// The shared header and modes are set before the address wait. Sends made during the wait
		// already carry this battle's ids, but SendPacket skips them while no socket exists.
		m_gameDataHeader.battleId             = aBattleId;
		m_gameDataHeader.isCustomBattle       = aBattleType == BattleType.CUSTOM_BATTLE;
		m_gameDataHeader.battleType           = aBattleType;
		SetHeaderPlayerState(structure.HeaderPlayerState.BATTLE_LOAD);
		m_playerInfo = aPlayer;
		// The same id becomes the header's senderId and userId and the local player id. Later
		// sends may overwrite userId, but senderId keeps this value.
		m_gameDataHeader.senderId = m_gameDataHeader.userId = this.m_playerUserId = aPlayer.user.userId;
		m_HostUserId = aHostId;
		// SERVER mode routes every send to the server endpoint and makes CreateUdpClient bind an
		// ephemeral port.
		m_mode       = Mode.SERVER;
		m_state      = State.ONLINE;
		m_isGameRoomLost = false;
		m_suspendCount = 0;
		m_heartbeatTimer = 0.0f;
		m_bSendHeartbeat = true;
		
		//サーバーアドレスの取得待ち
		string serverAddr = Singleton<AcGameStatus>.Instance.ServerAddress;
		WaitForSeconds waitMessageIntervalTime = new WaitForSeconds(1.0f);
		// Polls once per second until the game status holds a server address; an address that does
		// not parse makes IPAddress.Parse throw.
		while (string.IsNullOrEmpty(serverAddr))
		{
			yield return waitMessageIntervalTime;
			serverAddr = Singleton<AcGameStatus>.Instance.ServerAddress;
		}
		// The endpoint is built once here, and later reference comparisons against m_HostPoint
		// depend on this instance.
		this.m_HostPoint  = new IPEndPoint(IPAddress.Parse(serverAddr), Singleton<AcGameStatus>.Instance.GameServerPort);
		
		// An existing socket is kept, and in that case the connection flags below are left
		// untouched.
		if(m_udpClient == null)
		{
			//受信用ソケットを初期化
			m_udpClient = CreateUdpClient(m_HostPoint.AddressFamily);
			//データを受信
			m_udpClient.BeginReceive(ReceiveCallback, m_udpClient);
			
			//接続が問題なく完了した場合
			m_isConnectionLost = false;
			m_isReturnFromSuspend = false;
			m_reloginState = ReloginState.YET;
		}
	}

	/// <summary>
	/// バトルリプレイ開始
	/// </summary>
	public void BeginReplay(string aBattleId, bool isCustom)
	{
		// Requires SetReplayData to have loaded at least one entry, since the start time is read
		// from the first one. The bool chooses between CUSTOM_BATTLE and QUEST.
		m_gameDataHeader.battleId      = aBattleId;
		m_gameDataHeader.isCustomBattle = isCustom;
		if (isCustom)
		{
			m_gameDataHeader.battleType = BattleType.CUSTOM_BATTLE;	
		}
		else
		{
			m_gameDataHeader.battleType = BattleType.QUEST;
		}
		m_heartbeatTimer = 0.0f;
		m_mode         = Mode.REPLAY;
		m_udpClient    = null;
		
		m_isConnectionLost = false;
		m_isReturnFromSuspend = false;
		m_reloginState = ReloginState.YET;
		
		m_replayPacketCount = 0;
		m_replayTime = 0.0f;
		// Starting at the first entry's timeDiff makes that entry play on the first update, with
		// no silent lead-in. Example: a first timeDiff of 2500 gives 2.5 seconds.
		m_replayTime = m_replayData[0].header.timeDiff / 1000.0f;
	}

	/// <summary>
	/// Same as the other overload, but it takes the battle type directly.
	/// </summary>
	public void BeginReplay(string aBattleId, BattleType aBattleType)
	{
		m_gameDataHeader.battleId = aBattleId;
		m_gameDataHeader.isCustomBattle = aBattleType == BattleType.CUSTOM_BATTLE;
		m_gameDataHeader.battleType = aBattleType;
		m_heartbeatTimer = 0.0f;
		m_mode = Mode.REPLAY;
		m_udpClient = null;

		m_isConnectionLost = false;
		m_isReturnFromSuspend = false;
		m_reloginState = ReloginState.YET;

		m_replayPacketCount = 0;
		m_replayTime = 0.0f;
		m_replayTime = m_replayData[0].header.timeDiff / 1000.0f;
	}

	/// <summary>
	/// 観戦バトル開始
	/// </summary>
	/// <returns></returns>
	public IEnumerator BeginAudience(Profile aProfile, string aBattleId, int aHostId, BattleType aBattleType)
	{
		// Mirrors Begin for a spectator. The profile replaces the player info and its userId is
		// used as the local id, and SendJoinGameAudience later reads m_audienceInfo.
		m_gameDataHeader.battleId             = aBattleId;
		m_gameDataHeader.isCustomBattle       = aBattleType == BattleType.CUSTOM_BATTLE;
		m_gameDataHeader.battleType           = aBattleType;
		m_audienceInfo = aProfile;
		m_gameDataHeader.senderId = m_gameDataHeader.userId = this.m_playerUserId = aProfile.userId;
		m_HostUserId = aHostId;
		m_mode       = Mode.SERVER;
		m_state      = State.ONLINE;
		m_isGameRoomLost = false;
		m_suspendCount = 0;
		m_heartbeatTimer = 0.0f;
		m_bSendHeartbeat = true;
		
		//サーバーアドレスの取得待ち
		string serverAddr = Singleton<AcGameStatus>.Instance.ServerAddress;
		WaitForSeconds waitMessageIntervalTime = new WaitForSeconds(1.0f);
		while (string.IsNullOrEmpty(serverAddr))
		{
			yield return waitMessageIntervalTime;
			serverAddr = Singleton<AcGameStatus>.Instance.ServerAddress;
		}
		this.m_HostPoint  = new IPEndPoint(IPAddress.Parse(serverAddr), Singleton<AcGameStatus>.Instance.GameServerPort);
		
		if(m_udpClient == null)
		{
			//受信用ソケットを初期化
			m_udpClient = CreateUdpClient(m_HostPoint.AddressFamily);
			//データを受信
			m_udpClient.BeginReceive(ReceiveCallback, m_udpClient);
			
			//接続が問題なく完了した場合
			m_isConnectionLost = false;
			m_isReturnFromSuspend = false;
			m_reloginState = ReloginState.YET;
		}
	}

	/// <summary>
	/// マッチング時のリアルプレイヤーの登録
	/// </summary>
	public void RegistRealPlayer(PlayerBuilder aPlayer)
	{
		// Adds to the real-player list without a duplicate check, but creates the heartbeat entry
		// only once.
		m_realPlayerUserIds.Add(aPlayer.user.userId);
		if(!m_userHeartbeatTimer.ContainsKey(aPlayer.user.userId))
		{
			m_userHeartbeatTimer.Add(aPlayer.user.userId, 0.0f);
		}
	}

	public void AlterPlayer(int aUserId)
	{
		// Raises both local send counters to at least the highest ids already received from
		// aUserId, so ids numbered afterwards continue above that user's sequences. Example: a
		// local Ack-less count of 40 and 55 seen from the user gives 55, so the next id is 56.
		var packetCount = this.GetUserPacketCount(aUserId);
		if (this.m_sendPacketCount < packetCount)
			this.m_sendPacketCount = packetCount;

		var guaranteePacketCount = this.GetUserGuaranteePacketCount(aUserId);
		if (this.m_sendGuaranteePacketCount < guaranteePacketCount)
			this.m_sendGuaranteePacketCount = guaranteePacketCount;
	}

	/// <summary>
	/// リアルプレイヤーを削除
	/// </summary>
	public void UnregistRealPlayer(PlayerBuilder aPlayer)
	{
		// Removes the user from every pending acknowledgement list and drops cached packets that
		// nobody else still owes, so resends to a departed player stop.
		int userId = aPlayer.user.userId;
		m_realPlayerUserIds.Remove(userId);
		m_userHeartbeatTimer.Remove(userId);

		// 再送パケットもクリア
		var node = this.m_sendPacketChache.First;
		while (node != null)
		{
			var cache = node.Value;
			cache.unreached_users.Remove(userId);
			if (cache.unreached_users.Count <= 0)
			{
				// The next node is read before Remove, because a removed node's Next is null.
				var oldNode = node.Next;
				this.m_sendPacketChache.Remove(node);				
				node = oldNode;
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// ルーム管理者を変更する
	/// </summary>
	public void ChangeHostUser(int userId)
	{
		// Also updates the cached join request, so later relogin packets carry the new host id.
		m_HostUserId = userId;
		if (m_joinGamePacket != null)
		{
			m_joinGamePacket.player.localHostId = userId;
		}
	}
	
	/// <summary>
	/// ユーザーのハートビートを取得する
	/// </summary>
	public float GetUserHeartbeatTimer(int aUserId)
	{
		// Returns 0 for users with no entry.
		float heartbeat = 0.0f;
		m_userHeartbeatTimer.TryGetValue(aUserId, out heartbeat);
		return heartbeat;
	}

	/// <summary>
	/// 通信終了(シーンを跨いだ場合オブジェクトが消えるときこれを忘れずに)
	/// </summary>
	public void Close()
	{
		m_playerInfo    = null;
		m_mode          = Mode.WAIT;
		m_state         = State.OFFLINE;
		m_isGameRoomLost = false;
		m_realPlayerUserIds.Clear();
		m_userHeartbeatTimer.Clear();
		m_peerList.Clear();
		m_peerDic.Clear();
		m_peerRegistCount     = 0;
		m_HostPoint           = null;
		m_playerUserId        = 0;
		m_HostUserId          = 0;
		m_heartbeatTimer      = 0.0f;
		m_sendPacketCount     = 0;
		m_sendGuaranteePacketCount = 0;
		m_sendPacketChache.Clear();
		m_sendHeartBeatTimer = 0.0f;
		m_bSendHeartbeat     = false;

		if (m_gameDataHeader != null)
		{
			// The header object is reused rather than replaced, so its fields are reset one by
			// one. The empty battleId is what OnApplicationPause reads as no active battle.
			m_gameDataHeader.battleId       = string.Empty;
			m_gameDataHeader.isCustomBattle = false;
			m_gameDataHeader.battleType     = BattleType.QUEST;
			m_gameDataHeader.isGuarantee    = false;
			m_gameDataHeader.packetId       = 0;
			m_gameDataHeader.toId           = 0;
			m_gameDataHeader.unixTimeStamp  = 0;
			m_gameDataHeader.senderId       = m_gameDataHeader.userId        = 0;
		}
		
		m_sendRoomAliveTimer = 0.0f;
		m_receiveSyncGameTimer = 0.0f;
		m_crReqSyncGame = null;
		m_joinGamePacket = null;
		m_isConnectionLost = false;
		m_isReturnFromSuspend = false;
		m_reloginState = ReloginState.YET;
		m_reloginGameTimer = 0.0f;
		// The sockets and receive tables are reset under the receive lock, which the socket
		// callback also takes to enqueue, so the two never overlap. Closing a socket makes its
		// pending receive end with ObjectDisposedException or OperationAborted, and
		// ReceiveCallback returns from both without restarting.
		lock (m_receiveLockObj)
		{
			if(m_udpClient != null)
			{
				m_udpClient.Close();
				m_udpClient = null;
			}
			if(m_reloginClient != null)
			{
				m_reloginClient.Close();
				m_reloginClient = null;
			}
			m_receivedPacketList.Clear();
			m_receivedPacketIndexList.Clear();
			this.m_receivedPacketIndexListForProtocol.Clear();
			this.m_receivedGuaranteePacketList.Clear();
		}
		
		m_suspendCount = 0;
		m_audienceInfo = null;
		m_replayPacketCount = 0;
		m_replayLoaded = false;
		m_replayData.Clear();
		m_replayPaketTotal = 0;
		
		// タイマーをクリアする.
		StopAllCoroutines();
		// By this point StopAllCoroutines has ended the join-resend and sync-request loops, so the
		// handle is cleared as well.
		m_crReqSyncGame = null;
	}
	
	/// <summary>
	/// 受信用ソケットを作成する
	/// </summary>
	/// <param name="addressFamily">IPv4(Default) or IPv6</param>
	/// <returns>UdpClient</returns>
	private UdpClient CreateUdpClient(AddressFamily addressFamily = AddressFamily.InterNetwork)
	{
		// Any family other than IPv4 or IPv6 falls back to IPv4.
		switch(addressFamily)
		{
			case AddressFamily.InterNetwork :
				break;
			case AddressFamily.InterNetworkV6 :
				break;
			default :
				addressFamily = AddressFamily.InterNetwork;
				break;
		}
		UdpClient udpClient = null;

		// HOST binds the fixed game server port so peers can reach it; other modes take an
		// ephemeral port.
		if(m_mode == Mode.HOST) udpClient = new UdpClient(Singleton<AcGameStatus>.Instance.GameServerPort, addressFamily);
		else                    udpClient = new UdpClient(0, addressFamily);

		// DontFragment and EnableBroadcast are set only on IPv4 sockets.
		if(addressFamily == AddressFamily.InterNetwork)
		{
			udpClient.DontFragment  = true;
			udpClient.EnableBroadcast = true;
		}
		return udpClient;
	}

	public UserInfo RegistUser(IPEndPoint aIpAddr, int aHeroId, int aCostumeId, bool aIsBot)
	{
		//すでに登録されている場合は登録せずにそのUserInfoを返す
		UserInfo info = null;
		if(m_peerDic.TryGetValue(aIpAddr, out info))
		{
			return info;
		}
		
		// Picks the first free player index from 2 by walking the index-sorted peer list until a
		// gap. Example: indices 2, 3, 5 give idx 4, so groupId = (4-1)%2+1 = 2 and groupIdx =
		// 4/2+4%2 = 2, while idx 3 would give group 1, slot 2.
		int idx = 2;
		for(int i = 0; i < m_peerList.Count; i++)
		{
			if(m_peerList[i].player_info.playerIndex != idx)
			{
				break;
			}
			idx++;
		}
		// userId is the registration count plus 2 and keeps growing, because UnregistUser never
		// lowers the count.
		int userId = m_peerRegistCount + 2; // dummy1 + サーバー＋クライアント生成ユーザー分
		int groupId = (idx - 1) % 2 + 1;
		int groupIdx = idx / 2 + idx % 2;
		info = AddUser(userId, aHeroId, aCostumeId, idx, groupId, groupIdx, aIpAddr, aIsBot); //こっちにくるのはサーバー側の処理なので有無を言わさずホストID
		return info;
	}
	
	/// <summary>
	/// Networkマネージャー内でユーザー管理をしているIDで登録するケース
	/// 値はいけてないが・・・
	/// </summary>
	public UserInfo AddUser(int aUserId, int aHeroId,int aCostumeId, int aPlayerIndex, int aGroupId, int aGroupIndex, IPEndPoint aIpAddr, bool aIsBot)
	{
		// Builds placeholder player data. The name comes from hero master data or a dummy name
		// rotating by player index, with a fixed serial, a random deck and the endpoint packed
		// into p2p.
		string[] dummyNames = new string[]{"テストワン","TestOne","テストツー","TestTwo","テストスリー","TestThree"};
		PlayerBuilder player = new PlayerBuilder();
		UserBuilder user     = new UserBuilder();
		P2PWrapper p2p        = new P2PWrapper();
		
		user.userId = aUserId;
		user.sno    = "12345678";
		AcMasterDataHeroRecord master = AcMasterDataHero.GetById(aHeroId);
		if(master != null)
		{
			user.name = master.Name;
		}
		else
		{
			user.name   = dummyNames[(aPlayerIndex-1) % dummyNames.Length];			
		}
		// Packs the first four address bytes into an int in machine byte order.
		p2p.ip      = BitConverter.ToInt32(aIpAddr.Address.GetAddressBytes(), 0);
		p2p.port    = aIpAddr.Port;
		
		player.user      = user;
		player.playerIndex        = aPlayerIndex;
		player.heroInfo  = new structure.HeroInfo();
		player.heroInfo.heroId = aHeroId;
		player.heroInfo.costumeNo = aCostumeId;
		player.deckId    = AcGomiMockDeckTable.GetIdRandom();
		player.groupId   = aGroupId;
		player.groupIndex = aGroupIndex;
		player.p2p       = p2p;
		player.isBot     = aIsBot;
		
		return AddUser(player, aIpAddr);
	}

	public UserInfo AddUser(PlayerBuilder aPlayer, IPEndPoint aIpAddr)
	{
		//すでに登録されている場合はすでにリストに入っている情報を返却
		UserInfo info = null;
		// The dictionary compares IPEndPoint by value, so an equal address and port counts as
		// already registered.
		if(m_peerDic.TryGetValue(aIpAddr, out info))
		{
			return info;
		}
		
		info = new UserInfo();
		info.player_info     = aPlayer;
		info.end_point       = aIpAddr;
		info.heartbeat_time  = 0.0f;
		
		m_peerList.Add(info);
		m_peerDic.Add(aIpAddr, info);
		
		// The list is re-sorted after each add because RegistUser relies on index order. Non-bots
		// also become real players, who must acknowledge guaranteed packets.
		m_peerList.Sort((x,y)=>x.player_info.playerIndex - y.player_info.playerIndex);
		
		//ボット以外はリアルユーザーとして登録
		if(!aPlayer.isBot)
		{
			RegistRealPlayer(aPlayer);
		}
		
		m_peerRegistCount++;
		
		return info;
	}

	/// <summary>
	/// 退出したプレイヤーを削除
	/// </summary>
	public void UnregistUser(int aUserId)
	{
		// Removes only the first match; m_peerRegistCount is not decremented.
		for(int i = 0;i < m_peerList.Count;i++)
		{
			UserInfo user = m_peerList[i];
			if(user.player_info.user.userId == aUserId)
			{
				m_peerList.Remove(user);
				m_peerDic.Remove(user.end_point);
				UnregistRealPlayer(user.player_info);
				break;
			}
		}
	}

	/// <summary>
	/// 既に登録済みのユーザーかどうか
	/// </summary>
	public bool IsRegistedUser(int aUserId)
	{
		for(int i = 0;i < m_peerList.Count;i++)
		{
			UserInfo user = m_peerList[i];
			if(user.player_info.user.userId == aUserId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// UserInfoをIPEndPointをキーに取得
	/// </summary>
	/// <param name="aPoint">送信元</param>
	/// <returns>指定されたユーザー情報</returns>
	public UserInfo GetRegistedUser(IPEndPoint aPoint)
	{
		UserInfo user = null;
		if(m_peerDic.TryGetValue(aPoint, out user))
		{
			return user;
		}
		return null;
	}

	/// <summary>
	/// 再送パケットキャッシュをクリア
	/// </summary>
	public void ResetResendPacketCache()
	{
		m_sendPacketChache.Clear();
	}
	
	/// <summary>
	/// ゲーム参加情報を送信
	/// </summary>
	public void SendJoinGame(int aHostId, List<PlayerBuilder> aBotPlayers)
	{
		// The request is kept in m_joinGamePacket because relogin packets resend it later. It goes
		// out once now and then every second from StateSendJoinGame until Update sees resJoinGame
		// or resJoinGameAudience.
		ReqJoinGame packet = new ReqJoinGame();
		packet.player = AcNetworkUtility.ConvertPlayerToBattleRoomPlayer(m_playerInfo,false,aHostId);
		
		//ボット情報を格納
		if(aBotPlayers != null)
		{
			int botCount = aBotPlayers.Count;
			for(int i=0;i<botCount;i++)
			{
				packet.botPlayer.Add(AcNetworkUtility.ConvertPlayerToBattleRoomPlayer(aBotPlayers[i],true,aHostId));
			}
		}
		
		m_joinGamePacket = packet;

		var data = this.MakeData(packet);
		SendPacket(data, m_HostPoint, false); //サーバーに送信
		
		//ゲーム参加が確応答するまで一定間隔でずっと送るコルーチン
		StopCoroutine("StateSendJoinGame");
		// Stopping by name first keeps only one resend loop running, and stopping by name works
		// because the loop is started by name.
		StartCoroutine("StateSendJoinGame", data);
	}

	/// <summary>
	/// ゲーム参加が確応答するまで一定間隔でずっと送るコルーチン
	/// </summary>
	private IEnumerator StateSendJoinGame(datagram.Data packet)
	{
		// The loop never ends by itself; only StopCoroutine or StopAllCoroutines ends it.
		WaitForSeconds wait = new WaitForSeconds(1.0f);
		while (true)
		{
			yield return wait;
			SendPacket(packet, m_HostPoint, false); //サーバーに送信
		}
	}

	/// <summary>
	/// 観客情報を送信
	/// </summary>
	public void SendJoinGameAudience()
	{
		// Uses the profile set by BeginAudience and shares its resend loop with SendJoinGame.
		ReqJoinGameAudience packet = new ReqJoinGameAudience();
		packet.audience = AcNetworkUtility.ConvertProfileToBattleRoomAudience(m_audienceInfo);

		var data = this.MakeData(packet);
		SendPacket(data, m_HostPoint, false); //サーバーに送信
		
		//ゲーム参加が確応答するまで一定間隔でずっと送るコルーチン
		StopCoroutine("StateSendJoinGame");
		StartCoroutine("StateSendJoinGame", data);
	}

	/// <summary>
	/// ハートビートを送信する
	/// サーバー、個別ユーザーのハートビート取得タイミングの測定
	/// </summary>
	public void SendHeartBeat()
	{
		// In HOST mode the heartbeat is broadcast to every peer. Otherwise it goes to the server
		// endpoint, which also resets m_sendHeartBeatTimer.
		MltHeartbeat packet = new MltHeartbeat();
		//ハートビート自身のブロードキャストはＮＧ
		if(IsHost()) SendPacket(MakeData(packet), false, 0, 0);
		else         SendPacket(MakeData(packet), m_HostPoint, false);
	}

	public void SendNtfReceiveArrivalTime(NtfReceiveArrivalTime aData, int aToId)
	{
		// Sends to one user by id; the overload without a target sends to the room host user.
		SendPacket(MakeData(aData), false, aToId, 0);
	}

	/// <summary>
	/// ソケットで受け取った時に呼ばれる
	/// </summary>
	private void ReceiveCallback(System.IAsyncResult ar)
	{
		// The state object is the socket that started this receive, so the same callback serves
		// both the main socket and the relogin socket.
		UdpClient udpClient = (UdpClient)ar.AsyncState;
		IPEndPoint remoteEP = null;
		Byte[] rcvBytes = null;
		try
		{
			rcvBytes = udpClient.EndReceive(ar, ref remoteEP);
			Interlocked.Increment(ref rcvCnt);
			Interlocked.Add(ref rcvSize, rcvBytes.Length);
		}
		catch(SocketException ex)
		{
			//受信時に他のクライアントが終了しているとここにきてしまうので
			//受信し続ける(Windowsのバグ)
			if(ex.ErrorCode == 10054) //windows以外でも同じerrorが来るのを確認
			{
				udpClient.BeginReceive(ReceiveCallback, udpClient);
			}
			else if(ex.ErrorCode == 10057) //windos以外でも同じerrorが来るのを確認
			{
				// Flags the loss only when no relogin socket exists yet. The receive is not
				// restarted in this branch, so this socket stops listening.
				lock(m_receiveLockObj)
				{
					if(m_reloginClient == null)
					{
						//ここにくるのは回線切断なのでうまくサーバートップに戻って再接続してほしい
						m_isConnectionLost = true;
					}
				}
			}
			// A receive aborted by the socket's close is not restarted: the socket is gone.
			else if(ex.SocketErrorCode != SocketError.OperationAborted)
			{
				Debug.LogWarning(string.Format("受信エラー({0}/{1})", ex.Message, ex.ErrorCode));
				udpClient.BeginReceive(ReceiveCallback, udpClient);
			}
			return;
		}
		catch(ObjectDisposedException)
		{
			return;
		}
		
		//通信データ取得
		GameData gameData = null;
		try
		{
			// The payload is decrypted and deserialized into GameData. Any failure yields null,
			// which ReceiveGameData ignores, and receiving still continues below.
			using (MemoryStream stream = new MemoryStream(LcAes.DecryptWithIV(rcvBytes)))
			{
				gameData = m_serializer.Deserialize(stream, null, typeof(GameData)) as GameData;
			}
		}
		catch (Exception)
		{
			gameData = null;
		}
		
		// This runs on the socket callback thread, so it only queues under the lock; processing
		// waits for Update on the main thread.
		ReceiveGameData(gameData, remoteEP);
		
		//再び受信。
		udpClient.BeginReceive(ReceiveCallback, udpClient);
	}
	
	private void ReceiveGameData(GameData gd, IPEndPoint remoteEP)
	{
		if(gd == null) return; //デシリアライズできなかった時はありえるので無視する
		
		if(gd != null)
		{
			bool isReceived = false;//すでに受信したパケットかどうかフラグ

			int senderId = gd.header.senderId; // 新規に大元でのみ記録、中継ではここに送信元をコピーする
			if (senderId == 0)
				senderId = gd.header.userId;

			// userIdに0があったときにsendReceivedPacketをtoId無しで返してしまうのを防ぐ。
			if (senderId == 0 || (!this.IsOnline() && gd.data.resLoginGame == null))
			{
				// A packet with no sender id, or one arriving while offline other than
				// resLoginGame, is acknowledged if guaranteed but skips duplicate tracking. It is
				// still queued below.
				if (gd.header.isGuarantee) // 送信Ack必要パケットの受信通知
					this.SendReceivedPacket(gd.header.packetId, senderId, gd.header.toId == 0 ? this.m_playerUserId : gd.header.toId, remoteEP);
			}
			else
			{
				if (gd.header.isGuarantee) // 送信Ack必要パケットの場合
					lock (m_receiveLockObj)
						isReceived = this._checkReceivedGuaranteePacket(senderId, gd.header.packetId, gd.header.toId, remoteEP);
				else // 送信Ack不要パケットの場合
				{
					lock (m_receiveLockObj)
						isReceived = this._checkReceivedPacket(senderId, gd.header.packetId, gd.data.protocolId);

					// The local receive time is stamped here on the socket thread, so it reflects
					// arrival rather than when Update processes the packet.
					if (gd.data.mltCheckArrivalTime != null)
					{
						gd.data.mltCheckArrivalTime.requestReceiveTime = PacketArrivalTimeReportManager.nowTimeMillis;
					}
				}
			}
			
			// Duplicates are dropped here; guaranteed ones were already acknowledged during the
			// check.
			if(!isReceived)
			{
				lock (m_receiveLockObj)
				{
					var info = new ReceivePacket();
					info.packet = gd;
					info.sender = remoteEP;
					m_receivedPacketList.Add(info);
				}
			}
		}
	}

	/// <summary>
	/// 送信Ack必要パケットの受信管理
	/// </summary>
	/// <param name="aSenderId"></param>
	/// <param name="aPacketId"></param>
	/// <param name="aToId"></param>
	/// <param name="aRemoteEP"></param>
	/// <returns></returns>
	private bool _checkReceivedGuaranteePacket(int aSenderId, int aPacketId, int aToId, IPEndPoint aRemoteEP)
	{
		// Called with the receive lock held, or from replay with a null endpoint. Outside replay
		// and spectating, a packet addressed to another user is reported as received and not
		// recorded. Otherwise an id already in the sender's window is a duplicate, and a new id is
		// added to it.
		var ret = false;

		ReceivedPacketIdCache cache = null;
		if (!m_receivedGuaranteePacketList.TryGetValue(aSenderId, out cache))
		{
			cache = new ReceivedPacketIdCache();
			m_receivedGuaranteePacketList.Add(aSenderId, cache);
		}

		if (!AcBattleController.IsReplayOrSpectate() && aToId != 0 && aToId != this.m_playerUserId)
		{
			ret = true;
		}
		else if(cache.Contains(aPacketId)) 
		{
			ret = true;
		}
		else
		{
			cache.AddPacketId(aPacketId);
		}

		// The acknowledgement goes out even for duplicates and for packets addressed to others, so
		// a sender whose earlier acknowledgement was lost can stop resending. Replay passes null
		// and sends none.
		if (!ReferenceEquals(aRemoteEP, null)) // 受信通知を返す
			this.SendReceivedPacket(aPacketId, aSenderId, aToId == 0 ? this.m_playerUserId : aToId, aRemoteEP);


		return ret;
	}
	
	private bool _checkReceivedPacket(int aSenderId, int aPacketId, int aProtocolId)
	{
		// Id 0 is never tracked. Otherwise it records the highest id per sender for
		// GetUserPacketCount and checks the id against the last one seen for the same sender and
		// protocol. Example: after id 10 for protocol 40103, id 8 for that protocol is a
		// duplicate, id 12 is accepted, and id 9 for a protocol not yet seen is accepted.
		var ret = false;

		if (aPacketId != 0) // 再送と、その他ブロードキャスト を除く
		{
			int receivedId = 0;
			this.m_receivedPacketIndexList.TryGetValue(aSenderId, out receivedId);
			if (receivedId < aPacketId)
				this.m_receivedPacketIndexList[aSenderId] = aPacketId;

			Dictionary<int, int> protocolList = null;
			this.m_receivedPacketIndexListForProtocol.TryGetValue(aSenderId, out protocolList);
			if (protocolList == null)
			{
				protocolList = new Dictionary<int, int>();
				this.m_receivedPacketIndexListForProtocol.Add(aSenderId, protocolList);
			}

			if (protocolList.TryGetValue(aProtocolId, out receivedId))
			{
				if (aPacketId <= receivedId) // aPacketIdが過去に受け取られて居る物かどうか。
					ret = true;
				else
					protocolList[aProtocolId] = aPacketId;
			}
			else
				protocolList.Add(aProtocolId, aPacketId);
		}

		return ret;
	}
		
	/// <summary>
	/// リプレイ用パケット読込
	/// </summary>
	private void ReplayReceivePacket(float dt)
	{
		// Does nothing until replay data is loaded or after the last entry. It also skips the
		// frame flagged by OnApplicationPause on resume, and LateUpdate clears that flag
		// afterwards.
		if (!this.isLoadReplay())
			return;

		if (m_replayPacketCount >= m_replayData.Count)
			return;

		if (m_pauseTime) 
		{
			return;
		}
		
		//再生速度変更時
		float ratio = Singleton<AcBattleTimeScaleManager>.Instance.ReplaySpeedRatio;
		// A speed ratio at or near zero leaves dt unscaled, so playback does not freeze. Example:
		// a ratio of 2 with dt 0.016 advances 0.032 seconds.
		if (ratio > Mathf.Epsilon)
		{
			dt *= ratio;
		}
		
		m_replayTime += dt;
		
		// Dispatches in list order every entry whose timeDiff has been reached. Example: at 1.5
		// seconds, entries with timeDiff up to 1500 ms go out this frame.
		int replayTimeMs = (int)(m_replayTime * 1000.0f);
		while (m_replayData.Count > m_replayPacketCount)
		{
			BattleReplayData data = m_replayData[m_replayPacketCount];
			if (data.header.timeDiff > replayTimeMs)
				break;
			
			// Non-public entries are skipped but still consumed.
			if (data.header.publishStatus == BattleReplayHeader.PublishStatus.PUBLIC)
			{
				_replayReceivePacket(data);
			}
			
			m_replayPacketCount++;
		}
	}
	
	private void _replayReceivePacket(BattleReplayData aReplayData)
	{
		// A replay entry holds an unencrypted serialized Data body plus its own header fields. A
		// fresh GameData header is rebuilt from those fields, with the timeDiff in unixTimeStamp.
		using (MemoryStream stream = new MemoryStream(aReplayData.packets))
		{
			Data gameData = m_serializer.Deserialize(stream, null, typeof(Data)) as Data;
			
			if (gameData != null)
			{
				bool isReceived = false;
				
				// 受信パケットデータの詳細分析
				int senderId = aReplayData.header.senderId;
				if (senderId == 0)
					senderId = aReplayData.header.userId;
				
				// With no endpoint, the same duplicate checks run without sending
				// acknowledgements.
				if (aReplayData.header.isGuarantee) // 送信Ack必要パケットの場合
					isReceived = _checkReceivedGuaranteePacket(senderId, aReplayData.header.packetId, aReplayData.header.toId, null);
				else // 送信Ack不要パケットの場合
					isReceived = _checkReceivedPacket(senderId, aReplayData.header.packetId, gameData.protocolId);
				
				if (!isReceived)
				{
					var header = new datagram.Header();
					header.battleId = this.RoomId;
					header.isCustomBattle = this.IsCustomBattle;
					header.battleType = this.m_gameDataHeader.battleType;
					header.unixTimeStamp = aReplayData.header.timeDiff;
					header.userId = aReplayData.header.userId;
					header.packetId = aReplayData.header.packetId;
					header.toId = aReplayData.header.toId;
					header.isGuarantee = aReplayData.header.isGuarantee;
					header.senderId = aReplayData.header.senderId;
					
					var packet = new GameData();
					packet.header = header;
					packet.data = gameData;
					
					lock (m_receiveLockObj)
					{
						var info = new ReceivePacket();
						info.packet = packet;
						// A null sender means Update resets no peer heartbeat for this packet.
						info.sender = null;
						m_receivedPacketList.Add(info);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// データを送る
	/// </summary>
	/// <param name="aPacket">送信データ</param>
	public void SendPacket(Data aPacket, bool aIsGuarantee, int aToId = 0, int aUserId = 0)
	{
		// Skipped silently when no socket exists or the room is lost. Building and serializing
		// happen under the send lock because the header is one shared object; sending happens
		// outside it.
		if(m_udpClient == null) return;
		if(IsGameRoomLost()) return;
		
		byte[] sendBytes = null;
		lock (m_sendLockObj)
		{
			GameData packet = this.CreateGamePacket(aPacket, aUserId, aIsGuarantee, aToId);
			if(packet == null) return;
		
			//再送対象の場合はキャッシュする
			if (aIsGuarantee)
			{
				// Cached with aToId as given, so a broadcast waits for every real player and a
				// directed packet for that one user.
				AddSendPacketCache(aPacket, packet.header.packetId, packet.header.userId, aToId);
			}
			
			using (MemoryStream stream = new MemoryStream())
			{
				m_serializer.Serialize(stream, packet);
				//暗号化
				sendBytes = LcAes.EncryptWithIV(stream.ToArray());
			}
		}
		
		//データの送信
		if (m_mode == Mode.SERVER)
		{
			// In SERVER mode the target id travels only in the header; the datagram always goes to
			// the server endpoint.
			BeginSend(m_udpClient, sendBytes, m_HostPoint);
			//送ることができるタイミングでherarthbeat送信カウンタをクリア
			m_sendHeartBeatTimer = 0.0f;
		}
		else
		{
			if (aToId != 0)
			{
				// An unknown target id sends nothing, though the traffic counters below still
				// count the send.
				UserInfo user = FindUserInfoByUserId(aToId);
				if (user != null)
				{
					BeginSend(m_udpClient, sendBytes, user.end_point);
					if (user.end_point == m_HostPoint)
					{
						//送ることができるタイミングでherarthbeat送信カウンタをクリア
						m_sendHeartBeatTimer = 0.0f;
					}
				}
			}
			else
			{
				int count = m_peerList.Count;
				for (int i = 0; i < count; ++i)
				{
					// A broadcast skips peers registered at a loopback address.
					if (IPAddress.IsLoopback(m_peerList[i].end_point.Address))
						continue;
					
					BeginSend(m_udpClient, sendBytes, m_peerList[i].end_point);
				}
			}
		}

		Interlocked.Increment(ref sndCnt);
		Interlocked.Add(ref sndSize, sendBytes.Length);
	}
	
	/// <summary>
	/// 指定したユーザーに送信する
	/// ただし送信フレームレートが一定値を超えると送信すらしないようにしている
	/// 最新の情報を送る必要がある方には使用しない
	/// </summary>
	/// <param name="aPacket">送信データ</param>
	/// <param name="aPoint">送信先のアドレスポイント</param>
	public void SendPacket(Data aPacket, IPEndPoint aPoint, bool aIsGuarantee, int aUserId = 0)
	{
		// Sends to an explicit endpoint. A guaranteed packet is cached with no target id, so it
		// then waits on every real player, and its resends use id-based routing rather than this
		// endpoint.
		if(m_udpClient == null) return;
		if(IsGameRoomLost()) return;
		
		// 送信用データをバイナリ化して扱うデータ整形
		byte[] sendBytes = null;
		lock (m_sendLockObj)
		{
			// 送信データの再整形
			GameData packet = this.CreateGamePacket(aPacket, aUserId, aIsGuarantee);
			if(packet == null) return;
			
			// 再送タイプのデータキャッシュ
			if (aIsGuarantee)
			{
				// 対象ユーザーが限定されている方式に修正
				AddSendPacketCache(aPacket, packet.header.packetId, packet.header.userId, 0);
			}
			
			using (MemoryStream stream = new MemoryStream())
			{
				// バイナリ化
				m_serializer.Serialize(stream, packet);
				//暗号化
				sendBytes = LcAes.EncryptWithIV(stream.ToArray());
			}
		}
		
		//データの送信
		BeginSend(m_udpClient, sendBytes, aPoint);
		
		// IPEndPoint does not overload ==, so this matches only the m_HostPoint instance itself,
		// not an equal endpoint.
		if(aPoint == m_HostPoint)
		{
			//ホストが生きていることが確定しているので、herarthbeat送信カウンタをクリア
			m_sendHeartBeatTimer = 0.0f;
		}
		
		Interlocked.Increment(ref sndCnt);
		Interlocked.Add(ref sndSize, sendBytes.Length);
	}

	public void SendReloginPacket()
	{
		// Resends the join request stored by SendJoinGame over the relogin socket, tagged with the
		// suspend flag, so SendJoinGame must have run first. Nothing is sent once the game end has
		// been received.
		if(m_reloginClient == null) return;
		if(IsGameRoomLost()) return;
		if(AcBattleController.IsReceivedGameEnd) return;
		
		// 送信用データをバイナリ化して扱うデータ整形
		byte[] sendBytes = null;
		lock (m_sendLockObj)
		{
			this.m_joinGamePacket.isReturnFromSuspend = m_isReturnFromSuspend;

			// 送信データの再整形
			GameData packet = this.CreateGamePacket(this.MakeData(m_joinGamePacket), m_playerUserId, false);
			if(packet == null) return;
			
			using (MemoryStream stream = new MemoryStream())
			{
				// バイナリ化
				m_serializer.Serialize(stream, packet);
				//暗号化
				sendBytes = LcAes.EncryptWithIV(stream.ToArray());
			}
		}
		
		//データの送信
		BeginSend(m_reloginClient, sendBytes, m_HostPoint);

		//送ることができるタイミングでherarthbeat送信カウンタをクリア
		m_sendHeartBeatTimer = 0.0f;
		
		Interlocked.Increment(ref sndCnt);
		Interlocked.Add(ref sndSize, sendBytes.Length);
	}
	

	/// <summary>
	/// 受信通知を送信する
	/// [再送対象外]
	/// </summary>
	public void SendReceivedPacket(int aPacketId, int aToUserId, int aFromUserId, IPEndPoint aPoint)
	{
		// aFromUserId becomes the header userId, which the original sender removes from the cached
		// packet's unreached list, and aToUserId picks the route. Routing tries server mode, then
		// a known user id, then an explicit non-loopback endpoint, then broadcast.
		if(m_udpClient == null) return;
		if(IsGameRoomLost()) return;
		
		NtfReceived notifyReceived = new NtfReceived();
		notifyReceived.packetId = aPacketId;
		
		byte[] sendBytes = null;
		lock (m_sendLockObj)
		{
			// 送信データの再整形
			GameData packet = this.CreateGamePacket(this.MakeData(notifyReceived), aFromUserId, false);
			if(packet == null) return;
			using (MemoryStream stream = new MemoryStream())
			{
				// バイナリ化
				m_serializer.Serialize(stream, packet);
				//暗号化
				sendBytes = LcAes.EncryptWithIV(stream.ToArray());
			}
		}
		
		//送信
		if(m_mode == Mode.SERVER)
		{
			BeginSend(m_udpClient, sendBytes, m_HostPoint);
			//送ることができるタイミングでherarthbeat送信カウンタをクリア
			m_sendHeartBeatTimer = 0.0f;
		}
		//送り先が確定している場合はそちらに送る
		else if(aToUserId != 0)
		{
			UserInfo user = FindUserInfoByUserId(aToUserId);
			if(user != null)
			{
				BeginSend(m_udpClient, sendBytes, user.end_point);
				if(user.end_point == m_HostPoint) 
				{
					//送ることができるタイミングでherarthbeat送信カウンタをクリア
					m_sendHeartBeatTimer = 0.0f;
				}
			}
		}
		//ポイントが指定されている場合はそちらに
		else if(aPoint != null)
		{
			if(!IPAddress.IsLoopback(aPoint.Address))
			{
				BeginSend(m_udpClient, sendBytes, aPoint);
			}
		}
		//ブロードキャスト
		else
		{
			int count = m_peerList.Count;
			for(int i=0;i<count;i++)
			{
				if(IPAddress.IsLoopback(m_peerList[i].end_point.Address)) continue;
				BeginSend(m_udpClient, sendBytes, m_peerList[i].end_point);
			}
		}

		Interlocked.Increment(ref sndCnt);
		Interlocked.Add(ref sndSize, sendBytes.Length);
	}
	
	/// <summary>
	/// 再送を行う
	/// </summary>
	public void ResendPacket(PacketCache aCache, int aToId)
	{
		// Rebuilds the header with the original packet id and sender so receivers' windows
		// recognize the repeat, addressed to one pending user at a time.
		if(m_udpClient == null) return;
		if(IsGameRoomLost()) return;
		
		// 送信用データをバイナリ化して扱うデータ整形
		byte[] sendBytes = null;
		lock (m_sendLockObj)
		{
			// 送信データの再整形(ユーザーのIDが異なるので注意)
			GameData packet = this.CreateResendGamePacket(aCache.packet, aCache.userId, aToId, aCache.packetIndex);
			if(packet == null) return;
			
			using (MemoryStream stream = new MemoryStream())
			{
				// バイナリ化
				m_serializer.Serialize(stream, packet);
				//暗号化
				sendBytes = LcAes.EncryptWithIV(stream.ToArray());
			}
		}
		
		//データの送信
		if(m_mode == Mode.SERVER)
		{
			BeginSend(m_udpClient, sendBytes, m_HostPoint);
			//送ることができるタイミングでherarthbeat送信カウンタをクリア
			m_sendHeartBeatTimer = 0.0f;
		}
		else
		{
			//送り先が確定している場合はそちらに送る
			if(aToId != 0)
			{
				UserInfo user = FindUserInfoByUserId(aToId);
				if(user != null)
				{
					BeginSend(m_udpClient, sendBytes, user.end_point);
					if(user.end_point == m_HostPoint) 
					{
						//送ることができるタイミングでherarthbeat送信カウンタをクリア
						m_sendHeartBeatTimer = 0.0f;
					}
				}
			}
			//送り先が確定していない場合はブロードキャスト
			else
			{
				int count = m_peerList.Count;
				for(int i=0;i<count;i++)
				{
					if(IPAddress.IsLoopback(m_peerList[i].end_point.Address)) continue;
					BeginSend(m_udpClient, sendBytes, m_peerList[i].end_point);
				}
			}
		}

		Interlocked.Increment(ref sndCnt);
		Interlocked.Add(ref sndSize, sendBytes.Length);
	}
	
	/// <summary>
	/// 送信開始
	/// </summary>
	private void BeginSend(UdpClient client, byte[] sendBytes, IPEndPoint endPoint)
	{
		// The send is asynchronous; errors surface only in SendCallback, so callers never see a
		// failed send.
		client.BeginSend(sendBytes, sendBytes.Length, endPoint, SendCallback, client);
	}
	
	/// <summary>
	/// 送信終了時に呼ばれるコールバック
	/// </summary>
	/// <param name="ar">非同期状態オブジェクト</param>
	private void SendCallback(System.IAsyncResult ar)
	{
		// Send failures are only logged and nothing is retried here; guaranteed packets rely on
		// the resend cache instead.
		UdpClient udpClient = ar.AsyncState as UdpClient;
		if(udpClient == null) return;
		
		try
		{
			udpClient.EndSend(ar);
		}
		catch(SocketException ex)//windows,mac,エディタ，実機すべて10040が発生する。
		{
			Debug.LogWarning(string.Format("送信エラー({0}/{1})", ex.Message, ex.ErrorCode));
		}
		catch(ObjectDisposedException ex)
		{
			Debug.LogWarning("Socketは閉じられています。" + ex.ToString());
		}
		catch(Exception ex)
		{
			Debug.LogWarning("Socket Send Error. " + ex.ToString());
		}
	}
	
	private PositionBuilder CreatePositionBuilder(ref Vector3 aPos)
	{
		PositionBuilder to = new PositionBuilder();
		to.x = aPos.x;
		to.y = aPos.y;
		to.z = aPos.z;
		return to;
	}
	
	/// <summary>
	/// 送信パケット生成
	/// </summary>
	private GameData CreateGamePacket(Data aPacket, int aUserId, bool isGuarantee, int aToId = 0)
	{
		// Each call advances one of the two id counters, so ids start at 1 and receivers can treat
		// 0 as untracked. The returned packet references the shared header, so it must be
		// serialized before the next call, which the callers' send lock ensures.
		GameData packet = new GameData();
		
		if (isGuarantee)
		{
			m_gameDataHeader.packetId = ++this.m_sendGuaranteePacketCount; // 送信Ack必要パケットの場合は別カウント
		}
		else
		{
			m_gameDataHeader.packetId = ++this.m_sendPacketCount;
		}

		m_gameDataHeader.toId = aToId;
		m_gameDataHeader.isGuarantee = isGuarantee;
		
		//サーバーの場合はパケットを送った本人のidを送る
		if (aUserId != 0)
		{
			// A nonzero aUserId sends on behalf of that user. senderId is not touched, so
			// receivers still check duplicates under the local id.
			m_gameDataHeader.userId = aUserId;
		}
		//クライアントの場合は自分のidを送る
		else
		{
			m_gameDataHeader.userId = m_playerUserId;
		}
		
		packet.header = m_gameDataHeader;
		packet.data   = aPacket;

		return packet;
	}
	
	/// <summary>
	/// 送信パケット生成(resend用)
	/// </summary>
	private GameData CreateResendGamePacket(Data aPacket, int aUserId, int aToId, int aPacketId)
	{
		GameData packet = new GameData();

		// Leaves both counters untouched and reuses the cached id and sender.
		m_gameDataHeader.packetId = aPacketId;
		m_gameDataHeader.toId = aToId;
		m_gameDataHeader.isGuarantee = true;
		m_gameDataHeader.userId = aUserId;
		
		packet.header = m_gameDataHeader;
		packet.data   = aPacket;

		return packet;
	}
	
	private TargetBuilder CreateTargetBuilder(TARGET_TYPE aTargetType, int aTargetId)
	{
		TargetBuilder target = new TargetBuilder();
		
		target.type = (int)aTargetType;
		target.id   = aTargetId;
		
		return target;
	}
	
	private MltDamage CreateMltDamageBuilder(TARGET_TYPE aFromType, int aFromId, int aFromObjId, int aDamageId, ref Vector3 aFrom, ref Vector3 aTo, ref Vector3 aHitPos, int aDamage, battle.ATK_ATTR aAttr, bool aIsWeak, List<float> aParams)
	{
		// Builds a damage message from the source target, ids, value, attribute, weak flag, the
		// three positions and optional extra parameters.
		MltDamage packet = new MltDamage();
		var fromIdential = CreateTargetBuilder(aFromType, aFromId);
		
		packet.from_id     = fromIdential;
		packet.fromObjectId = aFromObjId;
		packet.damageId    = aDamageId;
		packet.value       = aDamage;
		packet.attr        = (int)aAttr;
		packet.isWeak      = aIsWeak;
		
		var fromPosition = CreatePositionBuilder(ref aFrom);
		packet.from        = fromPosition;
		
		var toPosition = CreatePositionBuilder(ref aTo);
		packet.to          = toPosition;
		
		var hitPosition = CreatePositionBuilder(ref aHitPos);
		packet.hitPos      = hitPosition;
		
		if (aParams != null)
			packet.paramList.AddRange(aParams);
		
		return packet;
	}

	private UserInfo FindUserInfoByUserId(int aUserId)
	{
		// Linear search where the first peer with the id wins; returns null when there is none.
		int count = m_peerList.Count;
		for(int i = 0; i < count; i++)
		{
			UserInfo info = m_peerList[i];
			if(info.player_info.user.userId == aUserId)
			{
				return info;
			}
		}
		return null;
	}

	private void AddSendPacketCache(Data aPacket, int aPacketId, int aUserId, int aToId)
	{
		// A broadcast with no real players is not cached, since nobody would acknowledge it.
		// Otherwise the unreached list is a copy of the real players at send time, or just the
		// target.
		if (aToId == 0 && m_realPlayerUserIds.Count <= 0)
		{
			return;
		}
		
		PacketCache cache = new PacketCache();
		cache.packet = aPacket;
		cache.packetIndex = aPacketId;
		cache.userId = aUserId;
		
		// 特定ユーザー宛の場合限定、全員宛の場合はリアルプレイヤーを対象
		if (aToId == 0)
		{
			cache.unreached_users.AddRange(m_realPlayerUserIds);
		}
		else
		{
			cache.unreached_users.Add(aToId);
		}
		
		cache.timer      = 0.0f;
		m_sendPacketChache.AddLast(cache);
	}

	public void RemoveSendPacketCacheWithFromId(int aFromUserId)
	{
		// Drops every cached packet originally sent as aFromUserId, whoever still owes an
		// acknowledgement.
		var node = this.m_sendPacketChache.First;
		while (node != null)
		{
			var cache = node.Value;
			if (cache.userId == aFromUserId)
			{
				var oldNode = node.Next;
				this.m_sendPacketChache.Remove(node);				
				node = oldNode;
			}
			else
			{
				node = node.Next;
			}
		}
	}


	/// <summary>
	/// 起動時の処理
	/// </summary>
	private void Start()
	{
		AcNetworkController.SetNetwork(this);
	}
	
	/// <summary>
	/// 終了時の処理
	/// </summary>
	private void OnDestroy()
	{
		// Closes both sockets; unlike Close, it leaves all other state as it is.
		if(m_udpClient != null)
		{
			m_udpClient.Close();
			m_udpClient = null;
		}
		if(m_reloginClient != null)
		{
			m_reloginClient.Close();
			m_reloginClient = null;
		}
	}
	
	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	private void Update()
	{
		// Unscaled time keeps the timers and replay running regardless of Time.timeScale.
		float dt = Time.unscaledDeltaTime;
		
		// ゲーム稼働中処理
		if(IsOnline())
		{
			m_sendHeartBeatTimer += dt;
			m_heartbeatTimer     += dt;
			
			// ユーザー単位でのハートビート遺失判定用経過時間計算
			int count = m_peerList.Count;
			for(int i=0;i<count;i++)
			{
				m_peerList[i].heartbeat_time += dt;
			}
			
			// 対戦相手側の生存判定用経過時間計算
			int realUserCount = m_realPlayerUserIds.Count;
			// Per-user timers grow only for real players; entries for other ids are reset on
			// receipt but never advanced.
			for (int i = 0; i < realUserCount; ++i)
			{
				float heartbeat = 0.0f;
				int userId = m_realPlayerUserIds[i];
				m_userHeartbeatTimer.TryGetValue(userId, out heartbeat);
				heartbeat += dt;
				m_userHeartbeatTimer[userId] = heartbeat;
			}
		}
		
		// リプレイ用処理
		if (IsReplay())
		{
			ReplayReceivePacket(dt);
		}

		// 受信データ処理
		lock (m_receiveLockObj)
		{
			// The whole queue is drained under the receive lock, so socket callbacks wait to
			// enqueue until this frame's batch is done, including dispatch to AcNetworkController.
			bool isNotifiedStartRelogin = false;
			int count = m_receivedPacketList.Count;
			for(int i = 0; i < count; i++)
			{
				ReceivePacket packet = m_receivedPacketList[i];

				//回線が切れていた場合に通信回復の応答がサーバーから届いた場合の処理
				if(m_isConnectionLost && packet.packet.data.resJoinGame != null)
				{
					// While the connection is lost, a join reply is handled here and not
					// dispatched. SUCCESS makes the relogin socket the main one, and RECONNECT
					// enters PREPARE and flags this frame so AcNetworkController is told below.
					var result = packet.packet.data.resJoinGame.result;
					if(result == ResJoinGameTypeBuilder.SUCCESS)
					{
						//UdpClientを入れ替えてもとに戻す
						m_udpClient = m_reloginClient;
						m_reloginClient = null;
						m_reloginGameTimer = 0.0f;
						m_isConnectionLost = false;
						m_isReturnFromSuspend = false;
						m_reloginState = ReloginState.YET;
					}
					else if(result == ResJoinGameTypeBuilder.RECONNECT)
					{
						if(m_reloginState == ReloginState.YET)
						{
							isNotifiedStartRelogin = true;
							OnPrepareRelogin();
						}
						
						m_isReturnFromSuspend = false;
					}
					//通信回復したらハートビートタイマー初期化処理
					m_heartbeatTimer = 0.0f;
				}
				else if(packet.packet.data.ntfReceived != null)
				{
					NtfReceived data = packet.packet.data.ntfReceived;
					// An acknowledgement removes its sender's user id from every cached packet
					// with that id, whoever sent the packet, and removes entries left with nobody
					// pending.
					var node = m_sendPacketChache.First;
					while (node != null)
					{
						var cache = node.Value;
						if(cache.packetIndex == data.packetId)
						{
							cache.unreached_users.Remove(packet.packet.header.userId);
							var oldNode = node.Next;
							if (cache.unreached_users.IsNullOrEmpty())
							{
								m_sendPacketChache.Remove(node);
							}
							node = oldNode;
						}
						else
						{
							node = node.Next;
						}
					}

					//通信回復したらハートビートタイマー初期化処理
					m_heartbeatTimer = 0.0f;
				}
				else
				{
					//下位レイヤの情報はUpdataで上位レイヤに渡して処理する
					if(packet.packet.data.resJoinGame != null)
					{
						//接続確立したのでソケット通信を止める
						StopCoroutine("StateSendJoinGame");
					}
					else if(packet.packet.data.resJoinGameAudience != null)
					{
						//接続確立したのでソケット通信を止める
						StopCoroutine("StateSendJoinGame");
					}
					else if(packet.packet.data.pshGameLost != null)
					{
						//受信データでゲーム消失を受け取った
						m_isGameRoomLost = true;
					}
					else if(packet.packet.data.resPlayerReturn != null)
					{
						// A ResPlayerReturn lifts both send counters to at least the server's
						// indices, so later ids continue above them.
						if(m_sendPacketCount < packet.packet.data.resPlayerReturn.packetIndex) 
						{
							m_sendPacketCount = packet.packet.data.resPlayerReturn.packetIndex;
						}

						if(this.m_sendGuaranteePacketCount < packet.packet.data.resPlayerReturn.guaranteePacketIndex) 
						{
							this.m_sendGuaranteePacketCount = packet.packet.data.resPlayerReturn.guaranteePacketIndex;
						}
					}
					else if (packet.packet.data.pshSyncGame != null)
					{
						m_receiveSyncGameTimer = 0.0f;
					}
					else if(packet.packet.data.pshTimeOut != null)
					{
						m_isReturnFromSuspend = false;
					}
					
					// Every packet not consumed above is dispatched, including join replies that
					// only stopped the resend loop.
					AcNetworkController.ReceivePacket(packet.packet, packet.sender);
					
					//送信元についてのハートビート情報が取得できる場合はハートビートを更新
					UserInfo user = null;
					// Peer heartbeat is matched by endpoint value, so replayed packets with a null
					// sender skip it.
					if(packet.sender != null && m_peerDic.TryGetValue(packet.sender, out user))
					{
						user.heartbeat_time = 0.0f;
					}
					
					//送信元ユーザーのIDについてはゲーム開始後に特別に更新
					m_userHeartbeatTimer[packet.packet.header.senderId] = 0.0f;
					//通信回復したらハートビートタイマー初期化処理
					m_heartbeatTimer = 0.0f;
				}
			}
			
			// Clearing is safe because the lock is still held, so nothing was added after count
			// was read.
			m_receivedPacketList.Clear();
			
			//再接続処理
			//回線切断がおこなったことを検知していて
			//通信が途絶えた側がサーバー接続側の場合に再送を試みる
			if(m_mode == Mode.SERVER && m_isConnectionLost)
			{
				// Each frame while lost in SERVER mode, the main socket is closed and a relogin
				// socket is kept listening. In PREPARE, StartRelogin is called only on the frame
				// the RECONNECT reply arrived; otherwise a relogin packet goes out every
				// RELOGIN_INTERVAL_TIME. Example: with the timer at 0 a packet is sent and the
				// timer is set to 1.0, then it counts down by dt until it drops below epsilon.
				if(m_udpClient != null)
				{
					m_udpClient.Close();
					m_udpClient = null;
				}
				if(m_reloginClient == null)
				{
					// The relogin socket uses the server address's family.
					m_reloginClient = CreateUdpClient(m_HostPoint.AddressFamily);
					m_reloginClient.BeginReceive(ReceiveCallback, m_reloginClient);
				}
	
				if(m_reloginState == ReloginState.PREPARE)
				{
					if(isNotifiedStartRelogin)
					{
						AcNetworkController.StartRelogin(m_HostUserId);
					}
				}
				else if(m_reloginGameTimer < Mathf.Epsilon)
				{
					SendReloginPacket();
					m_reloginGameTimer = RELOGIN_INTERVAL_TIME;
				}
				else
				{
					m_reloginGameTimer -= dt;
				}
			}
		}
		
		// ホストの場合はハートビートタイマーを初期化する
		if(IsHost())
		{
			// This keeps IsHeartbeatOver false in HOST mode.
			m_heartbeatTimer = 0.0f;
		}
		
		// ゲーム進行用ハートビートの定期送信
		if(IsOnline())
		{
			if(m_bSendHeartbeat == true)
			{
				if(!AcBattleController.IsReplayOrSpectate())
				{
					// Any send to the server resets this timer, so a heartbeat goes out only after
					// HEARTBEAT_TIME_INTERVAL seconds without other traffic to it.
					if(m_sendHeartBeatTimer > HEARTBEAT_TIME_INTERVAL)
					{
						SendHeartBeat();
					}
				}
				else if(AcBattleController.IsSpectate() && !m_isGameRoomLost)
				{
					// Spectators send no heartbeat; instead they check the room every
					// CHECK_ROOM_ALIVE_INTERVAL seconds.
					m_sendRoomAliveTimer += dt;
					if(m_sendRoomAliveTimer > CHECK_ROOM_ALIVE_INTERVAL)
					{
						SendReqCheckRoomAlive(new ReqCheckRoomAlive());
						m_sendRoomAliveTimer = 0.0f;
					}
					
					m_receiveSyncGameTimer += dt;
					// Sync requests start when the battle has ended, the game timer has run out,
					// or no PshSyncGame came for more than CHECK_REQ_SYNC_GAME_THRESHOLD seconds,
					// and they stop as soon as none of these holds.
					if(AcBattleController.IsGameEnded ||
							AcBattleController.GameTimer <= 0.0f ||
							m_receiveSyncGameTimer > CHECK_REQ_SYNC_GAME_THRESHOLD)
					{
						//バトル終了時または追いついた時
						if(m_crReqSyncGame == null)
						{
							m_crReqSyncGame = StartCoroutine("StateRequestSyncGame");
						}
					}
					else
					{
						if(m_crReqSyncGame != null)
						{
							StopCoroutine(m_crReqSyncGame);
							m_crReqSyncGame = null;
						}
					}
				}
			}
			
			// 再送パケットの再送実施
			LinkedListNode<PacketCache> node = m_sendPacketChache.First;
			// Each cached packet is resent once per RESEND_TIME_INTERVAL to every pending user
			// individually. Example: a limit of 3 drops the packet at its third resend, about
			// three seconds after the first send, while a limit of 0 keeps resending until it is
			// acknowledged.
			while (node != null)
			{
				// The next node is read first because this node may be removed below.
				var oldNode = node.Next;
				var cache = node.Value;
				cache.timer += dt;
				if(cache.timer >= RESEND_TIME_INTERVAL)
				{
					int count = cache.unreached_users.Count;
					for(int i = 0;i < count;i++)
					{
						ResendPacket(cache, cache.unreached_users[i]);
					}
					cache.timer = 0.0f;
					cache.resendCount += 1;
					
					// ロスト処理(仮)
					if(m_packetResendLimit > 0 && cache.resendCount >= m_packetResendLimit)
					{
						m_sendPacketChache.Remove(node);
					}
				}
				node = oldNode;
			}
		}
	}

	private IEnumerator StateRequestSyncGame()
	{
		// After an initial one-second wait, sends a PshRequestSyncGame every second using one
		// reused message object, until heartbeat sending is turned off or Update stops the
		// coroutine.
		WaitForSeconds wait = new WaitForSeconds(1.0f);

		var packet = new PshRequestSyncGame();
		while (true)
		{
			if(!m_bSendHeartbeat)
			{
				break;
			}

			yield return wait;
			
			SendPshRequestSyncGame(packet);
		}
	}
	
	private void LateUpdate()
	{
		// Runs after Update has skipped the replay advance for the resumed frame. It then restarts
		// the game timer if the pause stopped it and clears the flag.
		if(m_pauseTime) 
		{
			if(AcGameTimer.IsStopTime)
			{
			    AcGameTimer.ResumeTime();
			}
		    m_pauseTime = false;
		}
	}
	
	/// <summary>
	/// サスペンドの処理ポーズ中の通信遺失検知の原因
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		// On pause with a battle id set, a replay freezes the game timer. An online session sends
		// a host or player timeout push with the sender id, marks the next relogin as a return
		// from suspend and counts the suspend. On resume, only a stopped replay is flagged for
		// LateUpdate.
		if(pause)
		{
			//ゲームオーバーで終了した場合は処理しない
			if(string.IsNullOrEmpty(this.RoomId))
			{
				return;
			}

			//リプレイ中の場合は時間を停止
			if (IsReplay())
			{
				AcGameTimer.StopTime();
			}
			
			if(IsOnline())
			{
				if(IsHostUser())
				{
					PshHostTimeOut data = new PshHostTimeOut();
					data.hostId = m_gameDataHeader.senderId;
					AcNetworkController.SendPshHostTimeOut(data);
				}
				else
				{
					PshPlayerTimeOut data = new PshPlayerTimeOut();
					data.userId = m_gameDataHeader.senderId;
					AcNetworkController.SendPshPlayerTimeOut(data);
				}

				m_isReturnFromSuspend = true;
				m_suspendCount++;
			}
		}
		else
		{
			if(IsReplay() && AcGameTimer.IsStopTime)
			{
			    m_pauseTime = true;
			}
		}
	}

	#region Protocol Converted Function
	#region 101xx 送受信規定値の引数要素数: 1
	/// <summary>
	/// 101xx 送受信規定値に沿って、データの整形をするメソッド
	/// </summary> 
	private Data MakeData(ReqJoinGame aData)
	{
		// Every MakeData overload wraps one message in a new Data, fills the field matching its
		// type and sets its protocol id, which _checkReceivedPacket uses to key Ack-less duplicate
		// tracking. Req senders address the room host user id, Res senders the given client, Psh
		// senders broadcast, and Mlt senders broadcast on behalf of aUserId.
		var retData = new Data();
		retData.reqJoinGame = aData;
		retData.protocolId = 10101;
		return retData;
	}
	
	public void SendReqJoinGame(ReqJoinGame aData)
	{
		SendPacket(MakeData(aData), false, this.m_HostUserId);
	}
	private Data MakeData(ResJoinGame aData)
	{
		var retData = new Data();
		retData.resJoinGame = aData;
		retData.protocolId = 10102;
		return retData;
	}
	
	public void SendResJoinGame(ResJoinGame aData, int aClientId)
	{
		SendPacket(MakeData(aData), false, aClientId);
	}
	private Data MakeData(ReqAltPlayer aData)
	{
		var retData = new Data();
		retData.reqAltPlayer = aData;
		retData.protocolId = 10103;
		return retData;
	}
	
	public void SendReqAltPlayer(ReqAltPlayer aData)
	{
		SendPacket(MakeData(aData), false, this.m_HostUserId);
	}
	private Data MakeData(ResAltPlayer aData)
	{
		var retData = new Data();
		retData.resAltPlayer = aData;
		retData.protocolId = 10104;
		return retData;
	}
	
	public void SendResAltPlayer(ResAltPlayer aData, int aClientId)
	{
		SendPacket(MakeData(aData), false, aClientId);
	}
	private Data MakeData(ReqChangeHostComplete aData)
	{
		var retData = new Data();
		retData.reqChangeHostComplete = aData;
		retData.protocolId = 10105;
		return retData;
	}
	
	public void SendReqChangeHostComplete(ReqChangeHostComplete aData)
	{
		SendPacket(MakeData(aData), false, this.m_HostUserId);
	}
	private Data MakeData(ResChangeHostComplete aData)
	{
		var retData = new Data();
		retData.resChangeHostComplete = aData;
		retData.protocolId = 10106;
		return retData;
	}
	
	public void SendResChangeHostComplete(ResChangeHostComplete aData, int aClientId)
	{
		SendPacket(MakeData(aData), false, aClientId);
	}
	private Data MakeData(ReqJoinGameAudience aData)
	{
		var retData = new Data();
		retData.reqJoinGameAudience = aData;
		retData.protocolId = 10107;
		return retData;
	}
	
	public void SendReqJoinGameAudience(ReqJoinGameAudience aData)
	{
		SendPacket(MakeData(aData), false, this.m_HostUserId);
	}
	private Data MakeData(ResJoinGameAudience aData)
	{
		var retData = new Data();
		retData.resJoinGameAudience = aData;
		retData.protocolId = 10108;
		return retData;
	}
	
	public void SendResJoinGameAudience(ResJoinGameAudience aData, int aClientId)
	{
		SendPacket(MakeData(aData), false, aClientId);
	}
	private Data MakeData(ReqCheckRoomAlive aData)
	{
		var retData = new Data();
		retData.reqCheckRoomAlive = aData;
		retData.protocolId = 10109;
		return retData;
	}
	
	public void SendReqCheckRoomAlive(ReqCheckRoomAlive aData)
	{
		SendPacket(MakeData(aData), false, this.m_HostUserId);
	}
	private Data MakeData(message.ResCheckRoomAlive aData)
	{
		var retData = new Data();
		retData.resCheckRoomAlive = aData;
		retData.protocolId = 10110;
		return retData;
	}
	
	public void SendResCheckRoomAlive(message.ResCheckRoomAlive aData, int aClientId)
	{
		SendPacket(MakeData(aData), false, aClientId);
	}

	private Data MakeData(message.ReqGameRule aData)
	{
		var retData = new Data();
		retData.reqGameRule = aData;
		retData.protocolId = 10201;
		return retData;
	}

	public void SendReqGameRule(message.ReqGameRule aData)
	{
		SendPacket(MakeData(aData), false, this.m_HostUserId);
	}

	private Data MakeData(message.ResGameRule aData)
	{
		var retData = new Data();
		retData.resGameRule = aData;
		retData.protocolId = 10202;
		return retData;
	}

	public void SendResGameRule(message.ResGameRule aData, int aClientId)
	{
		SendPacket(MakeData(aData), false, aClientId);
	}
	private Data MakeData(message.ReqPlayerReturn aData)
	{
		var retData = new Data();
		retData.reqPlayerReturn = aData;
		retData.protocolId = 10203;
		return retData;
	}

	public void SendReqPlayerReturn(message.ReqPlayerReturn aData)
	{
		SendPacket(MakeData(aData), false, this.m_HostUserId);
	}

	private Data MakeData(message.ResPlayerReturn aData)
	{
		var retData = new Data();
		retData.resPlayerReturn = aData;
		retData.protocolId = 10204;
		return retData;
	}

	public void SendResPlayerReturn(message.ResPlayerReturn aData, int aClientId)
	{
		SendPacket(MakeData(aData), false, aClientId);
	}

	private Data MakeData(message.ReqReceivedGameEnd aData)
	{
		var retData = new Data();
		retData.reqReceivedGameEnd = aData;
		retData.protocolId = 10205;
		return retData;
	}

	public void SendReqReceivedGameEnd(message.ReqReceivedGameEnd aData)
	{
		SendPacket(MakeData(aData), false, this.m_HostUserId);
	}

	private Data MakeData(message.ResReceivedGameEnd aData)
	{
		var retData = new Data();
		retData.resReceivedGameEnd = aData;
		retData.protocolId = 10206;
		return retData;
	}

	public void SendResReceivedGameEnd(message.ResReceivedGameEnd aData, int aClientId)
	{
		SendPacket(MakeData(aData), false, aClientId);
	}
	
	#endregion
	#region 201xx 通知規定値の引数要素数: 1
	/// <summary>
	/// 201xx 通知規定値に沿って、データの整形をするメソッド
	/// </summary> 
	private Data MakeData(PshGameCountdown aData)
	{
		// Push messages go out with target 0, which means a broadcast to peers, or in SERVER mode
		// the server endpoint.
		var retData = new Data();
		retData.pshGameCountdown = aData;
		retData.protocolId = 20101;
		return retData;
	}
	
	public void SendPshGameCountdown(PshGameCountdown aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshGameStart aData)
	{
		var retData = new Data();
		retData.pshGameStart = aData;
		retData.protocolId = 20102;
		return retData;
	}
	
	public void SendPshGameStart(PshGameStart aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshGameEnd aData)
	{
		var retData = new Data();
		retData.pshGameEnd = aData;
		retData.protocolId = 20103;
		return retData;
	}
	
	public void SendPshGameEnd(PshGameEnd aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshGameTeamAppearance aData)
	{
		var retData = new Data();
		retData.pshGameTeamAppearance = aData;
		retData.protocolId = 20104;
		return retData;
	}
	
	public void SendPshGameTeamAppearance(PshGameTeamAppearance aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshGameReady aData)
	{
		var retData = new Data();
		retData.pshGameReady = aData;
		retData.protocolId = 20105;
		return retData;
	}
	
	public void SendPshGameReady(PshGameReady aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshAllReceivedGameEnd aData)
	{
		var retData = new Data();
		retData.pshAllReceivedGameEnd = aData;
		retData.protocolId = 20106;
		return retData;
	}
	
	public void SendPshAllReceivedGameEnd(PshAllReceivedGameEnd aData)
	{
		SendPacket(MakeData(aData), false);
	}
	#endregion
	#region 202xx 通知規定値の引数要素数: 1
	/// <summary>
	/// 202xx 通知規定値に沿って、データの整形をするメソッド
	/// </summary> 
	private Data MakeData(PshSyncGame aData)
	{
		var retData = new Data();
		retData.pshSyncGame = aData;
		retData.protocolId = 20201;
		return retData;
	}
	
	public void SendPshSyncGame(PshSyncGame aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshSyncLastKill aData)
	{
		var retData = new Data();
		retData.pshSyncLastKill = aData;
		retData.protocolId = 20202;
		return retData;
	}
	
	public void SendPshSyncLastKill(PshSyncLastKill aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshRequestSyncHero aData)
	{
		var retData = new Data();
		retData.pshRequestSyncHero = aData;
		retData.protocolId = 20203;
		return retData;
	}
	
	public void SendPshRequestSyncHero(PshRequestSyncHero aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshRequestSyncGame aData)
	{
		var retData = new Data();
		retData.pshRequestSyncGame = aData;
		retData.protocolId = 20204;
		return retData;
	}
	
	public void SendPshRequestSyncGame(PshRequestSyncGame aData)
	{
		SendPacket(MakeData(aData), false);
	}
    #endregion
    #region 203xx 中断通知群
	/// <summary>
	/// 203xx 通知規定値に沿って、データの整形をするメソッド
	/// </summary>
	private Data MakeData(PshPlayerTimeOut aData)
	{
		// Timeout pushes are Ack-less, so a lost one is not resent.
		var retData = new Data();
		retData.pshPlayerTimeOut = aData;
		retData.protocolId = 20301;
		return retData;
	}
	
	public void SendPshPlayerTimeOut(PshPlayerTimeOut aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshTimeOut aData)
	{
		var retData = new Data();
		retData.pshTimeOut = aData;
		retData.protocolId = 20302;
		return retData;
	}
	
	public void SendPshTimeOut(PshTimeOut aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshChangeHost aData)
	{
		var retData = new Data();
		retData.pshChangeHost = aData;
		retData.protocolId = 20303;
		return retData;
	}
	
	public void SendPshChangeHost(PshChangeHost aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshGameLost aData)
	{
		var retData = new Data();
		retData.pshGameLost = aData;
		retData.protocolId = 20304;
		return retData;
	}
	
	public void SendPshGameLost(PshGameLost aData)
	{
		SendPacket(MakeData(aData), false);
	}
	private Data MakeData(PshHostTimeOut aData)
	{
		var retData = new Data();
		retData.pshHostTimeOut = aData;
		retData.protocolId = 20305;
		return retData;
	}
	
	public void SendPshHostTimeOut(PshHostTimeOut aData)
	{
		SendPacket(MakeData(aData), false);
	}
	#endregion
	#region 301xx 受信応答規定値の引数要素数: 1
	/// <summary>
	/// 301xx 受信応答規定値に沿って、データの整形をするメソッド
	/// </summary> 
	private Data MakeData(NtfReceived aData)
	{
		// These acknowledgement messages go through the normal Ack-less path; acknowledgements for
		// guaranteed packets are built by SendReceivedPacket instead.
		var retData = new Data();
		retData.ntfReceived = aData;
		retData.protocolId = 30101;
		return retData;
	}
	
	public void SendNtfReceived(NtfReceived aData)
	{
		SendPacket(MakeData(aData), false, this.m_HostUserId);
	}
	private Data MakeData(NtfReceiveArrivalTime aData)
	{
		var retData = new Data();
		retData.ntfReceiveArrivalTime = aData;
		retData.protocolId = 30102;
		return retData;
	}
	
	public void SendNtfReceiveArrivalTime(NtfReceiveArrivalTime aData)
	{
		SendPacket(MakeData(aData), false, this.m_HostUserId);
	}
	#endregion
	#region 401xx プレイ中定期通信規定値の引数要素数: 1
	/// <summary>
	/// 401xx プレイ中定期通信規定値に沿って、データの整形をするメソッド
	/// </summary> 
	private Data MakeData(MltHeartbeat aData)
	{
		// Frequent play-time messages are Ack-less, and a nonzero aUserId becomes the header
		// userId.
		var retData = new Data();
		retData.mltHeartbeat = aData;
		retData.protocolId = 40101;
		return retData;
	}
	
	public void SendMltHeartbeat(MltHeartbeat aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltChat aData)
	{
		var retData = new Data();
		retData.mltChat = aData;
		retData.protocolId = 40102;
		return retData;
	}
	
	public void SendMltChat(MltChat aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltPos aData)
	{
		var retData = new Data();
		retData.mltPos = aData;
		retData.protocolId = 40103;
		return retData;
	}
	
	public void SendMltPos(MltPos aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltDamage aData)
	{
		var retData = new Data();
		retData.mltDamage = aData;
		retData.protocolId = 40104;
		return retData;
	}
	
	public void SendMltDamage(MltDamage aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltSyncPlayer aData)
	{
		var retData = new Data();
		retData.mltSyncPlayer = aData;
		retData.protocolId = 40105;
		return retData;
	}
	
	public void SendMltSyncPlayer(MltSyncPlayer aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltSyncLand aData)
	{
		var retData = new Data();
		retData.mltSyncLand = aData;
		retData.protocolId = 40106;
		return retData;
	}
	
	public void SendMltSyncLand(MltSyncLand aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltPosSkillRangeObject aData)
	{
		var retData = new Data();
		retData.mltPosSkillRangeObject = aData;
		retData.protocolId = 40107;
		return retData;
	}
	
	public void SendMltPosSkillRangeObject(MltPosSkillRangeObject aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltSyncBattleScore aData)
	{
		var retData = new Data();
		retData.mltSyncBattleScore = aData;
		retData.protocolId = 40108;
		return retData;
	}
	
	public void SendMltSyncBattleScore(MltSyncBattleScore aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltSyncHero aData)
	{
		var retData = new Data();
		retData.mltSyncHero = aData;
		retData.protocolId = 40109;
		return retData;
	}
	
	public void SendMltSyncHero(MltSyncHero aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltCheckArrivalTime aData)
	{
		var retData = new Data();
		retData.mltCheckArrivalTime = aData;
		retData.protocolId = 40110;
		return retData;
	}
	
	public void SendMltCheckArrivalTime(MltCheckArrivalTime aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltSyncSkillObject aData)
	{
		var retData = new Data();
		retData.mltSyncSkillObject = aData;
		retData.protocolId = 40111;
		return retData;
	}
	
	public void SendMltSyncSkillObject(MltSyncSkillObject aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltCreateSkillObject aData)
	{
		var retData = new Data();
		retData.mltCreateSkillObject = aData;
		retData.protocolId = 40112;
		return retData;
	}
	
	public void SendMltCreateSkillObject(MltCreateSkillObject aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	private Data MakeData(MltSyncHeroBuff aData)
	{
		var retData = new Data();
		retData.mltSyncHeroBuff = aData;
		retData.protocolId = 40113;
		return retData;
	}
	
	public void SendMltSyncHeroBuff(MltSyncHeroBuff aData, int aUserId)
	{
		SendPacket(MakeData(aData), false, 0, aUserId);
	}
	#endregion
	#region 501xx 送信保障プレイ中定期通信電文規定値の引数要素数: 1
	/// <summary>
	/// 501xx 送信保障プレイ中定期通信規定値に沿って、データの整形をするメソッド
	/// </summary> 
	private Data MakeData(MltAction aData)
	{
		// The three senders in this region are the only ones here that pass true for guarantee, so
		// these messages are cached and resent until each real player acknowledges them.
		var retData = new Data();
		retData.mltAction = aData;
		retData.protocolId = 50101;
		return retData;
	}
	
	public void SendMltAction(MltAction aData, int aUserId)
	{
		SendPacket(MakeData(aData), true, 0, aUserId);
	}
	private Data MakeData(MltDead aData)
	{
		var retData = new Data();
		retData.mltDead = aData;
		retData.protocolId = 50102;
		return retData;
	}
	
	public void SendMltDead(MltDead aData, int aUserId)
	{
		SendPacket(MakeData(aData), true, 0, aUserId);
	}
	private Data MakeData(MltCaptureLand aData)
	{
		var retData = new Data();
		retData.mltCaptureLand = aData;
		retData.protocolId = 50103;
		return retData;
	}
	
	public void SendMltCaptureLand(MltCaptureLand aData, int aUserId)
	{
		SendPacket(MakeData(aData), true, 0, aUserId);
	}
	#endregion
	#endregion
}
