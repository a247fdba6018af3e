/*
 * Builds entries for the SNS information list and draws one entry per row. SNSInfoItem is made
 * either from an information master record or from a friend event, and holds the author, message,
 * icon path and new flag. SNSInfoComponent.SetData stores the item in Item and fills the name,
 * message, background colour, new mark, icon, optional web banner and the two friend sub-panels.
 * Start caches the scroll transforms and wires the banner button to the destination chosen by the
 * record's LinkType. Update clears the new flag and removes the id from the saved unread list once
 * the row scrolls into view. Both read the Item that SetData last set.
 */
using System.Collections.Generic;
using Main.Windows;
using structure;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Sns.Highlight
{
    [System.Serializable]
    public class SNSInfoItem
    {
        /// <summary>
        /// Background colour, banner image, link type and URL are all read from this record.
        /// </summary>
        public AcMasterDataInfomationRecord data;

        /// <summary>
        /// Stays null for items built from a master record, because that constructor never sets it.
        /// </summary>
        public FriendInformation friendInformation;

        public string auther;
        public string message;
        public string accountImagePath;

        public bool isNew;

        /// <summary>
        /// Items made from master records take the author and message directly from the record, and
        /// always use the same default profile icon.
        /// </summary>
        public SNSInfoItem(AcMasterDataInfomationRecord _data, bool _isNew)
        {
            data = _data;

            auther = _data.Auther;
            message = _data.Message;

            accountImagePath = "Profile/Icon/ui_pro_icon000";

            isNew = _isNew;
        }

        /// <summary>
        /// Items from a friend event take their record from the event. The message is built from a
        /// text template for the event type.
        /// </summary>
        public SNSInfoItem(FriendInformation _info)
        {
            data = _info.Data();
            friendInformation = _info;

            auther = _info.user.Name();
            // The %player and %card placeholders in the template are replaced with the friend's
            // name and the card's name. For types not listed here, message stays null.
            switch (_info.type)
            {
                case FriendInformation.Type.CARD_FAVORITE:
                {
                        message = AcMasterDataText.GetText(TEXT_ID_INFOMATION.TX_INFO_CARD_GET);
                        message = message.Replace("%player", auther);
                        message = message.Replace("%card", _info.Card().Name());
                }
                break;
                case FriendInformation.Type.CARD_RARITY_UP:
                    {
                        message = AcMasterDataText.GetText(TEXT_ID_INFOMATION.TX_INFO_CARD_RERITY_UP);
                        message = message.Replace("%player", auther);
                        message = message.Replace("%card", _info.Card().Name());
                    }
                    break;
                case FriendInformation.Type.BATTLE_RANK_UP:
                    {
                        message = AcMasterDataText.GetText(TEXT_ID_INFOMATION.TX_INFO_RANK_UP);
                        // The rank-up template only has %player replaced, since there is no card.
                        message = message.Replace("%player", auther);
                    }
                    break;
            }

            // The icon comes from the friend's profile rather than the default path.
            accountImagePath = _info.user.IconPath();
        }
    }

    /// <summary>
    /// SNS情報欄の項目の中身クラス
    /// </summary>
    public class SNSInfoComponent : Main.Common.FixedListPanelComponent<SNSInfoItem>
    {
        // ----------
        [SerializeField]
        private Text m_TextName; // ユーザー名
        [SerializeField]
        private Text m_TextComment; // 本文
        [SerializeField]
        private Image m_ImageBackground; // 背景
        [SerializeField]
        private Image m_ImageAccountIcon; // ユーザー名左のアイコン
        [SerializeField]
        private Image m_ImageBanner; // バナー
        [SerializeField]
        private Button m_ButtonBanner; // バナーOKボタン
        [SerializeField]
        private RawImage m_ImageBannerWeb; // バナー　Web
        [SerializeField]
        private Button m_ButtonBannerWeb; // バナーOKボタン Web
        [SerializeField]
        private LayoutElement m_LayoutBannerWeb; // バナー　Web　レイアウト
        [SerializeField]
        private FriendCardInformation m_FriendCardInfomation;
        [SerializeField]
        private FriendBattleRankInformation m_FriendBattleRankInfomation;
        [SerializeField]
        private GameObject m_NewMark;
        // ----------

        /// <summary>
        /// スクロールバー
        /// </summary>
        private ScrollRect m_ScrollRect;
        /// <summary>
        /// These three transforms are cached in Start and used only by the visibility check in
        /// Update.
        /// </summary>
        private RectTransform m_ScrollRectRectTransform;
        private RectTransform m_ScrollContentRectTransform;
        private RectTransform m_RectTransform;

        /// <summary>
        /// 表示するデータを入れて表示を書き換える
        /// </summary>
        /// <param name="item"></param>
        public override void SetData(SNSInfoItem item)
        {
            // The stored item is also what the click handler and Update read later, so each redraw
            // retargets both.
            Item = item;

            m_TextName.text = Item.auther;
            m_TextComment.text = Item.message;

            m_ImageBackground.color = Item.data.color;

            // The new mark follows the flag as it is now. Update may have already cleared it.
            m_NewMark.SetActive(Item.isNew);

            // アイコンはめ込み
            Item.accountImagePath.LoadAssetAsObservable<Sprite>(true)
                .Subscribe(sprite => 
                {
                    m_ImageAccountIcon.sprite = sprite;
                });

            // バナー
            var path = Item.data.WebImagePath;
            // A banner is shown only when the record has a non-empty web image path.
            var bannerIsValid = !string.IsNullOrEmpty(path);
            if (bannerIsValid)
            {
                m_ImageBannerWeb.gameObject.SetActive(true);
                // The RawImage stays disabled until the texture arrives, so nothing is drawn
                // before that.
                m_ImageBannerWeb.enabled = false;
                Singleton<WebTextureCache>.Instance.LoadTextureAsObservable(path, false)
                    .Subscribe(
                        (Texture tex) =>
                        {
                            // A null texture hides the whole banner row instead of leaving an
                            // empty frame.
                            if (tex == null)
                            {
                                m_ImageBannerWeb.gameObject.SetActive(false);
                                return;
                            }

                            m_ImageBannerWeb.texture = tex;
                            m_ImageBannerWeb.enabled = true;

                            // サイズを取得するために一度アスペクト比を固定
                            Vector2 fixSize = MainUtility.GetPreserveAspect(m_LayoutBannerWeb.preferredWidth, m_LayoutBannerWeb.preferredHeight, tex.width, tex.height);
                            // The aspect-fitted size of the texture inside the preferred box
                            // becomes the minimum size, so the layout reserves exactly that space
                            // for the banner.
                            m_LayoutBannerWeb.minWidth = fixSize.x;
                            m_LayoutBannerWeb.minHeight = fixSize.y;
                        },
                        (System.Exception e) =>
                        {
                            // エラーしましたが表示しません
                            return;
                        });
            }
            else
            {
                m_ImageBannerWeb.gameObject.SetActive(false);
            }

            // リンク先
            bool interactable = bannerIsValid && (Item.data.LinkType != MASTER_INFOMATION_ID.LINK_NONE);
            switch (Item.data.LinkType)
            {
                case MASTER_INFOMATION_ID.AREA_JP:
                case MASTER_INFOMATION_ID.LINK_WEBVIEW:
                    // For these two link types the result depends only on a non-empty URL and
                    // replaces the banner check above. For example, LINK_WEBVIEW with a URL but no
                    // image path still ends up interactable.
                    interactable = !string.IsNullOrEmpty(Item.data.URL);
                    break;
                default:
                    break;
            }
            m_ButtonBannerWeb.interactable = interactable;
            
            // 友達情報欄
            m_FriendCardInfomation.SetData(Item.friendInformation);
            m_FriendBattleRankInfomation.SetData(Item.friendInformation);
        }

        /// <summary>
        /// 起動時？
        /// </summary>
        protected override void Start()
        {
            // The row looks up its ScrollRect among its parents. The transforms taken here feed
            // the position check in Update.
            m_ScrollRect = GetComponentInParent<ScrollRect>();
            m_ScrollRectRectTransform = m_ScrollRect.transform as RectTransform;
            m_ScrollContentRectTransform = m_ScrollRect.content.transform as RectTransform;
            m_RectTransform = transform as RectTransform;

            // The non-web banner image is always hidden. Only the web banner is used.
            m_ImageBanner.gameObject.SetActive(false);

            // LinkType is read at click time from the current Item, so a row that was given new
            // data follows the latest link.
            m_ButtonBannerWeb.OnClickAsObservable().Subscribe(_ =>
            {
                switch(Item.data.LinkType)
                {
                    case MASTER_INFOMATION_ID.AREA_JP:
                        if (!string.IsNullOrEmpty(Item.data.URL))
                        {
                            // The OK sound plays here only for the external, web view, battle,
                            // gacha and shop links. The SNS tab links trigger button handlers
                            // instead.
                            Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
                            // AREA_JP opens the URL in the external browser, while LINK_WEBVIEW
                            // opens it in the in-app banner view.
                            Application.OpenURL(Item.data.URL);
                        }
                    break;
                    case MASTER_INFOMATION_ID.LINK_WEBVIEW:
                        if (!string.IsNullOrEmpty(Item.data.URL))
                        {
                            Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
                            Singleton<MainControl>.Instance.SimpleHtmlWindow.OpenBannerView(Item.data.URL);
                        }
                    break;
                    case MASTER_INFOMATION_ID.LINK_BATTLE:
                    {
                        Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
                        Singleton<FooterMenu>.Instance.ShowBattleMenu(true, false, false);
                    }
                    break;
                    case MASTER_INFOMATION_ID.LINK_CARDGACHA:
                    {
                        Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
                        // The card gacha, hero gacha and shop links all call ShowGachaMenu and
                        // differ only in the boolean arguments.
                        Singleton<FooterMenu>.Instance.ShowGachaMenu(true, true, false);
                    }
                    break;
                    case MASTER_INFOMATION_ID.LINK_HEROGACHA:
                    {
                        Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
                        Singleton<FooterMenu>.Instance.ShowGachaMenu(true, false, false);
                    }
                    break;
                    case MASTER_INFOMATION_ID.LINK_SHOP:
                    {
                        Singleton<MainControl>.Instance.HomeUtil.SE_UI_OK00();
                        Singleton<FooterMenu>.Instance.ShowGachaMenu(true, true, true);
                    }
                    break;
                    case MASTER_INFOMATION_ID.LINK_HIGHLIGHT:
                    {
                        // The SNS tabs are reached by invoking their buttons' onClick, so the same
                        // handler runs as for a direct tap.
                        Singleton<MainControl>.Instance.SNSViewControl.Home.m_Highlight.m_Button.onClick.Invoke();
                    }
                    break;
                    case MASTER_INFOMATION_ID.LINK_TIMELINE:
                    {
                        Singleton<MainControl>.Instance.SNSViewControl.Home.m_TimeLine.m_Button.onClick.Invoke();
                    }
                    break;
                    case MASTER_INFOMATION_ID.LINK_MISSION:
                    {
                        Singleton<MainControl>.Instance.SNSViewControl.Home.m_Mission.m_Button.onClick.Invoke();
                    }
                    break;
                    case MASTER_INFOMATION_ID.LINK_PRESENT:
                    {
                        Singleton<MainControl>.Instance.SNSViewControl.Home.m_RewardBox.m_Button.onClick.Invoke();
                    }
                    break;
                    case MASTER_INFOMATION_ID.LINK_NICONICO:
                    {
                        Singleton<MainControl>.Instance.SNSViewControl.Home.m_NicoNico.m_Button.onClick.Invoke();
                    }
                    break;
                    case MASTER_INFOMATION_ID.LINK_FRIEND:
                    {
                        // The friend link triggers the invite button of the community view.
                        Singleton<MainControl>.Instance.SNSViewControl.Community.m_ButtonFriendInvite.onClick.Invoke();
                    }
                    break;
                    default:
                    break;
                }
            });
        }

        /// <summary>
        /// Marks a new item as read once its row scrolls into view, and removes it from the saved
        /// unread list.
        /// </summary>
        private void Update()
        {
            if (Item.isNew)
            {
                var contentRect = m_ScrollContentRectTransform.anchoredPosition;
                // Adds the content offset, the row's anchored y and the viewport height. For
                // example, with content y 200, row y -500 and viewport height 280, the sum is -20
                // and the row is still unread. After scrolling the content to 230 the sum is 10,
                // which passes the -10 threshold.
                float y = contentRect.y + m_RectTransform.anchoredPosition.y + m_ScrollRectRectTransform.rect.height;
                if (y >= -10)
                {
                    // The flag is cleared first so the check and the save run only once per item.
                    Item.isNew = false;

                    var saveData = AcSave.LoadHomeValues<int>(ESaveId.HomeUnreadHighlight);
                    // The save data is written back only when the id was actually in the unread
                    // list.
                    if (saveData.Remove(Item.data.id))
                    {
                        AcSave.SaveHomeValues(ESaveId.HomeUnreadHighlight, saveData);
                    }
                }
            }
        }

        // ----------
        [System.Serializable]
        public class FriendCardInformation
        {
            [SerializeField]
            public GameObject m_Root;

            [SerializeField]
            public Image m_Image;
            [SerializeField]
            public Image m_ImageRarity;
            [SerializeField]
            public Text m_Name;
            [SerializeField]
            public Image m_Rarity;
            [SerializeField]
            public Text m_Level;
            [SerializeField]
            public Text m_SkillName;

            /// <summary>
            /// Shown only for the card favourite and rarity-up event types with an existing card.
            /// In every other case it falls through and hides the panel.
            /// </summary>
            public void SetData(FriendInformation info)
            {
                AcMasterDataCardRecord cardData = info.Card();
                if (cardData != null)
                {
                    if (info.type == FriendInformation.Type.CARD_FAVORITE || info.type == FriendInformation.Type.CARD_RARITY_UP)
                    {
                        m_Root.SetActive(true);

                        cardData.DeckImage().LoadAssetAsObservable<Sprite>(true)
                            .Subscribe(sprite => {
                                m_Image.sprite = sprite;
                            });

                        // The same rarity sprite is put into both rarity images.
                        cardData.ImageRarity().LoadAssetAsObservable<Sprite>(true)
                            .Subscribe(sprite => {
                                m_ImageRarity.sprite = sprite;
                                m_Rarity.sprite = sprite;
                            });

                        m_Name.text = cardData.Name();
                        m_Level.text = info.cardLevel.ToString();

                        var record = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(cardData.skill_id);
                        // The skill name is left empty when the card's skill record is not found.
                        m_SkillName.text = record != null ? record.Name() : string.Empty;
                        return;
                    }
                }
                m_Root.SetActive(false);
            }
        }

    [System.Serializable]
    public class FriendBattleRankInformation
    {
        [SerializeField]
        public GameObject m_Root;

        [SerializeField]
        public Image m_RankBefore;
        [SerializeField]
        public Image m_RankAfter;

        /// <summary>
        /// Shown only for rank-up events. The before and after rank icons load independently and
        /// may arrive in either order.
        /// </summary>
        public void SetData(FriendInformation info)
        {
            if (info != null && info.type == FriendInformation.Type.BATTLE_RANK_UP)
            {
                m_Root.SetActive(true);

                info.battleRankBefore.RankPath().LoadAssetAsObservable<Sprite>(true)
                    .Subscribe(sprite => {
                        m_RankBefore.sprite = sprite;
                    });

                info.battleRankAfter.RankPath().LoadAssetAsObservable<Sprite>(true)
                    .Subscribe(sprite => {
                        m_RankAfter.sprite = sprite;
                    });
            }
            else
            {
                m_Root.SetActive(false);
            }
        }
    }
    }
}
