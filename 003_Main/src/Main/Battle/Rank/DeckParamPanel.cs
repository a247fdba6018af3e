/*
 * Computes and displays a hero's attack, defence, life and speed for a deck. Three parameter sets
 * start from the hero's master parameters and are multiplied by each card's stats: sets 0 and 1
 * use the card-level-1 row and set 2 uses the maximum-level row. The texts show set 0, and the
 * bars show sets 0 and 1 as fractions of set 2. The hero comes from Item, so Item must be set
 * before _SetData runs.
 */
using System;
using System.Collections.Generic;
using Main.CacheData;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Rank
{
	[Serializable]
	public class DeckParamItem
	{
		public int heroId;
		public int deckIndex;
	}
	
	public class DeckParamPanel : FixedListPanelComponent<DeckParamItem>
	{
		[SerializeField] private Text attack;
		[SerializeField] private Image imgAttackMin;
		[SerializeField] private Image imgAttackMax;
		[SerializeField] private Text guard;
		[SerializeField] private Image imgGuardMin;
		[SerializeField] private Image imgGuardMax;
		[SerializeField] private Text life;
		[SerializeField] private Image imgLifeMin;
		[SerializeField] private Image imgLifeMax;
		[SerializeField] private Text speed;
		[SerializeField] private Image imgSpeedMin;
		[SerializeField] private Image imgSpeedMax;

		/// <summary>
		/// Entries 0 and 1 hold the level-1 results and entry 2 holds the max-level result used as
		/// the bar denominator. The array is reused and zeroed on each recalculation.
		/// </summary>
		private AcMasterDataCard.CardParam[] paramList = new AcMasterDataCard.CardParam[3];
		
		public override void SetData(DeckParamItem item)
		{
			Item = item;
			structure.DeckInfo deck = ObservableUserData.Deck.Get(item.deckIndex);
			_SetData(new List<int>()
			{
				deck.card1,
				deck.card2,
				deck.card3,
				deck.card4
			});
		}
		
		/// <summary>
		/// Uses the hero from the current Item, so SetData(DeckParamItem) must have run first to
		/// set it.
		/// </summary>
		public void SetData(List<int> cardIdList)
		{
			_SetData(cardIdList);
		}
		
		private void _SetData(List<int> cardIdList)
		{
			// Zeroing first means an unknown hero leaves every value at 0, and multiplying by card
			// stats keeps them at 0.
			for (int i = 0; i < 3; ++i)
			{
				paramList[i].Attack = 0;
				paramList[i].Defence = 0;
				paramList[i].Life = 0;
				paramList[i].MoveSpeed = 0;
			}

			//ヒーロー基本パラメータ
			AcMasterDataHeroRecord hero = AcMasterDataHero.GetById(Item.heroId);
			if (hero != null)
			{
				structure.HeroInfo obj = ObservableUserData.Hero.Get(Item.heroId);
				AcMasterDataUtility.HeroParam param;
				
				//図鑑にまだ登録されていない時はMasterDataを参照する
				if (obj == null)
				{
					param = AcMasterDataUtility.GetHeroParam(Item.heroId);
				}
				//図鑑登録されている
				else
				{
					param = AcMasterDataUtility.GetHeroParam(Item.heroId);
				}
				
				for (int i = 0; i < 3; ++i)
				{
					paramList[i].Attack = param.Attack;
					paramList[i].Defence = param.Defence;
					paramList[i].Life = param.Life;
					paramList[i].MoveSpeed = param.MoveSpeed;
				}
			}

			// Stats multiply. With hero attack 100 and two cards whose level-1 attack factors are
			// 1.1 and 1.2, set 0 attack becomes 100 × 1.1 × 1.2 = 132. IDs without a master record
			// are skipped and leave the values unchanged.
			foreach (var cardId in cardIdList)
			{
				// Fixed at 1, so the preview uses the level-1 stat row for every card rather than
				// the user's card level.
				int cardLv = 1;
				AcMasterDataCardRecord card = AcMasterDataCard.Instance.GetRecordById(cardId);
				AcMasterDataCard.CardParam[,] stetus = AcMasterDataCard.Instance.GetParamById(cardId);
				if (card == null)
				{
					continue;
				}
				
				//カードステータス計算
				paramList[0].Attack *= stetus[cardLv, 0].Attack;
				paramList[0].Defence *= stetus[cardLv, 0].Defence;
				paramList[0].Life *= stetus[cardLv, 0].Life;
				paramList[0].MoveSpeed *= stetus[cardLv, 0].MoveSpeed;

				paramList[1].Attack *= stetus[cardLv, 0].Attack;
				paramList[1].Defence *= stetus[cardLv, 0].Defence;
				paramList[1].Life *= stetus[cardLv, 0].Life;
				paramList[1].MoveSpeed *= stetus[cardLv, 0].MoveSpeed;
				
				// Row index used for set 2, so the stat table needs a row at this index.
				int MaxLevel = AcMasterDataAll.Instance.GetCardLevelMax();

				paramList[2].Attack *= stetus[MaxLevel, 0].Attack;
				paramList[2].Defence *= stetus[MaxLevel, 0].Defence;
				paramList[2].Life *= stetus[MaxLevel, 0].Life;
				paramList[2].MoveSpeed *= stetus[MaxLevel, 0].MoveSpeed;
			}

			SetParamText(paramList);
		}
		
		protected override void Start()
		{
			base.Start();
		}
		
		private void SetParamText(AcMasterDataCard.CardParam[] param)
		{
			// The texts show set 0: whole numbers for attack, defence and life, and two decimals
			// for speed, so 1.5 shows as "1.50".
			attack.text = param[0].Attack.ToString("0");
			guard.text = param[0].Defence.ToString("0");
			life.text = param[0].Life.ToString("0");
			speed.text = param[0].MoveSpeed.ToString("0.00");

			// Each min bar is the set 0 value over the max-level value. For example, 132 attack
			// against 264 at max level fills 0.5.
			imgAttackMin.fillAmount = param[0].Attack / param[2].Attack;
			imgAttackMax.fillAmount = param[1].Attack / param[2].Attack;
			imgGuardMin.fillAmount = param[0].Defence / param[2].Defence;
			imgGuardMax.fillAmount = param[1].Defence / param[2].Defence;
			imgLifeMin.fillAmount = param[0].Life / param[2].Life;
			imgLifeMax.fillAmount = param[1].Life / param[2].Life;
			imgSpeedMin.fillAmount = param[0].MoveSpeed / param[2].MoveSpeed;
			imgSpeedMax.fillAmount = param[1].MoveSpeed / param[2].MoveSpeed;
		}
	}
}
