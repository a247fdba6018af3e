/*
 * Renders one selectable profile icon row. SetData loads the record's sprite and shows the
 * selection mark from isSelected. A click passes the record id to SignUpControl.SelectProfileIcon,
 * which updates the list that owns the rows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Main.SignUp
{
    [System.Serializable]
    public class ProfileIconItem
    {
        public AcMasterDataExItemIconRecord icon = null;
        public bool isSelected = false;
    }

    public class ProfileIconComponent : Common.CustomListViewItem<ProfileIconItem>
    {
        #region SerializeField
        [SerializeField] Image imgIcon = null;
        [SerializeField] GameObject imgSelected = null;
        [SerializeField] Button btnSelect = null;
        [SerializeField] SignUpControl control = null;
        #endregion SerializeField

        IDisposable iconLoad = null;

        public override void SetData(ProfileIconItem item)
        {
            Item = item;

            // Rows are reused for other items, so the previous load is disposed first; otherwise a
            // slower earlier load could finish later and overwrite this item's sprite.
            if(iconLoad != null)
                iconLoad.Dispose();
            iconLoad = LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(item.icon.Path()).Subscribe(obj =>
            {
                imgIcon.sprite = obj;
            });

            if(item.isSelected)
                imgSelected.SetActive(true);
            else
                imgSelected.SetActive(false);
    }

        protected override void Start()
        {
            base.Start();

            btnSelect.OnClickAsObservable().Subscribe(_ =>
            {
                control.SelectProfileIcon(Item.icon.id);
            });
        }
    }
}
