/*
 * Serves the account level table loaded from the "MasterData/cps_Param_Account" asset, where each
 * record gives the exp threshold at which a level starts and that level's bonuses. Lookups walk
 * the record list in order and assume thresholds rise with level. The per-level additions to time
 * reward slots, deck slots, follow limit and card exp bonus apply only to users UserEx.IsPrime
 * accepts, while ChallengePanel reads the bracket for any exp. A successful load also recomputes
 * the shared LEVEL_MAX.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AcMasterDataAccountRecord
{
	public void Clear()
	{
	}

	/// <summary>
	/// Joins every field into one " : "-separated line for logging.
	/// </summary>
	public string Plot()
	{
		return LcUtility.AppendStringList(new string[]
		{
			this.level.ToString(),
			this.exp.ToString(),
			this.panel.ToString(),
			this.tm_slot.ToString(),
			this.deck_slot.ToString(),
			this.follow.ToString(),
			this.exp_ratio.ToString(),
			this.reward_id_normal.ToString(),
			this.reward_id_prime.ToString()
		}, " : ");
	}

	public int level;

	public int exp;

	public int panel;

	public int tm_slot;

	public int deck_slot;

	public int follow;

	public float exp_ratio;

	public int reward_id_normal;

	public int reward_id_prime;
}
public class AcMasterDataAccountList : ScriptableObject
{
	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataAccountRecord acMasterDataAccountRecord in this.recordList)
		{
		}
	}

	public List<AcMasterDataAccountRecord> recordList = new List<AcMasterDataAccountRecord>();
}

public class AcMasterDataAccount : AcMasterDataBase<AcMasterDataAccount>
{
	public List<AcMasterDataAccountRecord> GetRecordList()
	{
		return this.m_masterData.recordList;
	}

	/// <summary>
	/// Despite its name, matches on level: it returns the first record with that level, or null
	/// when no record has it.
	/// </summary>
	public AcMasterDataAccountRecord GetRecordById(int aLevel)
	{
		for (int i = 0; i < this.m_masterData.recordList.Count; i++)
		{
			if (this.m_masterData.recordList[i].level == aLevel)
			{
				return this.m_masterData.recordList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the record whose exp starts the bracket containing aExp, comparing each record with
	/// the next one. With thresholds 0, 100 and 250 for levels 1 to 3, aExp 150 fails the 0-to-100
	/// test and passes the 100-to-250 test, giving level 2. An exp outside every bracket, such as
	/// 300, falls through to the last record, and an empty list gives null.
	/// </summary>
	public AcMasterDataAccountRecord GetRecordByExp(int aExp)
	{
		AcMasterDataAccountRecord result = null;
		foreach (AcMasterDataAccountRecord acMasterDataAccountRecord in this.m_masterData.recordList)
		{
			if (result == null)
			{
				result = acMasterDataAccountRecord;
			}
			else
			{
				if (aExp >= result.exp && aExp < acMasterDataAccountRecord.exp)
				{
					return result;
				}
				result = acMasterDataAccountRecord;
			}
		}
		return result;
	}

	/// <summary>
	/// Uses the same bracket search to return the level, the exp gained inside it and the exp span
	/// to the next level, so with the thresholds above exp 150 gives (2, 50, 150). Past the last
	/// threshold it pairs the last record with the record one level below, so exp 300 gives (3,
	/// 150, 150), a full bar; that lower record must exist.
	/// </summary>
	public AcMasterDataAccount.LevelData GetLevelData(int exp)
	{
		AcMasterDataAccountRecord acMasterDataAccountRecord = null;
		foreach (AcMasterDataAccountRecord acMasterDataAccountRecord2 in this.m_masterData.recordList)
		{
			if (acMasterDataAccountRecord == null)
			{
				acMasterDataAccountRecord = acMasterDataAccountRecord2;
			}
			else
			{
				if (exp >= acMasterDataAccountRecord.exp && exp < acMasterDataAccountRecord2.exp)
				{
					return new AcMasterDataAccount.LevelData(acMasterDataAccountRecord.level, exp - acMasterDataAccountRecord.exp, acMasterDataAccountRecord2.exp - acMasterDataAccountRecord.exp);
				}
				acMasterDataAccountRecord = acMasterDataAccountRecord2;
			}
		}
		AcMasterDataAccountRecord recordById = this.GetRecordById(acMasterDataAccountRecord.level - 1);
		return new AcMasterDataAccount.LevelData(acMasterDataAccountRecord.level, acMasterDataAccountRecord.exp - recordById.exp, acMasterDataAccountRecord.exp - recordById.exp);
	}

	public int ChallengePanel(int exp)
	{
		return this.GetRecordByExp(exp).panel;
	}

	public int TimeRewardSlot(structure.User user)
	{
		// Base count comes from the ACCOUNT_INIT_PARAM01 row; users that UserEx.IsPrime accepts
		// add their level's tm_slot.
		int num = (int)AcMasterDataAll.GetById("ACCOUNT_INIT_PARAM01").param1;
		if (UserEx.IsPrime(user))
		{
			num += this.GetRecordByExp(user.exp).tm_slot;
		}
		return num;
	}

	public int DeckSlot(structure.User user)
	{
		int num = (int)AcMasterDataAll.GetById("ACCOUNT_INIT_PARAM00").param6;
		if (UserEx.IsPrime(user))
		{
			num += this.GetRecordByExp(user.exp).deck_slot;
		}
		return num;
	}

	public int MaxFollowNum(structure.User user)
	{
		if (UserEx.IsPrime(user))
		{
			return 10 + this.GetRecordByExp(user.exp).follow;
		}
		return 10;
	}

	public string CardExpBonusText(structure.User user)
	{
		if (UserEx.IsPrime(user))
		{
			// exp_ratio is a multiplier, so 1.25 is shown as "25" with no decimals.
			return string.Format("{0:f0}", (this.GetRecordByExp(user.exp).exp_ratio - 1f) * 100f);
		}
		return "0";
	}

	public int CalcCardExpBonus(structure.User user, int cardId, int cardCount, int cardExp)
	{
		// The bonus is the part of cardExp above the card's base exp_reward times cardCount, so
		// 150 with a reward of 50 for 2 cards gives 50. Non-prime users and unknown card ids get
		// 0.
		int result = 0;
		if (UserEx.IsPrime(user))
		{
			AcMasterDataCardRecord recordById = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
			if (recordById != null)
			{
				result = cardExp - recordById.exp_reward * cardCount;
			}
		}
		return result;
	}

	protected override void _onStart()
	{
		if (this.isLoadOnStart)
		{
			base.StartLoadAsync();
		}
	}

	protected override void _onCompleteLoad(bool aIsSuccess)
	{
		if (aIsSuccess)
		{
			// Reset to 0 before the scan so a reload takes the highest level in the new data; a
			// failed load leaves the previous value, which starts at 99.
			AcMasterDataAccount.LEVEL_MAX = 0;
			foreach (AcMasterDataAccountRecord acMasterDataAccountRecord in this.m_masterData.recordList)
			{
				if (acMasterDataAccountRecord.level > AcMasterDataAccount.LEVEL_MAX)
				{
					AcMasterDataAccount.LEVEL_MAX = acMasterDataAccountRecord.level;
				}
			}
		}
	}

	public void Dump()
	{
		if (this.m_masterData != null)
		{
			this.m_masterData.Dump();
		}
	}

	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Account";
	}

	protected override void _clear()
	{
		this.m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(UnityEngine.Object aObj)
	{
		this.m_masterData = (aObj as AcMasterDataAccountList);
		return this.m_masterData != null;
	}

	public static int LEVEL_MAX = 99;

	private AcMasterDataAccountList m_masterData;

	[SerializeField]
	public bool isLoadOnStart = true;

	public class LevelData
	{
		public LevelData(int level, int acquiredExp, int requireExp)
		{
			this.level = level;
			this.acquiredExp = acquiredExp;
			this.requireExp = requireExp;
		}

		public int level;

		public int acquiredExp;

		public int requireExp;
	}
}
