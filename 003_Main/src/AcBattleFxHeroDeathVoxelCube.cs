/*
 * Animates one death cube. The cube stays visible for a set time, then rises and stretches over a
 * short fade before its GameObject is deactivated. SetupScale captures the base scale and should
 * run before StartUpdate, because StartUpdate resets the cube to that scale.
 */
using UnityEngine;

public class AcBattleFxHeroDeathVoxelCube : LcMonoBehaviour {
    private enum EState {
        None,
        Visible,
        ToInvisible,
    }

    /// <summary>
    /// Length of the current phase in seconds; while it is zero or less, Update does nothing.
    /// </summary>
    private float m_time;
    private float m_elapsedTime;

    [SerializeField]
    private float m_durationToInvisible = 0.1f;
    [SerializeField]
    private Vector3 m_invisibleToScale = new Vector3(0.1f, 5.0f, 0.1f);
    [SerializeField]
    private float m_invisibleToPosY = 2.0f;

    private Vector3 m_startScale = Vector3.one;
    private Vector3 m_toScale    = Vector3.zero;

    private Vector3 m_startPos = Vector3.zero;
    private Vector3 m_toPos    = Vector3.zero;

    private EState m_state = EState.None;

    public void SetTime(float aTime) {
        m_time = aTime;
        m_elapsedTime = 0.0f;
    }

    /// <summary>
    /// Restarts the cube at its captured scale, in the visible phase, and activates it.
    /// </summary>
    public void StartUpdate(float aTime) {
        SetTime(aTime);
        m_state = EState.Visible;

        TransformLink.localScale = m_startScale;

        LcUtility.SetIsGameObjectActive(gameObject, true);
    }

    public void SetupScale() {
        m_startScale = TransformLink.localScale;
        m_toScale = m_startScale.y * m_invisibleToScale;
    }

    //
    // Protected method
    //
    protected override void _onAwake() {
        base._onAwake();
    }

    private void Update() {
        if (m_time <= 0.0f) {
            return;
        }
        // Uses the game timer, so the cube follows that timer's pace rather than real time.
        m_elapsedTime += AcTimer.GetTimer(TIMER.GAME).deltaTime;
        if (m_time <= m_elapsedTime) {
            if (m_state == EState.Visible) {
                // On the visible-to-fade switch, the timer is reused for the fade length, the
                // rotation resets, and the target is set 2 local units higher by default.
                m_time = m_durationToInvisible;
                m_elapsedTime = 0.0f;

                TransformLink.rotation = Quaternion.identity;

                m_startPos = TransformLink.localPosition;
                m_toPos = m_startPos;
                m_toPos.y = m_startPos.y + m_invisibleToPosY;

                m_state = EState.ToInvisible;
            } else {
                // The fade has finished, so the cube is hidden until StartUpdate runs again.
                m_state = EState.None;
                LcUtility.SetIsGameObjectActive(gameObject, false);
            }
        }
        if (m_state == EState.ToInvisible) {
            // Position follows a cubic ease-in, starting slowly and speeding up, while scale below
            // changes linearly over the same ratio.
            var ratio = uTools.EaseManager.EasingFromType(0.0f, 1.0f, m_elapsedTime / m_time, uTools.EaseType.easeInCubic);
            TransformLink.localPosition = Vector3.Lerp(m_startPos, m_toPos, ratio);
            TransformLink.localScale = Vector3.Lerp(m_startScale, m_toScale, m_elapsedTime / m_time);
        }
    }
}
