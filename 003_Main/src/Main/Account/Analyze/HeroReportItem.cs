using UnityEngine;
namespace Main.Account.Analyze {
	/// <summary>
	/// Arrays are indexed by column. For textColor and textSize, index 0 is the normal style and
	/// index 1 is the best style.
	/// </summary>
	[System.Serializable]
	public class HeroReportItem
	{
		/// <summary>
		/// ヒーローmaster
		/// </summary>
		public AcMasterDataHeroRecord hero;

		/// <summary>
		/// デフォルトは[キル数][貫通回数][与ダメ][被ダメ][勝率]の５項目
		/// 未使用はnull
		/// </summary>
		public float?[] values;

		/// <summary>
		/// デフォルトは[キル数][貫通回数][与ダメ][被ダメ][勝率]の５項目
		/// 最高はtrue
		/// </summary>
		public bool[] bestFlags;

		/// <summary>
		/// 最高以外(false)、最高(true)で色分け
		/// </summary>
		public Color[] textColor;

		/// <summary>
		/// 最高以外(false)、最高(true)でサイズ分け
		/// </summary>
		public int[] textSize;
	}
}
