using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The battle scene: Boot's Trial button with Boot's defaults (hero 40, cards 100001/100002/120001/
// 120002) runs the trial battle in the engine loop, through the Player's scene and prefab builders,
// until its countdown has ended with the player's hero and the dummies created; its menu's exit
// returns to Boot, whose Tutorial button runs the tutorial battle. Boot's Single
// button launches Boot's debug battle: challenge 12 of the hero (its support bots). Boot's Multi:
// ReplayTests; the chat in a logged-in player's battle: BattleResultTests.
[Collection("Engine")]
public class BattleTests
{
	[Fact]
	public void TrialOfBootDefaultsStartsWithHeroes()
	{
		Scenes.Start();
		EngineHost.Step(30);
		Play.Run("tap /Boot/Trial");

		// The trial's intro: stage, heroes, stage camera, then two transitions; 30 frames a second.
		for (int i = 0; i < 60 * 30 && !AcBattleController.IsGameStarted; i++)
		{
			EngineHost.Step();
		}

		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.IsType<AcBattleManagerTrial>(Singleton<AcBattleManagerSwitcher>.Instance.battleManager);
		Assert.True(AcBattleController.IsGameStarted);
		Assert.False(AcBattleController.IsCountdown);
		List<AcBattleHeroControl> heroes = AcBattleController.GetAllPlayer();
		AcBattleHeroControl player = AcBattleController.GetManualPlayer();
		Assert.NotNull(player);
		Assert.Equal(40, player.BattlePlayer.GetHeroId());
		Assert.Equal((int)EGroupId.Blue, player.Hero.GroupId);
		// One dummy enemy per land, besides the player.
		Assert.Equal(1 + AcBattleController.GetAllLandPoint().Count, heroes.Count);
		Assert.Equal(heroes.Count, AcBattlePlayerManager.BattlePlayerList.Count);
		// The main camera rides with the hero, at the camera's offset from it.
		Transform camera = Camera.main.transform;
		Vector3 cameraFrom = camera.position;
		float offset = Vector3.Distance(camera.position, player.transform.position);

		// The compass and the minimap show the lands and the heroes.
		Transform compass = GameObject.Find("/Game/AcBattleController/AcBattleCompass/Icons").transform;
		Transform minimap = GameObject.Find("/Game/AcBattleController/AcBattleMinimap/Map").transform;
		List<AcBattleCompassIcon> icons = new List<AcBattleCompassIcon>(compass.GetComponentsInChildren<AcBattleCompassIcon>(true));
		Assert.Equal(AcBattleController.GetAllLandPoint().Count, icons.FindAll(i => i.name == "CompassIconLand(Clone)").Count);
		Assert.Equal(heroes.Count, icons.FindAll(i => i.name == "CompassIconPlayer(Clone)").Count);
		Assert.Equal(AcBattleController.GetAllLandPoint().Count, minimap.Find("Lands").childCount);
		Assert.Equal(heroes.Count, minimap.Find("Heroes").childCount);

		// A tap on the player's own compass icon locks nothing; on an enemy's, the cursor goes to it.
		GameObject cursor = icons.Find(i => i.name == "CompassIconCursor(Clone)").gameObject;
		// The compass re-sorts its icons as the heroes move: an icon's place is read when it is tapped.
		System.Func<AcBattleObject, string> tapIcon = target => Play.Run("tap /Game/AcBattleController/AcBattleCompass/Icons/CompassIconPlayer(Clone)#"
			+ (new List<AcBattleCompassIcon>(compass.GetComponentsInChildren<AcBattleCompassIcon>(true)).FindAll(i => i.name == "CompassIconPlayer(Clone)").FindIndex(i => i.Target == target) + 1));
		Assert.Contains("can't be tapped now", tapIcon(player.Hero));
		Assert.False(cursor.activeSelf);
		AcBattleCompassIcon enemy = icons.Find(i => i.Target != null && i.Target.Type == battle.TARGET_TYPE.PLAYER && i.Target.GroupId == (int)EGroupId.Red);
		tapIcon(enemy.Target);
		Assert.True(cursor.activeSelf);
		Assert.Equal(enemy.transform, cursor.transform.parent);

		// A drag on the screen turns the player camera.
		Transform pivot = GameObject.Find("/Game/AcBattleController/AcCameraManager/m_PlayerCameraPivotTrans/AcPlayerCamera").transform;
		float yaw = pivot.eulerAngles.y;
		Play.Run("press AcCameraInputArea 900,300");
		Play.Run("drag 800,300");
		Play.Run("step 30");
		Play.Run("release");
		Assert.InRange(pivot.eulerAngles.y - yaw, 20f, 30f);
		// The stick walks in the camera's frame: turned back, its "up" is up the stage again.
		Play.Run("press AcCameraInputArea 900,300");
		Play.Run("drag 1000,300");
		Play.Run("step 30");
		Play.Run("release");

		// Walked up to the dummy on the middle land, its icon tapped: the hero locks on and its normal hits take its HP.
		Play.Run("press AcBattleStickDragArea 300,200");
		Play.Run("drag 300,300");
		Play.Run("step 150");
		Play.Run("release");
		Assert.True(Vector3.Distance(camera.position, cameraFrom) > 20 && Mathf.Abs(Vector3.Distance(camera.position, player.transform.position) - offset) < 1,
			"the main camera follows the hero: " + camera.position);
		AcBattleHeroControl dummy = heroes.Find(h => h != player && Vector3.Distance(h.transform.position, player.transform.position) < 6);
		tapIcon(dummy.Hero);
		Assert.Equal(dummy.Hero, player.TargetObj);
		int hp = dummy.Hero.Hp;
		Play.Run("step 60");
		Assert.True(dummy.Hero.Hp < hp, "the locked-on neighbour took normal hits");
		// Its name plate reads its name, and its HP gauge has fallen with its HP.
		Transform plate = GameObject.Find("/Game/AcBattleGuiPlayerNameManager/PlayerName(Clone)" + dummy.BattlePlayer.Id)?.transform;
		Assert.True(plate != null, "the dummy's name plate");
		Assert.Matches("^ダミー[2-4]$", plate.Find("Contents/Name").GetComponent<UnityEngine.UI.Text>().text);
		Assert.InRange(plate.Find("Contents/Live/Hp").GetComponent<UnityEngine.UI.Image>().fillAmount, dummy.Hero.GetRatioHp() - 0.02f, 0.99f);

		// The stick held away walks the attacking hero off; walked round to the dummy's side and stopped
		// 6-7 units from it, facing it, it takes no target (its search area meets the dummy's body only,
		// not the dummy's own area); walked on, it attacks again.
		Vector3 at = player.transform.position;
		Play.Run("press AcBattleStickDragArea 300,200");
		Play.Run("drag 300,100");
		Play.Run("step 60");
		Play.Run("release");
		Play.Run("step 30");
		Assert.True(Vector3.Distance(at, player.transform.position) > 3, "walked away from the attack");
		Assert.False(player.Hero.IsAttacking());
		System.Func<float> distance = () => Vector3.Distance(dummy.transform.position, player.transform.position);
		Play.Run("press AcBattleStickDragArea 300,200");
		Play.Run("drag 400,200");
		Play.Until(() => player.transform.position.x > dummy.transform.position.x + 7, "walked right");
		Play.Run("drag 300,300");
		Play.Until(() => player.transform.position.z > dummy.transform.position.z, "walked up beside the dummy");
		Play.Run("drag 200,200");
		Play.Until(() => distance() < 7, "turned toward the dummy");
		Play.Run("release");
		Play.Run("step 30");
		Assert.True(distance() >= 6 && player.TargetObj == null, "no target from " + distance() + " units: " + player.TargetObj);
		Play.Run("press AcBattleStickDragArea 300,200");
		Play.Run("drag 200,200");
		Play.Run("step 15");
		Play.Run("release");
		hp = dummy.Hero.Hp;
		Play.Run("step 90");
		Assert.True(dummy.Hero.Hp < hp, "attacked again");
	}

	[Fact]
	public void SingleFromBootRunsOnceTheChallengeStartCloses()
	{
		try
		{
			Scenes.Start();
			EngineHost.Step(30);
			Play.Run("tap /Boot/Single");

			// Stage, the player, the challenge's two support bots and three enemy bots, then the challenge's start screen.
			GameObject start = null;
			for (int i = 0; i < 60 * 30 && start == null; i++)
			{
				EngineHost.Step();
				start = GameObject.Find("ChallengeStart(Clone)");
			}
			Assert.NotNull(start);
			Assert.False(AcBattleController.IsGameStarted);
			start.GetComponent<AcBattleGuiChallengeStart>().Close();
			EngineHost.Step(60);

			Assert.IsType<AcBattleManagerSingle>(Singleton<AcBattleManagerSwitcher>.Instance.battleManager);
			Assert.True(AcBattleController.IsGameRunning);
			Assert.Equal(40, AcBattleController.GetManualPlayer().BattlePlayer.GetHeroId());
			Assert.Equal(6, AcBattleController.GetAllPlayer().Count);
			Assert.Equal(3, AcBattleController.GetAllPlayer().FindAll(h => h.Hero.GroupId == (int)EGroupId.Blue).Count);
			// The buff card (120001: attack up on the team, on while on an enemy land) dragged up puts it on the player's team only.
			var me = AcBattleController.GetManualPlayer();
			foreach (var line in new[] { "press DeckCard2 100,50", "drag 100,120", "release", "step 30" }) Play.Run(line);
			Assert.All(AcBattleController.GetAllPlayer(), h => Assert.Equal(h.Hero.GroupId == (int)EGroupId.Blue, h.Hero.GetBuffDebuffList().Exists(b => b.EffectId == 50 && b.UserId == me.UserId)));

			// A land held grows while its animator is On (Animator/Land.asset) and its team stands on it; that fills
			// its team's special gauge. The stick walks the hero onto Land1, which it takes and stays on.
			foreach (var line in new[] { "press AcBattleStickDragArea 300,200", "drag 245,300", "step 170", "release" }) Play.Run(line);
			Play.Until(() => AcBattleController.GetAllLandPoint().Exists(l => l.AreaSize > l.MinAreaSize), "a held land growing", 40);
			Play.Until(() => me.BattlePlayer.BattlePlayerSkillGauge.GetFillRatio() is > 0f and < 1f, "a gauge filling", 20);

			// The base score, AI on: as lands change hands, each team's score image takes the number
			// sprite of its count of lands held (AcBattleGuiResourceHolder.GetNum).
			Play.Run("tap AcBattleGuiAiButton");
			var images = new[] { "Blue", "Red" }.Select(t => GameObject.Find("/Game/AcBattleGuiBaseDestruction/Score" + t + "/Num").GetComponent<UnityEngine.UI.Image>()).ToArray();
			System.Func<int[]> counts = () => new[] { 1, 2 }.Select(g => AcBattleController.GetAllLandPoint().Count(l => l.CompleteGroupId == g)).ToArray();
			var last = counts();
			int changes = 0;
			for (int i = 0; i < 120 * 30 && changes < 2 && AcBattleController.IsGameRunning; i++)
			{
				EngineHost.Step();
				var now = counts();
				if (now.SequenceEqual(last)) continue;
				var sprites = new Sprite[2];
				for (int t = 0; t < 2; t++) { int team = t; AcBattleGuiResourceHolder.GetNum(now[t], s => sprites[team] = s); }
				EngineHost.Step(2);
				if (!counts().SequenceEqual(now)) continue;
				Assert.All(sprites, Assert.NotNull);
				Assert.Same(sprites[0], images[0].sprite);
				Assert.Same(sprites[1], images[1].sprite);
				if (now[0] != now[1]) Assert.NotSame(images[0].sprite, images[1].sprite);
				last = now;
				changes++;
			}
			Assert.InRange(changes, 1, 2);
		}
		finally
		{
			Main.CacheData.ObservableUserData.Clear();
		}
	}

	// The trial as README's user plays it: Boot's Trial, then the stick, the deck, the AI button and
	// the menu, through the Player's typed input (a game second is 30 steps).
	static AcBattleHeroControl StartTrial()
	{
		Play.Run("tap Trial");
		Play.Until(() => AcBattleController.IsGameRunning, "the trial running", 60);
		return AcBattleController.GetManualPlayer();
	}

	[Fact]
	public void TrialHeroIsMovedByADragAndDashesAfterALongPress()
	{
		using (var play = new Play())
		{
			var hero = StartTrial();
			float z = hero.transform.position.z;
			// A finger that moves at once is a move, not a dash.
			Play.Run("press AcBattleStickDragArea 300,200");
			Play.Run("drag 300,300");
			Play.Run("step 30");
			Assert.False(hero.IsInputDash);
			Assert.True(hero.transform.position.z > z + 3, "moved forward");
			Play.Run("release");

			Play.Run("press AcBattleStickDragArea 300,200");
			Play.Run("step 15");
			Assert.True(hero.IsInputDash);
			z = hero.transform.position.z;
			float x = hero.transform.position.x;
			Play.Run("drag 340,200");
			Play.Run("step 30");
			Assert.True(hero.transform.position.z > z + 8, "dashed forward");
			// The stick to the right turns the dash (the hero's dash turn rate and limit).
			Assert.True(hero.transform.position.x > x + 2, "the dash turned right: " + hero.transform.position);
			Play.Run("release");
		}
	}

	[Fact]
	public void TrialCardDraggedUpFiresItsSkill()
	{
		using (var play = new Play())
		{
			var player = StartTrial();
			const string cooldown = "show /Game/AcBattleDeckCardManager/DeckCard0/m_txtCdTime Text";
			// Not far enough up: nothing fires.
			Play.Run("press DeckCard0 100,50");
			Play.Run("drag 100,60");
			Play.Run("release");
			Play.Run("step 30");
			Assert.Contains("text = \n", Play.Run(cooldown).Replace("\r", ""));

			// A card fired while a skill runs is queued (its stock effect's pop throws nothing) and fires after it.
			var exceptions = new List<string>();
			Application.LogCallback onLog = (text, trace, type) => { if (type == LogType.Exception) exceptions.Add(text + trace); };
			Application.logMessageReceived += onLog;
			Play.Run("press DeckCard0 100,50");
			Play.Run("drag 100,120");
			Play.Run("release");
			Play.Run("step 3");
			Play.Run("press DeckCard1 100,50");
			Play.Run("drag 100,120");
			Play.Run("release");
			Play.Run("step 27");
			Assert.Contains("text = 8.9", Play.Run(cooldown));
			Assert.Equal(player.Hero.MaxHp, player.Hero.Hp);
			Play.Run("step 120");
			Assert.Matches("text = [0-9]", Play.Run("show /Game/AcBattleDeckCardManager/DeckCard1/m_txtCdTime Text"));
			Application.logMessageReceived -= onLog;
			Assert.Empty(exceptions);

			// The hero card held without a drag shows its skill's info window; the release closes it.
			Play.Run("press DeckHero 100,50");
			Play.Run("step 30");
			Assert.True(AcBattleGuiSkillInfoWindow.IsOpen(), "the hero skill's info window");
			Play.Run("release");
			Assert.False(AcBattleGuiSkillInfoWindow.IsOpen());

			// The hero card fires the special on a full gauge, and again once the gauge is full again.
			var hero = AcBattleController.GetManualPlayer().Hero;
			var gauge = Play.Find("/Game/AcBattleDeckHeroManager/DeckHero/m_imgPowerGauge").GetComponent<UnityEngine.UI.Image>();
			for (int n = 0; n < 2; n++)
			{
				Play.Until(() => !hero.IsSpecialAttaking() && gauge.fillAmount >= 1f, "a full gauge", 30);
				foreach (var line in new[] { "press DeckHero 100,50", "drag 100,123", "release", "step 10" }) Play.Run(line);
				Assert.True(hero.IsSpecialAttaking(), "special " + n);
			}
		}
	}

	[Fact]
	public void TrialAiButtonMakesTheHeroActAlone()
	{
		using (var play = new Play())
		{
			// Hero 20: its tree presses its hero action on an enemy within 3 and releases it.
			Play.Run("wait 1");
			Play.Run("tap m_heroButton");
			Play.Run("tap /Boot/m_heroList/Container/DefaultItem(Clone)#2/m_button");
			var hero = StartTrial();
			var start = hero.transform.position;
			Play.Run("step 60");
			Assert.Equal(start, hero.transform.position);
			Play.Run("tap AcBattleGuiAiButton");
			Play.Run("step 150");
			Assert.True(Vector3.Distance(start, hero.transform.position) > 10, "the hero went on its own");
			// The release's blow (frame 5 of the HeroActionAfter clip) takes HP from the enemy beside the hero and pushes it away.
			Play.Until(() => hero.Hero.IsHeroActionAfter(), "a hero action released", 60);
			var enemy = Play.Find("Hero_5").GetComponent<AcBattleHero>();
			int hp = enemy.Hp;
			var from = enemy.transform.position;
			var away = from - hero.transform.position;
			Play.Run("step 10");
			Assert.True(enemy.Hp < hp, "the release hit the enemy");
			Assert.True(Vector3.Dot(enemy.transform.position - from, away) > 0, "the blow pushed the enemy away");
			// A kill is one kill and one level of the team: the hero's kills are the enemies' deaths.
			var score = hero.BattlePlayer.BattlePlayerScore;
			Play.Until(() => score.KillCount > 0, "a kill", 120);
			Assert.Equal(AcBattlePlayerManager.BattlePlayerList.Where(p => p.GroupId == (int)EGroupId.Red).Sum(p => p.BattlePlayerScore.DeathCount), score.KillCount);
			Assert.Equal(1 + score.KillCount, hero.BattlePlayer.BattleHeroReal.HeroLevel);
		}
	}

	[Fact]
	public void TrialMenusExitReturnsToBoot()
	{
		using (var play = new Play())
		{
			var hero = StartTrial();
			// A back key pressed with no menu open is gone by the time the menu opens.
			Play.Run("key Escape");
			Play.Run("step 30");
			Play.Run("tap AcBattleGuiMenuButton");
			Play.Run("step 30");
			Assert.True(AcConfigMenueWindow.IsOpen());
			Play.Run("tap /Game/AcConfigMenueWindow/Panel/TopUIOffset/btnSwitch");
			Play.Run("tap /Game/AcConfigMenueWindow/Panel/BottomUIOffset/btnSwitch");
			Play.Run("tap btnClose");
			Play.Run("step 30");
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
			// The UI offsets (20 at level 1) move the minimap down and the stick up; the stick still walks the hero.
			Assert.Equal(new Vector2(0, 20), Play.Find("AcBattleStickInput").GetComponent<RectTransform>().anchoredPosition);
			Assert.Equal(new Vector2(0, -20), Play.Find("AcBattleMinimap").GetComponent<RectTransform>().anchoredPosition);
			float z = hero.transform.position.z;
			Play.Run("press AcBattleStickDragArea 300,200");
			Play.Run("drag 300,300");
			Play.Run("step 30");
			Play.Run("release");
			Assert.True(hero.transform.position.z > z + 3, "walked");
			Play.Run("tap AcBattleGuiMenuButton");
			Play.Run("step 30");
			Play.Run("tap btnExit");
			Play.Until(() => SceneManager.GetActiveScene().name == "Boot" && Play.Find("Trial") != null, "the boot screen");

			// Boot's Tutorial: the same defaults, no menu.
			Play.Run("type m_ifServerAddress 127.0.0.1:" + play.Port);
			Play.Run("tap Tutorial");
			Play.Until(() => AcBattleController.IsGameRunning, "the tutorial running", 60);
			Assert.IsType<AcBattleManagerTutorial>(Singleton<AcBattleManagerSwitcher>.Instance.battleManager);
			Assert.Equal(-1, Singleton<AcGameStatus>.Instance.tutorialGame.tutorialId);
			Assert.Equal(40, AcBattleController.GetManualPlayer().BattlePlayer.GetHeroId());
			Assert.Contains("can't be tapped", Play.Run("tap AcBattleGuiMenuButton"));
		}
	}

	/// <summary>Taps the tutorial's window of that kind n times, each once it shows; returns the last one's message.</summary>
	static string Next(string window, int n = 1)
	{
		string message = null;
		for (int i = 0; i < n; i++)
		{
			Play.Until(() => Play.Find(window) != null && Play.Find(window).activeInHierarchy, window, 30);
			message = Play.Find(window).transform.Find("Message").GetComponent<UnityEngine.UI.Text>().text;
			Play.Run("tap " + window);
			Play.Run("step 30");
		}
		return message;
	}

	[Fact]
	public void FirstTutorialIsPlayedStepByStepToItsEnd()
	{
		using (var play = new Play())
		{
			Play.Run("type m_ifServerAddress 127.0.0.1:" + play.Port);
			Play.Run("type m_Sno PLAYER01");
			Play.Run("tap Main");
			Play.Until(() => Play.Find("SignUpControl") != null && Play.Find("SignUpControl").activeInHierarchy, "the sign-up screen", 30);
			Play.Run("wait 1");
			Play.Run("type /Main/SignUpControl/nameField Alice");
			Play.Run("tap /Main/SignUpControl/btnSignUp10Submit");
			Play.Run("wait 3");
			Play.Run("tap /Main/SignUpControl/btnLogin00Submit");
			Play.Until(() => UnityEngine.Object.FindObjectOfType<AcBattleSkillTutorial>() != null && !UnityEngine.Object.FindObjectOfType<AcBattleStickInput>().IsIgnoreInput, "the tutorial's first step", 60);

			// The skill: once the bots are at the lands, walk up to the enemy on the right one (the walk stops
			// there), then drag the first card up (the others are blocked, the held window stays on a tap).
			Play.Run("step 300");
			Play.Run("press AcBattleStickDragArea 300,200");
			Play.Run("drag 355,300");
			Play.Run("step 180"); // README's wait 6
			Play.Run("release");
			Assert.Equal("敵に近づきました。ここでスキルを使ってみましょう。", Next("TutorialWindowTop"));
			Assert.Equal("カードを上にドラッグして離すと、スキルが発動します。", Next("TutorialWindowTop", 4));
			Play.Run("press DeckCard1 100,50");
			Play.Run("drag 100,120");
			Play.Run("release");
			Play.Run("step 30");
			Assert.NotNull(Play.Find("TutorialWindowTop"));
			Play.Run("press DeckCard0 100,50");
			Play.Run("drag 100,120");
			Play.Run("release");
			Play.Run("step 90");
			Assert.Equal("スキルが発動しました！", Next("TutorialWindowTop"));
			Next("TutorialWindowTop", 4);

			// The special: once the team holds a land (the friend bots take one; README's drag), drag the hero's
			// card up once its gauge is full.
			Play.Run("press AcBattleStickDragArea 300,200");
			Play.Run("drag 397,224");
			Play.Run("step 90");
			Play.Run("release");
			Next("TutorialWindowTop", 4);
			Play.Run("step 60");
			Play.Run("press DeckHero 100,50");
			Play.Run("drag 100,120");
			Play.Run("release");
			Play.Run("step 90");
			Assert.Equal("スペシャルスキルが発動しました！", Next("TutorialWindowTop"));
			Next("TutorialWindowTop", 2);

			// The rest of the battle runs out (60 s), then the data chip's windows and the result.
			for (int i = 0; i < 2400 && !play.Log.Contains("ReqFinishTutorialBattle"); i++) EngineHost.Step();
			Next("TutorialWindowTop", 6);
			Assert.Equal("これでチュートリアルは終わりです。", Next("TutorialWindowFull", 2));
			Assert.Contains(1000, Singleton<AcGameStatus>.Instance.tutorials);
			Play.Until(() => AcBattleGuiResultInfo.IsOpen(), "the result window");
			Play.Run("tap m_btnResultExit");
			Play.Until(() => Main.MainControl.instance != null && Main.MainControl.instance.CurrentView is Main.Sns.SNSHomeView, "home", 30);
		}
	}
}
