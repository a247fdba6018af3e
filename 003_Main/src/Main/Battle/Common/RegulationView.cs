/*
 * The regulation screen, with a custom tab (index 0) and an official tab (index 1) over one shared
 * RegulationPanel. Show sets the edit mode, switches the regulation holder, picks which buttons
 * appear, and opens the tab last used for that mode. Tab clicks swap the panel contents and
 * remember each tab's scroll position. In Custom mode, the start buttons record the chosen tab and
 * open the custom room view. In the other mode, submit records the tab, applies the current holder
 * and goes back.
 */
using UnityEngine;
using UnityEngine.UI;
using common;
using Main.Common;
using UniRx;
using Main.CacheData;
using Main.Battle.Custom;

namespace Main.Battle.Common
{
    public class RegulationView : MainContentView
    {
        [SerializeField]
        RegulationPanel panel;

        [SerializeField]
        TabButton[] btnTab;

        [SerializeField]
        Button btnStart;

        [SerializeField]
        Button btnStartAsAudiance;

        [SerializeField]
        Button btnSubmit;

        [SerializeField]
        ScrollRect scrollRect;

		[SerializeField]
		CustomRoomView custoRoomView;

        /// <summary>
        /// Stays at -1 until a tab is activated, then holds 0 for custom or 1 for official.
        /// </summary>
        int currentTabIndex = -1;
        /// <summary>
        /// One saved scroll position per tab, created in Start with the value 1, which means the
        /// top.
        /// </summary>
        float[] verticalNormalizedPosition;

        [System.Serializable]
        public struct TabButton
        {
            public Button button;
            public GameObject selected;
        }

        ObservableUserData.EBattleRegulationEditType m_editType;

        protected override void Start()
        {
            base.Start();

            // Before jumping to tab 0's saved position, the tab-0 click stores the current
            // position as tab 1's, since the view was showing tab 1.
            btnTab[0].button.OnClickAsObservable().Subscribe(_ => {
                _activateCustomRegulation();
                verticalNormalizedPosition[1] = scrollRect.verticalNormalizedPosition;
                scrollRect.verticalNormalizedPosition = verticalNormalizedPosition[0];
            });

            btnTab[1].button.OnClickAsObservable().Subscribe(_ => {
                _activateOfficialRegulation();
                verticalNormalizedPosition[0] = scrollRect.verticalNormalizedPosition;
                scrollRect.verticalNormalizedPosition = verticalNormalizedPosition[1];
            });

            btnStart.OnClickAsObservable().Subscribe(_ => {
                MainControl.Instance.Args().JoinRoomAsAudience = false;
                // The official flag comes from whichever tab is open when start is pressed.
                MainControl.Instance.Args().UseOfficialBattleRegulation = currentTabIndex == 1;
                custoRoomView.Show();
            });

            btnStartAsAudiance.OnClickAsObservable().Subscribe(_ => {
                MainControl.Instance.Args().JoinRoomAsAudience = true;
                MainControl.Instance.Args().UseOfficialBattleRegulation = currentTabIndex == 1;
                custoRoomView.Show();
            });

            // Submit saves the open tab as the competition choice, then applies the edited holder
            // before leaving.
            btnSubmit.OnClickAsObservable().Subscribe(_ => {
                MainControl.Instance.Args().UseOfficialBattleRegulationCompe = currentTabIndex == 1;
                ObservableUserData.BattleRegulationHolderCurrent.Apply();
                Back();
            });

            verticalNormalizedPosition = new float[btnTab.Length];
            for (int i = 0; i < btnTab.Length; i ++)
            {
                verticalNormalizedPosition[i] = 1f;
            }

            // Only Custom mode records the open tab when going back. In other modes, the flag is
            // left as it was.
            OnViewBack.AsObservable().Subscribe(_ => {
                if(m_editType == ObservableUserData.EBattleRegulationEditType.Custom)
                {
                    MainControl.Instance.Args().UseOfficialBattleRegulation = currentTabIndex == 1;
                }
            });
        }

        [EnumAction(typeof(ObservableUserData.EBattleRegulationEditType))]
        public void Show(int type)
        {
            Show((ObservableUserData.EBattleRegulationEditType)type);
        }
        
        public void Show(ObservableUserData.EBattleRegulationEditType type)
        {
            m_editType = type;
            // The holder is switched before a tab is activated, so the panel reads regulations for
            // this mode.
            ObservableUserData.BattleRegulationSwitchHolder(type);

            bool isCustom = type == ObservableUserData.EBattleRegulationEditType.Custom;
            btnStart.gameObject.SetActive(isCustom);
            btnStartAsAudiance.gameObject.SetActive(isCustom);
            btnSubmit.gameObject.SetActive(!isCustom);

            hideCloseAllButton = !isCustom;

            // && binds tighter than ||, so the official tab opens when the mode is Custom with
            // UseOfficialBattleRegulation set, or another mode with
            // UseOfficialBattleRegulationCompe set.
            if(isCustom && MainControl.Instance.Args().UseOfficialBattleRegulation || !isCustom && MainControl.Instance.Args().UseOfficialBattleRegulationCompe)
            {
                _activateOfficialRegulation();
            }
            else
            {
                _activateCustomRegulation();
            }

            Show();
        }

        void _activateCustomRegulation()
        {
            // The panel is filled first, then the tab highlight is set. The active tab's button is
            // disabled so it cannot be clicked again.
            panel.SetCustomRegulation(m_editType);
            currentTabIndex = 0;
            btnTab[0].selected.SetActive(true);
            btnTab[0].button.interactable = false;
            btnTab[1].selected.SetActive(false);
            btnTab[1].button.interactable = true;
        }

        void _activateOfficialRegulation()
        {
            panel.SetOfficialRegulation(m_editType);
            currentTabIndex = 1;
            btnTab[0].selected.SetActive(false);
            btnTab[0].button.interactable = true;
            btnTab[1].selected.SetActive(true);
            btnTab[1].button.interactable = false;
        }
    }
}
