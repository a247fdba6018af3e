/*
 * Shows the result screen for a multi-card gacha draw. BeforeDisplay waits for the needed master
 * data and a user card refresh. It then fills the battle-exp totals, hands the stored
 * ResPlayCardGacha to the card panel, and decides from the gacha record whether the again button
 * appears. It emits true on success or false on a load error, hiding the transition effect either
 * way. Returning to this view recomputes each tile's owned state from the card cache.
 */
namespace Main.Zalvaza.CardGacha
{
    using Main.Common;
    using System;
    using System.Linq;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    using uTools;

    internal class MultipleGachaResultView : BasePlayGachaView
    {
        [SerializeField]
        private MultipleGachaCardPanel panel;
        [SerializeField]
        private Text txtAddBattleExp;
        [SerializeField]
        private Text txtAddBonusBattleExp;
        [SerializeField]
        private uTweenText twnAddTotalBattleExp;
        [SerializeField]
        private Button btnAgain;

        public MultipleGachaResultView()
        {
        }

        protected override void Start()
        {
            base.Start();
            // Replays with the request kept in MainControl args, repeating the same draw request.
            this.btnAgain.OnClickAsObservable().Subscribe<Unit>(delegate (Unit _) {
                base.PlayCardGacha(Singleton<MainControl>.Instance.Args().ReqPlayCardGacha);
            });
        }

        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            Singleton<MainControl>.Instance.PlayerInfo().UpdateView();
            // Loading starts only when the returned observable is subscribed.
            return Observable.Create<bool>(delegate (UniRx.IObserver<bool> obs) {
                Observable.WhenAll(new UniRx.IObservable<Unit>[] { Main.CacheData.ObservableMasterData.Load<AcMasterDataAccount>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataHeroLevel>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>(), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.COMMON), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN), Main.CacheData.ObservableMasterData.Load<AcMasterDataCardSkill>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataCardExp>(), Main.CacheData.ObservableMasterData.Load<AcMasterDataTicket>(), Main.CacheData.ObservableUserData.GetCard(true) }).Subscribe<Unit>(delegate (Unit __) {
                    DateTime time;
                    Singleton<MainControl>.Instance.Args().ShowCardImage = true;
                    Singleton<MainControl>.Instance.Args().HideCardImage = true;
                    message.ResPlayCardGacha resPlayCardGacha = Singleton<MainControl>.Instance.Args().ResPlayCardGacha;
                    // a sums every entry of addBbattleExp, and primeBonus sums addBattleExpPrime
                    // for each forEffect index that passes IsDefinedAt. For example, base [10, 20]
                    // and prime [5, 0] give 30 and 5, so the total tween counts from 0 up to 35.
                    int a = Enumerable.Sum<int>(resPlayCardGacha.addBbattleExp, x => x);
                    int primeBonus = 0;
                    resPlayCardGacha.forEffect.ForEachIdx<structure.CardInfo>(delegate (structure.CardInfo ci, int i) {
                        if (resPlayCardGacha.addBattleExpPrime.IsDefinedAt<int>(i))
                        {
                            primeBonus += resPlayCardGacha.addBattleExpPrime[i];
                        }
                    });
                    this.txtAddBattleExp.text = StringBufferTemporary.Sbt.ToString(a, -1);
                    this.txtAddBonusBattleExp.text = StringBufferTemporary.Sbt.ToString(primeBonus, -1);
                    this.twnAddTotalBattleExp.@from = 0f;
                    this.twnAddTotalBattleExp.to = a + primeBonus;
                    this.twnAddTotalBattleExp.RePlayCustom(PlayDirection.Forward);
                    this.panel.SetData(resPlayCardGacha);
                    // All time comparisons use ServerDateTime rather than the device clock, and
                    // last_play_date is converted from Unix time.
                    DateTime time2 = Network.WebSocket.ServerDateTime.Now();
                    structure.CardGacha gachaInfo = resPlayCardGacha.gachaInfo;
                    AcMasterDataCardGachaRecord recordById = Singleton<AcMasterDataCardGacha>.Instance.GetRecordById(gachaInfo.gachaId);
                    DateTime dateTime = Network.WebSocket.ServerDateTime.FromUnixTime(gachaInfo.last_play_date);
                    bool flag = true;
                    TimeSpan span = TimeSpan.FromSeconds(0.0);
                    int type_param = recordById.type_param1;
                    // flag stays true for any gacha type not handled below, so the again button is
                    // shown.
                    switch (((MASTER_GACHA_ID)recordById.type))
                    {
                        case MASTER_GACHA_ID.GACHA_TYPE_COUNT:
                            // Remaining plays are type_param1 minus total_count. For example, 10 -
                            // 10 = 0 hides the button.
                            type_param = recordById.type_param1 - gachaInfo.total_count;
                            flag = type_param > 0;
                            break;

                        case MASTER_GACHA_ID.GACHA_TYPE_DAILY:
                            // type_param1 is used as the hour of today's reset. If server time is
                            // still before it, the latest reset was yesterday: reset 5 at 03:00
                            // now uses yesterday 05:00. Another play is allowed only if the last
                            // play was before that reset.
                            time = Network.WebSocket.ServerDateTime.FromDateYMDHMS(time2.Year, time2.Month, time2.Day, recordById.type_param1, 0, 0);
                            if (time2.CompareTo(time) < 0)
                            {
                                time = time.AddDays(-1.0);
                            }
                            flag = dateTime.CompareTo(time) < 0;
                            break;

                        case MASTER_GACHA_ID.GACHA_TYPE_TIME:
                            // type_param1 is a wait in hours after the last play, and the button
                            // returns once that moment has passed. For example, 4 hours after a
                            // 12:00 play means from 16:00 on.
                            time = dateTime.AddHours((double)recordById.type_param1);
                            span = time - time2;
                            flag = span.TotalSeconds <= 0.0;
                            break;
                    }
                    this.btnAgain.gameObject.SetActive(flag);
                    obs.OnNext(true);
                    obs.OnCompleted();
                    // The transition effect is hidden on both the success and error paths, after
                    // the result is emitted.
                    Singleton<HomeTransitionEffect>.Instance.HideEffect(-1f);
                }, delegate (Exception e) {
                    obs.OnNext(false);
                    obs.OnCompleted();
                    Singleton<HomeTransitionEffect>.Instance.HideEffect(-1f);
                });
                return Disposable.Create(delegate {
                });
            });
        }

        public override void BeforeDisplayOnBack(MainContentView preview)
        {
            this.UpdateData();
        }

        /// <summary>
        /// Refreshes each item's ownCardInfo and after from the card cache, keeps before from the
        /// original draw, then redraws the tiles. It runs when navigating back to this view, so
        /// changes made to the cards elsewhere show up.
        /// </summary>
        public void UpdateData()
        {
            this.panel.DataSource.ForEach(delegate (MultipleGachaCardItem d) {
                int cardId = d.cardInfo.cardId;
                structure.CardInfo info = Main.CacheData.ObservableUserData.Card.Get(cardId);
                AcMasterDataCardExp.LevelData levelInfoByExp = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(cardId, info.count, info.exp, info.limitBreak);
                d.ownCardInfo = info;
                d.after = levelInfoByExp;
            });
            this.panel.UpdateItems();
        }
    }
}
