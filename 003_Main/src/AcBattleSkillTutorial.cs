/*
 * Runs a skill tutorial as four steps the caller starts in order, each reporting through a
 * one-shot subject. Setup runs the shared battle setup, resumes the game, enables movement input,
 * blocks skill and card UI, shows land names, and signals after the opening transition.
 * WaitMoveCloseEnemy waits until the hero is within range of any hero from another group.
 * WaitInputSkill unblocks the card skill and locks the stick until the skill is input, and
 * WaitExecSkill keeps SetMuteki(true) applied while the skill runs, then restores input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

//! 必殺技チュートリアル。
public class AcBattleSkillTutorial : AcBattleTeamTutorialBase
{
    /// <summary>
    /// Range within which a hero from another group counts as close; compared against the distance
    /// between the two heroes' positions.
    /// </summary>
    [SerializeField]
    private float m_enemyCloseDist = 5.0f;

    private Subject<Unit> onSetupCompleteSubject = new Subject<Unit>();
    private Subject<Unit> onWaitMoveCloseEnemy = new Subject<Unit>();
    private Subject<Unit> onWaitInputSkill = new Subject<Unit>();
    private Subject<Unit> onWaitExecSkill = new Subject<Unit>();

    //! チュートリアル設定。
    public UniRx.IObservable<Unit> SetupTutorial()
    {
        this.StartCoroutine(this.StateSetup());
        return this.onSetupCompleteSubject;
    }

    //! 敵が近い位置に移動するのを待つ
    public UniRx.IObservable<Unit> WaitMoveCloseEnemy()
    {
        this.StartCoroutine(this.StateWaitMoveCloseEnemy());
        return this.onWaitMoveCloseEnemy;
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
        // The shared battle setup must finish before the game is resumed and input is enabled.
        yield return this.StartCoroutine(this.StateSetupBattle());

        // ポーズ解除
        AcBattleController.GetTutorialManager().ResumeGame();

        // カメラ
        AcBattleController.SetPlayerCamera(null);

        // 入力
        AcBattleController.EnableStickInput();
        AcBattleController.EnableDashInput();
        AcBattleController.EnableMoveInput();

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
            this.onSetupCompleteSubject.OnNext(Unit.Default);
            this.onSetupCompleteSubject.OnCompleted();
        });
    }

    private IEnumerator StateWaitMoveCloseEnemy()
    {
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
        // The player list is read once, so heroes added after this step starts are not checked.
        List<AcBattleHeroControl> list = AcBattleController.GetAllPlayer();
        AcBattleHeroControl closeEnemy = null;

        while (closeEnemy == null)
        {
            yield return null;

            // The range check is skipped while the hero is dashing or dash-attacking or cannot
            // skill attack, so the step only ends when a skill can actually be used.
            while (hero.Hero.IsDashAttacking() || hero.Hero.IsDashing() || !hero.CanSkillAttack)
            {
                yield return null;
            }

            float dist = float.MaxValue;
            for (int i = 0; i < list.Count; ++i)
            {
                AcBattleHeroControl loop_hero = list[i];
                if (hero.Hero.GroupId != loop_hero.Hero.GroupId)
                {
                    float loop_dist = Vector3.Distance(hero.Hero.trans.position, loop_hero.Hero.trans.position);
                    // Mathf.Epsilon makes a hero at exactly the range count as close; with a range
                    // of 5 an enemy at 4.8 qualifies and one at 5.2 does not. Any hit ends the
                    // outer loop, and the nearest hit is the one kept.
                    if (loop_dist < this.m_enemyCloseDist + Mathf.Epsilon && loop_dist < dist)
                    {
                        dist = loop_dist;
                        closeEnemy = loop_hero;
                    }
                }
            }
        }

        this.onWaitMoveCloseEnemy.OnNext(Unit.Default);
        this.onWaitMoveCloseEnemy.OnCompleted();
    }

    private IEnumerator StateWaitInputSkill()
    {
        // Only the card skill is unblocked here, with argument 0, while the stick is disabled so
        // the hero stays in place until the skill is input.
        AcBattleDeckCardManager.BlockCardSkill(false, 0);
        AcBattleDeckCardManager.BlockCardEquip(true);
        AcBattleController.DisableStickInput();
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
        // SetMuteki(true) is applied here and stays on until StateWaitExecSkill calls ResetMuteki.
        hero.Hero.SetMuteki(true);

        while (!hero.IsInputSkillAttack)
        {
            yield return null;
        }

        this.onWaitInputSkill.OnNext(Unit.Default);
        this.onWaitInputSkill.OnCompleted();
    }

    private IEnumerator StateWaitExecSkill()
    {
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
        hero.Hero.SetMuteki(true);
        // The two loops wait first for the skill to start and then for it to end, reapplying
        // SetMuteki(true) every frame in both phases.
        while (!hero.Hero.IsSkillAttacking())
        {
            hero.Hero.SetMuteki(true);
            yield return null;
        }

        while (hero.Hero.IsSkillAttacking())
        {
            hero.Hero.SetMuteki(true);
            yield return null;
        }

        // One second after the skill ends, SetMuteki is reset, the stick is re-enabled and card
        // skills are unblocked with -1 before signalling.
        yield return new WaitForSeconds(1f);

        hero.Hero.ResetMuteki();
        AcBattleController.EnableStickInput();
        AcBattleDeckCardManager.BlockCardSkill(false, -1);

        this.onWaitExecSkill.OnNext(Unit.Default);
        this.onWaitExecSkill.OnCompleted();
    }
}
