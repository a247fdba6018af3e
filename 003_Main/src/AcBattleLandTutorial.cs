/*
 * Runs a land-capture tutorial as four steps that the caller starts in order, each step being a
 * coroutine that reports completion through its own subject. SetupTutorial waits for the manually
 * controlled hero, locks input and most battle UI, warps the hero, resets every land's capture
 * state and signals once the scene's opening transition plays. LookLand and ShowLandGuideCursor
 * switch to a tutorial camera and back to the player camera, each followed by a fixed delay.
 * CaptureLand frees the stick, drives a progress bar from the hero's distance to the nearest
 * capture area, and ends once any land belongs to the hero's group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class AcBattleLandTutorial : AcBattleTutorialBase
{
    /// <summary>
    /// Position and rotation that StateSetup warps the hero to before the camera switch.
    /// </summary>
    [SerializeField]
    private Transform m_transPlayerPosition;
    [SerializeField]
    private CameraParam m_landLookParam;

    /// <summary>
    /// Optional guides assigned through the setters below and read only by StateCaptureLand, which
    /// skips either one when it is null.
    /// </summary>
    private AcTutorialGuide m_guideCacheStick;
    private AcTutorialGuide m_guideCacheLand;

    /// <summary>
    /// Each subject gets one OnNext and then OnCompleted from its coroutine, so it reports
    /// completion only for the first run of its step in this instance.
    /// </summary>
    private Subject<Unit> onSetupCompleteSubject = new Subject<Unit>();
    private Subject<Unit> onLookLandSubject = new Subject<Unit>();
    private Subject<Unit> onShowLandGuideCursor = new Subject<Unit>();
    private Subject<Unit> onCaptureLandSubject = new Subject<Unit>();

    public AcTutorialGuide GuideCacheStick
    {
        set
        {
            this.m_guideCacheStick = value;
        }
    }

    public AcTutorialGuide GuideCacheLand
    {
        set
        {
            this.m_guideCacheLand = value;
        }
    }

    /// <summary>
    /// Returns at once while the coroutine runs; the caller subscribes to the returned subject to
    /// learn when setup, including the opening transition, has finished.
    /// </summary>
    public UniRx.IObservable<Unit> SetupTutorial()
    {
        this.StartCoroutine(this.StateSetup());
        return this.onSetupCompleteSubject;
    }

    public UniRx.IObservable<Unit> LookLand()
    {
        this.StartCoroutine(this.StateLookLand());
        return this.onLookLandSubject;
    }

    public UniRx.IObservable<Unit> ShowLandGuideCursor()
    {
        this.StartCoroutine(this.StateShowLandGuideCursor());
        return this.onShowLandGuideCursor;
    }

    public UniRx.IObservable<Unit> CaptureLand(AcTutorialProgressBar aProgress)
    {
        this.StartCoroutine(this.StateCaptureLand(aProgress));
        return this.onCaptureLandSubject;
    }

    private IEnumerator StateSetup()
    {
        // Polls once per frame until a manual player exists, because everything below dereferences
        // it.
        while (AcBattleController.GetManualPlayer() == null)
        {
            yield return null;
        }

        // 入力ブロック
        AcBattleController.DisableStickInput();

        // 全陣地表示
        AcBattleController.ShowAllStageLand();
        AcBattleController.ChangeStageLands(4);

        // 操作キャラ位置固定
        AcBattleHeroControl hero = AcBattleController.GetManualPlayer();

        // UIブロック
        AcBattleDeckHeroManager.BlockSpecialSkill(true);
        AcBattleDeckCardManager.BlockCardEquip(true);
        AcBattleDeckCardManager.BlockCardSkill(true, -1);
        AcBattleGuiChat.SetIsActive(false);
        AcBattleGuiStageLandNameManager.SetIsVisible(false);
        AcBattleGuiBaseDestruction.RefreshView();
        AcBattleGuiBaseDestruction.SetIsFlashEnable(false);
        AcBattlePlayerManager.SetIsEnableSpecial(false);
        AcBattleGuiTutorialSkipButton.SetIsEnable(true);

        // プレイヤー移動
        hero.Warp(this.m_transPlayerPosition.position, this.m_transPlayerPosition.rotation, false);

        // チュートリアルカメラに切り替える
        AcBattleController.SetPlayerCameraFromTeamCamera(null);

        // 状態を反映
        {
            // Yields two physics steps so the warp and the camera change have been processed
            // before the lands are reset and named.
            WaitForFixedUpdate wait = new WaitForFixedUpdate();
            yield return wait;
            yield return wait;
        }

        // 地点状態リセット + 名前を表示
        List<AcStageLand> lands = AcBattleController.GetAllLandPoint();
        int land_num = lands.Count;
        // Every land gets its capture state reset and its name registered and shown; the
        // key-colour refresh runs only for lands that have that child component.
        for (int i = 0; i < land_num; ++i)
        {
            lands[i].ResetCaptureLand();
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

    private IEnumerator StateLookLand()
    {
        // The view is held for two seconds before signalling.
        this.SetTutorialCamera(this.m_landLookParam);
        yield return new WaitForSeconds(2.0f);
        this.onLookLandSubject.OnNext(Unit.Default);
        this.onLookLandSubject.OnCompleted();
    }

    private IEnumerator StateShowLandGuideCursor()
    {
        // Returns to the player camera and gives it one second before the guide cursor step
        // signals.
        AcBattleController.SetPlayerCamera(null);
        yield return new WaitForSeconds(1.0f);
        this.onShowLandGuideCursor.OnNext(Unit.Default);
        this.onShowLandGuideCursor.OnCompleted();
    }

    private IEnumerator StateCaptureLand(AcTutorialProgressBar aProgress)
    {
        // The stick is enabled while dash stays disabled, so the hero can only walk towards a land
        // during this step.
        AcBattleController.SetPlayerCamera(null);
        AcBattleController.EnableStickInput();
        AcBattleController.DisableDashInput();

        // 地点距離取得
        {
            AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
            List<AcStageLand> lands = AcBattleController.GetAllLandPoint();
            List<AcStageLandArea> areas = new List<AcStageLandArea>();
            // Becomes the smallest gap between the hero's edge and a capture area's edge at the
            // start, e.g. centres 12 apart, hero radius 0.5 and area radius 1.5 give 10.
            float max_dist = float.MaxValue; // hero と AcStageLandArea の表面同士の距離
            {
                float min_dist = float.MaxValue;
                for (int i = 0; i < lands.Count; ++i)
                {
                    AcStageLandArea area = lands[i].CaptureArea;
                    // Lands without a capture area are left out of the distance calculation but
                    // are still checked for capture below.
                    if (area != null)
                    {
                        areas.Add(area);
                        float dist = Vector3.Distance(hero.Hero.trans.position, area.transform.position);
                        dist -= (hero.Hero.Radius + area.Radius);
                        if (dist < min_dist)
                        {
                            min_dist = dist;
                        }
                    }
                }
                max_dist = min_dist;
            }

            // UI初期化
            aProgress.SetMaxParam("100");
            aProgress.SetParamFormat("{0:#}");
            aProgress.SetParam(0f, 0f);

            // チュートリアル終了状態に移行するまで回す
            int land_num = lands.Count;
            bool isCaptured = false;
            // The yield comes first, so checks start on the next frame; after capture is detected
            // the rest of the loop body still runs once before the loop exits.
            while (!isCaptured)
            {
                yield return null;

                // 地点一覧を見て状態更新する
                for (int i = 0; i < land_num; ++i)
                {
                    // Any land whose GroupId matches the hero's counts as captured, not just the
                    // nearest one.
                    if (lands[i].GroupId == hero.Hero.GroupId)
                    {
                        isCaptured = true;
                        break;
                    }
                }


                // ガイド表示更新
                if (this.m_guideCacheStick != null)
                {
                    // The stick guide is shown only on frames without stick input.
                    if (AcBattleController.IsInputStick())
                    {
                        this.m_guideCacheStick.SetIsShowGuide(false);
                    }
                    else
                    {
                        this.m_guideCacheStick.SetIsShowGuide(true);
                    }
                }

                // 距離の比率にする
                {
                    float near_land_dist = float.MaxValue;
                    for (int i = 0; i < areas.Count; ++i)
                    {
                        AcStageLandArea area = areas[i];
                        float dist = Vector3.Distance(hero.Hero.trans.position, area.transform.position);
                        dist -= (hero.Hero.Radius + area.Radius);
                        if (dist < near_land_dist)
                        {
                            near_land_dist = dist;
                        }
                    }
                    // The reference distance grows if the hero walks farther away, so the ratio
                    // does not fall below zero: with a start gap of 10 and a current gap of 4 the
                    // rate is 0.6 and the text shows 60, while a gap of 12 raises the reference to
                    // 12 and gives 0.
                    if (max_dist < near_land_dist)
                    {
                        max_dist = near_land_dist;
                    }
                    float rate = 1.0f - (near_land_dist / max_dist);
                    // Only the displayed value is clamped to 0–100; when the hero overlaps an area
                    // the gap is negative and the raw rate passed first goes above 1.
                    aProgress.SetParam(rate, Mathf.Clamp(rate * 100f, 0f, 100f));
                }
            }
        }

        // UI設定
        aProgress.SetParam(1f, 100f);
        if (this.m_guideCacheStick != null)
        {
            this.m_guideCacheStick.SetIsShowGuide(false);
        }
        if (this.m_guideCacheLand != null)
        {
            this.m_guideCacheLand.SetIsShowGuide(false);
        }

        // Five seconds of pause before signalling, with both guides already hidden.
        yield return new WaitForSeconds(5.0f);
        this.onCaptureLandSubject.OnNext(Unit.Default);
        this.onCaptureLandSubject.OnCompleted();
    }

    protected override void OnDestroy()
    {
        // Land names are cleared only while the name manager singleton is still valid, since it
        // may already be gone when this object is destroyed.
        if (Singleton<AcBattleGuiStageLandNameManager>.IsValid)
        {
            Singleton<AcBattleGuiStageLandNameManager>.Instance.ClearAllLandNames();
        }

        base.OnDestroy();
    }
}
