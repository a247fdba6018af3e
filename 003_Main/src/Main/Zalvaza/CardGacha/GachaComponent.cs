/*
 * Fills one card-gacha row from a GachaItem. SetData looks up the gacha, price and table master
 * records for the item's gachaId and pattern. It then sets the banner, the end date, two play
 * rows, the reward-ticket countdowns, the reward names and icons, and the balloon text. The play
 * state it computes is stored on Item.playable and applied through SetEnableButtons, which only
 * touches buttons the row setup left active, so that call must come after both rows are
 * configured. The click handlers wired in Start read Item when clicked, so they act on whatever
 * SetData last assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using Network.WebSocket;
using Main.Common;
using Main.GameScene;
using Main.CacheData;

namespace Main.Zalvaza.CardGacha
{
    public class GachaComponent : FixedListPanelComponent<GachaItem>
    {
        #region define

        [SerializeField]
        RawImage	imgBanner;
        [SerializeField]
        Button		btnBanner;
        [SerializeField]
        Text		txtEndDate;

        [SerializeField]
        GameObject	imgHeroTicketRoot;
        [SerializeField]
        Image		imgHeroTicketIcon;
        /// <summary>
        /// There are three countdown texts per reward track, and SetData shows one of them: index 2
        /// for 3 or fewer plays left, index 1 for 4 to 10, and index 0 above 10 or when the user
        /// has no play record yet.
        /// </summary>
        [SerializeField]
        Text		txtHeroTicketCountDown0;
        [SerializeField]
        Text		txtHeroTicketCountDown1;
        [SerializeField]
        Text		txtHeroTicketCountDown2;
        [SerializeField]
        GameObject	imgCardTicketRoot;
        [SerializeField]
        Image		imgURTicketIcon;
        [SerializeField]
        Text		txtCardTicketCountDown0;
        [SerializeField]
        Text		txtCardTicketCountDown1;
        [SerializeField]
        Text		txtCardTicketCountDown2;

        [SerializeField]
        Text		txtHeroReward;
        [SerializeField]
        Text		txtCardReward;

        [SerializeField]
        Text		txtPriceTitle1;
        [SerializeField]
        Text		txtPriceInfo1;
        [SerializeField]
        Image		imgPriceIcon1;
        [SerializeField]
        Button		btnPlay1;
        [SerializeField]
        Image		imgBtnWindow1;
        [SerializeField]
        Image		imgHatching1;
        [SerializeField]
        GameObject	imgLock1;
        /// <summary>
        /// These markers are switched on when the first row's cost can be met; SetEnableButtons
        /// turns all of them off when the gacha is not playable.
        /// </summary>
        [SerializeField]
        GameObject[]	imgPlayable1;

        [SerializeField]
        Text		txtBalloon;
        [SerializeField]
        Text		txtPrice2;

        [SerializeField]
        Text		txtPriceTitle2;
        [SerializeField]
        Text		txtPriceInfo2;
        [SerializeField]
        Image		imgPriceIcon2;
        [SerializeField]
        Button		btnPlay2;
        [SerializeField]
        Image		imgBtnWindow2;
        [SerializeField]
        Image		imgHatching2;
        [SerializeField]
        GameObject	imgLock2;
        [SerializeField]
        GameObject[]	imgPlayable2;

        /// <summary>
        /// Only index 0 of this array is read, for the NORMAL and TIME currencies.
        /// </summary>
        [SerializeField]
        Sprite[]	imgPriceIcon;
        /// <summary>
        /// The style arrays are indexed 0 for the standard look and 1 for the time-currency look,
        /// so each needs at least two entries.
        /// </summary>
        [SerializeField]
        Sprite[]	imgBtnTarget;
        [SerializeField]
        Color[]		colHatching;
        [SerializeField]
        Color[]		colBtnWindow;

        /// <summary>
        /// This view receives play requests; the flag passed is true for the first button and false
        /// for the second.
        /// </summary>
        [SerializeField]
        Main.Zalvaza.MenuListView	menuListView;

        public Button	BtnPlay1 { get { return btnPlay1; } }
        #endregion // define

        #region implement
        /// <summary>
        /// base.Start runs first, then the click streams are subscribed; each handler reads Item
        /// when clicked, not when subscribed.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // The banner click opens the HTML window for the current item's gachaId and pattern.
            btnBanner.OnClickAsObservable().Subscribe(_ =>
            {
                Singleton<MainControl>.Instance
                    .SimpleHtmlWindow
                    .OpenCardGachaView(
                        Item.gachaId,
                        Item.pattern
                        );
            });

            btnPlay1.OnClickAsObservable().Subscribe(_ =>
            {
                menuListView.PlayCardGacha(Item.gachaId, Item.pattern, true);
            });

            btnPlay2.OnClickAsObservable().Subscribe(_ =>
            {
                menuListView.PlayCardGacha(Item.gachaId, Item.pattern, false);
            });
        }

        /// <summary>
        /// Builds the whole row from master data plus user state. A null price leaves the buttons
        /// shown but locked, skips the countdowns and hides both ticket roots, because playable
        /// becomes false and heroOn and cardOn need a price.
        /// </summary>
        public override void SetData(GachaItem item)
        {
            Item = item;

            int gachaId = item.gachaId;
            // The user's mostBattleRank selects which price record applies to this gacha.
            var battleRank = ObservableUserData.User.mostBattleRank;

            var gachaRecord = Singleton<AcMasterDataCardGacha>.Instance.GetRecordById(gachaId);
            // CheckButtonPrice receives this two-element array; index 0 then gates the first play
            // row and index 1 the second.
            var canReceive = new bool[2];
            Singleton<AcMasterDataCardGachaPrice>.Instance.CheckButtonPrice(gachaId, canReceive);
            var price = Singleton<AcMasterDataCardGachaPrice>.Instance.GetRecord(gachaId, (int)battleRank);
            var gachaTable = Singleton<AcMasterDataCardGachaTable>.Instance.GetRecordByKey(gachaId, item.pattern);

            // The time is read once, so the daily and time checks below compare against the same
            // instant.
            var now = ServerDateTime.Now();

            // A table image id of 0 means there is no banner, so its object is hidden.
            if (gachaTable.image == 0)
            {
                imgBanner.gameObject.SetActive(false);
            }
            else
            {
                imgBanner.gameObject.SetActive(true);
                {
                    // The RawImage stays disabled until the texture arrives. The error handler
                    // does nothing, so a failed load leaves the banner hidden rather than showing
                    // an empty image.
                    imgBanner.enabled = false;

                    string url = MainUtility.ReplaceWebViewURL(TEXT_GROUP_INDEX.GACHA, gachaTable.image);
                    Singleton<WebTextureCache>.Instance
                        .LoadTextureAsObservable(url, false)
                        .Subscribe(tex =>
                        {
                            imgBanner.texture = tex;
                            // SetNativeSize resizes the banner to the loaded texture's pixel size.
                            imgBanner.GetComponent<RawImage>().SetNativeSize();

                            imgBanner.enabled = true;
                        },
                        e =>
                        {
                        })
                        .AddTo(disposables);
                }
            }

            // The end date appears only for rotation 0; end_date is read as Unix ticks and
            // formatted with Format06.
            txtEndDate.gameObject.SetActive(gachaRecord.rotation == 0);
            if (gachaRecord.rotation == 0)
            {
                txtEndDate.text = ServerDateTime.FromUnixTimeTicks(gachaTable.end_date).Format06();
            }
            else
            {
                txtEndDate.text = string.Empty;
            }

            // 1段目
            if (canReceive[0] && price != null)
            {
                // For an allowed, priced first row, the lock and playable markers are reset before
                // the currency-specific styling below decides them.
                btnPlay1.gameObject.SetActive(true);
                imgLock1.SetActive(false);
                imgPlayable1.ForEachIdx((o, i) => o.SetActive(false));

                txtPriceTitle1.text = price.Button1Name();
                // The title and price text come from the price record; the DAILY case later
                // replaces the title with the ticket's name.
                txtPriceInfo1.text = Singleton<AcMasterDataCardGacha>.Instance.PriceText(gachaRecord.currency, price.button1_price);

                // The currency picks the look and the affordability test. MB_FREE always marks the
                // row playable. NORMAL compares Money(false) and TIME compares Money(true) against
                // the price; for example, Money(false) of 300 against a button1_price of 500
                // leaves the markers off. DAILY compares the count of the price's ticket. Any
                // other currency hides the button.
                switch ((MASTER_GACHA_ID)gachaRecord.currency)
                {
                    case MASTER_GACHA_ID.GACHA_MB_FREE:
                        imgPriceIcon1.gameObject.SetActive(false);
                        btnPlay1.GetComponent<Image>().sprite = imgBtnTarget[0];
                        imgBtnWindow1.color = colBtnWindow[0];
                        imgHatching1.color = colHatching[0];
                        imgPlayable1.ForEachIdx((o, i) => o.SetActive(true));
                        break;

                    case MASTER_GACHA_ID.GACHA_TYPE_NORMAL:
                        imgPriceIcon1.gameObject.SetActive(true);
                        imgPriceIcon1.sprite = imgPriceIcon[0];
                        btnPlay1.GetComponent<Image>().sprite = imgBtnTarget[0];
                        imgBtnWindow1.color = colBtnWindow[0];
                        imgHatching1.color = colHatching[0];
                        imgPlayable1.ForEachIdx((o, i) => o.SetActive(ObservableUserData.User.Money(false) >= price.button1_price));
                        break;

                    case MASTER_GACHA_ID.GACHA_TYPE_TIME:
                        imgPriceIcon1.gameObject.SetActive(true);
                        imgPriceIcon1.sprite = imgPriceIcon[0];
                        btnPlay1.GetComponent<Image>().sprite = imgBtnTarget[1];
                        imgBtnWindow1.color = colBtnWindow[1];
                        imgHatching1.color = colHatching[1];
                        imgPlayable1.ForEachIdx((o, i) => o.SetActive(ObservableUserData.User.Money(true) >= price.button1_price));
                        break;
                    case MASTER_GACHA_ID.GACHA_TYPE_DAILY:
                        // The DAILY price icon is loaded asynchronously, so the sprite is swapped
                        // in after the icon object is already active.
                        LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Icon/ui_reward_type_0120", true)
                            .Subscribe(obj =>
                            {
                                imgPriceIcon1.sprite = obj;
                            })
                            .AddTo(disposables);
                        imgPriceIcon1.gameObject.SetActive(true);
                        btnPlay1.GetComponent<Image>().sprite = imgBtnTarget[0];
                        imgBtnWindow1.color = colBtnWindow[0];
                        imgHatching1.color = colHatching[0];
                        var ticket = ObservableUserData.Ticket.Get(price.button1_ticket);
                        // A missing ticket counts as 0, so the markers stay off unless
                        // button1_price is 0 or less.
                        var cticnt = ticket?.count ?? 0;
                        imgPlayable1.ForEachIdx((o, i) => o.SetActive(cticnt >= price.button1_price));
                        txtPriceTitle1.text = AcMasterDataUtility.GetTicketName(price.button1_ticket);
                        break;
                    default:
                        // Hiding the button here also keeps SetEnableButtons from touching it,
                        // because that method checks activeSelf.
                        btnPlay1.gameObject.SetActive(false);
                        break;
                }
            }
            else if (canReceive[0] && price == null)
            {
                // When the row is allowed but there is no price, the button is shown unlocked with
                // empty texts. SetEnableButtons later locks it, because playable is false whenever
                // price is null.
                imgPriceIcon1.gameObject.SetActive(false);
                txtPriceTitle1.text = string.Empty;
                txtPriceInfo1.text = string.Empty;
                btnPlay1.gameObject.SetActive(true);
                imgLock1.SetActive(false);
            }
            else
            {
                btnPlay1.gameObject.SetActive(false);
            }

            // 2段目
            if (canReceive[1] && price != null)
            {
                // The second row mirrors the first, using the button2 price, ticket and name
                // fields.
                btnPlay2.gameObject.SetActive(true);
                imgLock2.SetActive(false);
                imgPlayable2.ForEachIdx((o, i) => o.SetActive(false));

                txtPriceTitle2.text = price.Button2Name();
                txtPriceInfo2.text = Singleton<AcMasterDataCardGacha>.Instance.PriceText(gachaRecord.currency, price.button2_price);

                switch ((MASTER_GACHA_ID)gachaRecord.currency)
                {
                    case MASTER_GACHA_ID.GACHA_MB_FREE:
                        imgPriceIcon2.gameObject.SetActive(false);
                        btnPlay2.GetComponent<Image>().sprite = imgBtnTarget[0];
                        imgBtnWindow2.color = colBtnWindow[0];
                        imgHatching2.color = colHatching[0];
                        imgPlayable2.ForEachIdx((o, i) => o.SetActive(true));
                        break;

                    case MASTER_GACHA_ID.GACHA_TYPE_NORMAL:
                        imgPriceIcon2.gameObject.SetActive(true);
                        imgPriceIcon2.sprite = imgPriceIcon[0];
                        btnPlay2.GetComponent<Image>().sprite = imgBtnTarget[0];
                        imgBtnWindow2.color = colBtnWindow[0];
                        imgHatching2.color = colHatching[0];
                        imgPlayable2.ForEachIdx((o, i) => o.SetActive(ObservableUserData.User.Money(false) >= price.button2_price));
                        break;

                    case MASTER_GACHA_ID.GACHA_TYPE_TIME:
                        imgPriceIcon2.gameObject.SetActive(true);
                        imgPriceIcon2.sprite = imgPriceIcon[0];
                        btnPlay2.GetComponent<Image>().sprite = imgBtnTarget[1];
                        imgBtnWindow2.color = colBtnWindow[1];
                        imgHatching2.color = colHatching[1];
                        imgPlayable2.ForEachIdx((o, i) => o.SetActive(ObservableUserData.User.Money(true) >= price.button2_price));
                        break;
                    case MASTER_GACHA_ID.GACHA_TYPE_DAILY:
                        LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Icon/ui_reward_type_0120", true)
                            .Subscribe(obj =>
                            {
                                imgPriceIcon2.sprite = obj;
                            })
                            .AddTo(disposables);
                        imgPriceIcon2.gameObject.SetActive(true);
                        btnPlay2.GetComponent<Image>().sprite = imgBtnTarget[1];
                        imgBtnWindow2.color = colBtnWindow[0];
                        imgHatching2.color = colHatching[0];
                        var ticket = ObservableUserData.Ticket.Get(price.button2_ticket);
                        var cticnt = ticket?.count ?? 0;
                        imgPlayable2.ForEachIdx((o, i) => o.SetActive(cticnt >= price.button2_price));
                        txtPriceTitle2.text = AcMasterDataUtility.GetTicketName(price.button2_ticket);
                        break;
                    default:
                        btnPlay2.gameObject.SetActive(false);
                        break;
                }
                // Hiding the balloon here is not final; the balloon is re-shown at the end of
                // SetData and its final visibility is decided there.
                txtBalloon.transform.parent.gameObject.SetActive(false);
            }
            else if (canReceive[1] && price == null)
            {
                imgPriceIcon2.gameObject.SetActive(false);
                txtPriceTitle2.text = string.Empty;
                txtPriceInfo2.text = string.Empty;
                btnPlay2.gameObject.SetActive(true);
                imgLock2.SetActive(false);
            }
            else
            {
                btnPlay2.gameObject.SetActive(false);
                txtBalloon.transform.parent.gameObject.SetActive(true);
            }

            // The defaults are playable, no remaining time, and a remaining count equal to
            // type_param1. They hold for a user with no play record and for gacha types the switch
            // below does not handle.
            bool playable = true;
            TimeSpan leftTime = TimeSpan.FromSeconds(0);
            var playableCount = gachaRecord.type_param1;
            var gachaCount = ObservableUserData.CardGacha.Get(item.gachaId);

            // With no price the row is never playable, and the countdown texts are left as they
            // were.
            if (price == null)
            {
                playable = false;
            }
            else
            if (gachaCount != null)
            {
                // Plays left until the first reward equal ticket_reward_num minus current_count.
                // For example, 10 - 7 = 3 shows slot 2, 10 - 2 = 8 shows slot 1, and 20 - 5 = 15
                // shows slot 0; zero or negative values also land in slot 2.
                var hnum = gachaRecord.ticket_reward_num - gachaCount.current_count;
                if (hnum <= 3)
                {
                    txtHeroTicketCountDown0.gameObject.SetActive(false);
                    txtHeroTicketCountDown1.gameObject.SetActive(false);
                    txtHeroTicketCountDown2.gameObject.SetActive(true);
                    txtHeroTicketCountDown2.text = StringBufferTemporary.Sbt.ToString(hnum);
                }
                else
                if (hnum <= 10)
                {
                    txtHeroTicketCountDown0.gameObject.SetActive(false);
                    txtHeroTicketCountDown1.gameObject.SetActive(true);
                    txtHeroTicketCountDown1.text = StringBufferTemporary.Sbt.ToString(hnum);
                    txtHeroTicketCountDown2.gameObject.SetActive(false);
                }
                else
                {
                    txtHeroTicketCountDown0.gameObject.SetActive(true);
                    txtHeroTicketCountDown0.text = StringBufferTemporary.Sbt.ToString(hnum);
                    txtHeroTicketCountDown1.gameObject.SetActive(false);
                    txtHeroTicketCountDown2.gameObject.SetActive(false);
                }

                // The same three-way split applies to the second reward track, using
                // ticket_reward_num2 and current_count2.
                var cnum = gachaRecord.ticket_reward_num2 - gachaCount.current_count2;
                if (cnum <= 3)
                {
                    txtCardTicketCountDown0.gameObject.SetActive(false);
                    txtCardTicketCountDown1.gameObject.SetActive(false);
                    txtCardTicketCountDown2.gameObject.SetActive(true);
                    txtCardTicketCountDown2.text = StringBufferTemporary.Sbt.ToString(cnum);
                }
                else
                if (cnum <= 10)
                {
                    txtCardTicketCountDown0.gameObject.SetActive(false);
                    txtCardTicketCountDown1.gameObject.SetActive(true);
                    txtCardTicketCountDown1.text = StringBufferTemporary.Sbt.ToString(cnum);
                    txtCardTicketCountDown2.gameObject.SetActive(false);
                }
                else
                {
                    txtCardTicketCountDown0.gameObject.SetActive(true);
                    txtCardTicketCountDown0.text = StringBufferTemporary.Sbt.ToString(cnum);
                    txtCardTicketCountDown1.gameObject.SetActive(false);
                    txtCardTicketCountDown2.gameObject.SetActive(false);
                }

                {
                    var lastPlay = ServerDateTime.FromUnixTime(gachaCount.last_play_date);
                    // COUNT: plays left equal type_param1 - total_count, so 5 - 5 = 0 is not
                    // playable. DAILY: type_param1 is the reset hour; if now is before today's
                    // reset, yesterday's reset is used, and play is allowed only if the last play
                    // came before that reset. For example, with a reset at 4, now 02:00, and a
                    // last play yesterday at 05:00, the row is not playable. TIME: play is allowed
                    // once lastPlay + type_param1 hours has passed, and leftTime keeps the gap for
                    // the balloon.
                    switch ((MASTER_GACHA_ID)gachaRecord.type)
                    {
                        case MASTER_GACHA_ID.GACHA_TYPE_COUNT:
                            playableCount = gachaRecord.type_param1 - gachaCount.total_count;
                            playable = playableCount > 0;
                            break;

                        case MASTER_GACHA_ID.GACHA_TYPE_DAILY:
                            var date = ServerDateTime.FromDateYMDHMS(now.Year, now.Month, now.Day, gachaRecord.type_param1, 0, 0);
                            if (now.CompareTo(date) < 0)
                            {
                                date = date.AddDays(-1);
                            }
                            playable = lastPlay.CompareTo(date) < 0;
                            break;

                        case MASTER_GACHA_ID.GACHA_TYPE_TIME:
                            var next = lastPlay.AddHours(gachaRecord.type_param1);
                            leftTime = (next - now);
                            playable = leftTime.TotalSeconds <= 0;
                            break;
                    }
                }
            }
            else
            {
                // Without a play record, both tracks show their full reward counts in slot 0,
                // whatever the size.
                txtHeroTicketCountDown0.gameObject.SetActive(true);
                txtHeroTicketCountDown0.text = StringBufferTemporary.Sbt.ToString(gachaRecord.ticket_reward_num);
                txtHeroTicketCountDown1.gameObject.SetActive(false);
                txtHeroTicketCountDown2.gameObject.SetActive(false);
                txtCardTicketCountDown0.gameObject.SetActive(true);
                txtCardTicketCountDown0.text = StringBufferTemporary.Sbt.ToString(gachaRecord.ticket_reward_num2);
                txtCardTicketCountDown1.gameObject.SetActive(false);
                txtCardTicketCountDown2.gameObject.SetActive(false);
            }

            string heroTicketIconPath = string.Empty;
            string cardTicketIconPath = string.Empty;
            // A reward name and icon path are set only when the count and id are positive and the
            // reward is a hero or card ticket; otherwise the text is left unchanged and the path
            // stays at its initial value.
            if (gachaRecord.ticket_reward_num > 0 && gachaRecord.ticket_reward_id > 0)
            {
                var reward = Singleton<AcMasterDataReward>.Instance.GetRecordById(gachaRecord.ticket_reward_id);
                if (reward != null)
                {
                    if (reward.Type == MASTER_REWARD_ID.TYPE_HERO_TICKET ||
                        reward.Type == MASTER_REWARD_ID.TYPE_CARD_TICKET)
                    {
                        heroTicketIconPath = reward.Icon();
                        txtHeroReward.text = AcMasterDataUtility.GetTicketName(reward.ticket_id);
                        if (reward.value > 1)
                        {
                            // A reward worth more than one adds its quantity in parentheses,
                            // followed by the sheet text.
                            txtHeroReward.text += (string)(StringBufferTemporary.Sbt.i + "(" + reward.value + AcTextSetter.GetSheetText() + ")");
                        }
                    }
                }
            }

            if (gachaRecord.ticket_reward_num2 > 0 && gachaRecord.ticket_reward_id2 > 0)
            {
                var reward = Singleton<AcMasterDataReward>.Instance.GetRecordById(gachaRecord.ticket_reward_id2);
                if (reward != null)
                {
                    if (reward.Type == MASTER_REWARD_ID.TYPE_HERO_TICKET ||
                        reward.Type == MASTER_REWARD_ID.TYPE_CARD_TICKET)
                    {
                        cardTicketIconPath = reward.Icon();
                        txtCardReward.text = AcMasterDataUtility.GetTicketName(reward.ticket_id);
                        if (reward.value > 1)
                        {
                            txtCardReward.text += (string)(StringBufferTemporary.Sbt.i + "(" + reward.value + AcTextSetter.GetSheetText() + ")");
                        }
                    }
                }
            }

            // The result is recorded on the item and then applied to whichever play buttons are
            // still active.
            Item.playable = playable;
            SetEnableButtons(playable);
            // The balloon is re-shown here, overriding the earlier row logic. It shows Balloon1
            // when playable, Balloon2 when not, and is hidden when the matching balloon id is 0.
            // Both balloons get leftTime and the remaining count.
            txtBalloon.transform.parent.gameObject.SetActive(true);
            if (playable && gachaRecord.balloon_1_id != 0)
            {
                txtBalloon.text = gachaRecord.Balloon1(leftTime, (int)playableCount);
            }
            else if (!playable && gachaRecord.balloon_2_id != 0)
            {
                txtBalloon.text = gachaRecord.Balloon2(leftTime, (int)playableCount);
            }
            else
            {
                txtBalloon.transform.parent.gameObject.SetActive(false);
            }

            // Each ticket root is shown only when its reward count is positive and a price exists;
            // its icon loads from the path chosen above.
            bool heroOn = gachaRecord.ticket_reward_num > 0 && price != null;
            imgHeroTicketRoot.SetActive(heroOn);
            if (heroOn)
            {
                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(heroTicketIconPath, true)
                    .Subscribe(obj =>
                    {
                        imgHeroTicketIcon.sprite = obj;
                    })
                    .AddTo(disposables);
            }
            bool cardOn = gachaRecord.ticket_reward_num2 > 0 && price != null;
            imgCardTicketRoot.SetActive(cardOn);
            if (cardOn)
            {
                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(cardTicketIconPath, true)
                    .Subscribe(obj =>
                    {
                        imgURTicketIcon.sprite = obj;
                    })
                    .AddTo(disposables);
            }
        }

        /// <summary>
        /// Only buttons left active by SetData are changed. When b is false, the button is made
        /// non-interactable, its lock is shown and its playable markers are cleared. When b is
        /// true, the lock is hidden and the markers keep the affordability state set per currency.
        /// </summary>
        void SetEnableButtons(bool b)
        {
            if (btnPlay1.gameObject.activeSelf)
            {
                btnPlay1.interactable = b;
                imgLock1.SetActive(!b);
                if (!b)
                {
                    imgPlayable1.ForEachIdx((o, i) => o.SetActive(false));
                }
            }
            if (btnPlay2.gameObject.activeSelf)
            {
                btnPlay2.interactable = b;
                imgLock2.SetActive(!b);
                if (!b)
                {
                    imgPlayable2.ForEachIdx((o, i) => o.SetActive(false));
                }
            }
        }

        #endregion // implement
    }
}
