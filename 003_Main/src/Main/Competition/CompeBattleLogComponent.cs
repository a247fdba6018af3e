/*
 * Turns battle log entries into list rows and draws them. CompeBattleLogItem copies the blue and
 * red land counts and the winner list from a CompeBattleLog, and fills in each winner's display
 * name from the member profiles. CompeBattleLogComponent loads the two score sprites
 * asynchronously and shows either a draw panel or a winner panel. The winner panel is tinted with
 * the winning team's colour and filled with hero icons and player names. Row height is the item
 * rect height plus the EasyLayout top and bottom margins.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;
using common;
using UniRx;

namespace Main.Competition
{
    /// <summary>
    /// Data for one battle log row, with the two team scores and the winning members.
    /// </summary>
    [System.Serializable]
    public class CompeBattleLogItem : UIWidgets.IItemHeight
    {
        [SerializeField]
        public float Height
        {
            get;
            set;
        }
        public int ScoreBlue;
        public int ScoreRed;
        public List<CompeBattleLog.WinMember> WinMemberList;

        /// <summary>
        /// Winner names come from the matching profile with the same userId. The first profile with
        /// that id wins, and a winner with no matching profile keeps its current name.
        /// </summary>
        public CompeBattleLogItem(CompeBattleLog aBattleLog, List<CompeMemberProfile> aProfileList)
        {
            ScoreBlue = aBattleLog.blueTeamLandCount;
            ScoreRed = aBattleLog.redTeamLandCount;
            // This is the log's own list, not a copy, so the names written below also change the
            // objects inside aBattleLog.
            WinMemberList = aBattleLog.winMember;

            foreach (var winMember in WinMemberList)
            {
                var compeMember = aProfileList.FirstOrDefault(x => x.userId == winMember.userId);
                if (compeMember != null)
                {
                    winMember.name = compeMember.name;
                }
            }
        }
    }

    /// <summary>
    /// List row for one battle log item. Its height is reported through IListViewItemHeight so the
    /// list can lay out rows.
    /// </summary>
    public class CompeBattleLogComponent : Main.Common.CustomListViewItem<CompeBattleLogItem>,
        UIWidgets.IListViewItemHeight
    {
        [SerializeField] private RectTransform m_itemRectTrans;
        [SerializeField] private Image m_imgScoreBlue;
        [SerializeField] private Image m_imgScoreRed;

        [SerializeField] private GameObject m_goWinTeam;

        [SerializeField] private List<Image> m_imgHeroList;

        [SerializeField] private List<Text> m_txtPlayerNameList;
        [SerializeField] private Image[] m_imgBase;
        [SerializeField] private Color m_colBlueTeam;
        [SerializeField] private Color m_colRedTeam;
        [SerializeField] private GameObject m_goDraw;

        /// <summary>
        /// The score sprites and hero icons load asynchronously and are assigned when each load
        /// completes, so the text and colours can appear before the images.
        /// </summary>
        public override void SetData(CompeBattleLogItem aItem)
        {
            Item = aItem;

            // 各チームの獲得領土を表示
            ObservableExtensions.Subscribe<Sprite>(LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(AcMasterDataUtility.GetNumPath(Item.ScoreBlue), true), (o) => { m_imgScoreBlue.sprite = o; });
            ObservableExtensions.Subscribe<Sprite>(LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(AcMasterDataUtility.GetNumPath(Item.ScoreRed), true), (o) => { m_imgScoreRed.sprite = o; });

            // Equal land counts count as a draw: the winner panel is hidden and no names or icons
            // are set.
            if (aItem.ScoreBlue == aItem.ScoreRed)
            {
                m_goWinTeam.SetActive(false);
                m_goDraw.SetActive(true);
            }
            else
            {
                m_goWinTeam.SetActive(true);
                m_goDraw.SetActive(false);

                foreach (var image in m_imgBase)
                {
                    // Equal scores are handled above, so here "<=" means red is strictly higher.
                    // For example, blue 3 and red 5 gives the red colour.
                    image.color = aItem.ScoreBlue <= aItem.ScoreRed ? m_colRedTeam : m_colBlueTeam;
                }
                if (aItem.WinMemberList != null)
                {
                    for (int iCnt = 0; iCnt < aItem.WinMemberList.Count; ++iCnt)
                    {
                        // If there are fewer icon or name slots than winners, the loop stops
                        // before writing anything. The slots then keep whatever they showed for
                        // the previous item.
                        if (m_imgHeroList.Count < aItem.WinMemberList.Count || m_txtPlayerNameList.Count < aItem.WinMemberList.Count) { break; }
                        var winMember = aItem.WinMemberList[iCnt];
                        var master = AcMasterDataHero.GetById(winMember.mainHeroId);
                        if (master != null)
                        {
                            // The target image is copied to a local so the asynchronous callback
                            // writes into this winner's slot.
                            var imgTarget = m_imgHeroList[iCnt];
                            ObservableExtensions.Subscribe<Sprite>(LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(master.UiGameDeck(winMember.variationNo), true), (_sprite) =>
                            {
                                imgTarget.sprite = _sprite;
                            });
                        }

                        // The name is set even when the hero master record is missing and no icon
                        // is loaded.
                        m_txtPlayerNameList[iCnt].text = winMember.name;
                    }
                }
            }
        }

        public float Height
        {
            get { return GetHeight(Item); }
        }

        /// <summary>
        /// The item argument is not used, so every row has the same height: top margin + rect
        /// height + bottom margin.
        /// </summary>
        public float GetHeight(CompeBattleLogItem item)
        {
            float height = 0f;
            float topMargin = EasyLayout.GetMarginTop();
            float botMargin = EasyLayout.GetMarginBottom();

            height += topMargin;
            height += m_itemRectTrans.rect.height;
            height += botMargin;

            return height;
        }
    }
}
