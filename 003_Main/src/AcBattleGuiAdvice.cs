/*
 * Shows battle tips and announcements one at a time in a single text box at the center of the
 * battle screen. Static requests only queue text. The coroutine started in Start waits for the
 * stage to be ready, then queues one opening tip. After that, whenever it is idle it takes the
 * next entry, plays the open/close tweens and keeps the entry for about two seconds. Update
 * watches the owner's hero and queues a random tip when that hero comes back from death. Close
 * stops the coroutine, clears the queue and plays the close tweens if the opening animation is
 * still running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AcBattleGuiAdvice : Singleton<AcBattleGuiAdvice>
{
	/// <summary>
	/// テキスト.
	/// View側で色をつけれるように動的に色を変えれるように修正.
	/// </summary>
	[SerializeField] private Color m_textColor = Color.white;
	/// <summary>
	/// Each time a queued entry is shown, m_txtAnnounce receives its text and also m_textColor, so
	/// a color changed on the view takes effect from the next announcement.
	/// </summary>
	[SerializeField] private Text m_txtAnnounce;

	/// <summary>
	/// ウィジェットアニメーション.
	/// </summary>
	[SerializeField] private AcTweenTarget m_twTarget;
	[SerializeField] private uTools.uTweener[] m_twOpenCloseList;
	[SerializeField] private uTools.uTweener[] m_twCloseList;

	/// <summary>
	/// 表示状態.
	/// </summary>
	enum EViewState
	{
		Wait,
		Running,
		Closing,
	};
	/// <summary>
	/// Wait lets the coroutine take the next queued entry; Running means the current entry is still
	/// being timed.
	/// </summary>
	EViewState m_viewState;
	/// <summary>
	/// Display time per entry in seconds. The check uses strictly greater-than, so an entry stays
	/// at least this long before the next one may replace it.
	/// </summary>
	const float DURATION_ANNOUNCE_VIEW_SEC = 2.0f;

	/// <summary>
	/// 自分が心配される用.
	/// </summary>
	enum EOwnerDeathState
	{
		None,
		Death,
	};
	/// <summary>
	/// Death is entered once HP reaches 0 without a rebirth buff. It is left when HP is positive
	/// again, which queues exactly one random tip per revival.
	/// </summary>
	EOwnerDeathState m_ownerDeathState;
	AcBattlePlayer m_battlePlayerOwnerLink;

	Coroutine m_coroutineHandle;
	/// <summary>
	/// Set to Open when the open/close tweens start and back to Close by their end callback; _close
	/// reads it to decide whether the close tweens must play.
	/// </summary>
	EWidgetState m_widgetSate;

	/// <summary>
	/// アナウンスキュー.
	/// </summary>
	class AcAnnounceQueue
	{
		public string Text;
		public ETeamSide TeamSide;

		public AcAnnounceQueue(string aText, ETeamSide aTeamSide)
		{
			Text = aText;
			TeamSide = aTeamSide;
		}
	};
	/// <summary>
	/// First-in first-out list of pending entries, shown in request order; only Rematch and Close
	/// drop entries.
	/// </summary>
	Queue<AcAnnounceQueue> m_announceQueue;

	AcStopwatch m_stopwatch;

	#region Unity.

	//! 破棄.
	protected override void OnDestroy()
	{
		m_battlePlayerOwnerLink = null;
		base.OnDestroy();
	}

	//! 起床.
	protected override void Awake()
	{
		base.Awake();

		// The tweens are disabled in Awake so nothing animates before the first entry, and the end
		// callback is registered once here rather than on every playback.
		AcGameUtility.SetIsEnableTweenList(m_twOpenCloseList, false);
		AcGameUtility.RegistTweenListEndCallback(m_twOpenCloseList, _cbTweenEnd);
		AcGameUtility.SetIsEnableTweenList(m_twCloseList, false);
		m_twTarget.Initialize(false);

		_instantiateMember();

		m_viewState = EViewState.Wait;
		m_ownerDeathState = EOwnerDeathState.None;
	}

	void Start()
	{
		// The handle is kept so _close can stop this coroutine; Start is the only place it is
		// started, so after Close requests are still queued but no longer shown by this instance.
		m_coroutineHandle = StartCoroutine(_crtnUpdate());
	}

	#endregion // Unity.

	/// <summary>
	/// メンバのインスタンス化.
	/// </summary>
	void _instantiateMember()
	{
		m_announceQueue = new Queue<AcAnnounceQueue>();
		m_stopwatch = new AcStopwatch();
	}

	/// <summary>
	/// 汎用的なアナウンスをリクエストして、バトル画面中央に表示します.
	/// バトル画面中央には一つのテキスト枠しか表示されません.
	/// aText ：表示するテキスト.
	/// </summary>
	public static bool RequestAnnounce(string aText, ETeamSide aTeamSide)
	{
		if (!IsValid)
		{
			return false;
		}
        // Replays and spectated battles never show advice: requests there return false and nothing
        // is queued.
        if (AcGameUtility.IsReplayOrSpectateBattle())
        {
            return false;
        }
		// A true result means the text was queued, not yet shown; _crtnUpdate displays it later.
		return Instance._announce(aText, aTeamSide);
	}

	/// <summary>
	/// ランダムにテキストを選出して、そのテキストをアナウンスします.
	/// </summary>
	public static bool RequestAnnounceRandom()
	{
		if (!IsValid)
		{
			return false;
		}
        if (AcGameUtility.IsReplayOrSpectateBattle())
        {
            return false;
        }
		return Instance._announce(Instance._getTextRandom(), ETeamSide.None);
	}

	/// <summary>
	/// アナウンスを再ロードします.
	/// これを呼び出すとキューのリクエストをすべてクリアします.
	/// </summary>
	public static bool Rematch()
	{
		if (!IsValid)
		{
			return false;
		}
		return Instance._rematch();
	}

	/// <summary>
	/// アナウンスウィンドウを閉じます.
	/// クリア処理も走ります.
	/// </summary>
	public static void Close()
	{
		if (!IsValid)
		{
			return;
		}
		Instance._close();
	}

	/// <summary>
	/// アナウンスリクエスト.
	/// aText ：表示テキスト.
	/// </summary>
	bool _announce(string aText, ETeamSide aTeamSide)
	{
		// Null or empty text is rejected, so the box never opens blank.
		if (string.IsNullOrEmpty(aText))
		{
			return false;
		}

		m_announceQueue.Enqueue(new AcAnnounceQueue(aText, aTeamSide));
		return true;
	}

	/// <summary>
	/// 毎フレーム呼び出し.
	/// </summary>
	void Update()
	{
		// Owner lookup and death tracking run only while the battle is running; the death state is
		// kept across the frames where it is not.
		if (!AcBattleUtility.IsBattleRunning())
		{
			return;
		}

		// 自分が心配されるウィンドウ.
		if (m_battlePlayerOwnerLink == null)
		{
			// The lookup is retried every frame until an owner exists, then cached until OnDestroy
			// clears it.
			m_battlePlayerOwnerLink = AcBattlePlayerManager.GetBattlePlayerOwner();
			if (m_battlePlayerOwnerLink == null)
			{
				return;
			}
		}
		switch (m_ownerDeathState)
		{
			case EOwnerDeathState.None:
				// HPが0以下、かつ、リバースバフ知らずのリバースバフ状態でない.
				if (m_battlePlayerOwnerLink.HeroLink.Hp <= 0 &&
				    !m_battlePlayerOwnerLink.HeroLink.IsRebirthBuff())
				{
					m_ownerDeathState = EOwnerDeathState.Death;
				}
				break;
			case EOwnerDeathState.Death:
				if (m_battlePlayerOwnerLink.HeroLink.Hp > 0)
				{
					// Example: HP drops to 0 with no rebirth buff, so the state becomes Death; a
					// later frame sees HP 50 and queues a tip, then returns to None. The tip goes
					// through the static request, so the replay and spectate check still applies.
					RequestAnnounceRandom();
					m_ownerDeathState = EOwnerDeathState.None;
				}
				break;
		}
	}

	/// <summary>
	/// 更新処理用コルーチン.
	/// </summary>
	IEnumerator _crtnUpdate()
	{
		// The loop waits for the stage only when an AcBattleController instance exists; otherwise
		// it starts at once.
		if (Singleton<AcBattleController>.IsValid)
		{
			while (!AcBattleController.IsReadyStage())
			{
				yield return 0;
			}
		}

		bool isStart = false;
		while (true)
		{
			yield return 0;
			// The opening tip is tried only on the first tick. If the battle is not running yet at
			// that moment, this path never queues it later.
			if (!isStart)
			{
				if (AcBattleUtility.IsBattleRunning())
				{
					RequestAnnounce(_getTextFirst(), ETeamSide.None);
				}
				isStart = true;
			}

			switch (m_viewState)
			{
				// キューにリクエストがあれば、ウィンドウ表示.
				case EViewState.Wait:
				if (m_announceQueue.Count > 0)
				{
					AcAnnounceQueue announce = m_announceQueue.Dequeue();
					m_txtAnnounce.text = announce.Text;
					m_txtAnnounce.color = m_textColor;

					m_widgetSate = EWidgetState.Open;
					AcGameUtility.PlayTweenListBegining(m_twOpenCloseList, true);
					m_stopwatch.Begin();
					m_viewState = EViewState.Running;
				}
					break;
				case EViewState.Running:
				{
					// アナウンス経過秒数カウント.
					m_stopwatch.Update(Time.deltaTime);
					// At 60 fps (deltaTime about 0.0167) the elapsed time passes 2.0 after roughly
					// 121 ticks. The state then returns to Wait without playing a tween; the next
					// entry taken overwrites the text and replays the open/close tweens.
					if (m_stopwatch.GetElapsedTimeSec() > DURATION_ANNOUNCE_VIEW_SEC)
					{
						m_stopwatch.End();
						m_viewState = EViewState.Wait;
					}
				}
					break;
			}
		}
	}

	/// <summary>
	/// 開閉イベント等を処理するタイミング用コールバック.
	/// </summary>
	void _cbTweenEnd()
	{
		m_widgetSate = EWidgetState.Close;
	}

	/// <summary>
	/// 最初に表示するテキスト.
	/// これを取得して、 _announce() しても使えます.
	/// </summary>
	string _getTextFirst()
	{
		return _getTextRandom();
	}

	/// <summary>
	/// ランダムに選んだテキスト.
	/// これを取得して、 _announce() しても使えます.
	/// </summary>
	string _getTextRandom()
	{
		// UnityEngine.Random.Range with ints excludes the upper bound, so for a non-empty group
		// the index stays within 0 to count minus 1.
		int rand = Random.Range(0, AcMasterDataText.GetTextCount(TEXT_GROUP_INDEX.BATTLE_TIPS));
		return AcMasterDataText.GetTextByIndex(TEXT_GROUP_INDEX.BATTLE_TIPS, rand);
	}

	/// <summary>
	/// アナウンスを再ロードします.
	/// </summary>
	bool _rematch()
	{
		// Only the queue is cleared. An entry already showing keeps running until its two seconds
		// end.
		m_announceQueue.Clear();
		return true;
	}

	/// <summary>
	/// 閉じる処理.
	/// </summary>
	void _close()
	{
		if (m_coroutineHandle != null)
		{
			StopCoroutine(m_coroutineHandle);
		}
		m_announceQueue.Clear();
		// The close tweens play only while the open/close animation has not yet reported its end.
		if (m_widgetSate == EWidgetState.Open)
		{
			AcGameUtility.SetIsEnableTweenList(m_twOpenCloseList, false);
			AcGameUtility.PlayTweenListBegining(m_twCloseList, true);
		}
		if (m_stopwatch.IsRunning())
		{
			m_stopwatch.End();
		}
		m_viewState = EViewState.Wait;
	}
}
