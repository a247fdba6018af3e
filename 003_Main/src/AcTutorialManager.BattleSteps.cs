/*
 * Runs each battle tutorial as one chain of UniRx query steps: it loads a tutorial prefab through
 * the asset loader, places an instance under the battle 3D root, waits on that prefab's own
 * conditions, and shows tutorial windows one at a time, each opened only after the previous one
 * emits on close. Game time is stopped while messages are read and resumed when the player must
 * act and at the end, where the instance is destroyed. Observable.Defer holds each step's side
 * effects until the chain reaches it. Locals captured by the lambdas (tutorial, cachedWindow) are
 * set in earlier steps and read in later ones, so the order of steps must be kept.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public partial class AcTutorialManager : MonoBehaviour
{
	/// <summary>
	/// Skill tutorial: set up, wait until the player closes in on an enemy, show messages 07 to 10,
	/// then leave message 11 open as a prompt while the player inputs and executes a skill, then
	/// show messages 12 to 16 and clean up. The observable emits one Unit at the end.
	/// </summary>
	private UniRx.IObservable<Unit> PlayBattleSkillTutorial()
	{
		// One header is shared by every window of this tutorial.
		string headerString = "スキルのチュートリアル";
		// Null until step _1 runs; each later step reads it through the closure, so none of them
		// may be moved before _1.
		AcBattleSkillTutorial tutorial = null;
		AcTutorialWindow cachedWindow = null;
		// The load is called as soon as the method runs; everything after it is deferred.
		return from tutorialPrefab in LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>("Tutorial/SkillTutorial", true)
		from _1 in Observable.Defer(delegate
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(tutorialPrefab);
			AcBattle3dRoot.Regist(gameObject, true);
			tutorial = gameObject.GetComponent<AcBattleSkillTutorial>();
			// The chain goes on only once the prefab's setup observable emits.
			return tutorial.SetupTutorial();
		})
		from _2 in Observable.Defer(delegate
		{
			return tutorial.WaitMoveCloseEnemy();
		})
		from window in Observable.Defer(delegate
		{
			// Time stops before the first message; it is resumed at step _9 when the player has to
			// act.
			AcGameTimer.StopTime();
			return this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE07), null, true);
		})
		from _3 in window.OnCloseAsObservable()
		from window2 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE08), null, true))
		from _4 in window2.OnCloseAsObservable()
		from window3 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE09), null, true))
		from _5 in window3.OnCloseAsObservable()
		from window4 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE10), null, true))
		from _6 in window4.OnCloseAsObservable()
		from window5 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE11), null, true))
		from _7 in Observable.Defer(delegate
		{
			// Window 5 is kept for step _9, which runs after the skill input and closes it.
			cachedWindow = window5;
			// With the background tap off and no arrow, the player cannot close this window, so it
			// stays up as a prompt; the next step waits on skill input, not on this window's
			// close.
			window5.SetBackgroundButtonEnabled(false);
			window5.IsArrowVisible = false;
			return Observable.Return(Unit.Default);
		})
		from _8 in Observable.Defer(delegate
		{
			return tutorial.WaitInputSkill();
		})
		from _9 in Observable.Defer(delegate
		{
			AcGameTimer.ResumeTime();
			// Zip emits once both sources have emitted. CloseAsObservable closes window 5 when
			// this array is built, and its AsyncSubject replays the close, so in effect the step
			// waits for the skill to execute.
			return Observable.Zip<Unit>(new UniRx.IObservable<Unit>[]
			{
				tutorial.WaitExecSkill(),
				cachedWindow.CloseAsObservable()
			});
		})
		from window6 in Observable.Defer(delegate
		{
			// Time stops again for the closing messages, to be resumed with the cleanup.
			AcGameTimer.StopTime();
			return this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE12), null, true);
		})
		from _10 in window6.OnCloseAsObservable()
		from window7 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE13), null, true))
		from _11 in window7.OnCloseAsObservable()
		from window8 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE14), null, true))
		from _12 in window8.OnCloseAsObservable()
		from window9 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE15), null, true))
		from _13 in window9.OnCloseAsObservable()
		from window10 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE16), null, true))
		from _14 in window10.OnCloseAsObservable()
		from _15 in Observable.Defer(delegate
		{
			// Resumes time and removes the prefab instance; the Unit returned here is what select
			// passes on as the chain's only value.
			AcGameTimer.ResumeTime();
			UnityEngine.Object.Destroy(tutorial.gameObject);
			return Observable.Return(Unit.Default);
		})
		select _15;
	}

	/// <summary>
	/// Special-skill tutorial, shaped like the skill tutorial: wait for the battle, show messages
	/// 17 to 20, fill the skill gauge to its maximum, then show message 21 as an open prompt while
	/// the player inputs and executes the special skill, then show messages 22 to 24. The gauge is
	/// filled before message 21 appears, so the special skill can be used when the prompt asks for
	/// it.
	/// </summary>
	private UniRx.IObservable<Unit> PlayBattleSpAttackTutorial()
	{
		string headerString = "スペシャルスキルのチュートリアル";
		AcBattleSpAttackTutorial tutorial = null;
		// Set at step _8 and closed at step _10, the same way as in the skill tutorial.
		AcTutorialWindow cachedWindow = null;
		return from tutorialPrefab in LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>("Tutorial/SpAttackTutorial", true)
		from _1 in Observable.Defer(delegate
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(tutorialPrefab);
			AcBattle3dRoot.Regist(gameObject, true);
			tutorial = gameObject.GetComponent<AcBattleSpAttackTutorial>();
			return tutorial.SetupTutorial();
		})
		from _2 in Observable.Defer(delegate
		{
			return tutorial.WaitBattle();
		})
		from window in Observable.Defer(delegate
		{
			AcGameTimer.StopTime();
			return this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE17), null, true);
		})
		from _3 in window.OnCloseAsObservable()
		from window2 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE18), null, true))
		from _4 in window2.OnCloseAsObservable()
		from window3 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE19), null, true))
		from _5 in window3.OnCloseAsObservable()
		from window4 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE20), null, true))
		from _6 in window4.OnCloseAsObservable()
		from _7 in Observable.Defer(() => tutorial.FillSkillGaugeMax())
		from window5 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE21), null, true))
		from _8 in Observable.Defer(delegate
		{
			// Window 5 gets no close wait; the background tap is turned off so it stays until step
			// _10 closes it.
			cachedWindow = window5;
			window5.SetBackgroundButtonEnabled(false);
			window5.IsArrowVisible = false;
			return Observable.Return(Unit.Default);
		})
		from _9 in Observable.Defer(delegate
		{
			return tutorial.WaitInputSkill();
		})
		from _10 in Observable.Defer(delegate
		{
			// Time runs again so the special skill can execute while the prompt is closed.
			AcGameTimer.ResumeTime();
			return Observable.Zip<Unit>(new UniRx.IObservable<Unit>[]
			{
				tutorial.WaitExecSkill(),
				cachedWindow.CloseAsObservable()
			});
		})
		from window6 in Observable.Defer(delegate
		{
			AcGameTimer.StopTime();
			return this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE22), null, true);
		})
		from _11 in window6.OnCloseAsObservable()
		from window7 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE23), null, true))
		from _12 in window7.OnCloseAsObservable()
		from window8 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE24), null, true))
		from _13 in window8.OnCloseAsObservable()
		from _14 in Observable.Defer(delegate
		{
			// Same cleanup as the skill tutorial: resume time, destroy the instance, emit one
			// Unit.
			AcGameTimer.ResumeTime();
			UnityEngine.Object.Destroy(tutorial.gameObject);
			return Observable.Return(Unit.Default);
		})
		select _14;
	}

	/// <summary>
	/// Tutorial for the first data chip: wait for the battle to end and the chip to be shown, show
	/// messages 25 to 30, then two full windows whose pictures are loaded through the asset loader
	/// and whose titles come from SystemTextMaster. Every window here waits for its own close, so
	/// no window needs to be kept.
	/// </summary>
	private UniRx.IObservable<Unit> PlayBattleDataChipTutorial()
	{
		string headerString = "初チップ獲得";
		AcBattleDataChipTutorial tutorial = null;
		return from tutorialPrefab in LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>("Tutorial/DataChipTutorial", true)
		from _1 in Observable.Defer(delegate
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(tutorialPrefab);
			AcBattle3dRoot.Regist(gameObject, true);
			tutorial = gameObject.GetComponent<AcBattleDataChipTutorial>();
			return tutorial.SetupTutorial();
		})
		from _2 in Observable.Defer(delegate
		{
			// The battle end is awaited first and the chip display second; the messages refer to
			// the chip, so they wait for both.
			return tutorial.WaitBattleEnd();
		})
		from _3 in Observable.Defer(delegate
		{
			return tutorial.WaitShowDataChip();
		})
		from window in Observable.Defer(delegate
		{
			// Time stops only once the chip is on screen.
			AcGameTimer.StopTime();
			return this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE25), null, true);
		})
		from _4 in window.OnCloseAsObservable()
		from window2 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE26), null, true))
		from _5 in window2.OnCloseAsObservable()
		from window3 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE27), null, true))
		from _6 in window3.OnCloseAsObservable()
		from window4 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE28), null, true))
		from _7 in window4.OnCloseAsObservable()
		from window5 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE29), null, true))
		from _8 in window5.OnCloseAsObservable()
		from window6 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString, AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE30), null, true))
		from _9 in window6.OnCloseAsObservable()
		from window7 in LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Tutorial/tutorial0003", true)
			.SelectMany(sprite => this.ShowWindowAsObservable(TutorialWindowType.Full, SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_TUTORIAL_BATTLE_OPERATION), AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE31), sprite, true))
		from _10 in window7.OnCloseAsObservable()
		from window8 in LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Tutorial/tutorial0004", true)
			.SelectMany(sprite => this.ShowWindowAsObservable(TutorialWindowType.Full, SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_TUTORIAL_TITLE), AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_BATTLE_MESSAGE32), sprite, true))
		from _11 in window8.OnCloseAsObservable()
		from _12 in Observable.Defer(() => Observable.ReturnUnit())
		from _13 in Observable.Defer(delegate
		{
			// Resumes time and destroys the instance after the last full window closes.
			AcGameTimer.ResumeTime();
			UnityEngine.Object.Destroy(tutorial.gameObject);
			return Observable.Return(Unit.Default);
		})
		select _13;
	}

	/// <summary>
	/// Dash-attack tutorial: no prefab, just five message windows whose headers carry a page count
	/// from (1/5) to (5/5).
	/// </summary>
	private UniRx.IObservable<Unit> PlayDashAttackTutorial()
	{
		// Unlike the other tutorials, this stops AcTimer rather than AcGameTimer, and it does so
		// as soon as the method is called, not on subscription; the matching ResumeTime runs only
		// as the last step of the subscribed chain.
		AcTimer.StopTime();
		string headerString = "チュートリアル [ダッシュ攻撃編]";
		// The first window's ShowWindowAsObservable is called when the method runs, not deferred
		// like the later ones.
		return from window in this.ShowWindowAsObservable(TutorialWindowType.Top, headerString + "(1/5)", AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_DASHATTACK_MESSAGE01), null, true)
		from _1 in window.OnCloseAsObservable()
		from window2 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString + "(2/5)", AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_DASHATTACK_MESSAGE02), null, true))
		from _2 in window2.OnCloseAsObservable()
		from window3 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString + "(3/5)", AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_DASHATTACK_MESSAGE03), null, true))
		from _3 in window3.OnCloseAsObservable()
		from window4 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString + "(4/5)", AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_DASHATTACK_MESSAGE04), null, true))
		from _4 in window4.OnCloseAsObservable()
		from window5 in Observable.Defer(() => this.ShowWindowAsObservable(TutorialWindowType.Top, headerString + "(5/5)", AcMasterDataText.GetText(TEXT_ID_TUTORIAL.TX_TUTORIAL_DASHATTACK_MESSAGE05), null, true))
		from _5 in window5.OnCloseAsObservable()
		from _6 in Observable.Defer(delegate
		{
			// Resumes the timer stopped at the start; the Unit returned here is the chain's only
			// value.
			AcTimer.ResumeTime();
			return Observable.Return(Unit.Default);
		})
		select _6;
	}
}
