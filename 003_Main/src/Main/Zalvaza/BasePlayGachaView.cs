/*
 * Runs paid and free gacha draws for cards and heroes. The public Play methods look up the gacha's
 * currency in master data and compare the cached balance or ticket count with the cost. They then
 * show a shop, information or confirmation dialog, and only the free path or a confirmed dialog
 * reaches the private senders. Those send the request over the socket, copy the response's cards,
 * heroes, balances, tickets, medals and gacha state into ObservableUserData, and put the request
 * and response in MainControl's Args. They then fire a serialized UnityEvent, and gathered reward
 * ids go into one static list.
 */
using UnityEngine;
using Main.Common;
using UnityEngine.UI;
using Network.WebSocket;
using message;
using System.Collections.Generic;
using structure;
using UnityEngine.Events;
using Main;
using Main.CacheData;
using UniRx;

namespace Main.Zalvaza
{
    public class BasePlayGachaView : MainContentView
    {
        /// <summary>
        /// Fired from the shop button of the insufficient-medal dialog, in both card and hero
        /// draws.
        /// </summary>
        [SerializeField]
        protected UnityEvent onGoShop;

        /// <summary>
        /// Fired after a card draw response when the request's playNum is exactly 1.
        /// </summary>
        [SerializeField]
        protected UnityEvent onResPlayCardGachaSingle;

        /// <summary>
        /// Fired after a card draw response for any playNum other than 1.
        /// </summary>
        [SerializeField]
        protected UnityEvent onResPlayCardGachaMulti;

        /// <summary>
        /// Fired after every successful hero draw response, once Args holds the result.
        /// </summary>
        [SerializeField]
        UnityEvent onResPlayHeroGacha;


