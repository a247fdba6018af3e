/*
 * Adds up per-category multipliers from a hero's equipped medals. CalcHeroMedalParam keeps only
 * the medals of one costume and looks up each medal's master record. It picks a color bonus from
 * how many kept medals share that medal's color, then adds the record's ability value under the
 * category that medalType maps the medal id to. Each category starts at 1.0, so two medals in one
 * category worth 0.1 and 0.2 leave it at 1.3.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using structure;

public class AcHeroMedalParam : LcDisposable {
	/// <summary>
	/// Value reported for a category that has never been added to.
	/// </summary>
	const float DEFAULT_VALUE = 1.0f;
	
	Dictionary<MASTER_HERO_ID, float> m_dicRatio = new Dictionary<MASTER_HERO_ID, float>();

	public Dictionary<MASTER_HERO_ID, float> map {
		get { return m_dicRatio; }
	}

	public bool Contains (MASTER_HERO_ID key)
	{
		return m_dicRatio.ContainsKey (key);
	}

	public float Get (MASTER_HERO_ID medalType)
	{
		// A missing key returns 1.0 without inserting it into the map.
		return m_dicRatio.ContainsKey (medalType) ? m_dicRatio [medalType] : DEFAULT_VALUE;
	}
	
	public void Add (MASTER_HERO_ID medalType, float ratio)
	{
		// The first Add starts from 1.0: adding 0.25 to an absent key stores 1.25, and a second
		// 0.25 makes it 1.5.
		m_dicRatio [medalType] = Get (medalType) + ratio;
	}

	public void CalcHeroMedalParam (int aCostumeNo, List<HeroMedalInfo> aHeroMedalList = null)
	{
		// A null list, or missing medal master data, leaves the map unchanged.
		if (aHeroMedalList == null) {
			return;
		}
		if (Singleton<AcMasterDataHeroMedal>.Instance == null) {
			return;
		}
		// 現在のヒーローと衣装番号のみ対象に
		aHeroMedalList = (from i in aHeroMedalList where i.costumeNo == aCostumeNo select i).ToList ();
		foreach (HeroMedalInfo medal in aHeroMedalList) {
			AcMasterDataHeroMedalRecord record = Singleton<AcMasterDataHeroMedal>.Instance.GetRecord (medal.medalId);
			// Medals without a master record add nothing.
			if (record != null) {
				AcMasterDataHeroMedalRecord.COLOR_BONUS bonus = colorBonus (medal, aHeroMedalList);
				float ratio = record.GetAbilityValue (bonus);

				// メダルの属性タイプを投げる
				MASTER_HERO_ID id = (MASTER_HERO_ID)medal.medalId;
				Add (medalType (id), ratio);
			}
		}
	}

	public static AcMasterDataHeroMedalRecord.COLOR_BONUS colorBonus (HeroMedalInfo medal, List<HeroMedalInfo> list)
	{
		// Counts the medals in the list with the same color, the medal itself included, and casts
		// that count to the enum. For example, three same-colored medals give the COLOR_BONUS
		// whose value is 3.
		return (AcMasterDataHeroMedalRecord.COLOR_BONUS)Enumerable.Count (list, (i) => i.medalColor == medal.medalColor);
	}
	public static MASTER_HERO_ID medalType (MASTER_HERO_ID medalId)
	{
		// Maps groups of ids onto a shared category id, some of them ids reused as keys; for
		// example, the MEDAL_DEFENCE_FIRE group maps to AT_CM00. Any unlisted id maps to
		// PUSH_NONE, and its ratio is still added under that key.
		switch (medalId) {
		case MASTER_HERO_ID.HERO_ATTACKER:
		case MASTER_HERO_ID.HERO_DEFENDER:
		case MASTER_HERO_ID.HERO_GUNNER:
		case MASTER_HERO_ID.HERO_SPRINTER:
		case MASTER_HERO_ID.TK_JT00:
			return MASTER_HERO_ID.HERO_ATTACKER;
		case MASTER_HERO_ID.GN_MG00:
		case MASTER_HERO_ID.AT_CG00:
		case MASTER_HERO_ID.AT_CM00:
		case MASTER_HERO_ID.TK_JN00:
		case MASTER_HERO_ID.AT_NT00:
			return MASTER_HERO_ID.HERO_DEFENDER;
		case MASTER_HERO_ID.HM00:
		case MASTER_HERO_ID.RB00:
		case MASTER_HERO_ID.FG00:
		case MASTER_HERO_ID.GS00:
		case MASTER_HERO_ID.GD00:
			return MASTER_HERO_ID.HERO_GUNNER;
		case MASTER_HERO_ID.PG00:
		case MASTER_HERO_ID.GB00:
		case MASTER_HERO_ID.MK00:
		case MASTER_HERO_ID.DV00:
		case MASTER_HERO_ID.EX00:
			return MASTER_HERO_ID.HERO_SPRINTER;
		case MASTER_HERO_ID.TT00:
		case MASTER_HERO_ID.KY00:
		case MASTER_HERO_ID.MEDAL_CAPTURE03:
		case MASTER_HERO_ID.MEDAL_CAPTURE04:
		case MASTER_HERO_ID.MEDAL_CAPTURE05:
			return MASTER_HERO_ID.AT_CG00;
		case MASTER_HERO_ID.SL00:
		case MASTER_HERO_ID.SR00:
		case MASTER_HERO_ID.SC00:
		case MASTER_HERO_ID.IG00:
		case MASTER_HERO_ID.RT00:
			return MASTER_HERO_ID.TK_JT00;
		case MASTER_HERO_ID.MEDAL_DEFENCE_FIRE01:
		case MASTER_HERO_ID.MEDAL_DEFENCE_FIRE02:
		case MASTER_HERO_ID.MEDAL_DEFENCE_FIRE03:
		case MASTER_HERO_ID.MEDAL_DEFENCE_FIRE04:
		case MASTER_HERO_ID.MEDAL_DEFENCE_FIRE05:
			return MASTER_HERO_ID.AT_CM00;
		case MASTER_HERO_ID.MEDAL_DEFENCE_WATER01:
		case MASTER_HERO_ID.MEDAL_DEFENCE_WATER02:
		case MASTER_HERO_ID.MEDAL_DEFENCE_WATER03:
		case MASTER_HERO_ID.MEDAL_DEFENCE_WATER04:
		case MASTER_HERO_ID.MEDAL_DEFENCE_WATER05:
			return MASTER_HERO_ID.TK_JN00;
		case MASTER_HERO_ID.MEDAL_DEFENCE_WOOD01:
		case MASTER_HERO_ID.MEDAL_DEFENCE_WOOD02:
		case MASTER_HERO_ID.MEDAL_DEFENCE_WOOD03:
		case MASTER_HERO_ID.MEDAL_DEFENCE_WOOD04:
		case MASTER_HERO_ID.MEDAL_DEFENCE_WOOD05:
			return MASTER_HERO_ID.AT_NT00;
		case MASTER_HERO_ID.RH00:
		case MASTER_HERO_ID.GK00:
		case MASTER_HERO_ID.GM00:
		case MASTER_HERO_ID.RE00:
		case MASTER_HERO_ID.RR00:
			return MASTER_HERO_ID.GN_MG00;
		case MASTER_HERO_ID.MEDAL_POISON_TIME01:
		case MASTER_HERO_ID.MEDAL_POISON_TIME02:
		case MASTER_HERO_ID.MEDAL_POISON_TIME03:
		case MASTER_HERO_ID.MEDAL_POISON_TIME04:
		case MASTER_HERO_ID.MEDAL_POISON_TIME05:
			return MASTER_HERO_ID.FG00;
		case MASTER_HERO_ID.MEDAL_SILENT_TIME01:
		case MASTER_HERO_ID.MEDAL_SILENT_TIME02:
		case MASTER_HERO_ID.MEDAL_SILENT_TIME03:
		case MASTER_HERO_ID.MEDAL_SILENT_TIME04:
		case MASTER_HERO_ID.MEDAL_SILENT_TIME05:
			return MASTER_HERO_ID.RB00;
		case MASTER_HERO_ID.MEDAL_STAN_TIME01:
		case MASTER_HERO_ID.MEDAL_STAN_TIME02:
		case MASTER_HERO_ID.MEDAL_STAN_TIME03:
		case MASTER_HERO_ID.MEDAL_STAN_TIME04:
		case MASTER_HERO_ID.MEDAL_STAN_TIME05:
			return MASTER_HERO_ID.HM00;
		default:
			return MASTER_HERO_ID.PUSH_NONE;
		}
	}
}
