/*
 * Shows the logged-in user's follow list with a dropdown that chooses the sort order.
 * BeforeDisplay loads master data and the follow and follower caches, then fills the list with
 * SetData. Start builds the dropdown labels once the text is loaded; each selection stores the
 * order and rebuilds the list. Every order puts favorites first, and an empty list swaps the list
 * for a prompt to search for users.
 */
using System.Collections.Generic;
using System.Linq;
using Main.Common;
using UnityEngine;
using UnityEngine.UI;
using Network.WebSocket;
using UniRx;

public static class FollowListView_Extensions
{
    /// <summary>
    /// Maps an Order value to its dropdown label from the text master data; unknown values give an
    /// empty string.
    /// </summary>
    public static string GetText(this Main.Community.User.FollowListView.Order order)
    {
        switch (order)
        {
            case Main.Community.User.FollowListView.Order.LoginDateTime_New:
                return AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 981123034);
            case Main.Community.User.FollowListView.Order.LoginDateTime_Old:
                return AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 981124193);
            case Main.Community.User.FollowListView.Order.BattleRank_High:
                return AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1774430849);
            case Main.Community.User.FollowListView.Order.BattleRank_Low:
                return AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 81311671);
            case Main.Community.User.FollowListView.Order.Syllabary:
                return AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1932477837);
            default:
                return string.Empty;
        }
    }
}

namespace Main.Community.User
{
    public class FollowListView : Common.MainContentView
    {
        /// <summary>
        /// setDropList adds labels in numeric order from 0, and the handler casts the dropdown
        /// index straight back, so members must stay contiguous and in display order.
        /// </summary>
        public enum Order
        {
            LoginDateTime_New,
            LoginDateTime_Old,
            BattleRank_High,
            BattleRank_Low,
            Syllabary,          //Syllabary

        }

        [SerializeField] private ProfileList profileList;
        [SerializeField] private UnityEngine.GameObject imgToSearchUser;
        [SerializeField] private UnityEngine.UI.Dropdown m_DropdownFilter;
        /// <summary>
        /// Starts as LoginDateTime_New, the enum's zero value, until the dropdown changes it.
        /// </summary>
        private Order m_Order;

        protected override void Start() {
            base.Start();

            // WhenAll over one source simply waits for the main text group before the labels are
            // built.
            var observable = UniRx.Observable.WhenAll(
                CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)
            );
            
            observable.Subscribe(
                _ =>
                {
                    setDropList();
                },
                e => {
                });
        }
        
        private void setDropList()
        {
            List<string> list = new List<string>();
            // The loop casts 0 to count-1 to Order, which relies on the contiguous values.
            var num = System.Enum.GetNames(typeof(Order)).Length;
            for (int i = 0; i < num; i++)
            {
                Order order = (Order)i;
                list.Add(order.GetText());
            }

            // AddOptions appends to any options already on the dropdown.
            m_DropdownFilter.AddOptions(list);

            // Listeners added from script earlier are removed before the new subscription.
            m_DropdownFilter.onValueChanged.RemoveAllListeners();
            m_DropdownFilter.onValueChanged.AsObservable().Subscribe(OnValueChangedDropdownFilter);
        }

        private void OnValueChangedDropdownFilter(int index)
        {
            m_Order = (Order)index;
            SetData(m_Order);
        }

        public override UniRx.IObservable<bool> BeforeDisplay(Common.MainContentView preview)
        {
            // Emits exactly once, true after every load succeeds or false on any error, then
            // completes; the returned disposable is empty, so disposing does not cancel the loads.
            return UniRx.Observable.Create<bool>(obs=>
            {
                var observable = UniRx.Observable.WhenAll(
                    CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                    CacheData.ObservableMasterData.Load<AcMasterDataAccount>(),
                    CacheData.ObservableMasterData.Load<AcMasterDataExItemIcon>(),
                    CacheData.ObservableMasterData.Load<AcMasterDataHero>(),
                    CacheData.ObservableUserData.GetFollow(300d),
                    CacheData.ObservableUserData.GetFollowerId(true)
                );
                observable.Subscribe(
                    _ =>
                    {
                        SetData(m_Order);
                        obs.OnNext(true);
                        obs.OnCompleted();
                    },
                    e => { 
                        obs.OnNext(false);
                        obs.OnCompleted();
                    }
                );
                return UniRx.Disposable.Create(() => { });
            });
        }

        public void SetData(Order order)
        {
            List<ProfileItem> itemList = new List<ProfileItem>();
            // list2 starts as the cached list itself, so an order outside the switch keeps the
            // cache's order.
            var list = CacheData.ObservableUserData.Follow.List();
            var list2 = list;
            switch (order)
            {
                case Order.LoginDateTime_New:
                    // Sorting favoriteFlg descending puts true before false. A favorite last seen
                    // at time 10 comes before a non-favorite seen at time 50, and the login order
                    // applies only within each group.
                    list2 = list.OrderByDescending(x => x.favoriteFlg).ThenByDescending(x => x.profile.lastLogin).ToList();
                    break;
                case Order.LoginDateTime_Old:
                    list2 = list.OrderByDescending(x => x.favoriteFlg).ThenBy(x => x.profile.lastLogin).ToList();
                    break;
                case Order.BattleRank_High:
                    list2 = list.OrderByDescending(x => x.favoriteFlg).ThenByDescending(x => x.profile.battleRank).ToList();
                    break;
                case Order.BattleRank_Low:
                    list2 = list.OrderByDescending(x => x.favoriteFlg).ThenBy(x => x.profile.battleRank).ToList();
                    break;
                case Order.Syllabary:
                    list2 = list.OrderByDescending(x => x.favoriteFlg).ThenBy(x => x.profile.Name()).ToList();
                    break;
            }
            
            list2.ForEach(u =>
            {
                var item           = new ProfileItem();
                item.user   = u.profile;
                // Every entry comes from the follow list, so follow is always true here.
                item.follow = true;
                itemList.Add(item);
            });
            profileList.SetData(itemList);
            // With zero entries the search prompt is shown and the list is hidden, and otherwise
            // the reverse.
            var isEmpty = itemList.Count == 0;
            imgToSearchUser.SetActive(isEmpty);
            profileList.gameObject.SetActive(!isEmpty);
        }

        public override void BeforeDisplayOnBack(Common.MainContentView preview)
        {
            // The list is rebuilt from the cache before the base handling, so follow changes made
            // on other screens show when returning with the current order.
            SetData(m_Order);
            base.BeforeDisplayOnBack(preview);
        }
    }
}
