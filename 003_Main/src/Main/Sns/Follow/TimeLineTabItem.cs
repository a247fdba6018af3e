/*
 * Plain data for one timeline tab, which TimeLineTab.SetData reads to set its label, selection,
 * new, invite, lock and main-guild markers.
 */
namespace Main.Sns.Follow
{
    public class TimeLineTabItem
    {
        public ETimeLineTabType type;
        public string name;
        public int tabIndex;
        public bool isSelected;
        public bool isNew;
        public bool isInvite;
        public bool isLocked;
        public structure.Guild guild;

        public enum ETimeLineTabType
        {
            Private,
            Guild
        }
    }
}
