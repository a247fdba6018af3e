/*
 * Builds the ticket list from all ticket master records, filtered to one ticket type and joined
 * with the player's ticket holdings.
 */
using Main.CacheData;
using Main.Common;
using structure;

namespace Main.Zalvaza.HeroGacha
{
    class TicketList : FixedListPanel<TicketComponent, TicketItem>
    {
        protected override void SetData(TicketComponent component, TicketItem item)
        {
            component.SetData(item);
        }

        /// <summary>
        /// チケット情報のTicketデータからセットする
        /// </summary>
        /// <returns>結果</returns>
        public bool SetData(bool isHeroTicket)
        {
            // isHeroTicket true keeps type 30 records and false keeps type 40. A held ticket
            // appears when display is 1 or its count is non-zero, so owned tickets show even when
            // display is off. A ticket the player does not hold appears only when display is 1,
            // with count 0.
            DataSource.Clear();

            AcMasterDataTicket.Instance.GetAllRecords().ForEach(record =>
            {
                TicketInfo ticketInfo = ObservableUserData.Ticket.Get(record.ticket_id);
                // 指定された種類のチケットのみを表示する
                if (isHeroTicket && record.ticket_type == 30 || !isHeroTicket && record.ticket_type == 40)
                {
                    if (ticketInfo != null)
                    {
                        // 開示フラグ or 所持数
                        if (record.display == 1 || ticketInfo.count != 0)
                        {
                            TicketItem item = new TicketItem();
                            item.ticketId = ticketInfo.id;
                            item.count = ticketInfo.count;
                            DataSource.Add(item);
                        }
                    }
                    else
                    {
                        // 開示フラグのみ
                        if (record.display == 1)
                        {
                            TicketItem item = new TicketItem();
                            item.ticketId = record.ticket_id;
                            item.count = 0;
                            DataSource.Add(item);
                        }
                    }
                }
            });

            // Returns true when nothing matched, and UpdateItems runs only when at least one item
            // was added.
            bool b = DataSource.Count <= 0;
            if (!b)
            {
                UpdateItems();
            }
            return b;
        }
    }
}
