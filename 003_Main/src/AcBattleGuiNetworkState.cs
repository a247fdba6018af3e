/*
 * Shows a signal icon during online battles when every other human player's heartbeat timer
 * exceeds a threshold, and keeps it up for a display time after the condition clears. Thresholds
 * are read from the BATTLE_NETWORK_STATE master record once the network is online and the battle
 * system is ready. Replays and spectating disable the object.
 */
using UnityEngine;

/// <summary>
/// ヒューマン対戦中のネットワーク状態を表示
/// </summary>
public class AcBattleGuiNetworkState : Singleton<AcBattleGuiNetworkState>
{
	[SerializeField]
	GameObject		m_goSignalIcon	= null;
	
	private float	m_timer			= 0;
	/// <summary>
	/// These defaults apply when the master record is missing; otherwise param1 replaces the
	/// threshold and param2 the display time.
	/// </summary>
	private float	m_heartbeatTime	= 1;
	private float	m_dispTime		= 1;
	
	private bool m_isWaitOnline = true;

	void Start()
	{
		if (m_goSignalIcon != null) {
			m_goSignalIcon.SetActive(false);
		}
		
		if ( AcBattleController.IsReplayOrSpectate() ) {
			gameObject.SetActive(false);
			return;
		}
		
		m_isWaitOnline = true;
	}
	
	void Update()
	{
		if (m_isWaitOnline) {
			if (AcNetworkController.IsOnline() == false) {
				return;
			}
			if (AcBattleController.IsReadySystem() == false) {
				return;
			}
			
			var record = AcMasterDataAll.GetById("BATTLE_NETWORK_STATE");
			if (record != null) {
				m_heartbeatTime = record.param1;
				m_dispTime      = record.param2;
			}
			
			m_isWaitOnline = false;
		}
		
		// ゲームが終了しているなら非表示にする
		if (AcBattleController.IsGameEnded) {
			if (m_goSignalIcon != null &&
				m_goSignalIcon.activeSelf) {
				m_goSignalIcon.SetActive(false);
			}
			return;
		}
		
		var playerList = AcBattleController.GetAllPlayer();
		int playerCount = playerList.Count;
		
		// ハートビート時間が最も短いプレイヤーを、自分以外から検索
		float heatbeatTime = float.MaxValue;
		// While the connection is lost or a relogin is running, heatbeatTime stays at
		// float.MaxValue, so the icon is shown.
		if (!AcNetworkController.IsConnectionLost() && !AcNetworkController.IsDuringRelogin()) {
			int count = 0;
			
			for (int i = 0; i < playerCount; ++i) {
				var player = playerList[i];
				if (player == null)                                    { continue; }
				if (player.BattlePlayer == null)                       { continue; }
				if (player.BattlePlayer.PlayerInfoLink.isBot)          { continue; }
				// Only other, non-bot players count, and the smallest timer is kept, so one
				// responsive player keeps the icon hidden.
				if (player.BattlePlayer.UserType != EUserType.Other)   { continue; }
				++count;
				
				float t = AcNetworkController.GetUserHeartbeatTimer(player.UserId);
				if (t < heatbeatTime) {
					heatbeatTime = t;
				}
			}
			
		    // 自分しかいない場合はネットワーク通信ができないため
		    // 異常なしとみなす
		    if (count <= 0) {
		        heatbeatTime = 0f;
		    }
		}
		
		// Example with threshold 1 and display time 1: a smallest timer of 1.5 shows the icon and
		// resets m_timer to 1. Once the timer drops to 1 or below, m_timer counts down in unscaled
		// time and the icon hides after one second.
		if (heatbeatTime > m_heartbeatTime) {
			m_timer = m_dispTime;
			if (m_goSignalIcon != null &&
				m_goSignalIcon.activeSelf == false) {
				m_goSignalIcon.SetActive(true);
			}
		} else {
			m_timer -= Time.unscaledDeltaTime;
		}
		
		if (m_timer <= 0) {
			m_timer = 0;
			if (m_goSignalIcon != null &&
				m_goSignalIcon.activeSelf) {
				m_goSignalIcon.SetActive(false);
			}
		}
	}
}
