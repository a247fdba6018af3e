using System;
using Main;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// A battle played to its end from Main as a user types it: the finish request, then the result
// screens back to Main.
[Collection("Engine")]
public class BattleResultTests
{
	static void ViewIs(string name)
	{
		Until(() => MainControl.instance != null && MainControl.instance.CurrentView != null && MainControl.instance.CurrentView.name == name, "the view " + name, 30);
		Run("wait 1");
	}

	static void Shown(string name, double seconds = 30)
	{
		Until(() => Find(name) != null && Find(name).activeInHierarchy, name, seconds);
		Run("wait 1");
	}

	[Fact]
	public void SingleChallengePlaysToItsEndAndItsResultClosesToMain()
	{
		using (var play = new Play("PLAYER02", "PLAYER03", "PLAYER04"))
		{
			lock (play.Server.State) play.Server.State.AddFollows("PLAYER02", "PLAYER03", "PLAYER04");
			play.Login("PLAYER02");
			BattleMenuTests.StartSingleChallenge(2);
			Until(() => SceneManager.GetActiveScene().name == "Game", "the battle scene");
			Assert.Equal(AcGameStatus.EBattleMode.Single, Singleton<AcGameStatus>.Instance.battleMode);
			Assert.Equal(2, Singleton<AcGameStatus>.Instance.singleGame.friendList.Count);
			Shown("ChallengeStart(Clone)");
			// Cell 2's rule, 10 attacks and a win: its text on the start screen, its in-game text in the condition.
			Assert.Contains("text = 10回攻撃して勝利する", Run("show /Game/AcBattleGuiController/m_tfChallenge/ChallengeStart(Clone)/m_txtChallenge Text"));
			Assert.Contains("text = 攻撃回数", Run("show /Game/AcBattleController/AcBattleGuiChallengeCondition/Challenge Text"));
			Run("call ChallengeStart(Clone) AcBattleGuiChallengeStart.Close");
			Run("tap AcBattleGuiAiButton");
			// The clock counts the 180 s down; the two chosen friends fight beside the player.
			Run("wait 5");
			Assert.Matches(@"text = 02:5\d\r?\n", Run("show /Game/AcBattleGuiGameTimeLimit/m_txtTimeLimit Text"));
			var me = AcBattleController.GetManualPlayer();
			var allies = AcBattleController.GetAllPlayer().FindAll(h => h != me && h.Hero.GroupId == me.Hero.GroupId).ConvertAll(h => h.BattlePlayer.PlayerInfoLink.user.name);
			allies.Sort();
			Assert.Equal(new[] { "PLAYER03", "PLAYER04" }, allies);
			// The AI button plays the hero: the condition counts its attacks.
			Until(() => AcBattleController.GetGuiSingleChallengeProgress() > 0, "the attacks counted", 60);
			// At most the challenge's 180 s (the bots fight; a side holding all three lands wins at once), then its
			// finish request and its result: won or failed.
			Until(() => play.Log.Contains("ReqFinishSingleBattle -> ResFinishSingleBattle"), "the finish request", 300);
			Shown("ChallengeResult(Clone)");
			var result = Find("ChallengeResult(Clone)").transform;
			bool won = result.Find("m_goSuccess").gameObject.activeSelf;
			Assert.NotEqual(won, result.Find("m_goFail").gameObject.activeSelf);
			// Close, then Retry too late: the first choice wins, back on the challenge board, where a won
			// challenge's cell is reported (and flashes), a failed one clears none; then input is free.
			Run("tap ChallengeClose");
			Run("tap ChallengeRetry");
			ViewIs("singleBattleView");
			Assert.Equal("Main", SceneManager.GetActiveScene().name);
			Run("wait 3");
			int reports = play.Log.Split("ReqFinishHeroChallenge").Length - 1;
			Assert.Equal(won ? 1 : 0, reports);
			Assert.False(MainControl.instance.IsBlocking());
			// Won challenges on row 1 (cells 4, 6, 7 shown before; cell 5 marked as a win's answer has the
			// client do): the board flashes cell 5 and opens row 1's reward, once only.
			lock (play.Server.State)
			{
				var lobby = new GameServer.Lobby { State = play.Server.State, UserId = play.Server.State.Auth(new message.ReqAuth { sno = "PLAYER02" }, null).userId };
				foreach (var no in new[] { 4, 5, 6, 7 })
					play.Server.State.FinishSingleBattle(new message.ReqFinishSingleBattle { heroId = 40, challengeNo = no, result = common.BattleResult.Win, isChallengeSuccess = true }, lobby);
				play.Server.State.FinishHeroChallenge(new message.ReqFinishHeroChallenge { heroId = 40, challengeNo = { 4, 6, 7 } }, lobby);
			}
			Main.CacheData.ObservableUserData.SetClearedSingleBattle(40, 5);
			Run("tap /Main/FooterMenu/closePanel/closePanel01/btnBack");
			ViewIs("topViewBattle");
			Run("tap btnSelectSingleHero");
			ViewIs("singleMenuView");
			for (int shown = 1; shown <= 2; shown++)
			{
				Run("tap /Main/FooterMenu/singleMenuView/HeroListPanel/Container/DefaultItem(Clone)#4/selectButton");
				ViewIs("singleBattleView");
				Run("wait 3");
				Assert.Equal(reports + 2, play.Log.Split("ReqFinishHeroChallenge").Length);
				Assert.Equal(shown == 1, Find("/Main/WindowsManager/SimpleRewardGet").activeSelf);
				Assert.False(MainControl.instance.IsBlocking());
				if (shown == 1)
				{
					Assert.Equal("100 BM", Find("/Main/WindowsManager/SimpleRewardGet/txtRewardName").GetComponent<UnityEngine.UI.Text>().text);
					Run("tap /Main/WindowsManager/SimpleRewardGet/btnClose");
				}
				Run("key Escape");
				ViewIs("singleMenuView");
			}
			// The battle counts for its hero: today's analysis, the hero's report and its record.
			Run("tap btnHome");
			ViewIs("topViewHome");
			Run("tap btnAnalyze");
			ViewIs("AnalyzeBattleView");
			Run("tap SRNextPage");
			Run("wait 1");
			Run("tap btnHeroReport");
			ViewIs("HeroReportView");
			Assert.Contains("text = ヒーロー40", Run("show txtHeroName Text"));
			Assert.DoesNotContain("text = -", Run("show /Main/HeroReportView/HeroReportPanel/Container/DefaultItem(Clone)/value0/txtValue Text"));
			Run("call Main MainControl.OnClickBackButton");
			ViewIs("AnalyzeBattleView");
			Run("tap btnBattleRecord");
			ViewIs("BattleRecordView");
			Assert.Contains("text = 対戦回数", Run("show /Main/BattleRecordView/BattleRecordPanel/Container/DefaultItem(Clone)/txtLabel Text"));
			Assert.Contains("text = 1", Run("show /Main/BattleRecordView/BattleRecordPanel/Container/DefaultItem(Clone)/txtValue Text"));
			// The AI's attacks that the challenge counts hit the bots: damage dealt (与ダメージ) is above 0.
			Assert.DoesNotMatch(@"text = 0\r?\n", Run("show /Main/BattleRecordView/BattleRecordPanel/Container/DefaultItem(Clone)#10/txtValue Text"));
		}
	}

