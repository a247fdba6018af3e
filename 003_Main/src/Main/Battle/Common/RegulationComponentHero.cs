/*
 * A regulation row whose extra content is a grid of heroes, each of which can be marked for the
 * HERODROP regulation. SetData fills the hero list from master data the first time it runs. It
 * then marks each hero found in HERODROP's options and refreshes the list. The master toggle and
 * the collapse/expand tween work as in the card-type row, and the row height follows
 * defPreferredHeight times the tween factor.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.Common;
using common;
using Main.CacheData;
using Main.Util;
using uTools;
using Main.Account.DeckEdit;

namespace Main.Battle.Common
{
    public class RegulationComponentHero : RegulationComponent
    {
        [SerializeField]
        RegulationComponentHeroList heroList = null;

        [SerializeField]
        uTweenScaleExt tweenScaleExt = null;

        [SerializeField]
        LayoutElement layoutElement = null;

        [SerializeField]
        EasyLayout.EasyLayout easyLayout = null;

        /// <summary>
        /// Start never sets this field, so it stays 0 until the first Update copies the EasyLayout
        /// block height into it.
        /// </summary>
        float defPreferredHeight;

        protected override void Start()
        {
            tweenScaleExt.enabled = false;
            // The tween stays disabled until OnChecked replays it. Each frame, its factor scales
            // defPreferredHeight into the row height.
            tweenScaleExt.OnUpdateExt.AsObservable().Subscribe(f =>
            {
                layoutElement.preferredHeight = defPreferredHeight * f;
            });

            SetSizeByToggleStatus();
        }

        public override void SetData(RegulationItem item)
        {
            // Hidden rows are deactivated and returned from before any state is touched.
            if(item.hidden || item.hiddenCompe) {
                if(gameObject.activeSelf) {
                    gameObject.SetActive(false);
                }
                return;
            } else {
                if(!gameObject.activeSelf) {
                    gameObject.SetActive(true);
                }
            }
            
            // The listener is detached so that setting isOn from data does not trigger OnChecked.
            tglAvailable.onValueChanged.RemoveListener(OnChecked);
            Item = item;
            txtName.text = item.name;
            tglAvailable.isOn = item.available;
            tglAvailable.interactable = item.editable;

            // The hero list is built only while it is empty; later calls keep the same items and
            // refresh only their selected flags.
            if (heroList.DataSource.Count == 0)
            {
                foreach (AcMasterDataHeroRecord r in AcMasterDataHero.GetRecordList())
                {
                    RegulationComponentHeroItem newItem = new RegulationComponentHeroItem();
                    newItem.heroId = r.id;
                    newItem.selected = false;

                    heroList.DataSource.Add(newItem);
                }
            }

            // Hero selection is read from HERODROP's options, where each option is a hero id.
            BattleRegulation regulation = ObservableUserData.GetBattleRegulationByType((int)ACMaster.BATTLE_FLAG_TYPE_EX.HERODROP);
            foreach (RegulationComponentHeroItem heroItem in heroList.DataSource)
            {
                heroItem.selected = regulation.options.Contains(heroItem.heroId);
            }
            heroList.UpdateItems();

            // The resize is deferred by one frame and snaps without animating.
            Observable.ReturnUnit().DelayFrame(1).Subscribe(_ => {
                SetSizeByToggleStatus();
            });
            tglAvailable.onValueChanged.AddListener(OnChecked);
        }

        /// <summary>
        /// Non-editable items are ignored. Otherwise the tween plays forward or in reverse, a sound
        /// plays, and the enabled flag is written for Item.type.
        /// </summary>
        void OnChecked(bool ison)
        {
            if (!Item.editable) return;

            if (ison) {
				tweenScaleExt.RePlayCustom(PlayDirection.Forward);
			} else {
				tweenScaleExt.RePlayCustom(PlayDirection.Reverse);
			}

            if (ison)
            {
                MainControl.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_SYSEM_ON00);
            }
            else
            {
                MainControl.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_SYSEM_OFF00);
            }

            ObservableUserData.GetBattleRegulationByType((int)Item.type).enabled = ison;
        }

        /// <summary>
        /// Collapsing sets the height to zero and the y scale to zero; expanding restores the full
        /// height and a scale of 1.
        /// </summary>
        void SetSizeByToggleStatus()
        {
            if (tglAvailable.isOn)
            {
                layoutElement.preferredHeight = defPreferredHeight;
                layoutElement.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
            else
            {
                layoutElement.preferredHeight = 0f;
                layoutElement.GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
            }
        }

        /// <summary>
        /// Keeps the full height equal to the content's current block height.
        /// </summary>
        void Update()
        {
            float newHeight = easyLayout.BlockSize.y;
            if (defPreferredHeight != newHeight)
            {
                defPreferredHeight = newHeight;
            }
        }
    }
}
