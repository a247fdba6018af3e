using UnityEngine;
using Xunit;

// The game's core classes: a master table and a text table loading their shipped JSON through the
// base loader, and the MonoBehaviour singleton.
[Collection("Engine")]
public class CoreTests
{
	static void StepUntil(System.Func<bool> done, int maxFrames = 300)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			EngineHost.Step();
		}
	}

	[Fact]
	public void HeroTableLoadsShippedJsonAndFindsHero40()
	{
		EngineHost.Reset();
		AcMasterDataHero table = Singleton<AcMasterDataHero>.Instance;

		StepUntil(() => table.IsReady());

		Assert.True(table.IsReady());
		AcMasterDataHeroRecord hero = AcMasterDataHero.GetById(40);
		Assert.NotNull(hero);
		Assert.Equal("mk00", hero.file);
		Assert.Null(AcMasterDataHero.GetById(41));
	}

	[Fact]
	public void TextIsLookedUpByItsTextId()
	{
		EngineHost.Reset();
		Singleton<AcMasterDataText>.Instance.name = "texts";
		EngineHost.Step();

		AcMasterDataText.RequestLoad(TEXT_GROUP_INDEX.NETWORK);
		StepUntil(() => AcMasterDataText.IsTextReady(TEXT_GROUP_INDEX.NETWORK));

		Assert.Equal("リトライ", AcMasterDataText.GetText(TEXT_ID_NETWORK.TX_NETWORK_DIALOG_RETRY));
	}

}
