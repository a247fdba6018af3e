/*
 * Shows the single-mode challenge rule and, for rules that track a count, a progress value and a
 * required value. Setup hides the whole object unless a record exists and the battle is single
 * mode. It then stores the rule id that IsNeedDispCond reads for every later decision. Progress
 * and completion are kept here, and SetChallengeComplete starts the animator once.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiChallengeCondition : LcMonoBehaviour
{
	[SerializeField]
	private GameObject								m_goRuleCond = null;

	[SerializeField]
	private Text									m_txtChallenge = null;

	[SerializeField]
	private Text									m_txtProgress = null;

	[SerializeField]
	private Text									m_txtSlash = null;

	[SerializeField]
	private Text									m_txtNeed = null;

	[SerializeField]
	private Animator								m_animComp = null;

	[SerializeField]
	private GameObject[]							m_objCompList = null;

	private int										m_ruleId;

	private int										m_progress;

	private bool									m_bComplete;

	public void SetEnableDiagonals(bool flag)
	{
		m_animComp.enabled = flag;
	}

	public int GetProgress()
	{
		return m_progress;
	}
	public void SetProgress(int progress)
	{
		// Updates are ignored when the object or the progress text is hidden, so GetProgress keeps
		// returning the last accepted value.
		if (!gameObject.activeSelf) return;
		if (!m_txtProgress.gameObject.activeSelf) return;
		SetProgressParam(progress);
	}

	public bool IsChallengeComplete()
	{
		// Rules without a displayed condition always count as complete.
		if (!IsNeedDispCond())
		{
			return true;
		}

		return m_bComplete;
	}

	public void SetChallengeComplete()
	{
		if (m_bComplete == false && IsNeedDispCond())
		{
			SetEnableDiagonals(true);
			m_bComplete = true;
		}
	}

	public void Setup(AcMasterDataSingleChallengeRecord record)
	{
		if (record == null || AcBattleController.IsSingle() == false)
		{
			gameObject.SetActive(false);
			return;
		}

		m_ruleId = record.rule_id;

		gameObject.SetActive(true);

		m_txtChallenge.text = record.GetRuleTextInGame();

		if (!IsNeedDispCond())
		{
			m_goRuleCond.SetActive(false);
		}
		else
		{
			// With rule_param_2 of 5 the texts start at 0 and 5; a value of 0 or less hides both
			// numbers and the slash.
			if (record.rule_param_2 > 0)
			{
				SetProgressParam(0);
				SetNeedParam(record.rule_param_2);
			}
			else
			{
				m_txtNeed.gameObject.SetActive(false);
				m_txtProgress.gameObject.SetActive(false);
				m_txtSlash.gameObject.SetActive(false);
			}
		}

		// The completion effects start off until SetChallengeComplete.
		SetEnableDiagonals(false);

		for (int i = 0; i < m_objCompList.Length; i++)
		{
			m_objCompList[i].SetActive(false);
		}
	}

	void SetNeedParam(int num)
	{
		m_txtNeed.text = StringBufferTemporary.Sbt.ToString(num, -1);
	}

	void SetProgressParam(int num)
	{
		m_progress = num;
		m_txtProgress.text = StringBufferTemporary.Sbt.ToString(num, -1);
	}

	bool IsNeedDispCond()
	{
		// NoDamageOption and any rule not listed hide the condition area; the listed rules show
		// it.
		switch (m_ruleId)
		{
		case (int)EChallengeRule.NoDamageOption:
			return false;
		case (int)EChallengeRule.TreasureBoxDrop:
		case (int)EChallengeRule.RecoverLimit:
		case (int)EChallengeRule.AbsoluteDefend:
		case (int)EChallengeRule.AbsoluteDefendShorter:
		case (int)EChallengeRule.AbsoluteDefendLong:
		case (int)EChallengeRule.HeavyHitting:
		case (int)EChallengeRule.RainOfArrow:
		case (int)EChallengeRule.RainOfArrow_deflection:
		case (int)EChallengeRule.SpMax:
		case (int)EChallengeRule.CampSpHeal:
		case (int)EChallengeRule.IronArmor:
		case (int)EChallengeRule.DoubleBlow:
		case (int)EChallengeRule.DoubleBlow_SpHeal:
		case (int)EChallengeRule.TimeOut:
		case (int)EChallengeRule.Headless:
		case (int)EChallengeRule.FamilyFame:
			return true;
		default:
			return false;
		}
	}
}
