/*
 * Gacha list screen that switches between a card gacha tab and a hero gacha tab and shows stone
 * and ticket balances and gacha badges. BeforeDisplay loads the gacha master data and user data
 * through GetGachaInfo. It then shows any rewards left in BasePlayGachaView.temprewardids and
 * redraws through UpdateView, while returning to the screen redraws from data already loaded.
 * UpdateView draws from isCardGachaView and ends with SetGachaBadge, which reloads the same data
 * and looks for the first card gacha and the first hero gacha the user can play now. PlayCardGacha
 * turns a lever choice into a request priced by the user's best battle rank.
 */
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using masterdata;
using structure;
using AppDefines;
using Main.Common;
using Main.Windows;
using Main.CacheData;
using Network.WebSocket;

namespace Main.Zalvaza {
    /// <summary>
    /// ホームTOP、ガチャのリストビュー
    /// </summary>
    public class MenuListView : BasePlayGachaView {
        /// <summary>チャージ数</summary>
        [SerializeField]
        private Text txtMoneyCharge;

        /// <summary>フリー数</summary>
        [SerializeField]
        private Text txtMoneyFree;

        /// <summary>ガチャチケット数</summary>
        [SerializeField]
        private Text txtHeroTicketNum;

        /// <summary>カードガチャにするボタン</summary>
        [SerializeField]
        private Button btnCardGacha;

        /// <summary>英雄ガチャにするボタン</summary>
        [SerializeField]
        private Button btnHeroGacha;

        /// <summary>カードガチャのインジケータ</summary>
        [SerializeField]
        private GameObject imgSelectedCard;

        /// <summary>英雄ガチャのインジケータ</summary>
        [SerializeField]
        private GameObject imgSelectedHero;

        /// <summary>カードガチャバッジ</summary>
        [SerializeField]
        private GameObject imgCardGachaBadge;

        /// <summary>英雄ガチャバッジ</summary>
        [SerializeField]
        private GameObject imgHeroGachaBadge;

        /// <summary>カードガチャのリスト</summary>
        [SerializeField]
        private CardGacha.GachaList cardGachaList;

        /// <summary>確定ガチャチケットのリスト</summary>
        [SerializeField]
        private HeroGacha.TicketList cardTicketList;

        /// <summary>英雄ガチャのリスト</summary>
        [SerializeField]
        private HeroGacha.GachaList heroGachaList;

        /// <summary>英雄ガチャチケットのリスト</summary>
        [SerializeField]
        private HeroGacha.TicketList ticketList;

        /// <summary>ショップ</summary>
        [SerializeField]
        private MainContentView viewShop;

        /// <summary>ショップに飛ぶか</summary>
        private bool isShowShopView = false;

        /// <summary>カードガチャか</summary>
        private bool isCardGachaView = true;

        /// <summary>カードガチャかどうかを設定</summary>
        /// <value><c>true</c> if カードガチャか; otherwise, <c>false</c>.</value>
        public bool IsCardGachaView {
            // Only writable from outside; the new value takes effect the next time UpdateView
            // runs.
            set{ isCardGachaView = value; }
        }

        /// <summary>ショップに飛ぶかどうかを設定</summary>
        /// <value><c>true</c> if ショップに飛ぶか; otherwise, <c>false</c>.</value>
        public bool IsShowShopView {
            // One-shot flag read when the view finishes showing, in the OnViewComplate handler set
            // up in Start.
            set{ isShowShopView = value; }
        }

        /// <summary>Start</summary>
        protected override void Start() {
            base.Start();

            // カードガチャにするボタン
            btnCardGacha.OnClickAsObservable().Subscribe(_ => {
                // Assets nothing references any more are unloaded before the other tab is drawn.
                // The flag has to change before UpdateView, because UpdateView reads it.
                Resources.UnloadUnusedAssets();
                isCardGachaView = true;

                UpdateView();
            });

            // 英雄ガチャにするボタン
            btnHeroGacha.OnClickAsObservable().Subscribe(_ => {
                Resources.UnloadUnusedAssets();
                isCardGachaView = false;

                UpdateView();
            });

            // 表示が完了したら
            OnViewComplate.AsObservable().Subscribe(_ => {
                // The shop opens once per time the flag is set, because the flag is cleared right
                // after.
                if (isShowShopView) {
                    viewShop.Show();
                    isShowShopView = false;
                }
            });

            // 戻ってきたら
            OnViewBack.AsObservable().Subscribe(_ => {
                Resources.UnloadUnusedAssets();
            });
        }

