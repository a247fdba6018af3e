/*
 * UI-driven tests of the battle menu: ranked and casual matching, arena and custom rooms, the
 * single challenge start, the ranking and the competitions, each run through Play's typed commands
 * against a local game server. ViewIs, Ok and Count wait on the client's current view, its dialog
 * log lines and the active rows of a list, so taps land only once the screen is ready. Each Peer
 * is another player on its own WebSocket, authenticating and logging in as it is built, then
 * sending one request at a time and keeping the server's pushes. Tests create a Play and log its
 * user in before making any Peer, because a Peer takes its port and account from that Play.
 * Earlier and the State locks reach into the server's state to move time or give rewards that no
 * request would.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Main;
using Xunit;
using static Play;

// The battle menu's and the competitions' jobs as a user types them; the other players of a room
// are driven through sockets of their own (Peer).
[Collection("Engine")]
public class BattleMenuTests : IDisposable
{
	/// <summary>The competitions joined stay cached for the process (as the game keeps them): each test starts without.</summary>
	public void Dispose()
	{
		((IList)typeof(Main.CacheData.ObservableUserData).GetField("joinCompeList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	/// <summary>Waits for the view, then for its coming in (taps wait for the transition as a user does).</summary>
	static void ViewIs(string name, double seconds = 20)
	{
		// Null while MainControl or its current view does not exist yet, so the wait keeps polling
		// through scene start instead of throwing.
		Func<string> now = () => MainControl.instance == null || MainControl.instance.CurrentView == null ? null : MainControl.instance.CurrentView.name;
		// If Until fails with an xUnit exception, the catch asserts again on the current view, so
		// the failure reports the expected and actual view names side by side.
		try { Until(() => now() == name, "the view " + name, seconds); }
		catch (Xunit.Sdk.XunitException) { Assert.Equal(name, now()); }
		Run("wait 1");
	}

	/// <summary>Once the dialog with that text (title: message) has opened, taps its OK.</summary>
	static void Ok(Play play, string text)
	{
		// The dialog is detected by Play's log line "[Dialog] title: message", so text must be the
		// exact title, a colon and space, then the message.
		Until(() => play.Log.Contains("[Dialog] " + text), "the dialog " + text);
		Run("wait 1");
		// Takes the last active object whose name ends with Dialog(Clone); if none is active, Last
		// throws and the test fails here.
		var dialog = UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>().Last(t => t.name.EndsWith("Dialog(Clone)") && t.gameObject.activeInHierarchy);
		var path = "";
		// Walks from this dialog's okButton up through every parent, prepending each name, e.g.
		// okButton under XDialog(Clone) under Canvas gives "/Canvas/XDialog(Clone)/okButton", so
		// the tap reaches this dialog's button and no other okButton.
		for (var t = dialog.GetComponentsInChildren<UnityEngine.Transform>().First(c => c.name == "okButton"); t != null; t = t.parent) path = "/" + t.name + path;
		Run("tap " + path);
		Run("wait 1");
	}

	/// <summary>
	/// Counts the active direct children of the object at path (list rows), or 0 when the object
	/// does not exist yet, so Until can poll before the list appears.
	/// </summary>
	static int Count(string path)
	{
		var go = Find(path);
		// GetComponentsInChildren also returns the object itself and deeper descendants; the
		// parent check keeps only its immediate children.
		return go == null ? 0 : go.GetComponentsInChildren<UnityEngine.Transform>().Count(t => t.parent == go.transform && t.gameObject.activeSelf);
	}

	/// <summary>Another player on a socket of their own: logs in, sends requests, keeps the pushes it gets.</summary>
	sealed class Peer : IDisposable
	{
		readonly WebSocketSharp.WebSocket socket;
		/// <summary>
		/// Replies to this peer's requests, filled on the socket's thread and taken by Send on the
		/// test thread.
		/// </summary>
		readonly BlockingCollection<packet.GamePacket> answers = new BlockingCollection<packet.GamePacket>();
		/// <summary>
		/// Server-initiated messages; read only under a lock on the list itself, since the socket
		/// thread adds to it.
		/// </summary>
		public readonly List<packet.Rpc> Pushes = new List<packet.Rpc>();
		public readonly structure.User User;
		/// <summary>
		/// Last request number used; Send pre-increments it, so the first request carries 1.
		/// </summary>
		int seq;

		public Peer(Play play, string sno)
		{
			// The same local server the client under test uses, on Play's port.
			socket = new WebSocketSharp.WebSocket("ws://127.0.0.1:" + play.Port + "/Laputa");
			socket.OnMessage += (s, e) =>
			{
				var gp = GameServer.Codec.Read(e.RawData);
				// A sequence number of 0 marks a push; any other number is an answer to one of
				// this peer's Sends.
				if (gp.session.seq == 0) lock (Pushes) Pushes.Add(gp.rpc);
				else answers.Add(gp);
			};
			socket.Connect();
			// The server's side opens after the handshake; a message before that is lost (the socket
			// library queues it with a call .NET no longer has).
			System.Threading.Thread.Sleep(200);
			// Login needs the userId that auth returns, so these two requests must run in this
			// order; both block on Send's answer wait.
			var auth = Send(new packet.Rpc { reqAuth = new message.ReqAuth { sno = sno, protoVer = 2 } }).rpc.resAuth;
			User = Send(new packet.Rpc { reqLogin = new message.ReqLogin { userId = auth.userId } }).rpc.resLogin.user;
		}

		public packet.GamePacket Send(packet.Rpc rpc)
		{
			// Numbers start at 1 and only grow, so a request is never taken for a push.
			socket.Send(GameServer.Codec.Write(new packet.GamePacket { session = new packet.Session { seq = ++seq }, rpc = rpc }));
			packet.GamePacket answer;
			// Waits up to 10 seconds and takes the next answer without comparing its number, so
			// the peer sends one request at a time and each answer is the one just sent.
			Assert.True(answers.TryTake(out answer, 10000), "no answer");
			return answer;
		}

		/// <summary>
		/// Checks only the pushes received so far; callers wrap it in Until to wait for one.
		/// </summary>
		public bool Got(Func<packet.Rpc, bool> push)
		{
			lock (Pushes) return Pushes.Any(push);
		}

		public void Dispose()
		{
			socket.Close();
		}
	}

	/// <summary>The server's competitions started that many seconds earlier (the clock moved on).</summary>
	static void Earlier(Play play, int seconds)
	{
		// Holds the State lock, reads the private compes dictionary by reflection and lowers each
		// room's competitionStartTime, e.g. Earlier(play, 360) moves every start six minutes into
		// the past.
		lock (play.Server.State)
			foreach (var c in ((IDictionary)typeof(GameServer.State).GetField("compes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(play.Server.State)).Values)
				((common.CompetitionRoom)c.GetType().GetField("room").GetValue(c)).competitionStartTime -= seconds;
	}

	/// <summary>A competition the peer makes (it joins it), with the basic prize (and the top prize): its room id.</summary>
	static int Compe(Peer owner, string password = "", int startAfter = 5, common.BattleRegulationList rules = null, string name = "Cup", bool top = false)
	{
		// A non-empty password turns on isNeedPassword, so the default "" makes an open room and
		// "1234" a room that asks for it; the host joins its own competition, which counts as a
		// member.
		var room = new common.CompetitionRoom { name = name, password = password, isNeedPassword = password != "", capacity = 10, isJoinHost = true, competitionTermMinutes = 5 };
		// Reward 1 is always added; reward 2 only when top is set, which the search test reads
		// through the row's m_reward0.
		room.rewardList.Add(new common.CompetitionReward { id = 1 });
		if (top) room.rewardList.Add(new common.CompetitionReward { id = 2 });
		// Sends the request and blocks for the answer; the returned roomId is what the peers'
		// later competition requests name.
		return owner.Send(new packet.Rpc { reqCreateCompetition = new message.ReqCreateCompetition { room = room, startAfterMinutes = startAfter, regulationList = rules } }).rpc.resCreateCompetition.roomId;
	}

	const string Rows = "/Main/CompeMenuManager/m_viewList/m_compeInfoList/Container";

	/// <summary>The Battle tab's competitions, then a competition's top (its row's button, with its password if it has one).</summary>
	static void OpenTop(string password = null)
	{
		// Lets the previous screen settle before its name is read.
		Run("wait 1");
		// Already on the list, e.g. after a refused password, the navigation is skipped.
		if (MainControl.instance.CurrentView.name != "m_viewList")
		{
			Run("tap btnBattle");
			ViewIs("topViewBattle");
			Run("tap btnCompe");
			ViewIs("m_viewList");
		}
		// Waits for exactly one row, so callers must have one competition listed (or narrowed by
		// search) before tapping its only row.
		Until(() => Count(Rows) == 1, "the competition listed");
		Run("tap " + Rows + "/DefaultItem(Clone)/m_btnTop");
		if (password != null)
		{
			Run("wait 1");
			// Each character becomes a key tap, e.g. "1234" taps m_btnInput1 through m_btnInput4,
			// then the window's submit.
			foreach (var key in password) Run("tap m_btnInput" + key);
			Run("tap /Main/WindowsManager/InputPassword/m_btnSubmit");
		}
	}

	static void Join(Play play)
	{
		// Joining needs the competition's top open; the member tab is selected last because the
		// tests count its member list.
		ViewIs("m_viewTop");
		Run("tap /Main/CompeMenuManager/m_viewTop/m_mainButton/m_btnAction");
		Ok(play, "お知らせ: 大会に参加しました。");
		Run("tap tabMember");
	}

	/// <summary>
	/// Ranked wait cancelled by the back key, then a casual match left to time out with its dialog.
	/// </summary>
	[Fact]
	public void RankedAndCasualMatchingTimeOutWithTheirDialogAndCancelGoesBackOnce()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Run("tap btnBattle");
			ViewIs("topViewBattle");
			// Set on the running server after login; only the wait time of matchings started later
			// changes.
			play.Server.State.MatchingSeconds = 3; // as --matching-seconds 3
			Run("tap btnPrepareRankMatch0");
			ViewIs("waitingRankMatch");
			Until(() => play.Log.Contains("ReqJoinRankMatching"), "the ranked wait");
			Run("wait 1");
			// Back during the ranked wait leaves the matching; the log check below proves the
			// leave request was answered.
			Run("call Main MainControl.OnClickBackButton");
			ViewIs("topViewBattle");
			// Two more seconds on the same view show the back key went back one screen and no
			// further.
			Run("wait 2");
			Assert.Equal("topViewBattle", MainControl.instance.CurrentView.name);
			Assert.Contains("ReqLeaveRankMatching -> ResLeaveRankMatching", play.Log);
			Run("tap btnEnjoyMatch");
			ViewIs("waitingRankMatch");
			Ok(play, "お知らせ: 対戦相手が見つかりませんでした。");
			// After the time-out dialog's OK no other modal may remain open.
			Assert.False(MainControl.instance.IsOpenedModalDialog());
			ViewIs("topViewBattle");
		}
	}

	[Fact]
	public void ArenaRoomJoinedByIdWithAWrongIdRefusedInvitesAndStartsIntoMatching()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Server.State.MatchingSeconds = 3;
			lock (play.Server.State) play.Server.State.GiveDueRewards(1, 3);   // no time-reward slot free
			play.Login("PLAYER02");
			using (var host = new Peer(play, "PLAYER03"))
			{
				// The peer's room is the server's first arena room, so its id 0001 is what the
				// guest types below.
				host.Send(new packet.Rpc { reqCreateArenaRoom = new message.ReqCreateArenaRoom { arenaType = structure.ArenaType.RANKED, heroId = host.User.mainHeroId } });
				Run("tap btnBattle");
				ViewIs("topViewBattle");
				Run("tap btnEnjoyMatch");   // a casual match wants a free slot: NoDataSlot2, and no matching
				Run("wait 1");
				Assert.True(Find("/Main/WindowsManager/NoDataSlot2").activeInHierarchy);
				Assert.DoesNotContain("ReqJoinRankMatching", play.Log);
				Run("tap /Main/WindowsManager/NoDataSlot2/btnClose");
				Run("tap btnPrepareRankMatch2");   // an arena room asks first
				Run("wait 1");
				Assert.True(Find("/Main/WindowsManager/NoDataSlot").activeInHierarchy);
				Run("tap /Main/WindowsManager/NoDataSlot/btnBattle");
				ViewIs("battleRoomIdView");
				// No room has id 0999: the server answers with an error, its dialog, and the view
				// stays for another try.
				foreach (var key in "0999") Run("tap btnInput" + key);
				Run("tap btnSubmit");
				Ok(play, "お知らせ: 処理できませんでした。");
				Assert.Contains("ReqJoinArenaRoom -> ERROR", play.Log);
				Assert.Equal("battleRoomIdView", MainControl.instance.CurrentView.name);
				// Clears the typed digits so the next four form a new id instead of appending.
				Run("tap btnClear");
				foreach (var key in "0001") Run("tap btnInput" + key);
				Run("tap btnSubmit");
				ViewIs("arenaRoomView");
				// The second member slot's group becomes active once both players are shown.
				Until(() => Find("/Main/FooterMenu/arenaRoomView/friendDeckListPanel/Container/DefaultItem(Clone)#2/group").activeSelf, "both members in their slots");
				// The host leaving sends the guest back to the battle menu.
				host.Send(new packet.Rpc { reqLeaveArenaRoom = new message.ReqLeaveArenaRoom { roomId = 1 } });
				ViewIs("topViewBattle");
				// Three pieces from Split mean the leave marker occurs twice in the log.
				Until(() => play.Log.Split("ReqLeaveArenaRoom -> ").Length == 3, "the guest's leave of the room its host left");
				Assert.DoesNotContain("ReqLeaveArenaRoom -> ERROR", play.Log);
				// A second room, id 0002, joined the same way for the invitation and the start.
				host.Send(new packet.Rpc { reqCreateArenaRoom = new message.ReqCreateArenaRoom { arenaType = structure.ArenaType.RANKED, heroId = host.User.mainHeroId } });
				Run("tap btnPrepareRankMatch2");
				Run("wait 1");
				Assert.True(Find("/Main/WindowsManager/NoDataSlot").activeInHierarchy);
				Run("tap /Main/WindowsManager/NoDataSlot/btnBattle");
				ViewIs("battleRoomIdView");
				foreach (var key in "0002") Run("tap btnInput" + key);
				Run("tap btnSubmit");
				ViewIs("arenaRoomView");
				// btnGame opens the invitation window; its text is typed before it is sent.
				Run("tap /Main/FooterMenu/arenaRoomView/btnGame");
				Run("wait 1");
				Run("type inputTweet 一緒に対戦しよう");
				Run("tap /Main/WindowsManager/InviteBattleRoom/btnSubmit");
				Until(() => play.Log.Contains("ReqInviteArenaRoom -> ResInviteArenaRoom"), "the invitation");
				// Finishing the room sends its members into matching: the guest's view changes
				// and, after the three matching seconds, the host gets the time-out push.
				host.Send(new packet.Rpc { reqFinishArenaRoom = new message.ReqFinishArenaRoom { roomId = 2 } });
				ViewIs("waitingRankMatch");
				Until(() => host.Got(p => p.pshRankMatch != null && p.pshRankMatch.type == message.PshRankMatch.EventType.WAITING_TIMEOUT), "the team's matching time-out");
			}
		}
	}

	[Fact]
	public void CustomRoomWithStageAndRuleIsJoinedTeamChangedSpectatedAndStartedIntoTheBattle()
	{
		using (var play = new Play("PLAYER02", "PLAYER03", "PLAYER04"))
		{
			play.Login("PLAYER02");
			Run("tap btnBattle");
			ViewIs("topViewBattle");
			// A guest of a room its host leaves: its own leave of the room gone is answered, with no error dialog.
			using (var host = new Peer(play, "PLAYER03"))
			{
				// The peer's custom room is the first one, typed as 0001 below.
				host.Send(new packet.Rpc { reqCreateCustomRoom = new message.ReqCreateCustomRoom { stageId = 1, heroId = host.User.mainHeroId } });
				Run("tap btnJoinCustomRoom");
				ViewIs("battleRoomIdView");
				foreach (var key in "0001") Run("tap btnInput" + key);
				Run("tap btnSubmit");
				ViewIs("customRoomView");
				host.Send(new packet.Rpc { reqLeaveCustomRoom = new message.ReqLeaveCustomRoom { roomId = 1 } });
				ViewIs("topViewBattle");
				Run("wait 1");
				Assert.DoesNotContain("[Dialog] お知らせ: 処理できませんでした。", play.Log);
			}
			// The room made here is the second custom room, which the peers join as id 2.
			Run("tap btnCreateCustomRoom");
			ViewIs("stageListView");
			Run("tap /Main/FooterMenu/stageListView/StagePanel/Container/DefaultItem(Clone)/btnSelect");
			ViewIs("regulationView");
			// Enabling regulation row 2 and raising it once gives the x1.5 value the rules window
			// and the battle status are checked against.
			Run("toggle /Main/FooterMenu/regulationView/panel/Container/DefaultItem(Clone)#2/tglAvailable on");
			Run("tap /Main/FooterMenu/regulationView/panel/Container/DefaultItem(Clone)#2/btnUp");
			Run("tap /Main/FooterMenu/regulationView/btnStart");
			ViewIs("customRoomView");
			Until(() => play.Log.Contains("ReqCreateCustomRoom -> ResCreateCustomRoom"), "the room");
			// The rules window lists the room's rules by name with their values; the back key closes it.
			Until(() => Find("/Main/FooterMenu/customRoomView/btnViewRule").GetComponent<UnityEngine.UI.Button>().interactable, "the rules button");
			Run("tap /Main/FooterMenu/customRoomView/btnViewRule");
			const string Rules = "/Main/WindowsManager/BattleRegulationConfirm";
			Until(() => Find(Rules) != null && Find(Rules).activeSelf, "the rules window");
			// Row 2's name and value, joined by a space, must read as the speed regulation set
			// above.
			Assert.Equal("ゲームスピード x1.5", Find(Rules + "/panel/Container/DefaultItem(Clone)#2/txtName").GetComponent<UnityEngine.UI.Text>().text
				+ " " + Find(Rules + "/panel/Container/DefaultItem(Clone)#2/txtValue").GetComponent<UnityEngine.UI.Text>().text);
			Run("key Escape");
			Run("wait 1");
			Assert.False(Find(Rules).activeSelf);
			using (var player = new Peer(play, "PLAYER03"))
			using (var audience = new Peer(play, "PLAYER04"))
			{
				// One peer joins as a player and one as a spectator; only the spectator changes
				// the audience count.
				player.Send(new packet.Rpc { reqJoinCustomRoom = new message.ReqJoinCustomRoom { roomId = 2, heroId = player.User.mainHeroId } });
				audience.Send(new packet.Rpc { reqJoinCustomRoomAsAudience = new message.ReqJoinCustomRoomAsAudience { roomId = 2 } });
				Until(() => Find("/Main/FooterMenu/customRoomView/txtAudienceNum").GetComponent<UnityEngine.UI.Text>().text == "1", "the spectator counted");
				Assert.Equal("10", Find("/Main/FooterMenu/customRoomView/txtMaxAudienceNum").GetComponent<UnityEngine.UI.Text>().text);
				Run("tap /Main/FooterMenu/customRoomView/btnChangeTeamReq");
				// The host's tap reaches the other player as a push; that player's consent with
				// changeTeam set moves the host to the second team's panel.
				Until(() => player.Got(p => p.pshCustomRoom != null && p.pshCustomRoom.type == message.PshCustomRoom.EventType.CHANGE_TEAM_REQUEST), "the host asking to change teams");
				player.Send(new packet.Rpc { reqChangeCustomUserState = new message.ReqChangeCustomUserState { roomId = 2, changeTeam = true } });
				Until(() => Find("/Main/FooterMenu/customRoomView/friendDeckListPanel2/Container/DefaultItem(Clone)#1/group").activeSelf
					&& Find("/Main/FooterMenu/customRoomView/friendDeckListPanel2/Container/DefaultItem(Clone)#1/txtUserName").GetComponent<UnityEngine.UI.Text>().text == "PLAYER02", "the host shown on the other team");
				// Starts without waiting for ready, straight into the battle scene.
				Run("tap /Main/FooterMenu/customRoomView/btnStartForce");
				Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game", "the battle scene");
				var status = Singleton<AcGameStatus>.Instance;
				Assert.Equal(AcGameStatus.EBattleMode.Multi, status.battleMode);
				Assert.Equal(common.BattleType.CUSTOM, status.battleRoom.battleType);
				// Index 3 of the client's rule values holds the 1.5 chosen in the regulation view.
				Assert.Equal(1.5f, status.customRuleValue[3]);
				// The spectator is told the room finished, with itself as the single audience
				// member.
				Assert.True(audience.Got(p => p.pshCustomRoom != null && p.pshCustomRoom.type == message.PshCustomRoom.EventType.FINISH && p.pshCustomRoom.audiences.Count == 1));
			}
		}
	}

	/// <summary>From home, the single challenge board's cell (its row in the list) with the two followed players' decks, started.</summary>
	internal static void StartSingleChallenge(int cell)
	{
		// Used from other test classes too; the caller must already have the two players followed
		// whose decks are listed, since it waits for exactly two.
		Run("tap btnBattle");
		ViewIs("topViewBattle");
		Run("tap btnSelectSingleHero");
		ViewIs("singleMenuView");
		// Row 4 of the hero list is the hero whose challenge board opens.
		Run("tap /Main/FooterMenu/singleMenuView/HeroListPanel/Container/DefaultItem(Clone)#4/selectButton");
		ViewIs("singleBattleView");
		// The board always shows 24 cells; cell is the row number DefaultItem(Clone)#cell of its
		// list.
		Assert.Equal(24, Count("/Main/FooterMenu/singleBattleView/ChallengeList/Container"));
		Run("tap /Main/FooterMenu/singleBattleView/ChallengeList/Container/DefaultItem(Clone)#" + cell + "/btnSubmit");
		ViewIs("friendDeckListView");
		Until(() => Count("/Main/FooterMenu/friendDeckListView/FriendDeckListPanel/Container") == 2, "the two friends' decks");
		Run("tap /Main/FooterMenu/friendDeckListView/FriendDeckListPanel/Container/DefaultItem(Clone)#1/btnUse");
		// Both friends' decks are chosen before the start button.
		Run("tap /Main/FooterMenu/friendDeckListView/FriendDeckListPanel/Container/DefaultItem(Clone)#2/btnUse");
		Run("tap /Main/FooterMenu/friendDeckListView/btnStart");
	}

	[Fact]
	public void RankingListsTheSeasonsPlayersOnItsTabs()
	{
		using (var play = new Play("PLAYER02", "PLAYER03", "PLAYER04"))
		{
			play.Login("PLAYER02");
			Run("tap btnBattle");
			ViewIs("topViewBattle");
			Run("tap btnRanking");
			ViewIs("rankingView");
			// The season has one row for each of the three logged-in players.
			Until(() => Count("/Main/FooterMenu/rankingView/RankingList/Container") == 3, "the season's three players");
			Run("tap btnTab1");
			// Three pieces from Split mean two ranking requests: the first tab's and this one's.
			Until(() => play.Log.Split("ReqGetBattleRankingList -> ").Length == 3 && Find("/Main/FooterMenu/rankingView/btnTab1/selected").activeSelf, "the rows around the player");
		}
	}

	[Fact]
	public void CompetitionsAreListedFoundBySearchAndShownInDetail()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER02");
			using (var owner = new Peer(play, "PLAYER03"))
			{
				Compe(owner);
				Run("tap btnBattle");
				ViewIs("topViewBattle");
				Run("tap btnCompe");
				ViewIs("m_viewList");
				Until(() => Count(Rows) == 1, "the competition listed");
				// One row shows each room found in turn: its top prize's reward slot only for the room with one.
				Compe(owner, name: "Top", top: true);
				foreach (var search in new[] { "zzz", "Top", "Cup" })
				{
					Run("tap m_btnSearch");
					Run("wait 1");
					Run("type m_inputSearch " + search);
					Run("tap /Main/WindowsManager/CompeSearch/m_btnSubmit");
					// "zzz" matches no name and must give zero rows; "Top" and "Cup" must each
					// give one row showing that name.
					Until(() => Count(Rows) == (search == "zzz" ? 0 : 1) && (search == "zzz" || Find(Rows + "/DefaultItem(Clone)/m_txtCompeName").GetComponent<UnityEngine.UI.Text>().text == search), "the rows found for " + search);
					// The prize slot shows for Top, the only room with reward 2, and is hidden for
					// Cup.
					if (search != "zzz") Assert.Equal(search == "Top", Find(Rows + "/DefaultItem(Clone)/m_reward0").activeSelf);
				}
				// The last search left only Cup listed, so OpenTop's single-row wait holds and
				// Cup's top opens.
				OpenTop();
				ViewIs("m_viewTop");
				Run("tap m_btnDetail");
				ViewIs("m_viewDetail");
				Assert.Equal("Cup", Find("/Main/CompeMenuManager/m_viewDetail/m_txtName").GetComponent<UnityEngine.UI.Text>().text);
			}
		}
	}

	[Fact]
	public void CompetitionIsCreatedAfterAnEmptyNameIsRefused()
	{
		using (var play = new Play("PLAYER02"))
		{
			play.Login("PLAYER02");
			Run("tap btnBattle");
			ViewIs("topViewBattle");
			Run("tap btnCompe");
			ViewIs("m_viewList");
			Run("tap m_btnCreate");
			ViewIs("m_viewCreate");
			// Creating with an empty name is refused with an input error dialog before any
			// request.
			Run("tap /Main/CompeMenuManager/m_viewCreate/m_btnCreate");
			Ok(play, "入力エラー: 大会名を入力してください。");
			Run("type m_inputName Cup");
			Run("tap m_btnPrize");
			Run("wait 1");
			const string prize = "/Main/WindowsManager/CompeSelectPrize/m_prizeList/Container/DefaultItem(Clone)#2/m_tglCheck";
			// The second prize row must be selectable for this account before it is checked.
			Assert.True(Find(prize).GetComponent<UnityEngine.UI.Toggle>().interactable);
			Run("toggle " + prize + " on");
			Run("tap /Main/WindowsManager/CompeSelectPrize/m_btnSubmit");
			Run("tap /Main/CompeMenuManager/m_viewCreate/m_btnCreate");
			// Creating asks first; confirming it creates the competition, then the created notice
			// appears.
			Ok(play, "大会作成: 所持ミッテン");
			Ok(play, "お知らせ: 大会を作成しました。");
			ViewIs("m_viewTop");
			Assert.Equal("Cup", Find("/Main/CompeMenuManager/m_viewTop/m_txtCompeName").GetComponent<UnityEngine.UI.Text>().text);
			Run("tap m_btnDetail");
			ViewIs("m_viewDetail");
			Assert.Equal(2, Count("/Main/CompeMenuManager/m_viewDetail/m_prizeList/Container")); // its title and the prize

			// Its owner dissolves it: not at a cancelled question; confirmed, it is gone from the list.
			Run("call Main MainControl.OnClickBackButton");
			ViewIs("m_viewTop");
			Run("tap /Main/CompeMenuManager/m_viewTop/m_mainButton/m_btnAction");
			Until(() => play.Log.Contains("[Dialog] お知らせ: 大会を解散しますか？"), "the question");
			Run("tap cancelButton");
			// Tapped again after the cancel, the question reopens; the log check before confirming
			// proves the cancel sent nothing.
			Run("tap /Main/CompeMenuManager/m_viewTop/m_mainButton/m_btnAction");
			Assert.DoesNotContain("ReqDissolveCompetition", play.Log);
			Ok(play, "お知らせ: 大会を解散しますか？");
			Ok(play, "お知らせ: 大会を解散しました。");
			ViewIs("m_viewList");
			// Confirmed, the list shows no row.
			Assert.Equal(0, Count(Rows));
		}
	}

	[Fact]
	public void CompetitionIsJoinedWithItsPasswordAfterAWrongOneIsRefused()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER02");
			using (var owner = new Peer(play, "PLAYER03"))
			{
				// Password room; the first attempt uses 9999 and the server's password check
				// answers with an error.
				Compe(owner, "1234");
				OpenTop("9999");
				Ok(play, "お知らせ: 処理できませんでした。");
				Assert.Contains("ReqCheckCompetitionPassword -> ERROR", play.Log);
				// OpenTop finds the list still open and goes straight to the row with the right
				// password.
				OpenTop("1234");
				Join(play);
				Assert.Contains("ReqJoinCompetition -> ResJoinCompetition", play.Log);
				// The owner, a member as host, and this player.
				Until(() => Count("/Main/CompeMenuManager/m_viewTop/CompeTopTabMenu/contentsMember/CompeMemberList/Container") == 2, "the two members");
			}
		}
	}

	[Fact]
	public void CompetitionTopShowsItsMembersAndChatLive()
	{
		using (var play = new Play("PLAYER02", "PLAYER03", "PLAYER04"))
		{
			play.Login("PLAYER02");
			using (var owner = new Peer(play, "PLAYER03"))
			using (var member = new Peer(play, "PLAYER04"))
			{
				int room = Compe(owner);
				OpenTop();
				Join(play);
				const string members = "/Main/CompeMenuManager/m_viewTop/CompeTopTabMenu/contentsMember/CompeMemberList/Container";
				// A third player joining reaches the top as a live update, with no reload.
				member.Send(new packet.Rpc { reqJoinCompetition = new message.ReqJoinCompetition { roomId = room } });
				Until(() => Count(members) == 3, "the member who joined");
				owner.Send(new packet.Rpc { reqGetCompetitionInfo = new message.ReqGetCompetitionInfo { roomId = room } });
				owner.Send(new packet.Rpc { reqSendChat = new message.ReqSendChat { roomId = room, chatMessage = "よろしく" } });
				Run("tap tabChat");
				// The owner's chat appears in the chat tab without the player sending anything.
				Until(() => Play.Find("/Main/CompeMenuManager/m_viewTop/CompeTopTabMenu/contentsChat/CompeChatList/Container").GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == "よろしく"), "the chat message");
				Run("type m_inputChat がんばろう");
				Run("tap m_btnSubmitChat");
				// The player's message reaches the owner as a push whose first entry is that text.
				Until(() => owner.Got(p => p.pshSendChat != null && p.pshSendChat.chatMessageList[0].chatMessage == "がんばろう"), "the chat sent");
				Run("tap tabMember");
				member.Send(new packet.Rpc { reqJoinCancelCompetition = new message.ReqJoinCancelCompetition { roomId = room } });
				// A member's cancel removes their row live.
				Until(() => Count(members) == 2, "the member who cancelled gone");
				// The owner dissolves it: the top's members leave, and the next request finds it gone and goes back to the list without it.
				owner.Send(new packet.Rpc { reqDissolveCompetition = new message.ReqDissolveCompetition { roomId = room } });
				Until(() => Count(members) == 0, "the members gone");
				Run("tap /Main/CompeMenuManager/m_viewTop/m_mainButton/m_btnAction");
				// The action request finds the competition gone, shows the not-found dialog and
				// returns to the empty list.
				Ok(play, "お知らせ: 大会が見つかりません。");
				ViewIs("m_viewList");
				Assert.Equal(0, Count(Rows));
			}
		}
	}

	[Fact]
	public void CompetitionMatchStartsACompetitionBattle()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER02");
			using (var owner = new Peer(play, "PLAYER03"))
			{
				// Competition matches begin 15 seconds after their start on this server, so the
				// entry wait below allows 30 seconds.
				play.Server.State.CompeStartSeconds = 15; // as --compe-start-seconds 15
				// The competition's rule says 60 s (regulation type 2, the battle time): its battle starts at 60, not the default 180.
				var rules = new common.BattleRegulationList();
				rules.regulations.Add(new common.BattleRegulation { enabled = true, type = common.BattleRegulation.RegulationType.TURN_LIMIT, valueInt = 60 });
				int room = Compe(owner, rules: rules);
				OpenTop();
				Join(play);
				Until(() => play.Log.Contains("ReqEntryCompeBattle -> ResEntryCompeBattle"), "the player entered for a match at the start", 30);
				// Stopping the matching (once the entry is answered) shows its one dialog; the button enters again.
				Run("wait 1");
				// Cancelling once the entry is answered shows the cancel dialog; the check after
				// it proves no second dialog was logged.
				Run("tap /Main/CompeMenuManager/m_viewTop/m_mainButton/m_btnCancelMatching");
				Ok(play, "お知らせ: マッチングを取り消しました。");
				Assert.DoesNotContain("マッチングが解除されました。", play.Log);
				Run("tap /Main/CompeMenuManager/m_viewTop/m_mainButton/m_btnAction");
				Ok(play, "お知らせ: マッチングを開始しました。");
				// The owner's entry gives the player an opponent, and both go to the battle scene.
				owner.Send(new packet.Rpc { reqEntryCompeBattle = new message.ReqEntryCompeBattle { compeRoomId = room, heroId = owner.User.mainHeroId } });
				Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game", "the battle scene");
				Assert.Equal(common.BattleType.COMPETITION, Singleton<AcGameStatus>.Instance.battleRoom.battleType);
				// The battle's eventId carries the competition's room id.
				Assert.Equal(room, Singleton<AcGameStatus>.Instance.battleRoom.eventId);
				Until(() => AcBattleController.RuleTime > 0, "the battle's rule");
				// The 60 from the competition's regulation, not the default battle time.
				Assert.Equal(60f, AcBattleController.RuleTime);
				// Its term ends while the battle runs: the result waits for the battle's report.
				Earlier(play, 60 * 6);
				var ask = new packet.Rpc { reqGetCompetitionResult = new message.ReqGetCompetitionResult { roomId = room } };
				Assert.Equal(common.CompetitionState.AGGREGATION, owner.Send(ask).rpc.resGetCompetitionResult.competitionState);
				owner.Send(new packet.Rpc { reqFinishBattle = new message.ReqFinishBattle { battleType = common.BattleType.COMPETITION, isHost = true, eventId = room } });
				// The host's finish report lets the aggregation finish.
				Assert.Equal(common.CompetitionState.FINISHED, owner.Send(ask).rpc.resGetCompetitionResult.competitionState);
			}
		}
	}

	[Fact]
	public void CompetitionResultsShowThePrizeWinners()
	{
		using (var play = new Play("PLAYER02", "PLAYER03"))
		{
			play.Login("PLAYER02");
			using (var owner = new Peer(play, "PLAYER03"))
			{
				// Starts one minute after creation and has the top prize, so a winner row exists
				// for it.
				int room = Compe(owner, startAfter: 1, top: true);
				OpenTop();
				Join(play);
				// Back to the list so that OpenTop below opens the top again and loads the result.
				Run("tap /Main/CompeMenuManager/m_viewTop/m_btnClose");
				ViewIs("m_viewList");
				// The blue team wins two lands to one, with the owner as its one winning member.
				var result = new message.ReqFinishBattle { battleType = common.BattleType.COMPETITION, isHost = true, eventId = room, blueTeamLandCount = 2, redTeamLandCount = 1 };
				result.winMember.Add(new message.ReqFinishBattle.Member { userId = owner.User.userId, mainHeroId = owner.User.mainHeroId });
				owner.Send(new packet.Rpc { reqFinishBattle = result });
				// Seven minutes back puts the one-minute start and five-minute term in the past.
				Earlier(play, 60 * 7);
				OpenTop();
				// The prize winners view replaces the top once the result is known; up to 60
				// seconds are allowed for it.
				ViewIs("m_viewPrizeWinners", 60);
				Assert.Contains("ReqGetCompetitionResult -> ResGetCompetitionResult", play.Log);
				Assert.True(Play.Find("/Main/CompeMenuManager/m_viewPrizeWinners").GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == "青チーム"));
				// The top prize goes to the winning team's first member, the owner: their row's button opens the follow window with their deck.
				const string winner = "/Main/CompeMenuManager/m_viewPrizeWinners/m_prizeWinnerList/Container/DefaultItem(Clone)#4/";
				Assert.Equal(owner.User.name, Find(winner + "m_txtWinnerName").GetComponent<UnityEngine.UI.Text>().text);
				Run("tap " + winner + "m_btnTop");
				// The row's button loads the winner's deck and opens the follow window.
				Until(() => play.Log.Contains("ReqGetFriendDeck -> ResGetFriendDeck") && Find("/Main/WindowsManager/FollowWindow").activeSelf, "the winner's follow window");
			}
		}
	}
}
