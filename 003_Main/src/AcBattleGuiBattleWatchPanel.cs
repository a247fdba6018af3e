/*
 * Drives the replay player-list panel: a pull button slides the panel in or out through a
 * uTweenAnchoredPosition on the same object and fades the footer with a uTweenAlpha. Initialize,
 * run from Start, stops the slide tween and takes its current value as the start point, so the
 * closed state is wherever the panel sits in the scene. When opening, the button handler asks
 * AcBattleGuiBattleWatch for its selected player and marks the matching blue or red entry. Open
 * state is read from the tween rather than stored separately.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;
using UniRx;

/// <summary>
/// バトル観戦用 パネル
/// </summary>
public class AcBattleGuiBattleWatchPanel : Singleton<AcBattleGuiBattleWatchPanel>
{
	/// <summary> プレイヤー情報パネル開閉ボタン </summary>
	[SerializeField]
	public Button ReplayPanelPullButton = null;

	/// <summary> ブルーチームのプレイヤー情報リスト </summary>
	[SerializeField]
	public AcBattleGuiReplayPlayerInfo[] BlueTeamPlayerInfos = null;

	/// <summary> レッドチームのプレイヤー情報リスト </summary>
	[SerializeField]
	public AcBattleGuiReplayPlayerInfo[] RedTeamPlayerInfos = null;

	/// <summary> フッターパネルのアニメーション </summary>
	[SerializeField]
	public uTweenAlpha footerTweenAlpha = null;

	/// <summary> プレイヤー情報パネル開閉ボタンのテキスト </summary>
	[SerializeField]
	public Text m_txtPullButton = null;

	// プレイヤー情報リストパネル開閉アニメーション
	private uTweenAnchoredPosition panelTweenPosition;


	/// <summary>
	/// プレイヤー情報リストパネルが開いているか.
	/// </summary>
	/// <returns></returns>
	public bool isOpen()
	{
		// While the tween runs, the panel counts as open if it is heading forward; once stopped,
		// it is open only when it rests exactly at the end value.
		if (panelTweenPosition.enabled == true)
		{
			return panelTweenPosition.IsPlayForward();
		}
		
		return panelTweenPosition.value == panelTweenPosition.to;
	}


	/// <summary>
	/// プレイヤー情報リストパネルが閉じているか.
	/// </summary>
	/// <returns></returns>
	public bool isClosed()
	{
		return !isOpen();
	}


	/// <summary>
	/// プレイヤー情報リストの中から選択状態のものを返す.
	/// </summary>
	/// <returns>選択状態のもの or nullを返す.</returns>
	public AcBattleGuiReplayPlayerInfo GetSelectedInfo()
	{
		// Blue entries are checked first, so if entries in both teams are selected the blue one is
		// returned.
		for(int i = 0; i < BlueTeamPlayerInfos.Length; i++)
		{
			if (BlueTeamPlayerInfos[i].IsSelected() == true)
			{
				return BlueTeamPlayerInfos[i];
			}
		}

		for (int i = 0; i < RedTeamPlayerInfos.Length; i++)
		{
			if (RedTeamPlayerInfos[i].IsSelected() == true)
			{
				return RedTeamPlayerInfos[i];
			}
		}

		return null;
	}


	/// <summary>
	/// 開始処理.
	/// </summary>
	private void Start ()
	{
		Initialize();
	}


	/// <summary>
	/// 初期化.
	/// </summary>
	private void Initialize()
	{
		Transform tr = this.transform;
		if (tr != null)
		{
			// アニメーションの取得
			panelTweenPosition = tr.GetComponent<uTweenAnchoredPosition>();
			panelTweenPosition.Stop();
			panelTweenPosition.SetCurrentValueToStart();
		}

		// ボタンイベント登録
		ReplayPanelPullButton.OnClickAsObservable().Subscribe(_ =>
		{
			// パネルを開閉して、開閉ボタンの▲▼を切り替える.
			if (this.isOpen() == true)
			{
				// isOpen is read before Toggle flips the tweens, so the text is set for the state
				// the panel is about to enter.
				m_txtPullButton.text = "▲";
			}
			else
			{
				AcBattlePlayer acBattlePlayer = AcBattleGuiBattleWatch.GetSelectedInfo();

				if (acBattlePlayer != null)
				{
					this.SetSelected(acBattlePlayer.GroupId, acBattlePlayer.PlayerInfoLink.groupIndex);
				}

				m_txtPullButton.text = "▼";
			}

			panelTweenPosition.Toggle();
			footerTweenAlpha.Toggle();
		});
	}


	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
	}


	/// <summary>
	/// プレイヤー情報リストの選択を切り替える.
	/// </summary>
	/// <param name="aGroupId">選ぶユーザーの勢力ID</param>
	/// <param name="aGroupIndex">選ぶユーザーのグループ内インデックス</param>
	private void SetSelected(int aGroupId, int aGroupIndex)
	{
		// Every entry is written, so the one matching both group id and index ends up on and all
		// others off; with no match, all are turned off.
		for(int i = 0; i < BlueTeamPlayerInfos.Length; i++)
		{
			bool bIsSelect = false;
			// 選択状態にするものか.
			if (aGroupId == BlueTeamPlayerInfos[i].GroupId && aGroupIndex == BlueTeamPlayerInfos[i].GroupIndex)
			{
				bIsSelect = true;
			}


			BlueTeamPlayerInfos[i].tglSelected.isOn = bIsSelect;
		}

		for (int i = 0; i < RedTeamPlayerInfos.Length; i++)
		{
			bool bIsSelect = false;
			// 選択状態にするものか.
			if (aGroupId == RedTeamPlayerInfos[i].GroupId && aGroupIndex == RedTeamPlayerInfos[i].GroupIndex)
			{
				bIsSelect = true;
			}

			RedTeamPlayerInfos[i].tglSelected.isOn = bIsSelect;
		}
	}
}