        // ガチャ情報をロード
        private IObservable<Unit> GetGachaInfo() {
            // Emits once after every listed master table, text group and user data load has
            // finished. UniRx WhenAll passes on an error from any of them, which the callers here
            // treat as a failed load.
            return Observable.WhenAll(
                new IObservable<Unit>[] {
                    // カードガチャの情報を更新
                    ObservableMasterData.Load<AcMasterDataCardGacha>(),
                    ObservableMasterData.Load<AcMasterDataCardGachaPrice>(),
                    ObservableMasterData.Load<AcMasterDataCardGachaTable>(),
    
                    // 英雄ガチャの情報を更新
                    ObservableMasterData.Load<AcMasterDataHeroGacha>(),
                    ObservableMasterData.Load<AcMasterDataHeroGachaPrice>(),
                    ObservableMasterData.Load<AcMasterDataHeroGachaTable>(),
                    ObservableMasterData.Load<AcMasterDataTicket>(),
    
                    ObservableMasterData.Load<AcMasterDataReward>(),

                    ObservableMasterData.LoadText(TEXT_GROUP_INDEX.GACHATEXT),
                    ObservableMasterData.LoadText(TEXT_GROUP_INDEX.GACHA),
                    ObservableMasterData.LoadText(TEXT_GROUP_INDEX.REWARD),
                    ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
    
                    ObservableUserData.GetTicket(),
                    ObservableUserData.GetCard(),
                    ObservableUserData.GetCardGacha(),
                    ObservableUserData.GetHeroGacha(),
                    ObservableUserData.GetUserMedal()
                }
            );
        }

        /// <summary>
        /// 戻る前に表示されているページが行っておく処理
        /// </summary>
        /// <param name="preview">Current.</param>
        public override IObservable<bool> BeforeDisplay(MainContentView preview) {
            // Emits true after the data is loaded and the view is redrawn, and false when loading
            // fails, so the caller gets a value in both cases instead of an error.
            return Observable.Create<bool>(obs => {
                GetGachaInfo().Subscribe(_ => {
                    // ガチャを引いたらの演出
                    if (BasePlayGachaView.temprewardids.Count > 0) {
                        // リワード獲得を表示
                        Singleton<WindowsManager>.Instance.Show<SimpleRewardGet, SimpleRewardGet.Item>(SimpleRewardGet.Item.Create(new List<int>(BasePlayGachaView.temprewardids), true));
                        // The reward window gets a copy of the ids, so clearing the shared list
                        // does not empty what it shows. Clearing also keeps the same rewards from
                        // showing again on the next display, and the limited pack reminder is only
                        // checked when no rewards are pending.
                        BasePlayGachaView.temprewardids.Clear();
                    } else {
                        // リミテッドパックのリマインダーチェック
                        Singleton<WindowsManager>.Instance.Get<PrimeReminder>().CheckAndOpenAsObservable().Subscribe();
                    }

                    // UpdateView needs the freshly loaded user data, so it runs inside the load
                    // callback and not before it.
                    UpdateView();

                    obs.OnNext(true);
                    obs.OnCompleted();
                },
                e => {
                    obs.OnNext(false);
                    obs.OnCompleted();
                });

                // Disposing the returned subscription does nothing, so a load that has already
                // started runs to the end.
                return Disposable.Create(() => {});
            });
        }

