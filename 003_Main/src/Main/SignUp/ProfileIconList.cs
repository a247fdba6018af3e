/*
 * Builds and tracks the profile icon choices shown at sign-up. SetData fills DataSource from the
 * icon master once both master tables have loaded. UpdateSelection marks one id after a click
 * relayed by SignUpControl. SelectedIconId reads the choice back when the account is created.
 */
using Main.Common;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Main.SignUp
{
    public class ProfileIconList : CustomTileView<ProfileIconComponent, ProfileIconItem>
    {
        #region public interface
        public override void Start()
        {
            base.Start();
        }

        public void SetData()
        {
            Observable.WhenAll(
                CacheData.ObservableMasterData.Load<AcMasterDataExItemIcon>(),
                CacheData.ObservableMasterData.Load<AcMasterDataNgword>()
                ).Subscribe(_ =>
            {
                DataSource.BeginUpdate();
                DataSource.Clear();

                Singleton<AcMasterDataExItemIcon>.Instance.GetRecordList().ForEach(r =>
                {
                    // Only records with init 1 and hide 0 become choices; the DataSource[0] access
                    // below assumes at least one record passes.
                    if (r.init == 1 && r.hide == 0)
                    {
                        var item = new ProfileIconItem();
                        item.icon = r;
                        item.isSelected = false;
                        DataSource.Add(item);
                    }
                });

                DataSource[0].isSelected = true;
                DataSource.EndUpdate();
            });
        }

        public void UpdateSelection(int profileIconId)
        {
            for (int i = 0; i < DataSource.Count; ++i)
            {
                var item = DataSource[i];
                // An id that matches no item leaves every item unselected, and SelectedIconId then
                // falls back to the first item.
                item.isSelected = item.icon.id == profileIconId;
            }

            UpdateItems();
        }

        public int SelectedIconId()
        {
            foreach(ProfileIconItem item in DataSource)
            {
                if(item.isSelected)
                {
                    return item.icon.id;
                }
            }

            // 選択されていない場合は初期アイコンの1つ目を返す
            return DataSource[0].icon.id;
        }
        #endregion //public interface
    }
}
