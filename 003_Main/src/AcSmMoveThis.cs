/*
 * Moves its transform at a constant velocity every frame, along the object's own axes or in world
 * space. Each time it is enabled again after the first, it snaps back to the local position it had
 * on its first enable.
 */
using UnityEngine;

/// <summary>
/// 自身を動かすだけのヤツ
/// </summary>
public class AcSmMoveThis : LcMonoBehaviour
{
    [SerializeField]
    private bool m_isLocal = true;

    [SerializeField]
    private float m_transitionSpeedX;

    [SerializeField]
    private float m_transitionSpeedY;

    [SerializeField]
    private float m_transitionSpeedZ;

    private Vector3 m_transition;
    
    /// <summary>
    /// Null until the first OnEnable stores the start position. Every later enable restores that
    /// position, so an object that is toggled off and on restarts from the same point.
    /// </summary>
    private Vector3? m_localPositionOrg;

    protected void OnEnable()
    {
        Transform t = this.TransformLink ?? this.transform;

        if( !m_localPositionOrg.HasValue )
        {
            m_localPositionOrg = t.localPosition;
        }
        else
        {
            t.localPosition = m_localPositionOrg.Value;
        }
    }

    /// <summary><see cref="%LcMonoBehaviour._onStart()"/>参照</summary>
    protected override void _onStart()
    {
        base._onStart();

        // The velocity is built once here, so speed fields changed after start have no effect.
        m_transition = new Vector3(m_transitionSpeedX, m_transitionSpeedY, m_transitionSpeedZ);
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        if (m_isLocal)
        {
            // Translate's default space is Self, so the motion follows the object's rotation.
            // Multiplying by deltaTime makes the speeds units per second.
            TransformLink.Translate(m_transition * Time.deltaTime);
        }
        else
        {
            TransformLink.Translate(m_transition * Time.deltaTime, Space.World);
        }
    }
}
