/*
 * Runs a team tutorial in two steps. Setup warps every player to its group's respawn point before
 * and after the shared battle setup, enables movement input, blocks skill, card, chat and
 * land-name UI, resets levels, and switches to a tutorial camera before signalling after the
 * opening transition. StartBattle returns to the player camera and resumes the game two seconds
 * later, so unlike the other tutorials the game is not resumed during setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class AcBattleTeamTutorial : AcBattleTeamTutorialBase
{
    /// <summary>
    /// Camera settings for the tutorial view shown from setup until StartBattle.
    /// </summary>
    [SerializeField]
    private CameraParam m_teamViewParam;

    private Subject<Unit> onSetupCompleteSubject = new Subject<Unit>();
    private Subject<Unit> onStartBattleSubject = new Subject<Unit>();

    // チュートリアル設定。
    public UniRx.IObservable<Unit> SetupTutorial()
    {
        this.StartCoroutine(this.StateSetup());
        return this.onSetupCompleteSubject;
    }

    public UniRx.IObservable<Unit> StartBattle()
    {
        this.StartCoroutine(this.StateStartBattle());
        return this.onStartBattleSubject;
    }
    
    private IEnumerator StateSetup()
    {
        // Positions are reset both before and after the shared setup, so players stay at their
        // respawn points whatever that setup does to them.
        this.ResetPlayerPosition();
        yield return this.StartCoroutine(this.StateSetupBattle());
        this.ResetPlayerPosition();

        // 入力
        AcBattleController.EnableStickInput();
        AcBattleController.EnableDashInput();
        AcBattleController.EnableMoveInput();

        // UIブロック
        AcBattleDeckHeroManager.BlockSpecialSkill(true);
        AcBattleDeckCardManager.BlockCardEquip(true);
        AcBattleDeckCardManager.BlockCardSkill(true, -1);
        AcBattleGuiChat.SetIsActive(false);
        AcBattleGuiStageLandNameManager.SetIsVisible(false);
        AcBattleGuiBaseDestruction.RefreshView();
        AcBattleGuiBaseDestruction.SetIsFlashEnable(false);
        AcBattlePlayerManager.SetIsEnableSpecial(false);
        // Player levels are reset after the shared setup, which runs before it.
        AcBattlePlayerManager.ResetLevel();

        // チュートリアルカメラに切り替える
        this.SetTutorialCamera(this.m_teamViewParam);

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
            this.onSetupCompleteSubject.OnNext(Unit.Default);
            this.onSetupCompleteSubject.OnCompleted();
        });
    }

    private IEnumerator StateStartBattle()
    {
        AcBattleController.SetPlayerCamera(null);
        // The player camera is given two seconds before the game resumes and completion is
        // signalled.
        yield return new WaitForSeconds(2.0f);
        AcBattleController.GetTutorialManager().ResumeGame();

        this.onStartBattleSubject.OnNext(Unit.Default);
        this.onStartBattleSubject.OnCompleted();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    private void ResetPlayerPosition()
    {
        List<AcBattleHeroControl> list = AcBattleController.GetAllPlayer();
        for (int i = 0; i < list.Count; ++i)
        {
            AcBattleHeroControl hero = list[i];
            // The respawn point is chosen from each hero's group and its group index, so each
            // player gets its own point within its team.
            Transform trans = AcBattleController.GetRespawnPoint(hero.Hero.GroupId, hero.BattlePlayer.PlayerInfoLink.groupIndex);
            hero.Warp(trans.position, trans.rotation, false);
        }
    }
}