	[Fact]
	public void CustomRoomBattleOfItsRegulationsTimeWalksTheResultStepsToARematch()
	{
		using (var play = new Play("PLAYER02"))
		{
			ReplayTests.UseServer(play);
			play.Login("PLAYER02");
			Run("tap btnBattle");
			ViewIs("topViewBattle");
			Run("tap btnCreateCustomRoom");
			ViewIs("stageListView");
			Run("tap /Main/FooterMenu/stageListView/StagePanel/Container/DefaultItem(Clone)/btnSelect");
			ViewIs("regulationView");
			// The battle time regulation down from 180 s to 60 s.
			var time = "/Main/FooterMenu/regulationView/panel/Container/DefaultItem(Clone)#1/";
			Run("toggle " + time + "tglAvailable on");
			Run("tap " + time + "btnDown");
			Run("tap " + time + "btnDown");
			Run("tap /Main/FooterMenu/regulationView/btnStart");
			ViewIs("customRoomView");
			Run("tap /Main/FooterMenu/customRoomView/btnStartForce");
			Until(() => SceneManager.GetActiveScene().name == "Game", "the battle scene");
			Until(() => AcBattleController.IsGameRunning, "the battle running", 60);
			// The result's buttons are hidden in the battle and until its window opens.
			Assert.Contains("m_btnResultNext can't be tapped now", Run("tap m_btnResultNext"));
			// A page's eight phrases: the first and the last; the last posted shows with the player's name.
			// The chat's tabs show once the battle menu has been opened and closed (AcBattleGuiMenuButton).
			Run("tap AcBattleGuiMenuButton");
			Run("tap btnClose");
			Run("wait 1");
			Run("tap ChatTab0");
			Run("step 30");
			Assert.Contains("よろしく！", Run("show /Game/AcBattleGuiChat/StampWindow/Phrase0/m_txtComment Text"));
			Assert.Contains("助けて！", Run("show /Game/AcBattleGuiChat/StampWindow/Phrase7/m_txtComment Text"));
			Run("tap Phrase7");
			Run("step 5");
			Assert.Contains("助けて！", Run("show /Game/AcBattleGuiNicoChatMessageManager/Tweet_1/m_txtMessage Text"));
			Assert.Contains("PLAYER02", Run("show /Game/AcBattleGuiNicoChatMessageManager/Tweet_1/m_txtName Text"));
			Until(() => play.Log.Contains("ReqFinishBattle -> ResFinishBattle"), "the finish request", 150);
			Assert.Contains("m_btnResultNext can't be tapped now", Run("tap m_btnResultNext"));
			// The result window: scores (PLAYER02's row, red's first: a number and its pt), then honors (Next), then Next sends them.
			Until(AcBattleGuiResultInfo.IsOpen, "the result window");
			Assert.Matches(@"text = \d+pt\r?\n", Run("show /Game/AcBattleGuiResultInfo/AcBattleGuiResultInfoPlayer#4/m_txtResultPoint Text"));
			Run("tap m_btnResultNext");
			Run("wait 1");
			Run("tap m_btnResultNext");
			Until(() => play.Log.Contains("ReqRegistHonor -> ResRegistHonor"), "the honors sent");
			Shown("RankNext");
			Run("tap RankNext");
			Shown("RadarRematch");
			Run("tap RadarRematch");
			Shown("RewardRematch");
			Run("tap RewardRematch");
			// A multi battle's rematch is a new match: Main opens on the battle menu.
			Until(() => SceneManager.GetActiveScene().name == "Main", "Main");
			ViewIs("topViewBattle");
			Assert.False(Singleton<AcGameStatus>.Instance.IsRequestRematch());
			// The battle that ended is listed in the battle menu's replays and plays back, the phrase
			// posted in it too (its text is loaded there as well).
			Run("tap btnReplay");
			ViewIs("replayView");
			Run("tap /Main/FooterMenu/replayView/latestList/Container/DefaultItem(Clone)/btnReplay");
			Until(() => AcBattleController.IsGameStarted, "the replay started", 60);
			Assert.Contains("cps_custom_replay_info/custom-1.zip", play.Log);
			Assert.IsType<AcBattleManagerReplay>(Singleton<AcBattleManagerSwitcher>.Instance.battleManager);
			Until(() => Run("show /Game/AcBattleGuiNicoChatMessageManager/Tweet_1/m_txtMessage Text").Contains("助けて！"), "the phrase replayed", 60);
		}
	}
}
