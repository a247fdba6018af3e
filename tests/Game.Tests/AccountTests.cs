/*
 * Plays the account and gacha menus through Play's text commands and checks the results in
 * ObservableUserData, in MainControl's current view, in the scene tree and in play.Log. Each test
 * holds a Play in a using block, logs in a seeded player where it needs the main menu, and moves
 * between views with Show. The Engine collection makes xUnit run these tests one after another
 * with the other classes in it, because they all read the same static state, such as
 * MainControl.instance.
 */
using System.Linq;
using Main;
using Main.CacheData;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The account jobs (name and icon, chat phrases, stats, decks), the gacha jobs (card and hero draws,
// main hero and costume, hero medals) and Boot's hero pick, typed as README's user types them.
[Collection("Engine")]
public class AccountTests
{
	/// <summary>
	/// A #n suffix picks the nth sibling of that name, and unsuffixed paths give the first. As
	/// noted below, FirstCard's #2 skips the rank header.
	/// </summary>
	const string CardGacha = "/Main/FooterMenu/topViewGacha/cardGachaList/Container/DefaultItem(Clone)";
	const string HeroGacha = "/Main/FooterMenu/topViewGacha/heroGachaList/Container/DefaultItem(Clone)";
	const string FirstCard = "/Main/FooterMenu/topViewCard/CardList/Container/DefaultItem(Clone)#2";   // the first card row, under its rank header

	/// <summary>Taps, then lets the game run a second (a dialog or window opening, a request answered).</summary>
	static string Tap(string obj)
	{
		// The tap's own output is returned rather than the wait's, so callers can look in it for
		// the "can't be tapped now" refusal.
		var output = Run("tap " + obj);
		Run("wait 1");
		return output;
	}

	static string View()
	{
		// MainControl.instance and CurrentView are read without a null check, so this is only
		// polled while a view exists. The trial test checks both itself before calling it.
		return MainControl.instance.CurrentView.name;
	}

	static void Show(string button, string view)
	{
		// The wait that matters is for the view, not a fixed second. Until polls for the name, and
		// one more second lets the view finish coming in before the next tap.
		Run("tap " + button);
		Until(() => View() == view, view);
		Run("wait 1");
	}

	/// <summary>A player of the stand-in server with that much money and as many tickets and free medals.</summary>
	static Play Player(int money, int tickets)
	{
		// The player is added here rather than named to the constructor, so its money and tickets
		// are seeded before Login and the login already finds them.
		var play = new Play();
		lock (play.Server.State)
		{
			int id = play.Server.State.AddPlayer("PLAYER02", "PLAYER02", 100, 1000, 3000);
			play.Server.State.GiveMoney(id, money);
			play.Server.State.GiveTickets(id, tickets);
		}
		play.Login("PLAYER02");
		return play;
	}

	[Fact]
	public void ProfileIsSavedWithANewNameAndIconAndAnEmptyNameCannotBeSent()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Show("btnProfile", "ProfileView");
			// Typing with no text leaves the name empty, and the output of the submit tap shows
			// that the tap is refused.
			Run("type /Main/ProfileView/nameField");
			Assert.Contains("can't be tapped now", Run("tap /Main/ProfileView/btnSubmit"));
			// Submit stays refused with icon #2 picked and the name still empty. Item #2 is also
			// what gives iconNo 2 below.
			Tap("/Main/ProfileView/ProfileIconList/Container/DefaultItem(Clone)#2/btnSelect");
			Assert.Contains("can't be tapped now", Run("tap /Main/ProfileView/btnSubmit"));
			Run("type /Main/ProfileView/nameField Bob");
			Tap("/Main/ProfileView/ProfileIconList/Container/DefaultItem(Clone)#2/btnSelect");
			Run("tap /Main/ProfileView/btnSubmit");
			Until(() => play.Log.Contains("プロフィールを保存しました。"), "the saved dialog");
			Assert.Equal("Bob", ObservableUserData.User.name);
			Assert.Equal(2, ObservableUserData.User.iconNo);
			Assert.Contains("ReqUpdateProfile", play.Log);
		}
	}

	[Fact]
	public void PhraseSlotIsChangedAndSavedOnLeaving()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Show("btnPhrase", "PhraseSlotView");
			Assert.Equal(new[] { 1, 2, 3, 4, 11, 12, 13, 14 }, ObservableUserData.PhraseList.List());
			Show("/Main/PhraseSlotView/phraseAllSlot/Container/DefaultItem(Clone)/btnSelect", "PhraseListView");
			Run("tap /Main/PhraseListView/TabButtonPanel/tab1");
			Run("tap /Main/PhraseListView/PhraseList/Container/DefaultItem(Clone)/btnSelect");
			Until(() => View() == "PhraseSlotView", "the slots again");
			// The save is only awaited after leaving through the back button's handler. After
			// that, the first slot reads 11 instead of 1.
			Run("call Main MainControl.OnClickBackButton");
			Until(() => ObservableUserData.User.phrase.FirstOrDefault() == 11, "the slots saved");
			Assert.Contains("ReqUpdateProfile", play.Log);
		}
	}

	[Fact]
	public void AccountViewListsLevelPerks()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Show("btnAccount", "AccountView");
			// transform.childCount counts every child, whether active or not. This differs from
			// Count in BattleMenuTests, which counts only active children.
			Assert.Equal(10, Find("/Main/AccountView/RightPanel/Container").transform.childCount);
		}
	}

	[Fact]
	public void CardFilterHidesUntickedRarityAndACardIsPutIntoADeckAndItsTrialReturnsToTheCardMenu()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Show("btnCard", "topViewCard");   // opened first, it loads the cards' texts itself
			// Tapping a card opens its edit window under the row. Open or folded is read from the
			// LayoutElement.preferredHeight of CardParamPanel, which is 0 when folded.
			Tap(FirstCard + "/cardListRow/Container/DefaultItem(Clone)#2/btnSelect");
			Tap(FirstCard + "/cardListRow/Container/DefaultItem(Clone)#2/btnSelect");   // the first card opened in the row folds when tapped again
			Assert.Equal(0f, Find(FirstCard + "/m_CardEditWindowPrefab(Clone)/CardParamPanel").GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight);
			Tap(FirstCard + "/cardListRow/Container/DefaultItem(Clone)#2/btnSelect");   // and opens again
			Assert.NotEqual(0f, Find(FirstCard + "/m_CardEditWindowPrefab(Clone)/CardParamPanel").GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight);
			Assert.Equal("カード100001", Find(FirstCard + "/m_CardEditWindowPrefab(Clone)/CardParamPanel/txtCardName").GetComponent<UnityEngine.UI.Text>().text);
			Tap(FirstCard + "/cardListRow/Container/DefaultItem(Clone)#1/btnSelect");   // 110001, not owned yet: shown, not changed
			Assert.Equal("カード110001", Find(FirstCard + "/m_CardEditWindowPrefab(Clone)/CardParamPanel/txtCardName").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Contains("can't be tapped now", Run("tap " + FirstCard + "/m_CardEditWindowPrefab(Clone)/btnChange"));
			Show("btnGacha", "topViewGacha");
			// Owned copies are summed before the draw, so the check holds whatever the player
			// started with: one draw adds exactly one.
			int before = ObservableUserData.Card.List().Sum(c => c.count);
			Tap(CardGacha + "/btnPlay1");   // the card the player lacks
			Until(() => View() == "CardGachaResultView", "the card drawn");
			Assert.Equal(before + 1, ObservableUserData.Card.List().Sum(c => c.count));
			Run("wait 2");
			Show("btnCard", "topViewCard");
			Tap("btnFilter");
			Run("toggle /Main/WindowsManager/CardFilter/tglRare02 off");
			Tap("/Main/WindowsManager/CardFilter/btnSubmit");
			// DataSource is read once here, but SelectMany and Select are deferred and run again
			// at each assertion below. That is how this one variable checks every filter pass.
			var listed = Find("/Main/FooterMenu/topViewCard/CardList").GetComponent<Main.Account.DeckEdit.CardList>().DataSource.SelectMany(r => r.items).Select(c => c.cardId);
			Assert.Equal(new[] { 100001, 110001, 120001 }, listed.OrderBy(id => id));   // the ★2 cards hidden
			Tap("btnFilter");
			Run("toggle /Main/WindowsManager/CardFilter/tglRare02 on");
			Run("toggle /Main/WindowsManager/CardFilter/tglAttr01 off");
			Tap("/Main/WindowsManager/CardFilter/btnSubmit");
			// Five cards in all. Hiding ★2 left three, so 120002 and one other card are ★2. Hiding
			// fire drops 100001 and that same other card, so that card is both ★2 and fire.
			Assert.Equal(new[] { 110001, 120001, 120002 }, listed.OrderBy(id => id));   // the fire cards hidden
			Tap("btnFilter");
			Run("toggle /Main/WindowsManager/CardFilter/tglAttr01 on");
			Run("toggle /Main/WindowsManager/CardFilter/tglSkillType01 off");
			Tap("/Main/WindowsManager/CardFilter/btnSubmit");
			Assert.Empty(listed);   // every card has the one skill, of that type
			Tap("btnFilter");
			Run("toggle /Main/WindowsManager/CardFilter/tglSkillType01 on");
			Tap("/Main/WindowsManager/CardFilter/btnSubmit");
			Assert.Equal(5, listed.Count());
			// This is card 110001, owned since the draw. Once slot #2 of the change window is
			// picked, it ends up in card2 of deck 0.
			Tap(FirstCard + "/cardListRow/Container/DefaultItem(Clone)/btnSelect");
			Tap(FirstCard + "/m_CardEditWindowPrefab(Clone)/btnChange");
			Assert.Contains("can't be tapped now", Run("tap /Main/WindowsManager/ChangeDeckCard/btnSubmit"));
			Tap("/Main/WindowsManager/ChangeDeckCard/cardList/Container/DefaultItem(Clone)#2/btnSelect");
			Tap("/Main/WindowsManager/ChangeDeckCard/btnSubmit");
			Show("btnHome", "topViewHome");
			// Split gives three parts once "ReqSetDeckList ->" appears twice in play.Log, so this
			// waits for the second such line.
			Until(() => play.Log.Split("ReqSetDeckList ->").Length == 3, "the decks saved");
			Assert.Equal(110001, ObservableUserData.Deck.Get(0).card2);

			Show("btnCard", "topViewCard");
			Tap(FirstCard + "/cardListRow/Container/DefaultItem(Clone)/btnSelect");
			// Run is used rather than Tap because the trial leaves the Main scene. The test waits
			// on the scene name instead, for up to 30 seconds.
			Run("tap " + FirstCard + "/m_CardEditWindowPrefab(Clone)/btnTrial");
			Until(() => SceneManager.GetActiveScene().name == "Game", "the trial battle", 30);
			Assert.Equal(AcGameStatus.EBattleMode.Trial, Singleton<AcGameStatus>.Instance.battleMode);
			// Each link is checked for null so that the polling does not throw while the Game
			// scene is still being built.
			Until(() => Find("Game") != null && Find("Game").GetComponent<AcBattleManagerTrial>() != null
				&& Find("Game").GetComponent<AcBattleManagerTrial>().IsGameRunning, "the trial running", 30);
			Run("tap AcBattleGuiMenuButton");
			Run("wait 1");
			Run("tap btnExit");
			// MainControl and its view are null while Main loads, so both are checked before View
			// reads them.
			Until(() => SceneManager.GetActiveScene().name == "Main" && MainControl.instance != null && MainControl.instance.CurrentView != null
				&& View() == "topViewCard", "the card menu again", 60);
		}
	}

	[Fact]
	public void MultiCardDrawShowsThreeCardsAndAgainDrawsAgain()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Show("btnGacha", "topViewGacha");
			Show(CardGacha + "/btnPlay2", "MultipleGachaResultView");
			Assert.Equal(3, MainControl.instance.Args().ResPlayCardGacha.forEffect.Count);
			Assert.Equal(3, Find("/Main/MultipleGachaResultView/MultipleGachaCardPanel/Container").transform.childCount);
			var first = MainControl.instance.Args().ResPlayCardGacha;
			Run("tap btnAgain");
			Until(() => MainControl.instance.Args().ResPlayCardGacha != first, "the second draw");
			// Two draws of three cards give a total_count of 6 on this new player.
			Assert.Equal(6, ObservableUserData.CardGacha.Get(1).total_count);
		}
	}

	[Fact]
	public void HeroDrawShowsItsResultAndAPaidDrawWithTooLittleMoneyOffersTheShop()
	{
		using (var play = Player(300, 0))
		{
			Show("btnGacha", "topViewGacha");
			Tap("btnHeroGacha");
			Tap(HeroGacha + "/btnPlay1");
			Tap("okButton");
			Until(() => View() == "GachaResultView", "the hero's result");
			Assert.Equal("ヒーロー10", Find("/Main/GachaResultView/txt00HeroName").GetComponent<UnityEngine.UI.Text>().text);
			Run("call Main MainControl.OnClickBackButton");
			Until(() => View() == "topViewGacha", "the gacha tab");
			Tap(HeroGacha + "/btnPlay1");   // no money left
			Until(() => play.Log.Contains("メダルが足りません。"), "the too-little-money dialog");
			// Money is 0 after one draw from 300, so that draw took all of it and the second draw
			// is short.
			Assert.Equal(0, ObservableUserData.User.Money());
			Show("okButton", "viewShop");
		}
	}

	[Fact]
	public void MainHeroIsSetFromItsProfileAndAMedalIsSet()
	{
		using (var play = Player(300, 1))
		{
			Show("btnGacha", "topViewGacha");
			Tap("btnHeroGacha");
			Tap(HeroGacha + "/btnPlay1");
			Tap("okButton");
			Until(() => View() == "GachaResultView", "the hero's result");
			Show("btnHero", "topViewHero");
			Show("/Main/FooterMenu/topViewHero/HeroListPanel/Container/DefaultItem(Clone)/selectButton", "HeroProfileView");
			// On hero 10's profile, medal0 is picked, decided and confirmed. Exactly one medal
			// must then be in its medalList.
			Tap("medal0");
			Tap("m_ButtonDecide");
			Tap("okButton");
			Until(() => play.Log.Contains("ReqSetHeroMedal -> ResSetHeroMedal"), "the medal set");
			Assert.Single(ObservableUserData.Hero.Get(10).medalList);
			Run("wait 1");   // the medal animation ends
			Run("call Main MainControl.OnClickBackButton");
			Until(() => ObservableUserData.User.mainHeroId == 10, "the main hero set");
			Assert.Contains("ReqSetHeroList", play.Log);
		}
	}

	[Fact]
	public void BootHeroPickedIsTheTrialBattlesHero()
	{
		// There is no Login here, so the test stays in the Boot scene, where the short SNO typed
		// below is refused.
		using (var play = new Play())
		{
			Run("wait 1");
			Run("type m_Sno Zed");
			Tap("Main");
			Assert.Contains("SNOを英数字7文字以上で入力してください", play.Log);   // refused: Boot's test user stays for the trial
			Tap("閉じる");
			// Item #2 of the hero list sets the trial hero to 20. The trial then loads that hero
			// as Hero_1, and its model is checked under it.
			Tap("m_heroButton");
			Run("tap /Boot/m_heroList/Container/DefaultItem(Clone)#2/m_button");
			Run("tap Trial");
			Assert.Equal(20, Singleton<AcGameStatus>.Instance.trialGame.heroId);
			Until(() => Find("Hero_1") != null && AcBattleController.IsGameRunning, "the trial's hero running", 30);
			Assert.NotNull(Find("/Hero_1/jt00_00_home(Clone)"));
		}
	}
}
