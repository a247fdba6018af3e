/*
 * Draws one row of the competition prize list, either as a title header or as a prize entry with
 * reward, winner name and winner image. SetData stores the item and shows only the matching root.
 * Prize rows pick the key image or the hero image from the reward kind and load the sprite from an
 * asset bundle. Start wires the top button: a tap fetches the winner's deck over the socket, opens
 * the follow window with the four cards, and flips the item's Follow flag when the window returns.
 * Height feeds the variable-height list with margins plus the row's rect height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Main.Common;
using Main.Windows;
using Network.WebSocket;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UIWidgets;
using message;
using structure;

namespace Main.Competition
{
    public class CompePrizeWinnerComponent : CustomListViewItem<CompePrizeWinnerItem> , IListViewItemHeight
    {
        [SerializeField]
        RectTransform m_itemRectTrans;

        [SerializeField]
        GameObject m_goTitleRoot;

        [SerializeField]
        Text m_txtTitle;

        [SerializeField]
        GameObject m_goPrizeRoot;

        [SerializeField]
        Button m_btnTop;

        [SerializeField]
        Text m_txtPrizeName;

        [SerializeField]
        RewardUiSetter m_reward;

        [SerializeField]
        Text m_txtWinnerName;

        [SerializeField]
        Image    m_imgWinnerKey;

        [SerializeField]
        Image    m_imgWinnerHero;
        

        public override void SetData(CompePrizeWinnerItem aItem)
        {
            // Item is stored because the button handler and Height read it later, not the
            // argument.
            Item = aItem;

            m_goTitleRoot.SetActive(aItem.IsTitle);
            m_goPrizeRoot.SetActive(!aItem.IsTitle);

            if(aItem.IsTitle) {
                _setDataTitle(aItem);
            } else {
                _setDataPrize(aItem);
            }
        }

        protected override void Start()
        {
            if(m_btnTop != null ) {
                // Subscribed once in Start, and the handler reads Item at click time, so it always
                // acts on whatever SetData last assigned to this reused row.
                m_btnTop.OnClickAsObservable().Subscribe(_ =>{
                    // Without a profile there is no user id to request, so the tap does nothing.
                    if(Item.Profile == null){
                        return;
                    }
                    
                    ReqGetFriendDeck req = new ReqGetFriendDeck();
                    req.followUserId.Add(Item.Profile.userId);

                    ObservableSocket
                        .Request(req)
                        .Subscribe(
                            resDeck => {
                                // The response is searched for the entry whose user matches the id
                                // that was requested.
                                FriendDeckInfo info = resDeck.deckList.First(i => i.user.userId == Item.Profile.userId);

                                List<CardInfo> cardInfoList = new List<CardInfo>(){
                                    info.deckInfo.card1,
                                    info.deckInfo.card2,
                                    info.deckInfo.card3,
                                    info.deckInfo.card4
                                };

                                
                                // The window opens in remove mode when the winner is already
                                // followed, and in add mode otherwise.
                                FollowWindow.OpenContext context = new FollowWindow.OpenContext()
                                {
                                    type = Item.Follow ? FollowWindow.OpenContext.Type.REMOVE : FollowWindow.OpenContext.Type.ADD,
                                    user2 = Item.Profile,
                                    cardInfoList = cardInfoList,
                                };

                                Singleton<WindowsManager>.Instance.Show<FollowWindow, FollowWindow.OpenContext, Profile>(
                                    context, 
                                    user => {
                                        // Toggling the local flag makes the next tap open the
                                        // opposite mode.
                                        Item.Follow = !Item.Follow;
                                    });
                            },
                            e => {
                                // Request errors end here quietly, and no window opens.
                                return;
                            });
                }); 
            }    
        }

        public float Height { get { return GetHeight(Item); } }
        /// <summary>
        /// The item argument is not read. The height is the row rect's current height plus the
        /// EasyLayout top and bottom margins, for example 10 + 120 + 10 = 140.
        /// </summary>
        public float GetHeight(CompePrizeWinnerItem item) {
            float height = 0;

            float topMargin = EasyLayout.GetMarginTop();
            float bottomMargin = EasyLayout.GetMarginBottom();

            height += topMargin;
            height += m_itemRectTrans.rect.height;
            height += bottomMargin;
            
            return height;
        }
        
        void _setDataTitle(CompePrizeWinnerItem aItem)
        {
            m_txtTitle.text = aItem.Title;
        }

        void _setDataPrize(CompePrizeWinnerItem aItem)
        {
            m_txtPrizeName.text = aItem.CompeReward.Name();
            m_reward.SetDataNum(aItem.RewardId);
            m_txtWinnerName.text = aItem.WinnerName;

            // The key image shows only for a basic prize that is not join-conditional, and the
            // hero image only for a non-basic prize, so a basic join-condition prize shows
            // neither.
            m_imgWinnerKey.enabled  = aItem.CompeReward.IsBasicPrize() && !aItem.CompeReward.IsConditionJoin();
            m_imgWinnerHero.enabled = !aItem.CompeReward.IsBasicPrize();

            if(m_imgWinnerKey.enabled) {
                // Both images load from the same WinnerImagePath, and the sprite is set when the
                // asynchronous load completes.
                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(aItem.WinnerImagePath, true).Subscribe(obj=>{ m_imgWinnerKey.sprite = obj;  });
            }

            if(m_imgWinnerHero.enabled) {
                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(aItem.WinnerImagePath, true).Subscribe(obj=>{ m_imgWinnerHero.sprite = obj; });
            }
        }
    }
}
