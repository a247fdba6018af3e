/*
 * Animates the player's battle rank letter and battle point gauge on the battle result screen,
 * moving from the values in m_userLink to the values in m_btlResultLink.user. Open fetches the
 * result, picks one of three coroutines by the sign of addBattlePoint, and plays the open tween.
 * The coroutines draw their starting gauge at once, but the moving ones wait until the open
 * tween's end callback sets the state to Running. The Next handler or Escape plays the close
 * tween, and its end callback sets Complete, which callers poll through IsComplete. Rank bounds
 * come from season point master data, where a rank's rank_up is the total needed to leave that
 * rank.
 */
using System.Collections;
using message;
using structure;
using uTools;
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiResultBattleRank : Singleton<AcBattleGuiResultBattleRank>
{
    /// <summary>
    /// Sign of addBattlePoint; it decides which gauge circle is shown and which coroutine runs.
    /// </summary>
    private enum EBattleResultGetBattlePointState
    {
        None = 0,
        Inc,
        Dec,
    }

    /// <summary>
    /// _open sets WaitOpen, the open tween's end sets Running, and the close tween's end sets
    /// Complete; Complete is also set directly when no result can be found.
    /// </summary>
    private enum EState
    {
        None = 0,

        WaitOpen,
        Running,
        Complete,
    }


    /// <summary>
    /// Indices into m_twGroupList's tween groups; Awake registers an end callback on each one.
    /// </summary>
    private enum EOpenCloseIndex
    {
        Open = 0,
        Close,
    }

    /// <summary>
    /// Indices into m_imgRankPontCircleList; the Inc circle is also used when the points do not
    /// change.
    /// </summary>
    private enum EBattlePointIndex
    {
        Inc = 0,
        Dec,
    }

    /// <summary>
    /// Shared index into m_twgrpListRankUpDown, m_goRankFlashList and m_goRankEffectList.
    /// </summary>
    private enum ERankUpDownIndex
    {
        Up = 0,
        Down,
    }

    /// <summary>
    /// Point range of one rank, used by the decreasing animation to follow the shown rank and the
    /// rank below it as the total falls.
    /// </summary>
    private class AcBattlePointInfo
    {
        public BattleRank BattleRank = BattleRank.FIRST;

        public int RankUpPoint = 0;
        public int RankDownPoint = 0;

        /// <summary>
        /// Total at which this rank starts, taken from the rank below; SetRank assigns it together
        /// with RankDownPoint, so the two hold the same value.
        /// </summary>
        public int PrevRankUpPoint = 0;


        public int SectionPoint = 0;

        public AcBattlePointInfo()
        {
        }

        public AcBattlePointInfo(BattleRank aBattleRank)
        {
            SetRank(aBattleRank);
        }

        /// <summary>
        /// A missing record for this rank gives RankUpPoint 0. Rank zero or below has no lower
        /// bound, so both lower values become 0. A missing record for the rank below leaves the
        /// lower values from an earlier call. For example, if this rank's rank_up is 2000 and the
        /// rank below has 1500, SectionPoint is 500.
        /// </summary>
        public void SetRank(BattleRank aBattleRank)
        {
            //一つ上のランクに上がるのに必要な総ポイント
            BattleRank = aBattleRank;
            AcMasterDataSeasonPointRecord record = AcMasterDataSeasonPoint.GetByRank(aBattleRank);
            if (record != null)
            {
                RankUpPoint = record.rank_up;
            }
            else
            {
                RankUpPoint = 0;
            }


            if (aBattleRank <= 0)
            {
                //一つ下のランクに下がるのに必要な総ポイント
                RankDownPoint = 0;
                PrevRankUpPoint = 0;
            }
            else
            {
                record = AcMasterDataSeasonPoint.GetByRank(aBattleRank - 1);
                if (record != null)
                {
                    PrevRankUpPoint = RankDownPoint = record.rank_up;
                }
            }
            //ランクでのポイント幅
            SectionPoint = RankUpPoint - PrevRankUpPoint;
        }
    }


    [SerializeField]
    private AcTweenTarget m_twTarget;
    /// <summary>
    /// Open and close tweens indexed by EOpenCloseIndex; their end callbacks drive m_state.
    /// </summary>
    [SerializeField]
    private AcUguiTweenGroupList m_twGroupList;
    [SerializeField]
    private Button m_btnNext;
    [SerializeField]
    private Image m_imgRank; //ランク文字

    /// <summary>
    /// From rank FIFTEENTH upward, a dash replaces the section width.
    /// </summary>
    [SerializeField]
    private Text m_txtBattlePoint; //XXX/YYY 表記 ランク内のポイント
    /// <summary>
    /// Radial fill images whose fillAmount is the progress through the shown rank; the Dec circle's
    /// fillClockwise turns false while the total is below the shown rank's start.
    /// </summary>
    [SerializeField]
    private Image[] m_imgRankPontCircleList; //増えているか減っているか 増えている

    //0:増えている、1:減っている

    [SerializeField]
    private GameObject[] m_goRankFlashList;

    //ランクアップ演出エフェクト
    [SerializeField]
    private GameObject[] m_goRankEffectList;

    //0:増えている、1:減っている

    [SerializeField]
    private Image[] m_imgRankAlphabetList;

    /// <summary>
    /// Rank change tweens, played from the sprite load callback when the shown rank changes.
    /// </summary>
    [SerializeField]
    private AcUguiTweenGroupList m_twgrpListRankUpDown;

    //0:RankUp、1:RankDown

    [SerializeField]
    private Text m_txtAddBattlePoint; //無ければ0

    /// <summary>
    /// Wait before the increasing gauge starts; the decreasing gauge uses a fixed 0.5 seconds
    /// instead.
    /// </summary>
    [SerializeField]
    private float m_gaugeAnimationDelay = 0.3f;

    /// <summary>
    /// Seconds for the eased move from the old total to the new one; elapsed time is clamped to
    /// this value, so the easing ratio stays within 0 to 1.
    /// </summary>
    [SerializeField]
    private float m_gaugeAnimationDuration = 1.0f;

    [SerializeField]
    private EaseType m_gaugeEaseType = EaseType.easeOutCirc;


    /// <summary>
    /// Chooses the win or loss sample result that _getResultInfo builds when the result or user is
    /// missing and no previous scene name exists.
    /// </summary>
    [SerializeField]
    private bool m_dbgIsWin = true;


    private EState m_state = EState.None;


    /// <summary>
    /// Set in _open from the sign of addBattlePoint.
    /// </summary>
    private EBattleResultGetBattlePointState m_battleResultGetBattlePointState = EBattleResultGetBattlePointState.None;

    /// <summary>
    /// Battle result; its user holds the rank and points the gauge animates toward.
    /// </summary>
    private ResFinishBattle m_btlResultLink = null;

    /// <summary>
    /// User whose rank and points are the animation's starting values.
    /// </summary>
    private User m_userLink = null;


    /// <summary>
    /// When the singleton is not valid, the call does nothing and m_state is left unchanged.
    /// </summary>
    public static void Open()
    {
        if (!Singleton<AcBattleGuiResultBattleRank>.IsValid)
        {
            return;
        }

        Singleton<AcBattleGuiResultBattleRank>.Instance._open();
    }

    /// <summary>
    /// True only in Running, that is, after the open tween ends and before the close tween ends;
    /// Update relies on this to accept Escape.
    /// </summary>
    public static bool IsOpen()
    {
        return (Singleton<AcBattleGuiResultBattleRank>.Instance.m_state == EState.Running);
    }

    /// <summary>
    /// Reached when the close tween ends or when _getResultInfo finds no result.
    /// </summary>
    public static bool IsComplete()
    {
        return (Singleton<AcBattleGuiResultBattleRank>.Instance.m_state == EState.Complete);
    }

    /// <summary>
    /// Clears the result and user references before the base singleton teardown.
    /// </summary>
    protected override void OnDestroy()
    {
        m_btlResultLink = null;
        m_userLink = null;

        base.OnDestroy();
    }

    /// <summary>
    /// Links the open and close tween ends to state changes, and hides both circles, all flashes
    /// and all effects, so _open and the coroutines enable only what they need.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_twTarget.Initialize(false);


        m_twGroupList.Initialize();

        AcGameUtility.RegistTweenListEndCallback(m_twGroupList.TweenGroupList[(int)EOpenCloseIndex.Open].TweenList, _cbTweenOpen);
        AcGameUtility.RegistTweenListEndCallback(m_twGroupList.TweenGroupList[(int)EOpenCloseIndex.Close].TweenList, _cbTweenClose);

        AcGameUtility.SetIsImageGameObjectActiveArray(m_imgRankPontCircleList, false);
        LcUtility.SetIsGameObjectActiveArray(m_goRankFlashList, false);
        LcUtility.SetIsGameObjectActiveArray(m_goRankEffectList, false);

        m_twgrpListRankUpDown.Initialize();
    }


    /// <summary>
    /// Escape works like the Next handler, but only while Running, so it cannot close the screen
    /// before the open tween has finished.
    /// </summary>
    private void Update()
    {
        if (IsOpen())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnButtonNext();
            }
        }
    }


    /// <summary>
    /// Returns early when _getResultInfo fails, which has already set the state to Complete.
    /// </summary>
    private void _open()
    {
        if (!_getResultInfo())
        {
            return;
        }

        // Positive values get an explicit "+", and negative ones carry their own minus sign; for
        // example, 310 shows "+310", -200 shows "-200" and zero shows "0".
        m_txtAddBattlePoint.text = StringBufferTemporary.Sbt.i + ((0 < m_btlResultLink.addBattlePoint) ? "+" : string.Empty) + m_btlResultLink.addBattlePoint;


        if (m_btlResultLink.addBattlePoint == 0)
        {
            //変動ナシ
            m_battleResultGetBattlePointState = EBattleResultGetBattlePointState.None;
        }
        else if (0 < m_btlResultLink.addBattlePoint)
        {
            //増加
            m_battleResultGetBattlePointState = EBattleResultGetBattlePointState.Inc;
        }
        else if (m_btlResultLink.addBattlePoint < 0)
        {
            //減少
            m_battleResultGetBattlePointState = EBattleResultGetBattlePointState.Dec;
        }


        // Only one circle is enabled; a zero change reuses the increase circle, which
        // _crtnUpdatePointNone also fills.
        if (m_battleResultGetBattlePointState == EBattleResultGetBattlePointState.Inc)
        {
            LcUtility.SetIsGameObjectActive(m_imgRankPontCircleList[(int)EBattlePointIndex.Inc].gameObject, true);
        }
        else if (m_battleResultGetBattlePointState == EBattleResultGetBattlePointState.Dec)
        {
            LcUtility.SetIsGameObjectActive(m_imgRankPontCircleList[(int)EBattlePointIndex.Dec].gameObject, true);
        }
        else
        {
            //変化なしの場合も増加側を有効にする
            LcUtility.SetIsGameObjectActive(m_imgRankPontCircleList[(int)EBattlePointIndex.Inc].gameObject, true);
        }


        // A coroutine runs synchronously up to its first yield, so the starting gauge is drawn
        // before the open tween plays.
        if (m_battleResultGetBattlePointState == EBattleResultGetBattlePointState.Inc)
        {
            StartCoroutine(_crtnUpdatePointInc());
        }
        else if (m_battleResultGetBattlePointState == EBattleResultGetBattlePointState.Dec)
        {
            StartCoroutine(_crtnUpdatePointDec());
        }
        else
        {
            StartCoroutine(_crtnUpdatePointNone());
        }



        // Set after the coroutine starts; the Inc and Dec coroutines keep yielding until
        // _cbTweenOpen changes this to Running.
        m_state = EState.WaitOpen;
        m_twGroupList.Play((int)EOpenCloseIndex.Open, true);
    }

    /// <summary>
    /// Animates a rising total. It sizes the current rank's section from master data and shows the
    /// starting state. After the open tween and m_gaugeAnimationDelay, it eases the total from the
    /// old value to the new one each frame. With the sample win, 1900 rises to 2210 over
    /// m_gaugeAnimationDuration.
    /// </summary>
    private IEnumerator _crtnUpdatePointInc()
    {
        BattleRank progressRank = m_userLink.battleRank;


        AcMasterDataSeasonPointRecord progressRankRecord = AcMasterDataSeasonPoint.GetByRank(progressRank);

        int rankUpPoint = (progressRankRecord == null) ? 0 : progressRankRecord.rank_up;

        // Rank 0 has no rank below; the lookup uses rank 0 and the result is zeroed right after.
        AcMasterDataSeasonPointRecord prevRankRecord = AcMasterDataSeasonPoint.GetByRank((0 < progressRank) ? (progressRank - 1) : 0);

        int prevRankUpPoint = (prevRankRecord == null) ? 0 : prevRankRecord.rank_up;
        if (progressRank <= 0)
        {
            prevRankUpPoint = 0;
        }

        //一つ上のランクに上がるのに必要なポイント幅
        int sectionPoint = rankUpPoint - prevRankUpPoint;

        int progressTotalPoint = m_userLink.battlePoint;
        int progressSectionPoint = progressTotalPoint - prevRankUpPoint;


        float elapsedTime = 0.0f;

        // Clamped, so a total already past the bound shows a full circle.
        m_imgRankPontCircleList[(int)EBattlePointIndex.Inc].fillAmount = Mathf.Clamp01((float)(progressSectionPoint) / (float)(sectionPoint));

        if (BattleRank.FIFTEENTH <= progressRank)
        {
            m_txtBattlePoint.text = StringBufferTemporary.Sbt.i + progressSectionPoint + "/" + "－";
        }
        else
        {
            m_txtBattlePoint.text = StringBufferTemporary.Sbt.i + progressSectionPoint + "/" + sectionPoint;
        }


        // The sprite arrives through a callback, so the rank letter updates whenever loading
        // finishes.
        AcBattleGuiResourceHolder.GetAlphabet(
            AcBattleRankUtility.GetBattleRankAlphabet(progressRank), (aSp) =>
            {
                AcGameUtility.SetSpriteToImageList(m_imgRankAlphabetList, aSp);
            });


        while (m_state != EState.Running)
        {
            yield return 0;
        }

        {
            WaitForSeconds waitForSeconds = new WaitForSeconds(m_gaugeAnimationDelay);
            yield return waitForSeconds;
        }

        AcAudioManager.ScriptOnlyPlayLoopIncreaseBattlePoint();

        while (true)
        {
            // Clamped to the new total, so an easing curve that overshoots cannot pass the target.
            progressTotalPoint = (int)EaseManager.EasingFromType(m_userLink.battlePoint, m_btlResultLink.user.battlePoint, elapsedTime / m_gaugeAnimationDuration, m_gaugeEaseType);
            progressTotalPoint = Mathf.Clamp(progressTotalPoint, 0, m_btlResultLink.user.battlePoint);

            // Moves at most one rank per frame; if the total passes several bounds at once, the
            // following frames keep stepping. There is no step at FIFTEENTH or above.
            if (rankUpPoint <= progressTotalPoint && progressRank < BattleRank.FIFTEENTH)
            {
                progressRank++;

                // The old upper bound becomes the new section's start; for example, leaving a rank
                // at 2000 for one whose rank_up is 2500 gives a section of 500, and a total of
                // 2100 shows 100/500.
                prevRankUpPoint = rankUpPoint;
                progressRankRecord = AcMasterDataSeasonPoint.GetByRank(progressRank);
                rankUpPoint = (progressRankRecord == null) ? 0 : progressRankRecord.rank_up;
                sectionPoint = rankUpPoint - prevRankUpPoint;


                // The up tween, flash and rank-up sound are deferred to the sprite callback so
                // they appear with the new letter, while the effect object below is shown at once.
                AcBattleGuiResourceHolder.GetAlphabet(
                    AcBattleRankUtility.GetBattleRankAlphabet(progressRank), (aSp) =>
                    {
                        AcGameUtility.SetSpriteToImageList(m_imgRankAlphabetList, aSp);

                        m_twgrpListRankUpDown.Play((int)ERankUpDownIndex.Up, true);
                        LcUtility.SetIsGameObjectActive(m_goRankFlashList[(int)ERankUpDownIndex.Up], true);

                        AcAudioManager.ScriptOnlyPlayBattleRankUp(); //ランクアップ効果音
                    });

                LcUtility.SetIsGameObjectActive(m_goRankEffectList[(int)ERankUpDownIndex.Up], true);
            }

            progressSectionPoint = progressTotalPoint - prevRankUpPoint;

            if (BattleRank.FIFTEENTH <= progressRank)
            {
                m_txtBattlePoint.text = StringBufferTemporary.Sbt.i + progressSectionPoint + "/" + "－";
            }
            else
            {
                m_txtBattlePoint.text = StringBufferTemporary.Sbt.i + progressSectionPoint + "/" + sectionPoint;
            }
            m_imgRankPontCircleList[(int)EBattlePointIndex.Inc].fillAmount = (float)(progressSectionPoint) / (float)(sectionPoint);

            // Stops the looping sound that started before the loop and ends the coroutine once the
            // target total is reached.
            if (m_btlResultLink.user.battlePoint <= progressTotalPoint)
            {
                AcAudioManager.ScriptOnlyStopLoopIncreaseBattlePoint();
                break;
            }
            // Uses the game timer's delta, clamped so the ratio reaches exactly 1 and stays there.
            elapsedTime = Mathf.Clamp(elapsedTime + AcGameTimer.Game.deltaTime, 0.0f, m_gaugeAnimationDuration);

            yield return 0;
        }
    }

    /// <summary>
    /// Animates a falling total. bpInfoCurrent follows the shown rank and bpInfoDown the rank below
    /// it. isDown means the total is below the shown rank's start, so the fill shows how far it has
    /// dropped into the lower rank. After the open tween and a 0.5 second wait, the total eases
    /// downward each frame, and the shown rank drops one step when the total goes below the current
    /// rank's start.
    /// </summary>
    private IEnumerator _crtnUpdatePointDec()
    {
        float elapsedTime = 0.0f;
        {
            bool isDown = false;
            BattleRank progressRank = m_userLink.battleRank;
            AcBattlePointInfo bpInfoCurrent = new AcBattlePointInfo(progressRank);
            // Rank 0 has no lower rank, so it uses itself.
            AcBattlePointInfo bpInfoDown = new AcBattlePointInfo((progressRank <= 0) ? 0 : progressRank - 1);

            int progressTotalPoint = m_userLink.battlePoint;
            int progressSectionPoint = progressTotalPoint - bpInfoCurrent.PrevRankUpPoint;

            // The starting total may already be below the current rank's start; rank 0 is exempt
            // because it has no rank below.
            if (progressTotalPoint < bpInfoCurrent.PrevRankUpPoint && 0 < progressRank)
            {
                bpInfoDown.SetRank(progressRank - 1);
                m_imgRankPontCircleList[(int)EBattlePointIndex.Dec].fillClockwise = false;
                isDown = true;
            }
            float fill = (float)(progressSectionPoint) / (float)(bpInfoCurrent.SectionPoint);
            if (isDown)
            {
                int progressSectionPointDown = progressTotalPoint - bpInfoDown.PrevRankUpPoint;
                // For example, a lower rank spanning 1000 to 1500 with a total of 1400 gives 1 -
                // 400/500 = 0.2 of the circle, drawn counter-clockwise.
                fill = 1.0f - (float)(progressSectionPointDown) / (float)(bpInfoDown.SectionPoint);
            }
            m_imgRankPontCircleList[(int)EBattlePointIndex.Dec].fillAmount = fill;


            if (BattleRank.FIFTEENTH <= progressRank)
            {
                m_txtBattlePoint.text = StringBufferTemporary.Sbt.i + progressSectionPoint + "/" + "－";
            }
            else
            {
                m_txtBattlePoint.text = StringBufferTemporary.Sbt.i + progressSectionPoint + "/" + bpInfoCurrent.SectionPoint;
            }
            AcBattleGuiResourceHolder.GetAlphabet(
                AcBattleRankUtility.GetBattleRankAlphabet(progressRank), (aSp) =>
                {
                    AcGameUtility.SetSpriteToImageList(m_imgRankAlphabetList, aSp);
                });

            while (m_state != EState.Running)
            {
                yield return 0;
            }

            {
                WaitForSeconds waitForSeconds = new WaitForSeconds(0.5f);
                yield return waitForSeconds;
            }

            AcAudioManager.ScriptOnlyPlayLoopDecreaseBattlePoint();
            while (true)
            {
                // The same easing as the increase path, with the clamp reversed so the value stays
                // between the new lower total and the old one.
                progressTotalPoint = (int)EaseManager.EasingFromType(m_userLink.battlePoint, m_btlResultLink.user.battlePoint, elapsedTime / m_gaugeAnimationDuration, m_gaugeEaseType);
                progressTotalPoint = Mathf.Clamp(progressTotalPoint, m_btlResultLink.user.battlePoint, m_userLink.battlePoint);

				// 一つ下のランクが存在するかつ、ポイントがランクダウンポイントを下回ったら
                if (progressTotalPoint < bpInfoCurrent.RankDownPoint)
                {
                    if (0 <= progressRank)
                    {
                        //表示ランクを一つ下げる
                        progressRank--;

                        // After the rank drops, the same below-start test is repeated for the new
                        // rank to decide whether the lower-rank view is needed.
                        bpInfoCurrent.SetRank(progressRank);
                        if (progressTotalPoint < bpInfoCurrent.PrevRankUpPoint && 0 < progressRank)
                        {
                            bpInfoDown.SetRank(progressRank - 1);
                            isDown = true;
                        }
                        else
                        {
                            bpInfoDown.SetRank(progressRank);
                            isDown = false;
                        }
                        m_imgRankPontCircleList[(int)EBattlePointIndex.Dec].fillClockwise = true;

                        // The down tween, flash and rank-down sound wait for the new letter
                        // sprite, while the effect object below is shown at once.
                        AcBattleGuiResourceHolder.GetAlphabet(
                            AcBattleRankUtility.GetBattleRankAlphabet(progressRank), (aSp) =>
                            {
                                AcGameUtility.SetSpriteToImageList(m_imgRankAlphabetList, aSp);

                                m_twgrpListRankUpDown.Play((int)ERankUpDownIndex.Down, true);
                                LcUtility.SetIsGameObjectActive(m_goRankFlashList[(int)ERankUpDownIndex.Down], true);

                                AcAudioManager.ScriptOnlyPlayBattleRankDown(); //ランクダウン効果音
                            });

                        LcUtility.SetIsGameObjectActive(m_goRankEffectList[(int)ERankUpDownIndex.Down], true);
                    }
                }
                // 一つ下のランクがランクアップポイントを下回ったら
                else if (progressTotalPoint < bpInfoCurrent.PrevRankUpPoint && !isDown && 0 < progressRank)
                {
                    bpInfoDown.SetRank(progressRank - 1);
                    m_imgRankPontCircleList[(int)EBattlePointIndex.Dec].fillClockwise = false;
                    isDown = true;
                }

                // Counted from the shown rank's start, so the text goes negative while the total
                // is below it.
                progressSectionPoint = progressTotalPoint - bpInfoCurrent.PrevRankUpPoint;

                fill = (float)(progressSectionPoint) / (float)(bpInfoCurrent.SectionPoint);
                if (isDown)
                {
                    int progressSectionPointDown = progressTotalPoint - bpInfoDown.PrevRankUpPoint;
                    fill = 1.0f - (float)(progressSectionPointDown) / (float)(bpInfoDown.SectionPoint);
                }
                m_imgRankPontCircleList[(int)EBattlePointIndex.Dec].fillAmount = fill;

                if (BattleRank.FIFTEENTH <= progressRank)
                {
                    m_txtBattlePoint.text = StringBufferTemporary.Sbt.i + progressSectionPoint + "/" + "－";
                }
                else
                {
                    m_txtBattlePoint.text = StringBufferTemporary.Sbt.i + progressSectionPoint + "/" + bpInfoCurrent.SectionPoint;
                }
                // Stops the looping sound and ends the coroutine once the total reaches the new
                // value.
                if (progressTotalPoint <= m_btlResultLink.user.battlePoint)
                {
                    AcAudioManager.ScriptOnlyStopLoopDecreaseBattlePoint();
                    break;
                }
                elapsedTime = Mathf.Clamp(elapsedTime + AcGameTimer.Game.deltaTime, 0.0f, m_gaugeAnimationDuration);

                yield return 0;
            }
        }
    }

    /// <summary>
    /// Draws the unchanged gauge once and ends without waiting for the open tween, since nothing
    /// moves.
    /// </summary>
    private IEnumerator _crtnUpdatePointNone()
    {
        BattleRank progressRank = m_userLink.battleRank;
        int progressTotalPoint = m_userLink.battlePoint;

        AcMasterDataSeasonPointRecord progressRankRecord = AcMasterDataSeasonPoint.GetByRank(progressRank);

        int rankUpPoint = (progressRankRecord == null) ? 0 : progressRankRecord.rank_up;

        AcMasterDataSeasonPointRecord prevRankRecord = AcMasterDataSeasonPoint.GetByRank((0 < progressRank) ? (progressRank - 1) : 0);

        int prevRankUpPoint = (prevRankRecord == null) ? 0 : prevRankRecord.rank_up;
        if (progressRank <= 0)
        {
            prevRankUpPoint = 0;
        }

        //一つ上のランクに上がるのに必要なポイント幅
        int sectionPoint = rankUpPoint - prevRankUpPoint;
        int progressSectionPoint = progressTotalPoint - prevRankUpPoint;

        m_imgRankPontCircleList[(int)EBattlePointIndex.Inc].fillAmount = (float)(progressSectionPoint) / (float)(sectionPoint);

        if (BattleRank.FIFTEENTH <= progressRank)
        {
            m_txtBattlePoint.text = StringBufferTemporary.Sbt.i + progressSectionPoint + "/" + "－";
        }
        else
        {
            m_txtBattlePoint.text = StringBufferTemporary.Sbt.i + progressSectionPoint + "/" + sectionPoint;
        }

        AcBattleGuiResourceHolder.GetAlphabet(
            AcBattleRankUtility.GetBattleRankAlphabet(m_userLink.battleRank), (aSp) =>
            {
                AcGameUtility.SetSpriteToImageList(m_imgRankAlphabetList, aSp);
            });

        yield break;
    }


    /// <summary>
    /// If the result or user is missing and there is no previous scene name, it builds a fixed
    /// sample. For a win, it goes from 1900 at SIXTH to 2210 at SEVENTH (+310). For a loss, with
    /// m_dbgIsWin false, it goes from 300 at SECOND to 100 at FIRST (-200). Otherwise it marks the
    /// screen Complete and returns false.
    /// </summary>
    private bool _getResultInfo()
    {
        m_btlResultLink = AcBattleGuiController.GetBattleResult();
        m_userLink = Singleton<AcGameStatus>.Instance.user;

        if (m_btlResultLink == null | m_userLink == null)
        {
            if (string.IsNullOrEmpty(Singleton<AcSceneManager>.Instance.GetPrevSceneName()))
            {
                if (m_dbgIsWin)
                {
                    m_btlResultLink = new ResFinishBattle();
                    m_btlResultLink.addBattlePoint = 310;
                    m_btlResultLink.rankResult = ResFinishBattle.RankResult.WIN;
                    m_btlResultLink.user = new User();
                    //実際の最新値
                    m_btlResultLink.user.battleRank = BattleRank.SEVENTH;
                    m_btlResultLink.user.battlePoint = 2210;
                    //前の値
                    m_userLink = new User();
                    m_userLink.battlePoint = 1900;
                    m_userLink.battleRank = BattleRank.SIXTH;
                }
                else
                {
                    m_btlResultLink = new ResFinishBattle();
                    m_btlResultLink.addBattlePoint = -200;
                    m_btlResultLink.rankResult = ResFinishBattle.RankResult.LOSE;
                    m_btlResultLink.user = new User();
					//実際の最新値
                    m_btlResultLink.user.battleRank = BattleRank.FIRST;
                    m_btlResultLink.user.battlePoint = 100;
                    //前の値
                    m_userLink = new User();
                    m_userLink.battlePoint = 300;
                    m_userLink.battleRank = BattleRank.SECOND;
                }
                return (true);
            }


            m_state = EState.Complete;
            return (false);
        }


        return (true);
    }

    /// <summary>
    /// The close tween's end calls _cbTweenClose, which sets Complete.
    /// </summary>
    private void _close()
    {
        m_twGroupList.Play((int)EOpenCloseIndex.Close, true);
    }

    private void _cbTweenOpen()
    {
        m_state = EState.Running;
    }

    private void _cbTweenClose()
    {
        m_state = EState.Complete;
    }


    /// <summary>
    /// Also called from Update on Escape; IsComplete becomes true only after the close tween
    /// finishes.
    /// </summary>
    public void OnButtonNext()
    {
        _close();
    }
}
