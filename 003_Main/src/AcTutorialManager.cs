using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// The tutorial manager's entry points: the scene's instance, the tutorial progress the server
/// keeps, playing a tutorial once, and the battle tutorial steps (started by name from the
/// tutorial battle).
/// </summary>
public partial class AcTutorialManager : MonoBehaviour
{
	private static AcTutorialManager s_instance = null;

	private IDisposable m_battleTutorial = null;

	/// <summary>
	/// Skips the battle tutorial (the skip button calls it). By default it stops the running
	/// steps, closes their windows, resumes time and ends the tutorial battle (the result flow
	/// follows); the last step replaces it with nothing once it ends the battle itself.
	/// </summary>
	public Action SkipBattleTutorial;

	/// <summary>The manager in the scene, or a new one on its own object.</summary>
	public static AcTutorialManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<AcTutorialManager>();
				if (s_instance == null)
				{
					s_instance = new GameObject(typeof(AcTutorialManager).Name).AddComponent<AcTutorialManager>();
				}
			}
			return s_instance;
		}
	}

	private void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
		}
		SkipBattleTutorial = _skipBattleTutorial;
	}

	private void OnDestroy()
	{
		if (m_battleTutorial != null)
		{
			m_battleTutorial.Dispose();
			m_battleTutorial = null;
		}
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	/// <summary>
	/// Asks the server for the tutorial progress (ReqGetTutorial) and emits once it has answered:
	/// the answer's finished tutorials become AcGameStatus.tutorials.
	/// </summary>
	public UniRx.IObservable<Unit> GetTutorialProgress()
	{
		return Network.WebSocket.ObservableSocket.Request(new message.ReqGetTutorial())
			.Select(res =>
			{
				Singleton<AcGameStatus>.Instance.tutorials = new List<int>(res.tutorialId);
				return Unit.Default;
			});
	}

	public UniRx.IObservable<Unit> PlayTutorialAsObservable(structure.TutorialId aTutorialId, bool aIsSave = false)
	{
		return PlayTutorialAsObservable((int)aTutorialId, aIsSave);
	}

	/// <summary>
	/// Plays the tutorial once: one already finished emits at once. The home tutorials have no
	/// guide content here, so playing one records it as finished (with aIsSave the server is told
	/// too, through ReqSetTutorial), then emits.
	/// </summary>
	public UniRx.IObservable<Unit> PlayTutorialAsObservable(int aTutorialId, bool aIsSave = false)
	{
		return Observable.Defer(() =>
		{
			if (Singleton<AcGameStatus>.Instance.tutorials.Contains(aTutorialId))
			{
				return Observable.Return(Unit.Default);
			}
			Singleton<AcGameStatus>.Instance.tutorials.Add(aTutorialId);
			if (!aIsSave)
			{
				return Observable.Return(Unit.Default);
			}
			var req = new message.ReqSetTutorial();
			req.tutorialId.Add(aTutorialId);
			return Network.WebSocket.ObservableSocket.Request(req)
				.Select(_ => Unit.Default);
		});
	}

	/// <summary>Plays the home tutorials still pending: none has guide content here, so nothing is shown.</summary>
	public void PlayAllHomeTutorial()
	{
	}

	// Started by name (SendMessage) once the tutorial battle has begun: the skill, special attack
	// and data chip steps, in that order.
	private void PlayBattleTutorial()
	{
		if (m_battleTutorial != null)
		{
			m_battleTutorial.Dispose();
		}
		m_battleTutorial = PlayBattleSkillTutorial()
			.SelectMany(_ => PlayBattleSpAttackTutorial())
			.SelectMany(_ => PlayBattleDataChipTutorial())
			.Subscribe(_ => { }, e => Debug.LogException(e));
	}

	private void _skipBattleTutorial()
	{
		if (m_battleTutorial != null)
		{
			m_battleTutorial.Dispose();
			m_battleTutorial = null;
		}
		foreach (AcTutorialWindow window in GetComponentsInChildren<AcTutorialWindow>())
		{
			window.Close();
		}
		AcGameTimer.ResumeTime();
		AcBattleGuiTutorialSkipButton.SetIsEnable(false);
		AcBattleController.GetTutorialManager().EndGame();
	}
}

/// <summary>Shows the tutorial windows.</summary>
public static class AcTutorialWindowExtension
{
	/// <summary>
	/// Opens a tutorial window under aParent with the header, message and picture (may be null),
	/// and emits it once it is shown. aIsArrowVisible shows the "next" arrow.
	/// </summary>
	public static UniRx.IObservable<AcTutorialWindow> ShowWindowAsObservable(this Component aParent, TutorialWindowType aType, string aHeader, string aMessage, Sprite aSprite, bool aIsArrowVisible)
	{
		return Observable.Defer(() =>
		{
			GameObject go = new GameObject("TutorialWindow" + aType);
			go.transform.SetParent(aParent.transform, false);
			AcTutorialWindow window = go.AddComponent<AcTutorialWindow>();
			window.Setup(aType, aHeader, aMessage, aSprite, aIsArrowVisible);
			// The window is UI: its header and message texts, and its background is a button.
			foreach (string part in new[] { "Header", "Message" })
			{
				GameObject text = new GameObject(part);
				text.transform.SetParent(go.transform, false);
				text.AddComponent<UnityEngine.UI.Text>().text = part == "Header" ? aHeader : aMessage;
			}
			go.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(window.OnBackgroundButton);
			return Observable.Return(window);
		});
	}
}