        /// <summary>
        /// Checks a card draw request against the currency on its master-data record, then sends
        /// it, asks for confirmation or reports a shortfall. Currency values other than 1000, 10,
        /// 20 and 40 do nothing. In the 10, 20 and 40 branches a cost of zero or less sends
        /// nothing.
        /// </summary>
        public void PlayCardGacha(ReqPlayCardGacha req)
        {
            // ガチャ情報の取得
            var info = AcMasterDataCardGacha.Instance.GetRecordById(req.gachaId);

            if (info.currency == 1000)
            {
                // 無料
                _PlayCardGacha(req);
            }
            else if (info.currency == 10 || info.currency == 20)
            {
                // マイメダル
                if (req.cost > 0)
                {
                    // Currency 10 counts charged plus free medals, while 20 counts charged only.
                    // For example, charge 50, free 30 and cost 70 passes for 10 (remain 80) but is
                    // short for 20 (remain 50).
                    int remain = ObservableUserData.User.moneyCharge;
                    if (info.currency == 10 && ObservableUserData.User.moneyFree > 0)
                    {
                        remain += ObservableUserData.User.moneyFree;
                    }
                    if (remain - req.cost < 0)
                    {
                        // 不足
                        string txt;
                        if (info.currency == 10)
                        {
                            txt = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_NO_BITMONEY01);
                        }
                        else
                        {
                            txt = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_NO_BITMONEY00);
                        }
                        // Confirming this dialog leaves the draw unsent and fires onGoShop.
                        Main.MainControl.Instance.ShowConfirmDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM)
                            , txt
                            , () =>
                            {
                                // ショップへ遷移
                                onGoShop.Invoke();
                            }, AcTextSetter.GetGoToShop(), AcTextSetter.GetCloseText());
                    }
                    else
                    {
                        // 消費確認
                        string txt;
                        if (info.currency == 10)
                        {
                            // The format receives the spendable total first and the cost second.
                            txt = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_CONFIRM_BITMONEY01), remain, req.cost);
                        }
                        else
                        {
                            txt = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_CONFIRM_BITMONEY00), remain, req.cost);
                        }
                        Main.MainControl.Instance.ShowConfirmDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM)
                            , txt
                            , () =>
                            {
                                _PlayCardGacha(req);
                            }, AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_OK), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CANCEL));
                    }
                }
            }
            else if (info.currency == 40)
            {
                // ガチャチケ
                if (req.cost > 0)
                {
                    BattleRank rank = ObservableUserData.User.mostBattleRank;
                    // The price row is chosen by gacha id and the player's mostBattleRank; with no
                    // row the method returns without any dialog.
                    var gacHaPriceInfo = AcMasterDataCardGachaPrice.Instance.GetRecord(req.gachaId, (int)rank);

                    if (gacHaPriceInfo == null)
                        return;

                    int ticketId = 0;
                    // The ticket is found by which button price equals the request cost. If
                    // neither matches, ticketId stays 0 and that id is looked up.
                    if (gacHaPriceInfo.button1_price.Equals(req.cost))
                        ticketId = gacHaPriceInfo.button1_ticket;
                    else if (gacHaPriceInfo.button2_price.Equals(req.cost))
                        ticketId = gacHaPriceInfo.button2_ticket;

                    var ticket = ObservableUserData.Ticket.Get(ticketId);
                    // A missing ticket record counts as a shortfall, the same as having too few
                    // tickets.
                    if (ticket == null || ticket.count - req.cost < 0)
                    {
                        // 不足
                        Main.MainControl.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_NO_CARD_TICKET), null);
                    }
                    else
                    {
                        // 消費確認
                        string txt = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_CONFIRM_TICKET01), ticket.count, req.cost);

                        Main.MainControl.Instance.ShowConfirmDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM), txt
                                    , () =>
                                    {
                                        req.userPrint = ObservableUserData.User.UserPrintForHeroTicket(ticket);
                                        _PlayCardGacha(req);
                                    }
                                    , AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_OK)
                                    , AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CANCEL));
                    }
                }
            }
        }

        /// <summary>
        /// Sends a card draw and applies its response, filling the Args state the next screen
        /// reads, so the event at the end must come after those writes. A failed request only opens
        /// an information dialog and leaves cached user data unchanged.
        /// </summary>
        void _PlayCardGacha(ReqPlayCardGacha req)
        {
            // userPrint is set here for every card draw, after any value the caller placed on the
            // request.
            req.userPrint = ObservableUserData.User.UserPrintForBitMoney();
            ObservableSocket.Request(req)
                .Subscribe(r =>
                {
                    bool localsave = false;
                    // forUpdate and forEffect are read at the same index i, so the two lists are
                    // taken to line up card for card.
                    r.forUpdate.ForEachIdx((c, i) =>
                    {
                        // 所持カード情報の更新
                        ObservableUserData.Card.Put(c);

                        // 枚数とNEW位置の枚数が一緒だったらNEW登録
                        if (c.count == r.forEffect[i].count)
                        {
                            // Equal counts mean the card's total is exactly what this entry added,
                            // e.g. 1 held after adding 1, so it was not held before. The flag lets
                            // the NEW list be saved once after the loop rather than once per card.
                            localsave = true;
                            ObservableUserData.DeckNewCardIdList.Add(c.cardId);
                        }
                    });

                    // NEWリストの更新
                    if (localsave)
                    {
                        AcSave.SaveHomeNewCardId(ObservableUserData.DeckNewCardIdList);
                    }

                    // BP値の更新
                    ObservableUserData.User.battleExp = r.totalBattleExp;

                    // 課金マイメダル
                    ObservableUserData.User.moneyCharge = r.moneyCharge;

                    // 無料マイメダル
                    ObservableUserData.User.moneyFree = r.moneyFree;

                    // ゲット関連
                    if (r.userMedalInfo != null)
                    {
                        // The medal count is read before AddUserMedal so the gain can be measured.
                        // For example, cached 2 and response 5 add three reward ids, and with no
                        // cached entry counting starts from 0.
                        int cacheCount = 0;
                        var cacheData = ObservableUserData.UserMedalInfos.Get(r.userMedalInfo.medalType);
                        if(cacheData != null)
                        {
                            cacheCount = cacheData.count;
                        }

                        ObservableUserData.AddUserMedal(r.userMedalInfo);

                        for(int i = cacheCount; i < r.userMedalInfo.count; ++i)
                        {
                            temprewardids.Add(AcMasterDataUtility.GetHeroGachaMedalRewardId(r.userMedalInfo.medalType));
                        }
                    }

                    // ヒーローチケット数の更新
                    ObservableUserData.User.ticketHeroGacha = r.ticketHeroGacha;

                    // Granted tickets and reward ids are handled only when getTicketInfo is
                    // present. temprewardids is sorted only on this path, and the sort includes
                    // any medal ids added above.
                    if (r.getTicketInfo != null)
                    {
                        r.getTicketInfo.ForEachIdx((c, i) =>
                        {
                            // ガチャチケット数の更新
                            ObservableUserData.Ticket.Put(c);
                        });

                        if (r.getRewardId != null)
                        {
                            r.getRewardId.ForEach((item) =>
                        {
                            temprewardids.Add(item);
                        });
                        }

                        //獲得報酬の並び替え
                        temprewardids.Sort();
                    }

                    // Used tickets overwrite the cached counts the same way as granted ones.
                    if (r.useTicketInfo != null)
                    {
                        r.useTicketInfo.ForEachIdx((c, i) =>
                        {
                            // ガチャチケット数の更新
                            ObservableUserData.Ticket.Put(c);
                        });
                    }

                    // ガチャ情報の更新
                    ObservableUserData.CardGacha.Put(r.gachaInfo);

                    // ボタンの赤丸を消す
                    Singleton<FooterMenu>.Instance.SetRedrawFlgViewCard();

                    // The request is kept in Args next to the response set below.
                    Main.MainControl.Instance.Args().ReqPlayCardGacha = req;

                    // The shuffle runs before the response is stored, so the result screen reads
                    // the lists by GachaCardIndex in their post-shuffle order. It is given
                    // addBbattleExp, forUpdate and addBattleExpPrime along with forEffect.
                    r.forEffect.ShuffleWithSameList(r.addBbattleExp, r.forUpdate, r.addBattleExpPrime);

                    // カードガチャ演出へ画面遷移
                    Main.MainControl.Instance.Args().ResPlayCardGacha = r;
                    // Reset to 0 so the result screen starts from the first drawn card.
                    Main.MainControl.Instance.Args().GachaCardIndex = 0;
                    // A playNum of 1 takes the single-draw event; every other value, including 0,
                    // takes the multi-draw one.
                    if (req.playNum == 1)
                    {
                        onResPlayCardGachaSingle.Invoke();
                    }
                    else
                    {
                        onResPlayCardGachaMulti.Invoke();
                    }
                
                }
                ,e=>{ Main.MainControl.Instance.ShowInfomationDialog(e,null); }
                );
        }

        /// <summary>
        /// Builds a hero draw request from the gacha id, the pattern and the rank-based price, then
        /// runs the same currency checks as PlayCardGacha, with 30 as the ticket currency. Without
        /// a price row for the player's mostBattleRank it returns before any request or dialog.
        /// </summary>
        public void PlayHeroGacha(int gachaId, int pattern)
        {
            // ガチャ情報の取得
            var info = AcMasterDataHeroGacha.Instance.GetRecordById(gachaId);
            BattleRank rank = ObservableUserData.User.mostBattleRank;
            var gacHaPriceInfo = AcMasterDataHeroGachaPrice.Instance.GetRecord(gachaId, (int)rank);

            if (gacHaPriceInfo == null)
                return;

            ReqPlayHeroGacha req = new ReqPlayHeroGacha();
            req.gachaId = gachaId;
            req.pattern = pattern;
            // Here the cost always comes from the price table, unlike card draws, where the caller
            // supplies it on the request.
            req.cost = gacHaPriceInfo.price;

            if (info.currency == 1000)
            {
                // 無料
                _PlayHeroGacha(req);
            }
            else if (info.currency == 10 || info.currency == 20)
            {
                // マイメダル
                if (req.cost > 0)
                {
                    int remain = ObservableUserData.User.moneyCharge;
                    if (info.currency == 10 && ObservableUserData.User.moneyFree > 0)
                    {
                        remain += ObservableUserData.User.moneyFree;
                    }
                    if (remain - req.cost < 0)
                    {
                        // 不足
                        string txt;
                        if (info.currency == 10)
                        {
                            txt = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_NO_BITMONEY01);
                        }
                        else
                        {
                            txt = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_NO_BITMONEY00);
                        }
                        Main.MainControl.Instance.ShowConfirmDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM)
                            , txt
                            , () =>
                            {
                                // ショップへ遷移
                                onGoShop.Invoke();
                            }, AcTextSetter.GetGoToShop(), AcTextSetter.GetCloseText());
                    }
                    else
                    {
                        // 消費確認
                        string txt = string.Empty;
                        if (info.currency == 10)
                        {
                            txt = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_HERO_CONFIRM_BITMONEY01), remain, req.cost);
                        }
                        else
                        {
                            txt = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_HERO_CONFIRM_BITMONEY00), remain, req.cost);
                        }
                        Main.MainControl.Instance.ShowConfirmDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM)
                            , txt
                            , () =>
                            {
                                _PlayHeroGacha(req);
                            }, AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_OK), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CANCEL));
                    }
                }
            }
            else if (info.currency == 30)
            {
                // ヒーローガシャチケット                
                if (req.cost > 0)
                {
                    // The ticket id comes straight from the price row instead of being matched by
                    // button price.
                    var ticket = ObservableUserData.Ticket.Get(gacHaPriceInfo.ticket_id);
                    if (ticket == null || ticket.count - req.cost < 0)
                    {
                        // 不足
                        Main.MainControl.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM)
                            , AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_NO_TICKET), null);
                    }
                    else
                    {
                        // 消費確認
                        string txt = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_GACHA_CONFIRM_TICKET00), ticket.count, req.cost);
                        Main.MainControl.Instance.ShowConfirmDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM)
                            , txt
                            , () =>
                            {
                                // Only the ticket path sets userPrint, and _PlayHeroGacha does not
                                // replace it. The free and medal paths send the new request's
                                // default value.
                                req.userPrint = ObservableUserData.User.UserPrintForHeroTicket(ticket);
                                _PlayHeroGacha(req);
                            }, AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_OK), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CANCEL));
                    }
                }
            }
        }

        /// <summary>
        /// Sends a hero draw, applies its response and fires onResPlayHeroGacha; a failed request
        /// only opens an information dialog.
        /// </summary>
        void _PlayHeroGacha(ReqPlayHeroGacha req)
        {
            ObservableSocket.Request(req)
                .Subscribe(r =>
                {
                    bool localsave = false;
                    // This ownership check must run before r.hero is written to the cache below.
                    // Otherwise every drawn hero would already appear owned and nothing would be
                    // marked NEW.
                    r.forEffect.ForEach(x =>
                    {
                        // NEWリストのリロードが必要か判定する。
                        var hero = ObservableUserData.Hero.Get(x.heroId);
                        // 所持していない
                        if (hero == null)
                        {
                            // HeroNewList entries are two-element arrays holding the hero id and
                            // the costume number.
                            ObservableUserData.HeroNewList.Add(new int[] { x.heroId, x.costumeNo });
                            localsave = true;
                        }
                        // バリエーションがない
                        else if (!hero.costumeList.Contains(x.costumeNo))
                        {
                            ObservableUserData.HeroNewList.Add(new int[] { x.heroId, x.costumeNo });
                            localsave = true;
                        }
						else
						{
							// An already owned variation adds the duplicate-variation reward id
							// instead of a NEW entry.
							temprewardids.Add( AcMasterDataUtility.REWARD_ID_DUPLICATION_HERO_VARIATION );
						}
                    });

                    r.hero.ForEach(x =>
                    {
                        // 所持キャラ情報の更新
                        ObservableUserData.Hero.Put(x);
                    });


                    // BP値の更新
                    ObservableUserData.User.battleExp = r.totalBattleExp;

                    // 課金マイメダル
                    ObservableUserData.User.moneyCharge = r.moneyCharge;

                    // 無料マイメダル
                    ObservableUserData.User.moneyFree = r.moneyFree;

                    // ヒーローチケット数の更新
                    ObservableUserData.User.ticketHeroGacha = r.ticketHeroGacha;

                    // ガチャチケット数の更新
                    if (r.ticketInfo != null)
                    {
                        ObservableUserData.Ticket.Put(r.ticketInfo);
                    }

                    // ゲット関連
                    if (r.userMedalInfo != null)
                    {
                        ObservableUserData.AddUserMedal(r.userMedalInfo);

                        // The medal reward id is keyed by the first hero in the response, so this
                        // step expects r.hero to hold at least one entry whenever userMedalInfo is
                        // present.
                        temprewardids.Add( AcMasterDataUtility.GetHeroGachaMedalRewardId(r.hero[0].heroId) );
                    }

                    // ガチャ情報の更新
                    ObservableUserData.HeroGacha.Put(r.gachaInfo);

                    Main.MainControl.Instance.Args().ResPlayHeroGacha = r;

                    // ここに着て確認派遣用IDを登録する
                    r.forEffect.ForEach(x =>
                            {
							 Main.MainControl.Instance.Args().ConfirmHeroId = x.heroId;
							 Main.MainControl.Instance.Args().ConfirmpVariationNo = x.costumeNo;
							});

                    onResPlayHeroGacha.Invoke();

                }
                , e => { Main.MainControl.Instance.ShowInfomationDialog(e, null); }
                );
        }

        /// <summary>
        /// One list shared by every instance and by both draw types. This file only appends to it
        /// and sorts it, and never clears it.
        /// </summary>
        protected static List<int> temprewardids = new List<int>();
    }
}
