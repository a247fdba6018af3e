/*
 * Holds one row of the prize-winner list: either a title row with only Title set, or a winner row
 * with the reward record, reward id, winner name and image path. Neither constructor sets Profile
 * or Follow, and Height serves the variable-height layout.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;

using UniRx;
using UIWidgets;
using common = common;

namespace Main.Competition {
	[Serializable]
	public class CompePrizeWinnerItem : IItemHeight {
		public bool IsTitle;
		public string Title;
		public AcMasterDataCompeRewardRecord CompeReward;
		public int RewardId;
		public string WinnerName;
		public string WinnerImagePath;
		public structure.Profile Profile;
		public bool Follow;

		public CompePrizeWinnerItem(string aTitle) {
			IsTitle = true;
			Title = aTitle;
		}

		public CompePrizeWinnerItem(AcMasterDataCompeRewardRecord aCompeReward, int aRewardId, string aWinnerName, string aWinnerImagePath) {
			IsTitle = false;
			CompeReward = aCompeReward;
			RewardId = aRewardId;
			WinnerName = aWinnerName;
			WinnerImagePath = aWinnerImagePath;
		}

		[SerializeField]
		public float Height { get; set; }
	}
}
