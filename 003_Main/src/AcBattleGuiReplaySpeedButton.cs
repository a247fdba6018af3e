/*
 * Cycles the replay playback speed through a list read from master data, shows the ratio as text
 * and passes it to AcBattleTimeScaleManager. A coroutine builds the list once master data is
 * ready. Index 0 is always 1x, which the button returns to when the game ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リプレイの再生を倍速にするUI.Button
/// </summary>
public class AcBattleGuiReplaySpeedButton : MonoBehaviour
{
    [SerializeField]
    public Text m_txtSpeedRatio = null;

    /// <summary>
    /// Index into m_ratioList, where 0 is always normal speed.
    /// </summary>
    private int m_ratioIdx = 0;
    private float[] m_ratioList = null;
    private float SpeedRatio
    {
        // Falls back to 1 while the list is null or empty.
        get { return !LcUtility.IsNullOrEmptyArray(m_ratioList) ? m_ratioList[m_ratioIdx] : 1f; }
    }

    /// <summary>
    /// Set once the end-of-game reset has run, so Update applies that reset only once.
    /// </summary>
    private bool bEnd = false;

    private void Start()
    {
        _initialize();
    }

    private void OnEnable()
    {
        // If the object is deactivated before the list is built, the coroutine stops with it, and
        // this null check lets the next enable start it again.
        if (m_ratioList == null)
        {
            StartCoroutine(SetupSpeedRatio());
        }
    }

    private void _initialize()
    {
        // The button starts hidden.
        gameObject.SetActive(false);
    }

    IEnumerator SetupSpeedRatio()
    {
        while (!Singleton<AcMasterDataAll>.Instance.IsReady())
        {
            yield return null;
        }

        // Starts with 1x, then appends each param above Epsilon in order; params of 2 and 4 with
        // the rest zero give [1, 2, 4].
        List<float> ratioList = new List<float>() { 1f };
        var record = AcMasterDataAll.GetById("BATTLE_REPLAY_SPEED_RATIO");
        if(record != null)
        {
            if(Mathf.Epsilon < record.param1)
            {
                ratioList.Add(record.param1);
            }
            if (Mathf.Epsilon < record.param2)
            {
                ratioList.Add(record.param2);
            }
            if (Mathf.Epsilon < record.param3)
            {
                ratioList.Add(record.param3);
            }
            if (Mathf.Epsilon < record.param4)
            {
                ratioList.Add(record.param4);
            }
            if (Mathf.Epsilon < record.param5)
            {
                ratioList.Add(record.param5);
            }
            if (Mathf.Epsilon < record.param6)
            {
                ratioList.Add(record.param6);
            }
        }
        m_ratioList = ratioList.ToArray();
    }

    private void Update()
    {
        // 停止中に停止する可能性を潰す
        if (!this.bEnd && AcBattleController.IsGameEnded == true)
        {
            this.m_ratioIdx = 0;
            this.bEnd = true;
            _updateRatio();
        }
    }

    public void OnButton()
    {
        //ゲーム中は再生倍率を変えれる
        if (!AcBattleController.IsGameEnded)
        {
            // Wraps around, so with [1, 2, 4] successive presses give 2, 4, 1.
            m_ratioIdx = (m_ratioIdx + 1) % m_ratioList.Length;
        }
        else
        {
            //リザルト画面中はx1の値を返す
            m_ratioIdx = 0;
        }

        _updateRatio();
    }

    private void _updateRatio()
    {
        // Shows one decimal place, so a ratio of 2 appears as ×2.0.
        string v = string.Format("×{0:f1}", SpeedRatio);
        m_txtSpeedRatio.text = v;

        Singleton<AcBattleTimeScaleManager>.Instance.SetReplaySpeedRatio(SpeedRatio);
    }
}
