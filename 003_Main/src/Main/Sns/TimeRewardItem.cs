/*
 * Per-slot data that TimeRewardComponent reads and changes in place: SetData, MakeWaiting and the
 * open flow all rewrite state and openDate.
 */
using System;
using message;
using structure;

namespace Main.Sns {
    [Serializable]
    public class TimeRewardItem
    {
		public int index;
        public bool isLocked;
        public TimeReward.State state;
        public DateTime startDate;
        public DateTime openDate;
        public TimeReward.Type type;
        public AttributeType attType;
        public TimeReward.ObtainBy obtainBy;
        
        public string imagePath;
    }
}
