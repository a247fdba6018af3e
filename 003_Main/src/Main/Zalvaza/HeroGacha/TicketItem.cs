/*
 * Carries one ticket's ID and owned count from TicketList to TicketComponent.
 */
using System;

namespace Main.Zalvaza.HeroGacha
{
    [Serializable]
    public class TicketItem
    {
        //ガチャチケのID
        public int ticketId;

        // 枚数
        public int count;
    }
}
