/*
 * Declares the challenge panel list and the serializable item that holds one challenge panel's
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
namespace Main.Battle.Single
{
    /// <summary>
    /// Adds no members; it binds ChallengePanel components to ChallengePanelItem data.
    /// </summary>
    class ChallengeList : Common.FixedListPanel<ChallengePanel, ChallengePanelItem> { 
    }

    [System.Serializable]
    public class ChallengePanelItem {
        public bool rightEnd;
        public bool bottomEnd;
        public int rewardId;
        //英雄ID
        public int challengeHeroId;
        public int challengeNo;
        public bool isLock;
        public structure.SingleChallenge.State state;
        public bool exeAnimFlash;
        public bool exeAnimBingo;
        
    }
}
