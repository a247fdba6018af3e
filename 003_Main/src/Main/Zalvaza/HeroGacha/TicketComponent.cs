/*
 * Fills one ticket row with its name, owned count and icon. The icon is loaded by asset path
 * according to the master record's ticket_type, with one path for type 30 and another for type 40.
 * A missing record or any other type leaves the current sprite unchanged. Load subscriptions are
 * added to disposables.
 */
using System;
using UnityEngine;
using Main.Common;
using UnityEngine.UI;
using UniRx;

namespace Main.Zalvaza.HeroGacha
{
    public class TicketComponent : FixedListPanelComponent<TicketItem>
    {
        // チケットの名称
        [SerializeField]
        private Text txtName = null;

        // チケットの枚数
        [SerializeField]
        private Text txtCount = null;

        // ticketのアイコン
        [SerializeField] Image imgIcon;

        protected override void Start()
        {
            base.Start();
        }

        public override void SetData(TicketItem item)
        {
            this.Item = item;

            var ticket = AcMasterDataTicket.Instance.GetRecordById(item.ticketId);

            txtName.text = AcMasterDataUtility.GetTicketName(item.ticketId);
            // The count comes from the item, not the master record, so it is whatever TicketList
            // collected.
            txtCount.text = StringBufferTemporary.Sbt.ToString(item.count);

            if (ticket!=null && ticket.ticket_type == 30)
            {
                "Icon/ui_reward_type_0070".LoadAssetAsObservable<Sprite>().Subscribe(obj =>
                {
                    imgIcon.sprite = obj;
                }).AddTo(disposables);
            }
            else if (ticket != null && ticket.ticket_type == 40)
            {
                "Icon/ui_reward_type_0120".LoadAssetAsObservable<Sprite>().Subscribe(obj =>
                {
                    imgIcon.sprite = obj;
                }).AddTo(disposables);
            }
        }

    }
}