        /// <summary>
        /// 戻ってきた時に行う処理
        /// </summary>
        /// <param name="preview">Current.</param>
        public override void BeforeDisplayOnBack(MainContentView preview) {
            // Nothing is reloaded on return: the view is redrawn from data loaded earlier, and the
            // reminder check made in BeforeDisplay is not made here.
            UpdateView();

            // ガチャを引いたらの演出
            if (BasePlayGachaView.temprewardids.Count > 0) {
                // リワード獲得を表示
                Singleton<WindowsManager>.Instance.Show<SimpleRewardGet, SimpleRewardGet.Item>(SimpleRewardGet.Item.Create(new List<int>(BasePlayGachaView.temprewardids), true));
                // Clearing here keeps BeforeDisplay from showing these rewards a second time.
                BasePlayGachaView.temprewardids.Clear();
            }
        }

        /// <summary>アセットの表示を更新する</summary>
        private void UpdateView() {
            // ストーン更新
            txtMoneyCharge.text = StringBufferTemporary.Sbt.ToString(ObservableUserData.User.moneyCharge);
            txtMoneyFree.text = StringBufferTemporary.Sbt.ToString(ObservableUserData.User.moneyFree);
            txtHeroTicketNum.text = StringBufferTemporary.Sbt.ToString(ObservableUserData.User.ticketHeroGacha);

            // ボタンの無効化設定
            btnCardGacha.interactable = !isCardGachaView;
            // The button of the tab already shown is disabled, so only the other tab can be
            // picked.
            btnHeroGacha.interactable = isCardGachaView;

            // Only the visible tab's list is rebuilt; the other list keeps its last data until its
            // tab is chosen.
            if (isCardGachaView) {
                // カードガチャのリストを更新
                cardGachaList.SetData();
            } else {
                // ヒーローガチャのリストを更新
                heroGachaList.SetData();
            }

            // カードガチャのチケットリストを更新
            bool isEmptyList = cardTicketList.SetData(false);
            // SetData's result is used as an empty flag, and the ticket list is hidden when it
            // returns true. The card ticket list passes false and the hero ticket list passes
            // true.
            cardTicketList.gameObject.SetActive(!isEmptyList);

            // ヒーローガチャのチケットリストを更新
            isEmptyList = ticketList.SetData(true);
            ticketList.gameObject.SetActive(!isEmptyList);

            // Each tab's scroll area and selection indicator follow the same flag, so one pair is
            // shown and the other hidden.
            cardGachaList.ScrollRect.gameObject.SetActive(isCardGachaView);
            imgSelectedCard.gameObject.SetActive(isCardGachaView);
            heroGachaList.ScrollRect.gameObject.SetActive(!isCardGachaView);
            imgSelectedHero.gameObject.SetActive(!isCardGachaView);

            // ガチャバッジ
            SetGachaBadge();
        }

        /// <summary>
        /// カードガチャを引く
        /// </summary>
        /// <param name="gachaId">ガチャID</param>
        /// <param name="isType1">レバーを上に引くかどうか</param>
        /// <param name="pattern">パターン</param>
        public void PlayCardGacha(int gachaId, int pattern, bool isType1) {
            // The user's highest battle rank picks the price row, so the same gacha can cost a
            // different amount at a different rank.
            BattleRank rank = ObservableUserData.User.mostBattleRank;
            AcMasterDataCardGachaPriceRecord gachaPriceRecord = Singleton<AcMasterDataCardGachaPrice>.Instance.GetRecord(gachaId, (int)rank);

            // With no price row for this gacha and rank, no request is built and nothing is sent.
            if (gachaPriceRecord == null) {
                return;
            }

            message.ReqPlayCardGacha reqPlayCardGacha = new message.ReqPlayCardGacha();
            reqPlayCardGacha.gachaId = gachaId;

            // isType1 picks the upper lever's play count and price (button1), and otherwise the
            // lower lever's (button2); the pattern is passed through unchanged. The request then
            // goes to the PlayCardGacha overload that takes a request.
            if (isType1) {
                // 上レバーでガチャを引く
                reqPlayCardGacha.playNum = gachaPriceRecord.button1_count;
                reqPlayCardGacha.pattern = pattern;
                reqPlayCardGacha.cost = gachaPriceRecord.button1_price;
            } else {
                // 下レバーでガチャを引く
                reqPlayCardGacha.playNum = gachaPriceRecord.button2_count;
                reqPlayCardGacha.pattern = pattern;
                reqPlayCardGacha.cost = gachaPriceRecord.button2_price;
            }

            // ガチャを引いたらの演出
            PlayCardGacha(reqPlayCardGacha);
        }

