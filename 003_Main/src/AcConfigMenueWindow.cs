/*
 * Singleton that opens and closes the config window and applies quality settings when
 * AcConfigParam reports a change. The static Open, Close, IsOpen and RegistOnExitCallback do
 * nothing, or return false, until the singleton is valid. State runs Close, Opening, Open,
 * Closing, Close: _open and _close set the transitional state and start the tween, and the
 * tween-end callback completes it. Every content item found under the window in Start is told when
 * the window opens or closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// コンフィグ画面：表示管理
/// </summary>
public class AcConfigMenueWindow
	: Singleton<AcConfigMenueWindow>
	, AcConfigParam.IEventReceiver
{
	#region フィールド/プロパティ

	[SerializeField]
	private AcTweenTargetList m_twtgtList;
	[SerializeField]
	private AcUguiTweenGroup m_twgrpOpenClose;

	/// <summary>監視対象</summary>
	private Subject<Unit> onExitObservable;
	/// <summary>ウィジェットステート</summary>
	private EWidgetState m_widgetState;
	/// <summary>内容項目リスト</summary>
	private AcConfigMenuContentBase[] m_contentList;
	/// <summary>Close時のコールバック</summary>
	private List<Action> m_cbOnExitList = new List<Action>();

	#endregion

	#region メソッド

	public static void Open()
	{
		if (Singleton<AcConfigMenueWindow>.IsValid == false)
		{
			return;
		}

		Singleton<AcConfigMenueWindow>.Instance._open();
	}

	public static void Close()
	{
		if (Singleton<AcConfigMenueWindow>.IsValid == false)
		{
			return;
		}

		Singleton<AcConfigMenueWindow>.Instance._close();
	}

	public static bool IsOpen()
	{
		if (Singleton<AcConfigMenueWindow>.IsValid == false)
		{
			return false;
		}

		// Opening counts as open, so IsOpen is true from the start of the open tween.
		return
			Singleton<AcConfigMenueWindow>.Instance.m_widgetState == EWidgetState.Open ||
			Singleton<AcConfigMenueWindow>.Instance.m_widgetState == EWidgetState.Opening;
	}

	public static void RegistOnExitCallback(Action aCb)
	{
		if (Singleton<AcConfigMenueWindow>.IsValid == false)
		{
			return;
		}

		if (aCb == null)
		{
			return;
		}

		Singleton<AcConfigMenueWindow>.Instance.m_cbOnExitList.Add(aCb);
	}

	#endregion

	#region Mono▼

	protected override void OnDestroy()
	{
		m_cbOnExitList.Clear();

		base.OnDestroy();
	}

	protected override void Awake()
	{
		base.Awake();

		m_widgetState = EWidgetState.Close;
		m_twtgtList.Initialize(true);
		m_twgrpOpenClose.Initialize();
		m_twgrpOpenClose.RegistTweenListEndCallback(_cbOpenClose);
		onExitObservable = new Subject<Unit>();
	}

	private void Start()
	{
		// Applies the stored quality level once at start, before any change event arrives.
		OnQualityLevelChanged(AcConfigParam.QualityLevel);

		// Passing true includes inactive children, so contents hidden at start still receive Open
		// and Close.
		m_contentList = GetComponentsInChildren<AcConfigMenuContentBase>(true);
	}

	#endregion

	#region ユーティリティ

	private bool _isWidgetState(EWidgetState aState)
	{
		return m_widgetState == aState;
	}
	#endregion

	#region クオリティ

	/// <summary>
	/// AcConfigParamイベントレシーバ:クオリティ変更
	/// </summary>
	public void OnQualityLevelChanged(int aLevel)
	{
		switch (aLevel)
		{
			// Levels map to Unity quality indices: 1 gives 0, 4 and 5 give 2, and 2, 3 or any
			// other value give 1. Only level 1 also sets blend weights, using two bones in the
			// Main scene and one bone elsewhere.
			case 1:
				QualitySettings.SetQualityLevel(0, true);

				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main")
				{
					QualitySettings.blendWeights = BlendWeights.TwoBones;
				}
				else
				{
					QualitySettings.blendWeights = BlendWeights.OneBone;
				}
				break;

			case 4:
			case 5:
				QualitySettings.SetQualityLevel(2, true);
				break;

			case 2:
			case 3:
			default:
				QualitySettings.SetQualityLevel(1, true);
				break;
		}

		AcGameStatus.SetResolution();
	}
	#endregion

	#region 動作制御

	/// <summary>Open状態にする</summary>
	private void _open()
	{
		// Repeat opens are ignored while opening or open. A close during Opening is still accepted
		// by _close and turns the state to Closing.
		if (_isWidgetState(EWidgetState.Open) || _isWidgetState(EWidgetState.Opening))
		{
			return;
		}

		m_twtgtList.SetIsTargetActive(true);
		m_twgrpOpenClose.Play(true);

		if (LcUtility.IsNullOrEmptyArray(m_contentList) == false)
		{
			for (int i = 0; i < m_contentList.Length; i++)
			{
				m_contentList[i].Open();
			}
		}

		m_widgetState = EWidgetState.Opening;
	}

	/// <summary>Close状態にする</summary>
	private void _close()
	{
		if (_isWidgetState(EWidgetState.Close) || _isWidgetState(EWidgetState.Closing))
		{
			return;
		}

		// Settings are saved on every accepted close, before the close tween starts.
		AcConfigParam.Save();

		m_twtgtList.SetIsTargetActive(true);
		m_twgrpOpenClose.Play(false);

		if (LcUtility.IsNullOrEmptyArray(m_contentList) == false)
		{
			for (int i = 0; i < m_contentList.Length; i++)
			{
				m_contentList[i].Close();
			}
		}

		m_widgetState = EWidgetState.Closing;
	}

	private void _cbOpenClose()
	{
		if (_isWidgetState(EWidgetState.Opening))
		{
			m_widgetState = EWidgetState.Open;
		}
		else if (_isWidgetState(EWidgetState.Closing))
		{
			// Targets are switched off only when the close tween ends; both _open and _close turn
			// them on first.
			m_twtgtList.SetIsTargetActive(false);

			m_widgetState = EWidgetState.Close;
		}
	}
	#endregion

	#region UI

	public void OnClose()
	{
		_close();
	}

	public void OnExit()
	{
		_close();

		// Exit closes the window, then runs the registered callbacks in the order they were added,
		// then emits once on the observable and completes it.
		for (int i = 0; i < m_cbOnExitList.Count; i++)
		{
			m_cbOnExitList[i].Invoke();
		}
		onExitObservable.OnNext(Unit.Default);
		onExitObservable.OnCompleted();
	}

	public UniRx.IObservable<UniRx.Unit> OnExitAsObservable()
	{
		return onExitObservable;
	}
	#endregion
}
