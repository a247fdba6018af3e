/*
 * Runs a level-up tutorial in two steps. SetupTutorial runs the shared battle setup, forces the
 * manual hero's level down, resumes the game, restores the player camera, blocks skill and card
 * UI, shows land names, and signals after the scene's opening transition. WaitLvUp records the
 * hero's level and signals two seconds after it rises above that value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

//! レベルアップチュートリアル。
public class AcBattleLvUpTutorial : AcBattleTeamTutorialBase
{
    /// <summary>
    /// Each subject is signalled once and then completed by its coroutine.
    /// </summary>
    private Subject<Unit> onSetupCompleteSubject = new Subject<Unit>();
    private Subject<Unit> onWaitLvUpSubject = new Subject<Unit>();

    //! チュートリアル設定。
    public UniRx.IObservable<Unit> SetupTutorial()
    {
        this.StartCoroutine(this.StateSetup());
        return this.onSetupCompleteSubject;
    }

    //! レベルアップ待機。
    public UniRx.IObservable<Unit> WaitLvUp()
    {
        this.StartCoroutine(this.StateWaitLvUp());
        return this.onWaitLvUpSubject;
    }

    private IEnumerator StateSetup()
    {
        // The inherited battle setup coroutine must finish before the level is changed, because
        // the adjustment below depends on the state it leaves.
        yield return this.StartCoroutine(this.StateSetupBattle());

        // プレイヤーレベルダウン
        // 再設定によって 1 まで下がらない事があるので、必ず 1 まで下がる操作になるように調整
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
        // AddHeroLevel(0) is tried first, and -1 is applied only when that call returns false.
        if (!hero.BattlePlayer.BattleHeroReal.AddHeroLevel(0))
        {
            hero.BattlePlayer.BattleHeroReal.AddHeroLevel(-1);
        }

        // ポーズ解除
        AcBattleController.GetTutorialManager().ResumeGame();

        // カメラ
        AcBattleController.SetPlayerCamera(null);

        // UIブロック
        AcBattleDeckHeroManager.BlockSpecialSkill(true);
        AcBattleDeckCardManager.BlockCardEquip(true);
        AcBattleDeckCardManager.BlockCardSkill(true, -1);
        AcBattleGuiChat.SetIsActive(false);

        // 地点名を表示
        List<AcStageLand> lands = AcBattleController.GetAllLandPoint();
        int land_num = lands.Count;
        for (int i = 0; i < land_num; ++i)
        {
            AcBattleGuiStageLandNameManager.RegistStageLand(lands[i]);
            AcBattleGuiStageLandNameManager.SetIsVisibleId(true, (EStageLandId)lands[i].LandId);
            AcStageLandFxKeyColor key_color = lands[i].GetComponentInChildren<AcStageLandFxKeyColor>();
            if (key_color != null)
            {
                key_color.UpdateColor();
            }
        }

        // シーン演出待機
        Singleton<AcSceneManager>.Instance.PlayOpenTransitionAsObservable().Subscribe(_ =>
        {
            // Signalled from the transition callback, so setup counts as complete only once the
            // scene has opened.
            this.onSetupCompleteSubject.OnNext(Unit.Default);
            this.onSetupCompleteSubject.OnCompleted();
        });
    }

    private IEnumerator StateWaitLvUp()
    {
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
        // The baseline is read when WaitLvUp is called, so level gains before that call do not
        // count; the loop needs a strictly higher level.
        int level = hero.BattlePlayer.BattleHeroReal.HeroLevel;
        while (hero.BattlePlayer.BattleHeroReal.HeroLevel <= level)
        {
            yield return null;
        }

        yield return new WaitForSeconds(2.0f);
        this.onWaitLvUpSubject.OnNext(Unit.Default);
        this.onWaitLvUpSubject.OnCompleted();
    }
}
