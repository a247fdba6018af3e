/*
 * Renders one hero gacha row in a fixed list. SetData looks up the gacha record, its price for the
 * player's highest battle rank and its table entry for the item's pattern, then fills the banner,
 * end date, price label and button styling. It then decides whether the gacha can be played, using
 * play history, the gacha's type parameters and an optional prerequisite hero. It stores that
 * result on the item and either enables or locks the play button. The click handlers wired in
 * Start read Item at click time, so they act on whatever SetData last stored.
 */
using Main.CacheData;
using Main.Common;
using Network.WebSocket;
using structure;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Zalvaza.HeroGacha
{
    public class GachaComponent : FixedListPanelComponent<GachaItem>
    {
        // アイテム情報(ガチャバナー)
        [SerializeField]
        private RawImage imgBanner;

        // 開始日(終了日)テキスト
        [SerializeField]
        private Text txtEndDate;


        // ガチャ詳細ボタン
        [SerializeField]
        private Button btnBanner;

        // 種類名テキスト
        [SerializeField]
        private Text txtPriceTitle1;

        // ガチャボタン
        [SerializeField]
        private Button btnPlay1;

        // 枠アニメGO
        [SerializeField]
        private Image imgBtnWindow1;

        // 枠アニメ
        [SerializeField]
        private Image imgHatching1;

        // 表示文言1
        [SerializeField]
        private Text txtPriceInfo1;
        // 表示文言1
        [SerializeField]
        private Image imgPriceIcon1;
        // 表示文言1
        [SerializeField]
        private Text txtPriceDetail1;

        // 吹き出し
        [SerializeField]
        private Text txtBalloon;

        // ロック表示
        [SerializeField]
        private GameObject imgLock1 = null;

        // ボタンアイコン
        [SerializeField]
        private Sprite[] imgPriceIcon = null;

        // ボタンターゲット
        [SerializeField]
        private Sprite[] imgBtnTarget = null;

        // ボタン枠カラー
        [SerializeField]
        private Color[] colBtnWindow = null;

        // ハッチングカラー
        [SerializeField]
        private Color[] colHatching = null;

        // メニュー画面
        [SerializeField]
        private Main.Zalvaza.MenuListView menuListView = null;

        // 実行可能
        [SerializeField]
        private GameObject[] imgPlayable1 = null;

        public Button BtnPlay1
        {
            get
            {
                return btnPlay1;
            }
        }

        protected override void Start()
        {
            base.Start();

            // Opens the detail view for the gacha ID and pattern stored by the latest SetData
            // call, so Item must be set before a click arrives.
            btnBanner.OnClickAsObservable().Subscribe(_ =>
            {
                Singleton<MainControl>.Instance.SimpleHtmlWindow.OpenHeroGachaView(Item.gachaId, Item.pattern);

            });

            // Starts the gacha through the serialized menu view, using the same gachaId and
            // pattern as the banner handler.
            btnPlay1.OnClickAsObservable().Subscribe(_ =>
            {
                menuListView.PlayHeroGacha(Item.gachaId, Item.pattern);
            });
        }

        public override void SetData(GachaItem item)
        {
            Item = item;

            int id = item.gachaId;

            // The price lookup is keyed by the gacha ID together with this rank.
            BattleRank battleRank = ObservableUserData.User.mostBattleRank;

            // All three lookups use the gacha ID. rec and tableData are used directly below, while
            // a null price is handled separately and ends in the locked branch.
            var rec = Singleton<AcMasterDataHeroGacha>.Instance.GetRecordById(id);
            var price = Singleton<AcMasterDataHeroGachaPrice>.Instance.GetRecord(id, (int)battleRank);
            var tableData = Singleton<AcMasterDataHeroGachaTable>.Instance.GetRecordByKey(id, item.pattern);

            // Server time, not device time, drives the daily and elapsed-time checks below.
            var current = ServerDateTime.Now();

            // バナー
            imgBanner.gameObject.SetActive(tableData.image != 0);

            // The image stays disabled until the texture arrives. The error handler does nothing,
            // so a failed load leaves the RawImage hidden. The subscription is tied to
            // disposables.
            if (tableData.image != 0)
            {
                imgBanner.enabled = false;
                var url = MainUtility.ReplaceWebViewURL(TEXT_GROUP_INDEX.GACHA, tableData.image);
                Singleton<WebTextureCache>.Instance.LoadTextureAsObservable(url).Subscribe(tex =>
                {
                    imgBanner.texture = tex;
                    imgBanner.GetComponent<RawImage>().SetNativeSize();
                    imgBanner.enabled = true;
                }, e =>
                {
                }).AddTo(disposables);
            }

            // 終了日
            txtEndDate.gameObject.SetActive(rec.rotation == 0);

            // Only gachas with rotation 0 show an end date, formatted from the table entry's
            // end_date.
            if (rec.rotation == 0)
            {
                txtEndDate.text = ServerDateTime.FromUnixTimeTicks(tableData.end_date).Format06();
            }
            else
            {
                txtEndDate.text = string.Empty;
            }

            // Resets the lock, play button, affordability markers and balloon to their defaults,
            // because an earlier SetData call may have hidden any of them.
            imgLock1.SetActive(false);
            btnPlay1.gameObject.SetActive(true);
            imgPlayable1.ForEachIdx((o, i) =>
            {
                o.SetActive(false);
            });

            txtBalloon.transform.parent.gameObject.SetActive(true);
            // Without a price record the price label is blanked.
            if (price != null)
            {
                txtPriceInfo1.text = Singleton<AcMasterDataHeroGacha>.Instance.PriceText(rec.currency, price.price);
            }
            else
            {
                txtPriceInfo1.text = string.Empty;
            }

            txtPriceTitle1.text = rec.name();

            // The currency kind picks the price icon, button sprite and colours by index 0 or 1
            // into the serialized arrays. It turns the affordability markers on only when the
            // player can pay: always for free, when Money(false) or Money(true) covers the price
            // for normal or time currency, and when the owned count of price.ticket_id does for
            // tickets. An unknown kind hides the play button and the balloon.
            if (price != null)
            {
                // 区分
                MASTER_GACHA_ID kbn = (MASTER_GACHA_ID)rec.currency;
                switch (kbn)
                {
                    case MASTER_GACHA_ID.GACHA_MB_FREE:         // 無料
                        imgPriceIcon1.gameObject.SetActive(false);
                        btnPlay1.GetComponent<Image>().sprite = imgBtnTarget[0];
                        imgBtnWindow1.color = colBtnWindow[0];
                        imgHatching1.color = colHatching[0];
                        imgPlayable1.ForEachIdx((o, i) =>
                        {
                            o.SetActive(true);
                        });
                        break;
                    case MASTER_GACHA_ID.GACHA_TYPE_NORMAL:     // 通常

                        imgPriceIcon1.sprite = imgPriceIcon[0];
                        imgPriceIcon1.gameObject.SetActive(true);
                        btnPlay1.GetComponent<Image>().sprite = imgBtnTarget[0];
                        imgBtnWindow1.color = colBtnWindow[0];
                        imgHatching1.color = colHatching[0];
                        imgPlayable1.ForEachIdx((o, i) =>
                        {
                            o.SetActive(ObservableUserData.User.Money(false) >= price.price);
                        });
                        break;
                    case MASTER_GACHA_ID.GACHA_TYPE_TIME:       // 時間

                        imgPriceIcon1.sprite = imgPriceIcon[0];
                        imgPriceIcon1.gameObject.SetActive(true);
                        btnPlay1.GetComponent<Image>().sprite = imgBtnTarget[1];
                        imgBtnWindow1.color = colBtnWindow[1];
                        imgHatching1.color = colHatching[1];
                        imgPlayable1.ForEachIdx((o, i) =>
                        {
                            o.SetActive(ObservableUserData.User.Money(true) >= price.price);
                        });
                        break;
                    case MASTER_GACHA_ID.GACHA_TYPE_COUNT:      // 回数チケット

                        imgPriceIcon1.sprite = imgPriceIcon[1];
                        imgPriceIcon1.gameObject.SetActive(true);
                        btnPlay1.GetComponent<Image>().sprite = imgBtnTarget[0];
                        imgBtnWindow1.color = colBtnWindow[0];
                        imgHatching1.color = colHatching[0];
                        // A missing ticket record counts as zero tickets, so the markers stay off
                        // unless the price is 0 or less.
                        TicketInfo tic = ObservableUserData.Ticket.Get(price.ticket_id);
                        int ticnt = tic != null ? tic.count : 0;
                        imgPlayable1.ForEachIdx((o, i) =>
                        {
                            o.SetActive(ticnt >= price.price);
                        });
                        break;
                    default:
                        btnPlay1.gameObject.SetActive(false);
                        txtBalloon.transform.parent.gameObject.SetActive(false);
                        break;
                }

                // These defaults hold when there is no history: playable, zero remaining time, and
                // nextGacha equal to the full limit in type_param1.
                bool playable = true;
                // Timespan
                TimeSpan reminingPlayable = TimeSpan.FromSeconds(0);
                int nextGacha = rec.type_param1;
                // ガチャ履歴
                structure.HeroGacha history = ObservableUserData.HeroGacha.Get(item.gachaId);
                if (history != null)
                {
                    DateTime heroGachaLastPlay = ServerDateTime.FromUnixTime(history.last_play_date);
                    // This switch reads rec.type, not the currency used above, and each case gives
                    // type_param1 its own meaning.
                    switch ((MASTER_GACHA_ID)rec.type)
                    {
                        // Remaining plays are the limit minus plays made. For example, type_param1
                        // 10 and total_count 7 give nextGacha 3 and the gacha stays playable,
                        // while total_count 10 gives 0 and locks it.
                        case MASTER_GACHA_ID.GACHA_TYPE_COUNT:      // 回数
                            nextGacha = rec.type_param1 - history.total_count;
                            playable = nextGacha > 0;
                            break;
                        // type_param1 is the reset hour. P is today's reset time, moved back one
                        // day if that time has not come yet. With hour 5 and a current time of
                        // 03:00, P is yesterday 05:00, and the gacha is playable only if it was
                        // last played before then.
                        case MASTER_GACHA_ID.GACHA_TYPE_DAILY:      // 固定時間
                            DateTime P = ServerDateTime.FromDateYMDHMS(current.Year, current.Month, current.Day, rec.type_param1, 0, 0);
                            if (current.CompareTo(P) < 0)
                            {
                                P = P.AddDays(-1);
                            }
                            playable = heroGachaLastPlay.CompareTo(P) < 0;
                            break;
                        // type_param1 is a cooldown in hours. With 8 hours, a last play at 10:00
                        // and a current time of 15:00, reminingPlayable is 3 hours, and the gacha
                        // stays locked until that reaches zero or less.
                        case MASTER_GACHA_ID.GACHA_TYPE_TIME:       // 時間経過
                            DateTime next = heroGachaLastPlay.AddHours(rec.type_param1);
                            reminingPlayable = next - current;
                            playable = reminingPlayable.TotalSeconds <= 0;
                            break;
                    }
                }

                // Balloon 1 is for the playable state and balloon 2 for the locked state, each
                // formatted with the remaining time and count. A zero balloon ID hides the balloon
                // parent. If the default currency case already hid it, setting text here does not
                // show it again.
                if (playable && rec.balloon_1_id != 0)
                {
                    txtBalloon.text = rec.Balloon1(reminingPlayable, nextGacha);
                }
                else if (!playable && rec.balloon_2_id != 0)
                {
                    txtBalloon.text = rec.Balloon2(reminingPlayable, nextGacha);
                }
                else
                {
                    txtBalloon.transform.parent.gameObject.SetActive(false);
                }

                // 前提
                MASTER_GACHA_ID p = (MASTER_GACHA_ID)rec.condition;
                // For the GACHA_TYPE_NORMAL condition with a positive condition_param1, the player
                // must own that hero or the gacha is locked. Other condition values add no
                // restriction.
                switch (p)
                {
                    case MASTER_GACHA_ID.GACHA_TYPE_NORMAL: // 指定キャラ
                        if (rec.condition_param1 > 0)
                        {
                            HeroInfo heroInfo = ObservableUserData.Hero.Get(rec.condition_param1);
                            if (heroInfo == null)
                            {
                                playable = false;
                            }
                        }
                        break;
                    default:
                        break;
                }

                // The result is stored on the item as well as applied to the buttons.
                Item.playable = playable;
                SetEnableButtons(playable);
            }
            else
            {
                // With no price record the row is locked, and Item.playable keeps whatever value
                // the item arrived with.
                SetEnableButtons(false);
            }
        }

        /// <summary>
        /// ボタン有効化
        /// </summary>
        void SetEnableButtons(bool b)
        {
            // Locking also hides every affordability marker, overriding what the currency switch
            // set. Enabling leaves the markers as that switch left them.
            btnPlay1.interactable = b;
            imgLock1.SetActive(!b);

            if (!b)
            {
                imgPlayable1.ForEachIdx((o, i) =>
                {
                    o.SetActive(false);
                });
            }
        }
    }
}
