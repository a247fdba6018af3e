/*
 * Renders one timeline tab from a TimeLineTabItem and forwards clicks on it to the TimeLineView.
 * TimeLineTabList fills a fixed panel of these tabs by handing each item to its component's
 * SetData.
 */
namespace Main.Sns.Follow
{
    using Logic;
    using Main.Common;
    using Network.WebSocket;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class TimeLineTab : FixedListPanelComponent<TimeLineTabItem>
    {
        [SerializeField]
        private TimeLineView m_timeLineView;
        [SerializeField]
        private Button m_btnTab;
        [SerializeField]
        private Text m_txtTabName;
        [SerializeField]
        private GameObject m_goSelect;
        [SerializeField]
        private GameObject m_goNew;
        [SerializeField]
        private GameObject m_goInvite;
        [SerializeField]
        private GameObject m_goLock;
        [SerializeField]
        private GameObject m_goMain;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            // Each click subscribes to the view's tab observable, which is what makes the tab
            // switch run; the item passed is the one from the latest SetData.
            this.m_btnTab.OnClickAsObservable().Subscribe<Unit>(_ =>
            {
                this.m_timeLineView.OnClickTabAsObservable(this.Item).Subscribe<Unit>();
            });
        }

        public override void SetData(TimeLineTabItem item)
        {
            this.Item = item;
            // The selected or locked tab cannot be clicked, so clicking the current tab never
            // starts another switch.
            this.m_btnTab.interactable = !this.Item.isSelected && !this.Item.isLocked;
            this.m_txtTabName.text = this.Item.name;
            this.m_goSelect.SetActive(item.isSelected);
            this.m_goNew.SetActive(item.isNew);
            this.m_goInvite.SetActive(item.isInvite);
            this.m_goLock.SetActive(item.isLocked);
            // The main-guild marker needs a guild; a tab whose guild is null never shows it.
            this.m_goMain.SetActive(item.guild != null && item.guild.isMainGuild);
        }
    }

    internal class TimeLineTabList : FixedListPanel<TimeLineTab, TimeLineTabItem>
    {
        protected override void SetData(TimeLineTab component, TimeLineTabItem item)
        {
            component.SetData(item);
        }
    }
}
