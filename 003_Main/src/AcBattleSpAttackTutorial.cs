/*
 * Runs a special-attack tutorial in five steps the caller starts in order, each signalling through
 * its own one-shot subject. Setup resets the skill gauge, enables movement input and the special,
 * and resumes the game. WaitBattle holds until a game-time threshold and a captured-land count are
 * met, if enabled, and the hero is free to act. It then blocks card skills and applies
 * SetMuteki(true). FillSkillGaugeMax raises the gauge over time, WaitInputSkill locks the stick
 * until the special is input, and WaitExecSkill waits for the special to finish before restoring
 * input and card use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class AcBattleSpAttackTutorial : AcBattleTeamTutorialBase
{
    /// <summary>
    /// When true, WaitBattle holds until the game timer reaches the begin time.
    /// </summary>
    [SerializeField]
    private bool m_isUseTutorialBeginTime = true;

    [SerializeField]
    private float m_tutorialBeginTime = 60.0f;

    /// <summary>
    /// When true, WaitBattle also holds until the hero's group holds the required number of lands.
    /// </summary>
    [SerializeField]
    private bool m_isUseLandCaptureCount = true;

    [SerializeField]
    private int m_tutorialBeginLandCaptureCount = 4;

    /// <summary>
    /// Gauge amount added per second of unscaled time while filling.
    /// </summary>
    [SerializeField]
    private float m_gaugeUpSpeed = 500.0f;
    
    private Subject<Unit> onSetupCompleteSubject = new Subject<Unit>();
    private Subject<Unit> onWaitBattle = new Subject<Unit>();
    private Subject<Unit> onFillSkillGaugeMax = new Subject<Unit>();
    private Subject<Unit> onWaitInputSkill = new Subject<Unit>();
    private Subject<Unit> onWaitExecSkill = new Subject<Unit>();

    //! チュートリアル設定。
    public UniRx.IObservable<Unit> SetupTutorial()
    {
        this.StartCoroutine(this.StateSetup());
        return this.onSetupCompleteSubject;
    }

    //! 待機
    public UniRx.IObservable<Unit> WaitBattle()
    {
        this.StartCoroutine(this.StateWaitBattle());
        return this.onWaitBattle;
    }

    public UniRx.IObservable<Unit> FillSkillGaugeMax()
    {
        this.StartCoroutine(this.StateFillSkillGaugeMax());
        return this.onFillSkillGaugeMax;
    }

    //! スキル入力するのを待つ
    public UniRx.IObservable<Unit> WaitInputSkill()
    {
        this.StartCoroutine(this.StateWaitInputSkill());
        return this.onWaitInputSkill;
    }

    //! スキル実行するのを待つ。
    public UniRx.IObservable<Unit> WaitExecSkill()
    {
        this.StartCoroutine(this.StateWaitExecSkill());
        return this.onWaitExecSkill;
    }

    private IEnumerator StateSetup()
    {
        // The gauge is reset after the shared battle setup so the fill step starts from its reset
        // value.
        yield return this.StartCoroutine(this.StateSetupBattle());
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
        hero.BattlePlayer.BattlePlayerSkillGauge.ResetCurrentValue();

        // 入力
        AcBattleController.EnableStickInput();
        AcBattleController.EnableDashInput();
        AcBattleController.EnableMoveInput();

        // UIブロック
        AcBattleDeckHeroManager.BlockSpecialSkill(true);
        AcBattleDeckCardManager.BlockCardEquip(true);
        AcBattleDeckCardManager.BlockCardSkill(false, -1);
        AcBattleGuiChat.SetIsActive(false);
        // Unlike the other tutorials, the special is enabled here, while the hero's special skill
        // UI stays blocked until FillSkillGaugeMax.
        AcBattlePlayerManager.SetIsEnableSpecial(true);

        // ポーズ解除
        AcBattleController.GetTutorialManager().ResumeGame();

        // カメラ
        AcBattleController.SetPlayerCamera(null);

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

    private IEnumerator StateWaitBattle()
    {
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();

        // 開始待機
        if (this.m_isUseTutorialBeginTime)
        {
            // Both gates run in sequence, time first: with the default of 60 the step waits for a
            // GameTimer of 60 or more.
            while (AcBattleController.GameTimer < this.m_tutorialBeginTime + Mathf.Epsilon)
            {
                yield return null;
            }
        }
        if (this.m_isUseLandCaptureCount)
        {
            int count = 0;
            List<AcStageLand> list = AcBattleController.GetAllLandPoint();
            // The count is rebuilt from zero each frame from lands whose CompleteGroupId matches
            // the hero's, so a land lost again lowers it; with the default of 4, four such lands
            // must exist on the same frame.
            while (count < this.m_tutorialBeginLandCaptureCount)
            {
                yield return null;
                count = 0;
                for (int i = 0; i < list.Count; ++i)
                {
                    AcStageLand land = list[i];
                    if (land.CompleteGroupId == hero.Hero.GroupId)
                    {
                        ++count;
                    }
                }
            }
        }

        // Waits until the hero is neither dashing nor dash-attacking and can skill attack, so the
        // tutorial does not cut into an action.
        while (hero.Hero.IsDashAttacking() || hero.Hero.IsDashing() || !hero.CanSkillAttack)
        {
            yield return null;
        }

        AcBattleDeckCardManager.BlockCardSkill(true, -1);
        // SetMuteki(true) stays applied through the fill and input steps until StateWaitExecSkill
        // calls ResetMuteki.
        hero.Hero.SetMuteki(true);

        this.onWaitBattle.OnNext(Unit.Default);
        this.onWaitBattle.OnCompleted();
    }

    private IEnumerator StateFillSkillGaugeMax()
    {
        AcBattleDeckHeroManager.BlockSpecialSkill(false);
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
        
        // The first addition comes one frame after the start; unscaled time makes the fill rate
        // independent of Time.timeScale, e.g. 500 per second at 60 frames per second adds about
        // 8.33 per frame.
        while (hero.BattlePlayer.BattlePlayerSkillGauge.GetFillRatio() < 1.0f - Mathf.Epsilon)
        {
            yield return null;
            float dt = Time.unscaledDeltaTime;
            hero.BattlePlayer.BattlePlayerSkillGauge.AddGauge(this.m_gaugeUpSpeed * dt);
        }

        this.onFillSkillGaugeMax.OnNext(Unit.Default);
        this.onFillSkillGaugeMax.OnCompleted();
    }

    private IEnumerator StateWaitInputSkill()
    {
        // Stick, card equip and card skill are locked so the only action left is the special.
        AcBattleController.DisableStickInput();
        AcBattleDeckCardManager.BlockCardEquip(true);
        AcBattleDeckCardManager.BlockCardSkill(true, -1);
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();

        while (!hero.IsInputSpecialAttack)
        {
            yield return null;
        }

        this.onWaitInputSkill.OnNext(Unit.Default);
        this.onWaitInputSkill.OnCompleted();
    }

    private IEnumerator StateWaitExecSkill()
    {
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
        // Waits for the special attack to begin and then to end before restoring SetMuteki, stick,
        // card equip and card skill, followed by a two-second pause.
        while (!hero.Hero.IsSpecialAttaking())
        {
            yield return null;
        }

        while (hero.Hero.IsSpecialAttaking())
        {
            yield return null;
        }

        hero.Hero.ResetMuteki();
        AcBattleController.EnableStickInput();
        AcBattleDeckCardManager.BlockCardEquip(false);
        AcBattleDeckCardManager.BlockCardSkill(false, -1);

        yield return new WaitForSeconds(2.0f);

        this.onWaitExecSkill.OnNext(Unit.Default);
        this.onWaitExecSkill.OnCompleted();
    }
}
