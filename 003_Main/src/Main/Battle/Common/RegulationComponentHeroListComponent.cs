/*
 * A hero item holds an id and a selected flag, and a list cell shows that item and toggles it on
 * click. SetData shows or hides the no-use marker and loads the hero's icon sprite asynchronously.
 * A click flips the item's flag, updates the marker, and adds or removes the hero id in the
 * HERODROP regulation options.
 */
using UnityEngine;
using Main.Common;
using UniRx;
using UnityEngine.UI;
using common;
using Main.Util;
using Main.CacheData;

namespace Main.Battle.Common
{
    [System.Serializable]
    public class RegulationComponentHeroItem
    {
        /// <summary>
        /// This id is also the value stored in the HERODROP options list.
        /// </summary>
        public int heroId;
        public bool selected;
    }

    public class RegulationComponentHeroListComponent : FixedListPanelComponent<RegulationComponentHeroItem>
    {
        [SerializeField]
        Image imgHero = null;

        [SerializeField]
        GameObject imgNoUse = null;

        [SerializeField]
        Button btnSelect = null;

        public override void SetData(RegulationComponentHeroItem item)
        {
            Item = item;
            // The no-use marker is shown when the hero is selected, because selected heroes are
            // the ones listed in HERODROP.
            imgNoUse.SetActive(item.selected);
            // The sprite is assigned whenever the load completes, so it can arrive after SetData
            // returns.
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(AcMasterDataHero.Instance.GetDeckIconFileById(item.heroId, 0), true).Subscribe(obj =>
            {
                imgHero.sprite = obj;
            });
        }

        protected override void Start()
        {
            base.Start();

            btnSelect.OnClickAsObservable().Subscribe(_ => 
            {
                // The item object is shared with the list's data source, so flipping it here also
                // changes what the next SetData shows.
                Item.selected = !Item.selected;
                imgNoUse.SetActive(Item.selected);

                BattleRegulation regulation = ObservableUserData.GetBattleRegulationByType((int)ACMaster.BATTLE_FLAG_TYPE_EX.HERODROP);
                // The id is added only if absent, so no duplicates come from here. Deselecting
                // removes the id.
                if (Item.selected && !regulation.options.Contains(Item.heroId))
                {
                    MainControl.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_SYSEM_ON00);
                    ObservableUserData.GetBattleRegulationByType((int)ACMaster.BATTLE_FLAG_TYPE_EX.HERODROP).options.Add(Item.heroId);
                }
                else if (!Item.selected)
                {
                    MainControl.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_SYSEM_OFF00);
                    ObservableUserData.GetBattleRegulationByType((int)ACMaster.BATTLE_FLAG_TYPE_EX.HERODROP).options.Remove(Item.heroId);
                }
            });
        }
    }
}
