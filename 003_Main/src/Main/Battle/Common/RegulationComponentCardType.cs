/*
 * A regulation row with a master on/off toggle and eleven sub-toggles, where sub-toggle N stands
 * for the option value N×10 in a battle regulation's options list. SetData sets the sub-toggles
 * from the options of regulation type 104. When a sub-toggle changes, UpdateOption adds or removes
 * its value in the regulation of Item.type. The master toggle goes through OnChecked, which writes
 * the regulation's enabled flag and plays a tween. Each tween frame sets the row height to
 * defPreferredHeight times the tween factor, and Update keeps defPreferredHeight equal to the
 * EasyLayout block height.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;
using Main.Common;
using common;
using Main.CacheData;
using Main.Util;
using UnityEngine.EventSystems;
using Main.Account.DeckEdit;
using uTools;

namespace Main.Battle.Common
{
    public class RegulationComponentCardType : RegulationComponent
    {
        /// <summary>
        /// Sub-toggles 01 to 11 map to the option values 10 to 110, both in the Start subscriptions
        /// and in the checks in SetData.
        /// </summary>
        [SerializeField]
        Toggle tglSkillType01 = null;
        [SerializeField]
        Toggle tglSkillType02 = null;
        [SerializeField]
        Toggle tglSkillType03 = null;
        [SerializeField]
        Toggle tglSkillType04 = null;
        [SerializeField]
        Toggle tglSkillType05 = null;
        [SerializeField]
        Toggle tglSkillType06 = null;
        [SerializeField]
        Toggle tglSkillType07 = null;
        [SerializeField]
        Toggle tglSkillType08 = null;
        [SerializeField]
        Toggle tglSkillType09 = null;
        [SerializeField]
        Toggle tglSkillType10 = null;
        [SerializeField]
        Toggle tglSkillType11 = null;

		/// <summary>
		/// Disabled in Start, so it runs only when OnChecked replays it; its per-frame factor
		/// drives the row height.
		/// </summary>
		[SerializeField]
		uTweenScaleExt tweenScaleExt = null;

        [SerializeField]
        LayoutElement layoutElement = null;

        [SerializeField]
        EasyLayout.EasyLayout easyLayout = null;

        /// <summary>
        /// The full-height target for the row. Start takes it from the layout element, and after
        /// that Update overwrites it every frame.
        /// </summary>
        float defPreferredHeight;

        protected override void Start()
        {
            defPreferredHeight = layoutElement.preferredHeight;

			tweenScaleExt.enabled = false;

            // Each subscription passes the toggle's new state and its fixed value, so turning
            // tglSkillType03 on calls UpdateOption(true, 30).
            tglSkillType01.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 10);});
            tglSkillType02.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 20);});
            tglSkillType03.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 30);});
            tglSkillType04.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 40);});
            tglSkillType05.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 50);});
            tglSkillType06.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 60);});
            tglSkillType07.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 70);});
            tglSkillType08.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 80);});
            tglSkillType09.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 90);});
            tglSkillType10.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 100);});
            tglSkillType11.onValueChanged.AsObservable().Subscribe(b=>{UpdateOption(b, 110);});

			// A factor of 0.5 on a 200-unit row gives a height of 100. Playing the tween in
			// reverse shrinks the row toward 0.
			tweenScaleExt.OnUpdateExt.AsObservable().Subscribe(f => {
				layoutElement.preferredHeight = defPreferredHeight * f;
			});

            // Snaps the row to the master toggle's current state without animating.
            SetSizeByToggleStatus();
        }

        public override void SetData(RegulationItem item)
        {
            // Hidden rows are deactivated and left early, so their listeners and toggles are not
            // touched.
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

            // The listener is detached while isOn is set from data, so the assignment does not
            // fire OnChecked's sound, tween and write-back. It is re-attached at the end.
            tglAvailable.onValueChanged.RemoveListener(OnChecked);
            Item = item;
            txtName.text = item.name;
            tglAvailable.isOn = item.available;
            tglAvailable.interactable = item.editable;

            BattleRegulation regulation = ObservableUserData.GetBattleRegulationByType(104);

            // The sub-toggle listeners stay attached. Any toggle whose state changes here runs
            // UpdateOption, which can play a sound and edit the regulation of Item.type.
            tglSkillType01.isOn = regulation.options.Contains(10);
            tglSkillType02.isOn = regulation.options.Contains(20);
            tglSkillType03.isOn = regulation.options.Contains(30);
            tglSkillType04.isOn = regulation.options.Contains(40);
            tglSkillType05.isOn = regulation.options.Contains(50);
            tglSkillType06.isOn = regulation.options.Contains(60);
            tglSkillType07.isOn = regulation.options.Contains(70);
            tglSkillType08.isOn = regulation.options.Contains(80);
            tglSkillType09.isOn = regulation.options.Contains(90);
            tglSkillType10.isOn = regulation.options.Contains(100);
            tglSkillType11.isOn = regulation.options.Contains(110);

            // The resize waits one frame and then snaps to the master toggle's state without
            // tweening.
            Observable.ReturnUnit().DelayFrame(1).Subscribe(_ => {
                SetSizeByToggleStatus();
            });
            tglAvailable.onValueChanged.AddListener(OnChecked);
        }

        /// <summary>
        /// Turning a value on adds it only if it is absent, so this path never adds a duplicate.
        /// Turning it off calls Remove and plays the off sound even when the value was not in the
        /// list.
        /// </summary>
        void UpdateOption(bool on, int value)
        {
            BattleRegulation regulation = ObservableUserData.GetBattleRegulationByType(Item.type);
            if (on && !regulation.options.Contains(value))
            {
                MainControl.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_SYSEM_ON00);
                ObservableUserData.GetBattleRegulationByType((int)Item.type).options.Add(value);
            }
            else if (!on)
            {
                MainControl.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_SYSEM_OFF00);
                ObservableUserData.GetBattleRegulationByType((int)Item.type).options.Remove(value);
            }
        }

        /// <summary>
        /// Non-editable items do nothing. Otherwise the tween grows the row on enable and shrinks
        /// it on disable, then the enabled flag is stored.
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
        /// Collapsing sets the height to zero and also flattens the y scale, so the contents are
        /// not drawn while the row is closed.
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
        /// Copies the EasyLayout block height every frame, so both the tween and the expanded state
        /// use the content's current height.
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
