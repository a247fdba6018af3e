/*
 * Sums the stats of a deck's cards at their current levels, multiplies the totals by the hero's
 * parameters, and shows them as text and as fill bars scaled against master-data maxima. Two
 * accumulators back the Min and Max bars. Both receive the same sums and multipliers, so each
 * Min/Max bar pair shows the same fill.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Main.Common;
using System.Collections.Generic;
using structure;

namespace Main.Battle.Common
{
	[Serializable]
	public class DeckParamItem
	{
		public HeroInfo heroInfo;
		public IList<CardInfo> cardList;
	}

	public class DeckParamPanel : FixedListPanelComponent<DeckParamItem>
	{
		[SerializeField]
		private Text txtAttack;
		[SerializeField]
		private Image imgAttackMin;
		[SerializeField]
		private Image imgAttackMax;
		[SerializeField]
		private Text txtGuard;
		[SerializeField]
		private Image imgGuardMin;
		[SerializeField]
		private Image imgGuardMax;
		[SerializeField]
		private Text txtLife;
		[SerializeField]
		private Image imgLifeMin;
		[SerializeField]
		private Image imgLifeMax;
		[SerializeField]
		private Text txtSpeed;
		[SerializeField]
		private Image imgSpeedMin;
		[SerializeField]
		private Image imgSpeedMax;

		/// <summary>
		/// Reused across calls; SetData zeroes both entries first so totals don't carry over from
		/// the previous deck.
		/// </summary>
		AcMasterDataCard.CardParam[] paramList = new AcMasterDataCard.CardParam[2];

		public override void SetData(DeckParamItem item)
		{
			Item = item;

			for(int i=0; i<2; ++i)
			{
				paramList[i].Attack = 0;
				paramList[i].Defence = 0;
				paramList[i].Life = 0;
				paramList[i].MoveSpeed = 0;
			}

			foreach(var card in item.cardList)
			{
				var cardId = card.cardId;
				var record = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
				// A card without a master record is skipped and adds nothing.
				if( record == null ) continue;
				var levelInfo = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(record.id, card.count, card.exp, card.limitBreak);
				var level = levelInfo.level;
				// The parameter table is indexed by level and a second index; only index 0 is read
				// here.
				var cardParam = Singleton<AcMasterDataCard>.Instance.GetParamById(cardId);

				// Example: two cards with Attack 10 and 15 at their levels total 25 before the
				// hero multiplier.
				paramList[0].Attack += cardParam[level, 0].Attack;
				paramList[0].Defence += cardParam[level, 0].Defence;
				paramList[0].Life += cardParam[level, 0].Life;
				paramList[0].MoveSpeed += cardParam[level, 0].MoveSpeed;

				paramList[1].Attack += cardParam[level, 0].Attack;
				paramList[1].Defence += cardParam[level, 0].Defence;
				paramList[1].Life += cardParam[level, 0].Life;
				paramList[1].MoveSpeed += cardParam[level, 0].MoveSpeed;
			}

			// Hero parameters act as multipliers: a total attack of 25 with hero Attack 1.2
			// displays 30.
			var heroParam = AcMasterDataUtility.GetHeroParam(Item.heroInfo.heroId);
			{
				{
					paramList[0].Attack *= heroParam.Attack;
					paramList[0].Defence *= heroParam.Defence;
					paramList[0].Life *= heroParam.Life;
					paramList[0].MoveSpeed *= heroParam.MoveSpeed;

					paramList[1].Attack *= heroParam.Attack;
					paramList[1].Defence *= heroParam.Defence;
					paramList[1].Life *= heroParam.Life;
					paramList[1].MoveSpeed *= heroParam.MoveSpeed;

					// Attack, guard and life are shown as whole numbers; speed is shown with two
					// decimals.
					txtAttack.text = paramList[0].Attack.ToString("0");
					txtGuard.text = paramList[0].Defence.ToString("0");
					txtLife.text = paramList[0].Life.ToString("0");
					txtSpeed.text = paramList[0].MoveSpeed.ToString("0.00");

					// Each fill is the total divided by a master-data maximum: param1 for attack,
					// param2 for guard and param3 for life. Unity clamps fillAmount to 0 to 1, so
					// a total above the maximum shows a full bar.
					imgAttackMin.fillAmount = paramList[0].Attack / AcMasterDataAll.GetById("HOME_DECK_PARAM_MAX").param1;
					imgAttackMax.fillAmount = paramList[1].Attack / AcMasterDataAll.GetById("HOME_DECK_PARAM_MAX").param1;
					imgGuardMin.fillAmount = paramList[0].Defence / AcMasterDataAll.GetById("HOME_DECK_PARAM_MAX").param2;
					imgGuardMax.fillAmount = paramList[1].Defence / AcMasterDataAll.GetById("HOME_DECK_PARAM_MAX").param2;
					imgLifeMin.fillAmount = paramList[0].Life / AcMasterDataAll.GetById("HOME_DECK_PARAM_MAX").param3;
					imgLifeMax.fillAmount = paramList[1].Life / AcMasterDataAll.GetById("HOME_DECK_PARAM_MAX").param3;
					// Speed uses a fixed divisor of 100, so a total of 50 fills half the bar.
					imgSpeedMin.fillAmount = paramList[0].MoveSpeed / 100;
					imgSpeedMax.fillAmount = paramList[1].MoveSpeed / 100;
				}
			}
		}
	}
}
