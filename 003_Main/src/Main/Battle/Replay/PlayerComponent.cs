/*
 * Shows one participant of a replay: name, icon, battle rank, hero and the four deck cards.
 * Colours are picked by team. A player with userId 0 is an empty slot and shows a no-data marker
 * instead. PlayerList feeds a list of these players into a fixed panel, one component per entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using structure;
namespace Main.Battle.Replay
{
    public class PlayerComponent : Common.FixedListPanelComponent<BattleReplayPlayer>
    {
        [SerializeField] private Text txtUserName;
        [SerializeField] private Image imgUserIcon;
        [SerializeField] private Image imgUserRank;
        [SerializeField] private Image imgHero;
        [SerializeField] private Image imgCard01;
        [SerializeField] private Image imgCard02;
        [SerializeField] private Image imgCard03;
        [SerializeField] private Image imgCard04;
        [SerializeField] private Image imgBackGround;
        [SerializeField] private Image imgBackGroundLine;
        [SerializeField] private GameObject imgNoData;
        /// <summary>
        /// The colour arrays are indexed 0 for group 1 and 1 for any other group, so each needs at
        /// least two entries.
        /// </summary>
        [SerializeField] private Color[] teamFont;
        [SerializeField] private Color[] background;
        [SerializeField] private Color[] backgroundLine;
        
        /// <summary>
        /// Sprites load asynchronously and are assigned when each load completes, so images can
        /// appear after the text.
        /// </summary>
        public override void SetData(BattleReplayPlayer item)
        {
            this.Item = item;
            // A userId of 0 marks a padding slot. It hides the hero, name and card groups and
            // skips all loads, but the team colours below still apply.
            bool noData = (item.userId == 0);
            imgHero.transform.parent.gameObject.SetActive(!noData);
            txtUserName.transform.parent.gameObject.SetActive(!noData);
            imgCard01.transform.parent.gameObject.SetActive(!noData);
            imgNoData.SetActive(noData);
            if(!noData)
            {
                txtUserName.text = item.name;
                Singleton<AcMasterDataExItemIcon>.Instance.Path(item.iconId).LoadAssetAsObservable<Sprite>().Subscribe(obj =>
                {
                    imgUserIcon.sprite = obj;
                });
                EnumeExt.RankPath(item.battleRank).LoadAssetAsObservable<Sprite>().Subscribe(obj =>{
                    imgUserRank.sprite = obj;
                });
                Singleton<AcMasterDataHero>.Instance.GetMenuListImageFileById(item.heroId).LoadAssetAsObservable<Sprite>().Subscribe(obj =>{
                    imgHero.sprite = obj;
                });
                Singleton<AcMasterDataCard>.Instance.GetFileById(item.deckInfo.card1.cardId).LoadAssetAsObservable<Sprite>().Subscribe(obj =>{
                    imgCard01.sprite = obj;
                });
                Singleton<AcMasterDataCard>.Instance.GetFileById(item.deckInfo.card2.cardId).LoadAssetAsObservable<Sprite>().Subscribe(obj =>{
                    imgCard02.sprite = obj;
                });
                Singleton<AcMasterDataCard>.Instance.GetFileById(item.deckInfo.card3.cardId).LoadAssetAsObservable<Sprite>().Subscribe(obj =>{
                    imgCard03.sprite = obj;
                });
                Singleton<AcMasterDataCard>.Instance.GetFileById(item.deckInfo.card4.cardId).LoadAssetAsObservable<Sprite>().Subscribe(obj =>{
                    imgCard04.sprite = obj;
                });
            }

            // Team colouring applies to both real and empty slots, so padded slots still match
            // their side.
            if(item.groupId == 1){
                txtUserName.color = teamFont[0];
                imgBackGround.color = background[0];
                imgBackGroundLine.color = backgroundLine[0];
            }else{
                txtUserName.color = teamFont[1];
                imgBackGround.color = background[1];
                imgBackGroundLine.color = backgroundLine[1];
            }

        }
        
    }

    class PlayerList : Common.FixedListPanel<PlayerComponent, BattleReplayPlayer>
    {
        /// <summary>
        /// Replaces all entries and redraws; the list's length sets how many components are filled.
        /// </summary>
        public void SetData(List<BattleReplayPlayer> list)
        {
            DataSource.Clear();
            DataSource.AddRange(list);
            UpdateItems();
        }

        protected override void SetData(PlayerComponent component, BattleReplayPlayer player)
        {
            component.SetData(player);
        }
    }
}
