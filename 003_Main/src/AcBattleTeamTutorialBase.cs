/*
 * Sets up a team tutorial battle as a coroutine. It waits for the manual player, then stops the
 * tutorial game. Only when that player is alone does it spawn friendly bots into group 1 and enemy
 * bots into group 2 from bot master records, then warp the hero to its own respawn point. Stage
 * lands and the skip button are enabled in either case.
 */
using System.Collections;
using System.Collections.Generic;
using structure;
using UnityEngine;

public class AcBattleTeamTutorialBase : AcBattleTutorialBase
{
	/// <summary>
	/// Record ids for AcMasterDataSingleBot; these are serialized, so inspector values replace
	/// these defaults.
	/// </summary>
	[SerializeField] protected List<int> m_friendBotIds = new List<int> { 2, 3 };
	[SerializeField] protected List<int> m_enemyBotIds = new List<int> { 1, 2, 3 };
	protected IEnumerator StateSetupBattle()
	{
		// The manual player may not exist when the coroutine starts, so this checks again once per
		// frame.
		while (AcBattleController.GetManualPlayer() == null)
		{
			yield return null;
		}
		AcBattleController.GetTutorialManager().StopGame();
		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
		// A count above one means other players already exist, so spawning and the warp are
		// skipped.
		if (AcBattleController.GetAllPlayer().Count <= 1)
		{
			AcBattleManagerTutorial man = AcBattleController.GetTutorialManager();
			int groupId = 1;
			for (int i = 0; i < m_friendBotIds.Count; i++)
			{
				AcMasterDataSingleBotRecord record = Singleton<AcMasterDataSingleBot>.Instance.GetRecordById(m_friendBotIds[i]);
				if (record != null)
				{
					Player info = CreateDummyPlayerInfo(record, groupId);
					// The respawn index follows list position, not the number spawned: friends use
					// 2, 3 and so on, and a missing record still uses up its slot.
					Transform spot = AcBattleController.GetRespawnPoint(groupId, i + 2);
					bool isEnd = false;
					man.CreateAiPlayer(info, spot.position, spot.rotation, record.ai_file, 1, delegate(AcBattleHeroControl ctrl)
					{
						isEnd = true;
					});
					// Bots are created one at a time, because the coroutine does not go on until
					// the creation callback sets isEnd.
					while (!isEnd)
					{
						yield return null;
					}
				}
			}
			groupId = 2;
			for (int i = 0; i < m_enemyBotIds.Count; i++)
			{
				AcMasterDataSingleBotRecord record = Singleton<AcMasterDataSingleBot>.Instance.GetRecordById(m_enemyBotIds[i]);
				if (record != null)
				{
					Player info = CreateDummyPlayerInfo(record, groupId);
					// Enemies start at index 1, so the three default ids take slots 1, 2 and 3 of
					// group 2.
					Transform spot = AcBattleController.GetRespawnPoint(groupId, i + 1);
					bool isEnd = false;
					man.CreateAiPlayer(info, spot.position, spot.rotation, record.ai_file, 1, delegate(AcBattleHeroControl ctrl)
					{
						isEnd = true;
					});
					while (!isEnd)
					{
						yield return null;
					}
				}
			}
			Transform spot2 = AcBattleController.GetRespawnPoint(hero.Hero.GroupId, hero.BattlePlayer.PlayerInfoLink.groupIndex);
			hero.Warp(spot2.position, spot2.rotation, false);
		}
		AcBattleController.ShowAllStageLand();
		AcBattleController.ChangeStageLands(0);
		AcBattleGuiTutorialSkipButton.SetIsEnable(true);
	}
	/// <summary>
	/// Each card's level from the record is turned into exp through AcMasterDataCardExp; deck id is
	/// fixed at 1, and fields not set here keep their defaults.
	/// </summary>
	protected Player CreateDummyPlayerInfo(AcMasterDataSingleBotRecord aRecord, int aGroupId)
	{
		Player player = new Player();
		BattleDeckInfo battleDeck = new BattleDeckInfo();
		battleDeck.card1 = new CardInfo();
		battleDeck.card2 = new CardInfo();
		battleDeck.card3 = new CardInfo();
		battleDeck.card4 = new CardInfo();
		battleDeck.card1.cardId = aRecord.card1_id;
		battleDeck.card1.exp = Singleton<AcMasterDataCardExp>.Instance.GetExpByLevel(aRecord.card1_id, aRecord.card1_lv);
		battleDeck.card2.cardId = aRecord.card2_id;
		battleDeck.card2.exp = Singleton<AcMasterDataCardExp>.Instance.GetExpByLevel(aRecord.card2_id, aRecord.card2_lv);
		battleDeck.card3.cardId = aRecord.card3_id;
		battleDeck.card3.exp = Singleton<AcMasterDataCardExp>.Instance.GetExpByLevel(aRecord.card3_id, aRecord.card3_lv);
		battleDeck.card4.cardId = aRecord.card4_id;
		battleDeck.card4.exp = Singleton<AcMasterDataCardExp>.Instance.GetExpByLevel(aRecord.card4_id, aRecord.card4_lv);
		player.heroInfo = new HeroInfo();
		player.heroInfo.heroId = aRecord.hero_id;
		player.heroInfo.costumeNo = aRecord.variation_no;
		player.battleDeckInfo = battleDeck;
		player.groupId = aGroupId;
		player.deckId = 1;
		player.user = new User();
		player.user.name = aRecord.name();
		return player;
	}
}
