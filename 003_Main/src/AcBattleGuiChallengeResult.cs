/*
 * Shows the challenge outcome after a battle and handles the player's choice. _onStart shows
 * success only when the player won and the challenge succeeded; otherwise it shows the fail view
 * with a retry button. It then slides the footer out and plays the matching sound. Close or Retry
 * fades the window through m_twAlpha and acts in the tween's finish callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiChallengeResult : LcMonoBehaviour
{
	[SerializeField]
	private GameObject								m_goSuccess = null;

	[SerializeField]
	private GameObject								m_goFail = null;

	[SerializeField]
	private GameObject								m_btnRetry = null;

	[SerializeField]
	private Text									m_txtChallenge = null;

	[SerializeField]
	private Text[]									m_txtReward = null;

	[SerializeField]
	private uTools.uTweener							m_twAlpha = null;

	private bool									m_bSelected = false;

	public void SetRewardText(int idx, string txt)
	{
		m_txtReward[idx].text = txt;

		LcUtility.SetIsGameObjectActive(m_txtReward[idx].gameObject, true);
		LcUtility.SetIsGameObjectActive(m_txtReward[idx].transform.parent.gameObject, true);
	}

	public void Close()
	{
		// Only the first of Close, Retry or Escape takes effect; later calls return here, so no
		// second listener is added.
		if (m_bSelected)
		{
			return;
		}

		m_bSelected = true;

		m_twAlpha.onFinished.AddListener(_cbWindowClose);

		AcGameUtility.PlayTweenBegining(m_twAlpha, false);
	}

	public void Retry()
	{
		if (m_bSelected)
		{
			return;
		}

		m_bSelected = true;

		m_twAlpha.onFinished.AddListener(_cbRetry);
		
		AcGameUtility.PlayTweenBegining(m_twAlpha, false);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Close();
		}
	}

	protected override void _onStart()
	{
		base._onStart();

		m_bSelected = false;

		bool bIsWon = AcBattleController.IsPlayerWon() && AcBattleController.IsChallengeSuccess;

		LcUtility.SetIsGameObjectActive(m_goSuccess, bIsWon);
		LcUtility.SetIsGameObjectActive(m_goFail, !bIsWon);
		LcUtility.SetIsGameObjectActive(m_btnRetry, !bIsWon);

		string ruleTxt = AcBattleController.RuleText;

		// An empty rule text leaves the text set in the scene.
		if (!string.IsNullOrEmpty(ruleTxt))
		{
			m_txtChallenge.text = ruleTxt;
		}

		AcBattleGuiFooter.SlideOut(true);

		if (bIsWon)
		{
			AcAudioManager.ScriptOnlyPlayChallengeClear();
		}
		else
		{
			AcAudioManager.ScriptOnlyPlayChallengeFailed();
		}
	}

	private void _cbWindowClose()
	{
		AcBattleGuiController.NotifyCloseChallengeResult();
	}

	private void _cbRetry()
	{
		// Retry reloads the Game scene instead of notifying the controller.
		Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransition("Game");
	}
}
