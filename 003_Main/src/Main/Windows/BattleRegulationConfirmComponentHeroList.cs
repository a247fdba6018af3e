/*
 * Holds the hero list used by the hero regulation row. An item pairs a hero id with a selected
 * flag, the list panel binds items to components, and each component shows the hero's icon with an
 * overlay when the hero is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using Main.Common;
using UniRx;
using CpsProtocol;

///
/// BattleRegulationConfirmComponentHero 画面
///
namespace Main.Windows
{
        [System.Serializable]
        public class BattleRegulationComponentConfirmHeroItem
        {
            public int heroId;
            public bool selected;
        }

        public class BattleRegulationConfirmComponentHeroList : NomalListPanel<BattleRegulationConfirmComponentHeroListComponent, BattleRegulationComponentConfirmHeroItem>
        {
        }


        public class BattleRegulationConfirmComponentHeroListComponent : FixedListPanelComponent<BattleRegulationComponentConfirmHeroItem>
        {
                [SerializeField]
                private Image imgHero;
                [SerializeField]
                private GameObject imgNoUse;

                public override void SetData(BattleRegulationComponentConfirmHeroItem item)
                {
                        Item = item;
                        imgNoUse.SetActive(item.selected);
                        // Loads the icon asynchronously and sets the sprite when the load emits;
                        // each call starts its own load and subscription.
                        Singleton<AcMasterDataHero>.Instance.GetDeckIconFileById(item.heroId, 0).LoadAssetAsObservable<Sprite>(true).Subscribe(obj => { imgHero.sprite = obj; });
                }
        }
}