        /// <summary>ガチャリストのバッジ更新</summary>
        public void SetGachaBadge() {
            // All gacha data is reloaded first, so the badges follow the latest user data. The
            // empty error handler leaves both badges as they were when loading fails.
            GetGachaInfo().Subscribe(_ => {
                // The daily and hourly checks below use server time from ServerDateTime, not
                // device time.
                System.DateTime now = Network.WebSocket.ServerDateTime.Now();
                BattleRank rank = ObservableUserData.User.mostBattleRank;

                // カードガチャ表示可否
                bool isCardGachaBanner = false;
                // Card gachas are scanned in record order, and the scan stops at the first one the
                // user can play now. The badge shows if such a gacha exists.
                foreach (AcMasterDataCardGachaRecord cardGachaRecord in Singleton<AcMasterDataCardGacha>.Instance.GetRecordList()) {
                    int gachaId = cardGachaRecord.id;

                    // Three kinds of gacha are skipped: gachas not on sale, count-limited gachas
                    // whose total plays have reached type_param1, and gachas whose pattern lookup
                    // returns 0.
                    if (!cardGachaRecord.IsOnSale()) {
                        continue;
                    }

                    structure.CardGacha cardGacha = ObservableUserData.CardGacha.Get(gachaId);

                    if (cardGachaRecord.type == (int)MASTER_GACHA_ID.GACHA_TYPE_COUNT && cardGacha != null && cardGacha.total_count >= cardGachaRecord.type_param1) {
                        continue;
                    }

                    int pattern = Singleton<AcMasterDataCardGachaTable>.Instance.FindPattern(cardGachaRecord.id);

                    if (pattern == 0) {
                        continue;
                    }

                    // 引けるかどうか
                    bool isPlay = true;

                    // With no play record for this gacha, isPlay stays true, because it has never
                    // been played and so no count or time limit applies yet.
                    if (cardGacha != null) {
                        System.TimeSpan nextTimeSpan = System.TimeSpan.FromSeconds(0);
                        int type_param1 = cardGachaRecord.type_param1;
                        System.DateTime lastPlayDate = ServerDateTime.FromUnixTime(cardGacha.last_play_date);

                        // Gacha types other than these three keep isPlay true.
                        switch ((MASTER_GACHA_ID)cardGachaRecord.type) {
                            // 引き回数
                            case MASTER_GACHA_ID.GACHA_TYPE_COUNT: {
                                // Remaining plays are the limit minus plays made. A limit of 3
                                // with 2 played leaves 1, so the gacha can be played.
                                type_param1 = cardGachaRecord.type_param1 - cardGacha.total_count;
                                isPlay = type_param1 > 0;
                                break;
                            }
                            // 毎日
                            case MASTER_GACHA_ID.GACHA_TYPE_DAILY: {
                                // The daily reset is today at hour type_param1, and if now is
                                // before that hour, yesterday's reset is the one that counts. With
                                // hour 5 and now at 03:00, the reset is yesterday 05:00. A last
                                // play at yesterday 04:00 is before that reset, so the gacha can
                                // be played again.
                                System.DateTime date = ServerDateTime.FromDateYMDHMS(now.Year, now.Month, now.Day, cardGachaRecord.type_param1, 0, 0);

                                if (now.CompareTo(date) < 0) {
                                    date = date.AddDays(-1);
                                }

                                isPlay = lastPlayDate.CompareTo(date) < 0;
                                break;
                            }
                            // 毎時
                            case MASTER_GACHA_ID.GACHA_TYPE_TIME: {
                                // The gacha can be played once type_param1 hours have passed since
                                // the last play. With 8 hours, a last play at 10:00 and now at
                                // 17:00, one hour is still left, so it cannot be played yet.
                                System.DateTime addDate = lastPlayDate.AddHours(cardGachaRecord.type_param1);
                                nextTimeSpan = addDate - now;
                                isPlay = nextTimeSpan.TotalSeconds <= 0;
                                break;
                            }
                        }
                    }

                    if (!isPlay) {
                        continue;
                    }

                    // The price check uses the same rank-based price row as PlayCardGacha, and a
                    // missing row makes the gacha unplayable. When button1_count is zero or less,
                    // no currency check runs and isPlay stays true.
                    AcMasterDataCardGachaPriceRecord gachaPriceRecord = Singleton<AcMasterDataCardGachaPrice>.Instance.GetRecord(gachaId, (int)rank);

                    if (gachaPriceRecord == null) {
                        isPlay = false;
                    } else if (gachaPriceRecord.button1_count > 0) {
                        // ガチャの価格判定
                        switch ((MASTER_GACHA_ID)cardGachaRecord.currency) {
                            // フリーポイントで引くタイプ
                            case MASTER_GACHA_ID.GACHA_MB_FREE: {
                                // Checking by currency: free points always pass, medal gachas
                                // compare Money(false) with the upper lever's price, and charge
                                // gachas compare Money(true) with it. Any currency not listed
                                // makes the gacha unplayable.
                                isPlay = true;
                                break;
                            }
                            // メダルで引くタイプ
                            case MASTER_GACHA_ID.GACHA_TYPE_NORMAL: {
                                // 立っている金額があるかどうか
                                isPlay = ObservableUserData.User.Money(false) >= gachaPriceRecord.button1_price;
                                break;
                            }
                            // チャージで引くタイプ
                            case MASTER_GACHA_ID.GACHA_TYPE_TIME: {
                                // 立っているチャージ金額があるかどうか
                                isPlay = ObservableUserData.User.Money(true) >= gachaPriceRecord.button1_price;
                                break;
                            }

                            default: {
                                isPlay = false;
                                break;
                            }
                        }
                    }

                    // One playable gacha is enough for the badge, so the scan stops here.
                    if (isPlay) {
                        isCardGachaBanner = true;
                        break;
                    }
                }

                // The footer badge and this view's card tab badge are set from the same value.
                Singleton<FooterMenu>.Instance.SetActiveBadgeCardGacha(isCardGachaBanner);
                imgCardGachaBadge.SetActive(isCardGachaBanner);

                // 英雄ガチャ表示可否
                bool isHeroGachaBanner = false;
                // Hero gachas go through the same sale, count, pattern and time checks as card
                // gachas. They then get a price check that also accepts tickets, and a hero
                // ownership condition.
                foreach (AcMasterDataHeroGachaRecord heroGachaRecord in Singleton<AcMasterDataHeroGacha>.Instance.GetRecordList()) {
                    int gachaId = heroGachaRecord.id;

                    if (!heroGachaRecord.IsOnSale()) {
                        continue;
                    }

                    structure.HeroGacha heroGacha = ObservableUserData.HeroGacha.Get(heroGachaRecord.id);

                    if (heroGachaRecord.type == (int)MASTER_GACHA_ID.GACHA_TYPE_COUNT && heroGacha != null && heroGacha.total_count >= heroGachaRecord.type_param1) {
                        continue;
                    }

                    int pattern = Singleton<AcMasterDataHeroGachaTable>.Instance.FindPattern(heroGachaRecord.id);

                    if (pattern == 0) {
                        continue;
                    }

                    // 引けるかどうか
                    bool isPlay = true;

                    if (heroGacha != null) {
                        System.TimeSpan nextTimeSpan = System.TimeSpan.FromSeconds(0);
                        int type_param1 = heroGachaRecord.type_param1;
                        System.DateTime lastPlayDate = ServerDateTime.FromUnixTime(heroGacha != null ? heroGacha.last_play_date : 0);

                        switch ((MASTER_GACHA_ID)heroGachaRecord.type) {
                            // 引き回数
                            case MASTER_GACHA_ID.GACHA_TYPE_COUNT: {
                                type_param1 = heroGachaRecord.type_param1 - heroGacha.total_count;
                                isPlay = type_param1 > 0;
                                break;
                            }
                            // 毎日
                            case MASTER_GACHA_ID.GACHA_TYPE_DAILY: {
                                System.DateTime date = ServerDateTime.FromDateYMDHMS(now.Year, now.Month, now.Day, heroGachaRecord.type_param1, 0, 0);

                                if (now.CompareTo(date) < 0) {
                                    date = date.AddDays(-1);
                                }

                                isPlay = lastPlayDate.CompareTo(date) < 0;
                                break;
                            }
                            // 毎時
                            case MASTER_GACHA_ID.GACHA_TYPE_TIME: {
                                System.DateTime addDate = lastPlayDate.AddHours(heroGachaRecord.type_param1);
                                nextTimeSpan = addDate - now;
                                isPlay = nextTimeSpan.TotalSeconds <= 0;
                                break;
                            }
                        }
                    }

                    if (!isPlay) {
                        continue;
                    }

                    // A missing hero price row skips the currency check, so isPlay keeps the value
                    // left by the time checks.
                    AcMasterDataHeroGachaPriceRecord gachaPriceRecord = Singleton<AcMasterDataHeroGachaPrice>.Instance.GetRecord(gachaId, (int)rank);

                    // ガチャの価格判定
                    if (gachaPriceRecord != null) {
                        switch ((MASTER_GACHA_ID)heroGachaRecord.currency) {
                            // フリーポイントで引くタイプ
                            case MASTER_GACHA_ID.GACHA_MB_FREE: {
                                isPlay = true;
                                break;
                            }
                            // メダルで引くタイプ
                            case MASTER_GACHA_ID.GACHA_TYPE_NORMAL: {
                                // 立っている金額があるかどうか
                                isPlay = ObservableUserData.User.Money(false) >= gachaPriceRecord.price;
                                break;
                            }
                            // チャージで引くタイプ
                            case MASTER_GACHA_ID.GACHA_TYPE_TIME: {
                                // 立っているチャージ金額があるかどうか
                                isPlay = ObservableUserData.User.Money(true) >= gachaPriceRecord.price;
                                break;
                            }
                            // 個別ヒーローチケットで引く
                            case MASTER_GACHA_ID.GACHA_TYPE_COUNT: {
                                // Ticket currencies compare the count of the price row's ticket_id
                                // with price, and a ticket the user does not hold counts as zero.
                                TicketInfo ticket = ObservableUserData.Ticket.Get(gachaPriceRecord.ticket_id);
                                int ticketNum = ticket != null ? ticket.count : 0;
                                isPlay = ticketNum >= gachaPriceRecord.price;
                                break;
                            }
                            // 共通ガチャチケットで引く
                            case MASTER_GACHA_ID.GACHA_TYPE_DAILY: {
                                TicketInfo ticket = ObservableUserData.Ticket.Get(gachaPriceRecord.ticket_id);
                                int ticketNum = ticket != null ? ticket.count : 0;
                                isPlay = ticketNum >= gachaPriceRecord.price;
                                break;
                            }
                            default: {
                                isPlay = false;
                                break;
                            }
                        }
                    }

                    // 引くことができるヒーローがいない場合
                    switch ((MASTER_GACHA_ID)heroGachaRecord.condition) {
                        // 初期選択
                        case MASTER_GACHA_ID.GACHA_TYPE_NORMAL: {
                            // Under this condition, a positive condition_param1 is a hero id the
                            // user must own. Without that hero the gacha cannot be played,
                            // whatever the price check found, and other condition values change
                            // nothing.
                            if (heroGachaRecord.condition_param1 > 0) {
                                HeroInfo firstHero = ObservableUserData.Hero.Get(heroGachaRecord.condition_param1);

                                if (firstHero == null) {
                                    isPlay = false;
                                }
                            }
                            break;
                        }
                    }

                    if (isPlay) {
                        isHeroGachaBanner = true;
                        break;
                    }
                }

                // As with the card badge, the footer badge and the hero tab badge share one value.
                Singleton<FooterMenu>.Instance.SetActiveBadgeHeroGacha(isHeroGachaBanner);
                imgHeroGachaBadge.SetActive(isHeroGachaBanner);
            },
            e => {
            });
        }
    }
}
