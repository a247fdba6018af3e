/*
 * Shows one single-play enemy bot: its hero image and four deck cards with rarity, level and
 * limit-break level, all read from master data by bot id. BotTeamList reads a challenge record and
 * fills three of these panels with the challenge's enemy bot ids.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
namespace Main.Battle.Single
{
    public class BotTeam : Common.FixedListPanelComponent<int>
    {
        [SerializeField] private Image imgHero;
        [SerializeField] private Image[] imgCard;
        [SerializeField] private Image[] imgRarity;
        [SerializeField] private Text[] txtLevel;
        [SerializeField] private Text[] txtLimitBreak;

        /// <summary>
        /// Text fields are set at once, while sprites arrive asynchronously. The bot and hero
        /// records must exist, because their fields are read without checks.
        /// </summary>
        public override void SetData(int botId)
        {
            this.Item = botId;
            var bot = Singleton<AcMasterDataSingleBot>.Instance.GetRecordById(botId);
            var hero = AcMasterDataHero.GetById(bot.hero_id);

            // Each row holds one card: column 0 is the card id and column 1 is its level.
            var id_levels = new int[4, 2];
            id_levels[0,0] = bot.card1_id;
            id_levels[0,1] = bot.card1_lv;
            id_levels[1,0] = bot.card2_id;
            id_levels[1,1] = bot.card2_lv;
            id_levels[2,0] = bot.card3_id;
            id_levels[2,1] = bot.card3_lv;
            id_levels[3,0] = bot.card4_id;
            id_levels[3,1] = bot.card4_lv;

            IObservable<Sprite>[] rarities = new IObservable<Sprite>[4];
            IObservable<Sprite>[] cards = new IObservable<Sprite>[4];
            // バトルゲーム用画像読み込み
            hero.UiGameDeck(bot.variation_no).LoadAssetAsObservable<Sprite>().Subscribe(obj =>
            {
                imgHero.sprite = obj;
            });
            // Exactly four cards are handled, so imgCard, imgRarity, txtLevel and txtLimitBreak
            // each need at least four entries.
            for(int i = 0; i< 4; i++)
            {
                var card = Singleton<AcMasterDataCard>.Instance.GetRecordById(id_levels[i, 0]);
                rarities[i] = card.ImageRarity().LoadAssetAsObservable<Sprite>();;
                cards[i] = card.DeckImage().LoadAssetAsObservable<Sprite>();;
                txtLevel[i].text = StringBufferTemporary.Sbt.ToString(id_levels[i, 1]);
                var limitBreak = Singleton<AcMasterDataCardExp>.Instance.GetLimitBreakLevel(id_levels[i, 0], id_levels[i, 1]);
                txtLimitBreak[i].text = StringBufferTemporary.Sbt.ToString(limitBreak);
                // The limit-break badge's parent is shown only when the level is above 0.
                txtLimitBreak[i].transform.parent.gameObject.SetActive(limitBreak > 0);
            }
            // WhenAll waits for all four loads and returns results in input order, so spr[i]
            // matches slot i.
            Observable.WhenAll(rarities).Subscribe(spr => {
                for(int i = 0;i < 4;i++)
                    imgRarity[i].sprite = spr[i];
            });
            Observable.WhenAll(cards).Subscribe(spr => {
                for(int i = 0;i < 4;i++)
                    imgCard[i].sprite = spr[i];
            });
        }
    }
    class BotTeamList : Common.FixedListPanel<BotTeam, int> {
        public void SetData(int heroId, int challengeNo)
        {
            // Always fills exactly three panels, one per enemy bot id in the challenge record for
            // this hero and challenge number.
            var record = Singleton<AcMasterDataSingleChallenge>.Instance.GetRecordByKey(heroId, challengeNo);
            DataSource.Clear();
            DataSource.Add(record.enemy_bot_id_1);
            DataSource.Add(record.enemy_bot_id_2);
            DataSource.Add(record.enemy_bot_id_3);
            UpdateItems();
        }

        protected override void SetData(BotTeam component, int botId)
        {
            component.SetData(botId);
        }
    }
}
