/*
 * Edits the card list's filter and sort order, stored in ObservableUserData. The three filter
 * lists hold excluded values: switching a toggle off adds its value and switching it on removes
 * it, so changes take effect at once rather than on submit. Start wires every toggle, the reset
 * and submit buttons and the sort dropdown, then registers and hides the window. BeforeOpen loads
 * the rarity star sprites, builds the dropdown once and sets every control from the stored state.
 * During that step, disableValueChanged keeps the programmatic changes out of the lists.
 */
using System;
using System.Collections.Generic;
using CpsProtocol;
using Main.Account.DeckEdit;
using Main.CacheData;
using Main.Common;
using Main.Util;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
    /// <summary>
    /// Opened with no data; submitting reports true through the callback.
    /// </summary>
    public class CardFilter : BaseWindowCallback<VoidItem, bool>
    {
        #region Member
        [SerializeField]
        private Toggle tglAttr01;
        [SerializeField]
        private Toggle tglAttr02;
        [SerializeField]
        private Toggle tglAttr03;
        [SerializeField]
        private Toggle tglRare01;
        [SerializeField]
        private Toggle tglRare02;
        [SerializeField]
        private Toggle tglRare03;
        [SerializeField]
        private Toggle tglRare04;
        [SerializeField]
        private Image imgRare01;
        [SerializeField]
        private Image imgRare02;
        [SerializeField]
        private Image imgRare03;
        [SerializeField]
        private Image imgRare04;
        [SerializeField]
        private Toggle tglSkillType01;
        [SerializeField]
        private Toggle tglSkillType02;
        [SerializeField]
        private Toggle tglSkillType03;
        [SerializeField]
        private Toggle tglSkillType04;
        [SerializeField]
        private Toggle tglSkillType05;
        [SerializeField]
        private Toggle tglSkillType06;
        [SerializeField]
        private Toggle tglSkillType07;
        [SerializeField]
        private Toggle tglSkillType08;
        [SerializeField]
        private Toggle tglSkillType09;
        [SerializeField]
        private Toggle tglSkillType10;
        [SerializeField]
        private Toggle tglSkillType11;
        [SerializeField]
        private Button btnReset;
        [SerializeField]
        private Dropdown drdSort;
        [SerializeField]
        private Button btnSubmit;

        /// <summary>
        /// All eighteen toggles, used only by OnAllOn to switch them on together.
        /// </summary>
        private List<Toggle> tglList = new List<Toggle>();
        /// <summary>
        /// While true, UpdateFilter ignores toggle events; MakeToggleStatus and OnAllOn set it
        /// around their own toggle writes.
        /// </summary>
        private bool disableValueChanged;
        #endregion

        protected override void Start()
        {
            base.Start();

            // Filled in Start, which runs once, so the list does not grow on reopen.
            tglList.Add(tglAttr01);
            tglList.Add(tglAttr02);
            tglList.Add(tglAttr03);
            tglList.Add(tglRare01);
            tglList.Add(tglRare02);
            tglList.Add(tglRare03);
            tglList.Add(tglRare04);
            tglList.Add(tglSkillType01);
            tglList.Add(tglSkillType02);
            tglList.Add(tglSkillType03);
            tglList.Add(tglSkillType04);
            tglList.Add(tglSkillType05);
            tglList.Add(tglSkillType06);
            tglList.Add(tglSkillType07);
            tglList.Add(tglSkillType08);
            tglList.Add(tglSkillType09);
            tglList.Add(tglSkillType10);
            tglList.Add(tglSkillType11);

            // fire, water , wind
            tglAttr01.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 10, ObservableUserData.FillterAttrType));
            tglAttr02.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 20, ObservableUserData.FillterAttrType));
            tglAttr03.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 30, ObservableUserData.FillterAttrType));

            // rare
            tglRare01.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 1, ObservableUserData.FillterRare));
            tglRare02.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 2, ObservableUserData.FillterRare));
            tglRare03.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 3, ObservableUserData.FillterRare));
            tglRare04.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 4, ObservableUserData.FillterRare));

            // Skill-type values 10 to 110 match the keys of
            // BattleRegulationConfirmComponentCardType's toggle map.
            tglSkillType01.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 10, ObservableUserData.FillterSkillType));
            tglSkillType02.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 20, ObservableUserData.FillterSkillType));
            tglSkillType03.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 30, ObservableUserData.FillterSkillType));
            tglSkillType04.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 40, ObservableUserData.FillterSkillType));
            tglSkillType05.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 50, ObservableUserData.FillterSkillType));
            tglSkillType06.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 60, ObservableUserData.FillterSkillType));
            tglSkillType07.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 70, ObservableUserData.FillterSkillType));
            tglSkillType08.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 80, ObservableUserData.FillterSkillType));
            tglSkillType09.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 90, ObservableUserData.FillterSkillType));
            tglSkillType10.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 100, ObservableUserData.FillterSkillType));
            tglSkillType11.onValueChanged.AsObservable().Subscribe(b => UpdateFilter(b, 110, ObservableUserData.FillterSkillType));

            // Reset clears all three filters but leaves the sort order unchanged.
            btnReset.OnClickAsObservable().Subscribe(_ => OnAllOn());
            btnSubmit.OnClickAsObservable().Subscribe(_ =>
            {
                // The callback runs before Close, while the window is still open; the filters were
                // already written as the toggles changed.
                DoSubmitDelegate(true);
                Close();
            });
            // The dropdown index is cast straight to SortType, so the option order built in
            // MakeDropDownItems must follow that enum.
            drdSort.onValueChanged.AsObservable().Subscribe(idx => ObservableUserData.SortType = (CardList.SortType)idx);

            Singleton<WindowsManager>.Instance.Add(this);
            this.gameObject.SetActive(false);
        }

        private void MakeDropDownItems()
        {
            // Options are built only on the first open; later opens keep them.
            if (drdSort.options.Count > 0)
            {
                return;
            }

            // Eight options, indices 0 to 7, each label taken from master text.
            Dropdown.OptionData item = new Dropdown.OptionData(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_SEARCH_CARD_SORT_01));
            drdSort.options.Add(item);
            item = new Dropdown.OptionData(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_SEARCH_CARD_SORT_02));
            drdSort.options.Add(item);
            item = new Dropdown.OptionData(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_SEARCH_CARD_SORT_03));
            drdSort.options.Add(item);
            item = new Dropdown.OptionData(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_SEARCH_CARD_SORT_04));
            drdSort.options.Add(item);
            item = new Dropdown.OptionData(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_SEARCH_CARD_SORT_05));
            drdSort.options.Add(item);
            item = new Dropdown.OptionData(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_SEARCH_CARD_SORT_06));
            drdSort.options.Add(item);
            item = new Dropdown.OptionData(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_SEARCH_CARD_SORT_07));
            drdSort.options.Add(item);
            item = new Dropdown.OptionData(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_SEARCH_CARD_SORT_08));
            drdSort.options.Add(item);
            // RefreshShownValue updates the caption, since the options were added to the list
            // directly.
            drdSort.value = 0;
            drdSort.RefreshShownValue();
        }

        private void MakeToggleStatus()
        {
            // A toggle is on when its value is not excluded; e.g. FillterRare [2] leaves tglRare02
            // off and the other three rarity toggles on.
            disableValueChanged = true;
            tglAttr01.isOn = !ObservableUserData.FillterAttrType.Contains(10);
            tglAttr02.isOn = !ObservableUserData.FillterAttrType.Contains(20);
            tglAttr03.isOn = !ObservableUserData.FillterAttrType.Contains(30);
            tglRare01.isOn = !ObservableUserData.FillterRare.Contains(1);
            tglRare02.isOn = !ObservableUserData.FillterRare.Contains(2);
            tglRare03.isOn = !ObservableUserData.FillterRare.Contains(3);
            tglRare04.isOn = !ObservableUserData.FillterRare.Contains(4);
            tglSkillType01.isOn = !ObservableUserData.FillterSkillType.Contains(10);
            tglSkillType02.isOn = !ObservableUserData.FillterSkillType.Contains(20);
            tglSkillType03.isOn = !ObservableUserData.FillterSkillType.Contains(30);
            tglSkillType04.isOn = !ObservableUserData.FillterSkillType.Contains(40);
            tglSkillType05.isOn = !ObservableUserData.FillterSkillType.Contains(50);
            tglSkillType06.isOn = !ObservableUserData.FillterSkillType.Contains(60);
            tglSkillType07.isOn = !ObservableUserData.FillterSkillType.Contains(70);
            tglSkillType08.isOn = !ObservableUserData.FillterSkillType.Contains(80);
            tglSkillType09.isOn = !ObservableUserData.FillterSkillType.Contains(90);
            tglSkillType10.isOn = !ObservableUserData.FillterSkillType.Contains(100);
            tglSkillType11.isOn = !ObservableUserData.FillterSkillType.Contains(110);
            // Not guarded by disableValueChanged, but the dropdown handler then writes back the
            // same SortType it read.
            drdSort.value = (int)ObservableUserData.SortType;
            disableValueChanged = false;
        }

        /// <summary>
        /// Dropdown options are made before the toggle status so the stored sort index has an
        /// option to select; the four star sprites load asynchronously and may appear after the
        /// window opens.
        /// </summary>
        protected override void BeforeOpen(VoidItem item)
        {
            "CardUI/Star/ui_game_deck_star01".LoadAssetAsObservable<Sprite>(true).Subscribe(obj => { imgRare01.sprite = obj; });
            "CardUI/Star/ui_game_deck_star02".LoadAssetAsObservable<Sprite>(true).Subscribe(obj => { imgRare02.sprite = obj; });
            "CardUI/Star/ui_game_deck_star03".LoadAssetAsObservable<Sprite>(true).Subscribe(obj => { imgRare03.sprite = obj; });
            "CardUI/Star/ui_game_deck_star04".LoadAssetAsObservable<Sprite>(true).Subscribe(obj => { imgRare04.sprite = obj; });

            MakeDropDownItems();
            MakeToggleStatus();
        }

        /// <summary>
        /// Turns every filter back on: the lists are cleared first, then the toggles are set with
        /// events suppressed, so no sound plays and no value is re-added.
        /// </summary>
        private void OnAllOn()
        {
            disableValueChanged = true;
            ObservableUserData.FillterAttrType.Clear();
            ObservableUserData.FillterRare.Clear();
            ObservableUserData.FillterSkillType.Clear();
            tglList.ForEach(t => t.isOn = true);
            disableValueChanged = false;
        }

        /// <summary>
        /// Handles one toggle event: off adds the value to the excluded list once and plays
        /// SE_UI_SYSEM_ON00, while on removes it and plays SE_UI_SYSEM_OFF00.
        /// </summary>
        private void UpdateFilter(bool on, int value, List<int> filtered)
        {
            // Skips programmatic writes from MakeToggleStatus and OnAllOn, so neither the lists
            // nor the sounds change.
            if (disableValueChanged)
            {
                return;
            }

            if (!on)
            {
                // The Contains check keeps each value at most once, so the single Remove below
                // fully re-includes it.
                if (!filtered.Contains(value))
                {
                    filtered.Add(value);
                }
                Singleton<MainControl>.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_SYSEM_ON00);
            }
            else
            {
                filtered.Remove(value);
                Singleton<MainControl>.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_SYSEM_OFF00);
            }
        }

    }
}
