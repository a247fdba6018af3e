/*
 * Pairs one card master record with its skill record as a serializable item.
 */
using UnityEngine;

namespace Boot{
	[System.Serializable]
	public class CardItem {
		public AcMasterDataCardRecord card;
		public AcMasterDataCardSkillRecord skill;

	}
}
