namespace Main.Zalvaza.HeroGacha
{
	/// <summary>
	/// ガチャ候補。
	/// </summary>
	[System.Serializable]
	public class GachaItem
	{
		/// <summary>
		/// ガチャID。
		/// </summary>
		public int gachaId;

		/// <summary>
		/// 演出パターン。
		/// </summary>
		public int pattern;

		/// <summary>
		/// 演出を再生可能か。
		/// </summary>
		public bool playable;
	}
}
