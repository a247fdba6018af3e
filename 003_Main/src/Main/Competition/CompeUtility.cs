/*
 * Static helpers for the competition screens. They show a notice when only battles are allowed,
 * run the room password check through an observer, send a battle entry request that checks
 * regulations, trim lists to a master-data limit, and recognise errors that mean a room was
 * deleted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using message;
using common;
using UniRx;
using Main.Windows;
using Network.WebSocket;
using BattleRegulation = common.BattleRegulation;

namespace Main.Competition
{
    public class CompeUtility : MonoBehaviour
    {
        /// <summary>
        /// 戦闘のみ可能な場合は警告を表示して、各種入口では能動的な操作を弾くのに利用する
        /// </summary>
        public static bool CheckJoinCompeAndDispNotice()
        {
            //戦闘のみ可能ならば警告するだけ
            if (CacheData.ObservableUserData.CanPlayCompetitionBattleOnly())
            {
                string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1193370260);
                string body = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 343070077);
                Singleton<MainControl>.Instance.ShowInfomationDialog(title, body, null);
                // true means a dialog was shown and the caller should stop; false means no dialog
                // was shown.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports through aObserver: either one OnNext then OnCompleted, or one OnError. A room
        /// with no password, or one the user owns or joined, passes straight away.
        /// </summary>
        public static void InputPassword(CompetitionRoom aRoomInfo, UniRx.IObserver<bool> aObserver)
        {
            //オーナーはパスワード入力しなくてOKとする。
            if (!aRoomInfo.isNeedPassword || aRoomInfo.IsOwnerOrJoined())
            {
                aObserver.OnNext(true);
                aObserver.OnCompleted();
            }
            else
            {
                // Opens the password window with an empty starting value. The first callback gets
                // the entered text and the second runs when the window is dismissed.
                Singleton<WindowsManager>.Instance.Show<InputPassword, string, string>(string.Empty,
                   (inPassword) =>
                   {
                       if (!string.IsNullOrEmpty(inPassword))
                       {
                           var req = new ReqCheckCompetitionPassword();
                           req.roomId = aRoomInfo.roomId;
                           req.password = inPassword;
                           // The response content is not examined: any successful response counts
                           // as a correct password, and a failed request is passed on as an error.
                           ObservableSocket.Request<ResCheckCompetitionPassword>(req)
                               .Subscribe(_ =>
                               {
                                   aObserver.OnNext(true);
                                   aObserver.OnCompleted();
                               },
                               (e) =>
                               {
                                   aObserver.OnError(e);
                               });
                       }
                       else
                       {
                           // Empty input and cancelling both report false without sending a
                           // request.
                           aObserver.OnNext(false);
                           aObserver.OnCompleted();
                       }
                   },
                   () =>
                   {
                       aObserver.OnNext(false);
                       aObserver.OnCompleted();
                   }
                );
            }
        }

        /// <summary>
        /// Gets the device score first, then sends the entry request with the cached main deck,
        /// main hero and that hero's costume. Each subscription sends a new request. Returning
        /// Disposable.Empty means unsubscribing does not cancel a request in flight.
        /// </summary>
        public static UniRx.IObservable<bool> EntryCompeBattle(int aCompeRoomId)
        {
            return Observable.Create<bool>(obs =>
            {
                ObservableDeviceInfo.GetDeviceScore()
                .SelectMany((float deviceScore) =>
                {
                    ReqEntryCompeBattle req = new ReqEntryCompeBattle();
                    req.compeRoomId = aCompeRoomId;
                    req.deckNo = CacheData.ObservableUserData.User.mainDeckNo;
                    req.heroId = CacheData.ObservableUserData.User.mainHeroId;
                    req.costumeId = CacheData.ObservableUserData.Hero.Get(CacheData.ObservableUserData.User.mainHeroId).costumeNo;
                    req.deviceScore = deviceScore;
                    return ObservableSocket.Request<ResEntryCompeBattle>(req);
                }).Subscribe(
                    (r) =>
                    {
                        // A non-empty NG list means the deck breaks a room regulation. The
                        // regulation confirm window is opened with those items and the caller gets
                        // false.
                        if (r.ngList.Count > 0)
                        {
                            BattleRegulationConfirm.OpenContext context = new BattleRegulationConfirm.OpenContext();
                            context.isCustom = true;
                            context.regulations = commonBattleRegulationList_Extensions.ToStructure(r.regulationList);
                            context.ngTypes = new List<BattleRegulation.RegulationType>();
                            context.type = CacheData.ObservableUserData.EBattleRegulationEditType.Compe;
                            r.ngList.ForEach(x => { context.ngTypes.Add(x); });
                            Singleton<WindowsManager>.Instance.Show<BattleRegulationConfirm, BattleRegulationConfirm.OpenContext>(context);
                            //こっちは続けられないパターン
                            obs.OnNext(false);
                            obs.OnCompleted();
                        }
                        else
                        {
                            //こっちは続けられるパターン
                            obs.OnNext(true);
                            obs.OnCompleted();
                        }
                    },
                    (e) =>
                    {
                        //通信エラーパターン
                        obs.OnError(e);
                    }
                );

                return Disposable.Empty;
            });
        }

        public static void ClampListItem<T>(UIWidgets.ObservableList<T> aDataSource, bool aIsClampBottom)
        {
            // The limit comes from the "COMPE_LIST_LIMIT" master record and is truncated to int.
            int limt = (int)AcMasterDataAll.GetById("COMPE_LIST_LIMIT").param1;
            if (aDataSource.Count > limt)
            {
                int removeCount = aDataSource.Count - limt;
                // Example with limit 50 and 53 items: removeCount is 3. Clamping the bottom
                // removes indexes 50–52; clamping the top removes indexes 0–2.
                int startIndex = aIsClampBottom ? limt : 0;
                aDataSource.RemoveRange(startIndex, removeCount);
            }
        }

        /// <summary>
        /// Only these two result codes count as a deleted room. Null or any other code returns
        /// false.
        /// </summary>
        public static bool IsRoomDeletedError(ResultException aResult)
        {
            if (aResult != null)
            {
                var errCode = aResult.Result();

                if((int)errCode == 600000007)
                {
                    return true;
                }

                if((int)errCode == 600000014)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
