/*
 * Fills the fixed panel with recommended users. It first refreshes the follow cache, then asks the
 * server for up to recommendNum users, builds one RecommendItem each with its follow flag taken
 * from cached user data, and pushes the items to the components.
 */
using Main.Common;
using Network.WebSocket;
using UniRx;

namespace Main.Community
{
    public class RecommendList : FixedListPanel<RecommendComponent, RecommendItem>
    {
        protected override void SetData(RecommendComponent component, RecommendItem item)
        {
            component.SetData(item);
        }

        public void SetData(int recommendNum)
        {
            // GetFollow(true) runs first so IsFollow below reads fresh data; the recommend request
            // is sent only after it emits.
            CacheData.ObservableUserData.GetFollow(true).Subscribe(_ =>
            {
                var req = new message.ReqGetRecommendUser();
                req.limit = recommendNum;
                ObservableSocket.Request(req).Subscribe(
                    r =>
                    {
                        // The items are cleared only when the response arrives, so if either
                        // request fails the previous items stay.
                        DataSource.Clear();
                        foreach (var recommendUser in r.recommendUser)
                        {
                            var item = new RecommendItem();
                            item.type = recommendUser.recommendType;
                            item.profile = recommendUser.profile;
                            item.follow = CacheData.ObservableUserData.User.IsFollow(recommendUser.profile.userId);
                            DataSource.Add(item);
                        }
                        // Components are updated once, after every item has been added.
                        UpdateItems();
                    },
                    e => { });
            },
            e => { });
        }
    }
}
