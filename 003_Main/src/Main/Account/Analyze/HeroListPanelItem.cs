/*
 * Data for one hero-list row: holds a hero master record.
 */
namespace Main.Account.Analyze {
	[System.Serializable]
	public class HeroListPanelItem
	{
		/// <summary>
		/// ヒーローmaster
		/// </summary>
		public AcMasterDataHeroRecord hero;
	}
}
