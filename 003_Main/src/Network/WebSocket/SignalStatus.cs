/*
 * After Start has run, sends a heartbeat over ObservableSocket every intervalSecForInactive
 * seconds, then deactivates its own GameObject. The interval subscription is tied to destruction
 * through AddTo, not to the object being inactive, so heartbeats continue while it is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Network.WebSocket
{
	/// <summary>
	/// 定期的にハートビートを送信して通信の疎通を確認します
	/// </summary>
	class SignalStatus : Singleton<SignalStatus>
	{
		[SerializeField]
		int intervalSec = 1;

		[SerializeField]
		int intervalSecForInactive = 60;

		[SerializeField]
		int sampleSize = 5;

		[SerializeField]
		bool showStatus = false;

		[SerializeField]
		Text txtSignalLevel;

		[SerializeField]
		Image imgSgnalLevel;

		[SerializeField]
		GameObject details;

		[SerializeField]
		Text txtTotalLostCount;

		[SerializeField]
		Text txtTotalLostRate;

		[SerializeField]
		Text txtTotalAverate;

		[SerializeField]
		SignalItem[] items;

		int currentSeqNo = 0;
		float currentStartTime = 0;
		float currentEndTime = 0;

		int totalLostCnt = 0;
		float totalResponseTime = 0;

		int tmpInterval = 0;

		struct ResponseInfo {
			public bool isLost;
			public float timems;
		};

		public void SetActive(bool active)
		{
		}

		void Start()
		{
			showStatus = false;

			// 不活性時の疎通確認
			Observable.Interval (TimeSpan.FromSeconds (intervalSecForInactive)).Subscribe (_ => {
				ObservableSocket.SendHeartbeat (currentSeqNo);
			}).AddTo (this);


			gameObject.SetActive (false);
		}

		void SetSignalLevel(SignalLevel level)
		{
			// Reads items by the level's enum value, so items needs an entry at every index a
			// SignalLevel can take.
			txtSignalLevel.text = items [(int)level].text;
			imgSgnalLevel.color = items [(int)level].color;
		}
	}
}
