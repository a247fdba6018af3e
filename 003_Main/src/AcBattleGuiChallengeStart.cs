/*
 * Plays the opening and closing tweens for the challenge banner, tracked by a small state machine.
 * Close works only from Opening or Open. Each tween-end callback acts only if the state is still
 * the one it expects, so an open callback arriving after closing has begun changes nothing. The
 * controller is told of the close once per Closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiChallengeStart : LcMonoBehaviour
{
	private enum EState
	{
		None,

		Opening,

		Open,

		Closing,

		Close
	}

	[SerializeField]
	private uTools.uTweener[]						m_twListOpen = null;

	[SerializeField]
	private uTools.uTweener[]						m_twListClose = null;

	[SerializeField]
	private Text									m_txtChallenge = null;

	private EState									m_state;

	protected override void _onAwake()
	{
		m_state = EState.None;

		// Both tween lists start disabled so nothing plays before Open.
		AcGameUtility.SetIsEnableTweenList(m_twListOpen, false);
		AcGameUtility.SetIsEnableTweenList(m_twListClose, false);
	}

	private void Update()
	{
	}

	public void Open()
	{
		m_state = EState.Opening;

		string ruleTxt = AcBattleController.RuleText;

		if (!string.IsNullOrEmpty(ruleTxt))
		{
			m_txtChallenge.text = ruleTxt;
		}

		AcGameUtility.RegistTweenListEndCallback(m_twListOpen, _cbWindowOpen);
		AcGameUtility.PlayTweenListBegining(m_twListOpen, true);
	}

	public void Close()
	{
		if (m_state == EState.Open || m_state == EState.Opening)
		{
			m_state = EState.Closing;

			AcGameUtility.RegistTweenListEndCallback(m_twListClose, _cbWindowClose);
			AcGameUtility.PlayTweenListBegining(m_twListClose, false);
		}
	}

	private void _cbWindowOpen()
	{
		if (m_state == EState.Opening)
		{
			m_state = EState.Open;
		}
	}

	private void _cbWindowClose()
	{
		if (m_state == EState.Closing)
		{
			AcBattleGuiController.NotifyCloseChallengeStart();
			m_state = EState.Close;
		}
	}
}
