/*
 * One serializable row of the mission list: the mission, its top and last flags, and the row
 * Height required by IItemHeight.
 */
using structure;
using UIWidgets;

namespace Main.Sns.Mission
{
    /// <summary>
    /// SNS mission item class
    /// </summary>
    [System.Serializable]
    public class MissionItem : IItemHeight
    {
        public bool isTop = false;

        public structure.Mission mission;

        public bool isLast = false;

        public float Height { get; set; }
    }
}
