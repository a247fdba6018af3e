/*
 * Holds the data and row height for one reward box list entry: a reward entry starts at 270 and a
 * highlight entry of the given Type at 230, with HeightOrig and Height set equal.
 */
using System;

using UIWidgets;


using structure;
using message;

namespace Main.Sns.RewardBox {
	//===============================================
	[Serializable]
	//===============================================
	public class RewardBoxItem : IItemHeight
	{
		/// <summary>
		/// Set to Reward by the rewardBox constructor, and taken from its argument by the other
		/// constructor.
		/// </summary>
		public Type m_Type;
		public structure.RewardBox rewardBox;
		public ResGetHighlight highlight;

		//===============================================
		public RewardBoxItem(structure.RewardBox _rewardBox)
		{
			m_Type = Type.Reward;
			rewardBox = _rewardBox;

			float orig = 270f;
			HeightOrig = Height = orig;
		}

		//===============================================
		public RewardBoxItem(Type type, ResGetHighlight _highlight)
		{
			m_Type = type;
			highlight = _highlight;

			float orig = 230f;
			HeightOrig = Height = orig;
		}

		//===============================================
		public float HeightOrig								{ get; set; }
		public float Height									{ get; set; }

		public enum Type
		{
			Reward = 0,
			LoginReward,
			PrimeReward,
		}
	}
}
