/*
 * Holds a skill gauge as a current value bounded by a maximum, which is read from GAUGE_MAX when
 * the object is built; AddGauge and SetCurrentValue clamp every write into 0..max, and the fill
 * ratio and full check are derived from that value.
 */
using UnityEngine;

/// <summary>スキルゲージ</summary>
public class AcBattlePlayerSkillGauge : LcDisposable
{
    AcPairFloatString m_gaugeMax;
    AcPairFloatString m_currentValue;

    public static float GAUGE_MAX = 1000f;

    public AcBattlePlayerSkillGauge()
    {
        _initializeMember();
    }

    public void Rematch()
    {
        m_currentValue.Value = 0f;
    }


#region public

    public void AddGauge(float aAdd)
    {
        SetCurrentValue(m_currentValue.Value + aAdd);
    }

    public float GetFillRatio()
    {
        if (m_gaugeMax.Value <= 0f) return 0f;

        return m_currentValue.Value / m_gaugeMax.Value;
    }

    public void ResetCurrentValue()
    {
        m_currentValue.Value = 0f;
    }


    public void SetCurrentValue(float aValue)
    {
        // Example: with max 1000 and current 900, AddGauge(300) stores 1000, and a negative total
        // stores 0.
        m_currentValue.Value = Mathf.Clamp(aValue, 0f, m_gaugeMax.Value);
    }

    public bool IsGaugeMax()
    {
        return 1.0f <= GetFillRatio();
    }

#endregion public


#region properly

    public float GaugeMax { get { return m_gaugeMax.Value; } }
    public float CurrentValue { get { return m_currentValue.Value; } }

#endregion properly

    void _initializeMember()
    {
        m_gaugeMax = new AcPairFloatString(AcBattlePlayerSkillGauge.GAUGE_MAX);
        m_currentValue = new AcPairFloatString(0.0f);
    }
}
