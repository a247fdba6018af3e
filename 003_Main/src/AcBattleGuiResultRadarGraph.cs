/*
 * Shows the battle result radar chart. On opening, it fills in the owning player's four battle
 * point categories, computes each category's target vertex value against the match average, loads
 * the hero photo and plays the open tween. When the open tween ends, Update waits m_delay seconds,
 * eases the vertices toward their targets over m_duration and then sets them to the exact targets.
 * Any of the three buttons, or Escape once the easing is done, plays the close tween, whose end
 * marks the state Complete for IsComplete.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using uTools;

/// @file AcBattleGuiResultRadarGraph.cs
/// @brief バトルリザルトのレーダーチャート演出.

/// バトルリザルトのレーダーチャート演出.
public class AcBattleGuiResultRadarGraph : Singleton<AcBattleGuiResultRadarGraph>
{
	/// 開閉 UIアニメーションの添字
	private enum EOpenCloseIndex
	{
		Open = 0,
		Close
	}

	/// 状態
	private enum EState
	{
		None,

		Opening,		//!< 開き演出
		TweenWait,		//!< アニメーションの開始待ち
		Tweening,		//!< アニメーション中
		CompleteTween,	//!< アニメーションの完了
		Complete,		//!< 処理の完了
	}

	[SerializeField] private AcTweenTarget m_twTarget;
	[SerializeField] private AcUguiTweenGroupList m_twGroupList;
	[SerializeField] private Button m_btnNext;
	[SerializeField] private Image m_imgHero;
	[SerializeField] private Text m_txtBattlePoint;
	[SerializeField] private Text m_txtBattlePointAverage;
	[SerializeField] private RadarPolygon m_radarGraph;
	[SerializeField] private Text m_txtPtBase;
	[SerializeField] private Text m_txtPtKill;
	[SerializeField] private Text m_txtPtSupport;
	[SerializeField] private Text m_txtPtGood;
	[SerializeField] private GameObject[] m_goCustomBattleButtonList;
	[SerializeField] private GameObject[] m_goNormalBattleButtonList;


	/// レーダーチャートの頂点変化が始まるまでの待ち時間.
	[SerializeField]	private float m_delay = 0.5f;

	/// レーダーチャートの頂点変化にかかる時間.
	[SerializeField]	private float m_duration = 0.5f;

	/// 変化させるイージングタイプ.
	[SerializeField]	private uTools.EaseType m_easeType = EaseType.easeInOutQuad;
	/// <summary>
	/// Floor for every vertex; it is also the start value and the target used when an average is
	/// zero.
	/// </summary>
	[SerializeField]	private float m_minValue = 0.1f;
	/// <summary>
	/// Target vertex values in the order support, capture, kill, good, filled by _open.
	/// </summary>
	private	List<float> m_toValueList = new List<float>();

	private EState m_state = EState.None;		//!< 状態
	private float m_elapsedTime = 0.0f;			//!< 演出の経過時間
	/// <summary>
	/// 開く.
	/// </summary>
	public static void Open()
	{
		if (IsValid == false)
		{
			return;
		}

		Instance._open();
	}

	/// 完了しているか.
	/// @return 完了していたらtrueを返す.
	public static bool IsComplete()
	{
		return Instance.m_state == EState.Complete;
	}
	/// <summary>
	/// On destroy event.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Awake.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_twTarget.Initialize(false);
		m_twGroupList.Initialize();

		// アニメーション終了時の動きを更新する
		AcGameUtility.RegistTweenListEndCallback(m_twGroupList.TweenGroupList[(int)EOpenCloseIndex.Open].TweenList, _cbTweenOpen);
		// The end of the close group sets Complete, which IsComplete reports.
		AcGameUtility.RegistTweenListEndCallback(m_twGroupList.TweenGroupList[(int)EOpenCloseIndex.Close].TweenList, _cbTweenClose);

		// Both button sets start hidden; _open shows the set that matches the battle kind.
		LcUtility.SetIsGameObjectActiveArray(m_goCustomBattleButtonList, false);
		LcUtility.SetIsGameObjectActiveArray(m_goNormalBattleButtonList, false);
	}

	/// 開く
	void _open()
	{
		if (AcGameUtility.IsCustomBattle())
		{
			LcUtility.SetIsGameObjectActiveArray(m_goCustomBattleButtonList, true);
		}
		else
		{
			LcUtility.SetIsGameObjectActiveArray(m_goNormalBattleButtonList, true);
		}

		int averageCapture =			(int)AcBattlePlayerManager.GetScoreAverageBaseCapture();
		int averageKill =				(int)AcBattlePlayerManager.GetScoreAverageKill();
		int averageSupport =			(int)AcBattlePlayerManager.GetScoreAverageSupport();
		int averageGood =				(int)AcBattlePlayerManager.GetScoreAverageGood();

		AcBattlePlayer battlePlayer = AcBattlePlayerManager.GetBattlePlayerOwner();
		
		int mineCapture =				battlePlayer.BattlePlayerScore.GetBattlePointBaseCapture();
		int mineKill =					battlePlayer.BattlePlayerScore.GetBattlePointKill();
		int mineSupport =				battlePlayer.BattlePlayerScore.GetBattlePointAssist();
		int mineGood =					battlePlayer.BattlePlayerScore.GetBattlePointGood();


		m_txtPtBase.text =				"" + mineCapture;
		m_txtPtKill.text =				"" + mineKill;
		m_txtPtSupport.text =			"" + mineSupport;
		m_txtPtGood.text =				"" + mineGood;

		// Each target is the player's ratio to the average minus 0.5, clamped to m_minValue..1.
		// Example: 30 against an average of 20 gives 1.0, 20 against 20 gives 0.5, and 10 against
		// 20 gives 0, which is raised to m_minValue.
		m_toValueList.Add(averageSupport != 0 ? Mathf.Clamp((float)mineSupport / averageSupport - 0.5f,		m_minValue, 1) : m_minValue);
		m_toValueList.Add(averageCapture != 0 ? Mathf.Clamp((float)mineCapture / averageCapture - 0.5f,		m_minValue, 1) : m_minValue);
		m_toValueList.Add(averageKill != 0 ?	Mathf.Clamp((float)mineKill / averageKill - 0.5f,			m_minValue, 1) : m_minValue);
		m_toValueList.Add(averageGood != 0 ?	Mathf.Clamp((float)mineGood / averageGood - 0.5f,			m_minValue, 1) : m_minValue);

		// All four vertices start at the floor and grow from there in Update.
		m_radarGraph.value[0] = m_minValue;
		m_radarGraph.value[1] = m_minValue;
		m_radarGraph.value[2] = m_minValue;
		m_radarGraph.value[3] = m_minValue; 

		m_txtBattlePoint.text =			"" + battlePlayer.BattlePlayerScore.BattleScore;
		m_txtBattlePointAverage.text =	"" + (int)AcBattlePlayerManager.GetScoreAverageBattlePoint();
		_refresh();

		// The sprite is assigned whenever the photo callback arrives, independently of the tween
		// states.
		AcBattleGuiResourceHolder.GetHeroPhoto(battlePlayer.GetHeroShortcutName(), 
			(Sprite aSp) =>
			{
				m_imgHero.sprite = aSp;
			});

		m_state = EState.Opening;
		m_twGroupList.Play((int)EOpenCloseIndex.Open, true);
	}

	/// Update.
	void Update()
	{
		if (m_state == EState.CompleteTween && Input.GetKeyDown(KeyCode.Escape))
		{
			// 完了してEscapeを押したらボタンを選択されたのと同じにする。
			OnButtonNext();
		}
		
		// Only the delay and easing phases need per-frame work.
		if ((m_state != EState.TweenWait) &&
			(m_state != EState.Tweening))
		{
			return;
		}

		m_elapsedTime += Time.deltaTime;
		if (m_state == EState.TweenWait)
		{
			if (m_delay <= m_elapsedTime)
			{
				m_elapsedTime = 0.0f;
				m_state = EState.Tweening;
			}
		}
		else
		{
			// At the end the exact targets are written, so the final shape does not depend on
			// where the easing stopped.
			if (m_duration <= m_elapsedTime)
			{
				for (int i = 0; i < m_toValueList.Count; i++)
				{
					m_radarGraph.value[i] = m_toValueList[i];
				}
				_refresh();
				m_state = EState.CompleteTween;
			}
			else
			{
				// m_elapsedTime / m_duration が遷移具合(0~1)を示す
				float easeParentage = m_elapsedTime / m_duration;

				// イージングの算出
				easeParentage = uTools.EaseManager.EasingFromType(
					0, 
					1, 
					easeParentage, 
					m_easeType
					);
				
				for (int i = 0; i < m_toValueList.Count; i++)
				{
					// Vertices whose target is at or below the floor keep their start value.
					if (m_toValueList[i] <= m_minValue)
					{
						continue;
					}
					
					// All vertices share one eased progress from 0 to 1, and each stops at its own
					// target, so lower targets finish earlier. Example: a progress of 0.5 holds a
					// 0.3 target at 0.3 and a 1.0 target at 0.5.
					m_radarGraph.value[i] = Mathf.Clamp(easeParentage, m_minValue, m_toValueList[i]);
				}
				_refresh();
			}
		}
	}

	/// <summary>
	/// Turning the component off and on again makes the graph redraw with the new values.
	/// </summary>
	void _refresh()
	{
		m_radarGraph.enabled = false;
		m_radarGraph.enabled = true;
	}

	/// 閉じる
	void _close()
	{
		m_twGroupList.Play((int)EOpenCloseIndex.Close, true);
	}

	/// 開き演出アニメーションの終了コールバック
	void _cbTweenOpen()
	{
		// Starts the delay that comes before the vertex easing.
		m_state = EState.TweenWait;
	}

	/// 閉じ演出アニメーションの終了コールバック.
	void _cbTweenClose()
	{
		m_state = EState.Complete;
	}
	
	//========================================
	// event
	//========================================
	/// <summary>
	/// リザルト進行コールバック.
	/// </summary>
	public void OnButtonNext()
	{
		_close();
	}

	/// メインへ選択コールバック.
	public void OnButtonGoMain()
	{
		_close();
	}

	/// もう一度遊ぶ選択コールバック.
	public void OnButtonRematch()
	{
		// Records the rematch request on the game status before closing; the other buttons only
		// close.
		Singleton<AcGameStatus>.Instance.SetIsRequestRematch(true);
		_close();
	}
}
