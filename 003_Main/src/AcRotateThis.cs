/*
 * Spins the transform every frame by the serialized per-axis speeds in degrees per second, in
 * local or world space. When m_isResetEnabled is on, the rotation recorded at awake is restored
 * each time the component is enabled.
 */
using UnityEngine;

public class AcRotateThis : LcMonoBehaviour
{
    [SerializeField]
    private float m_rotSpeedX;

    [SerializeField]
    private float m_rotSpeedY;

    [SerializeField]
    private float m_rotSpeedZ;

    Vector3 m_rot;

    Quaternion m_rotBackup;

    [SerializeField]
    private bool m_isLocal = true;

    [SerializeField]
    private bool m_isResetEnabled = true;


    void OnEnable()
    {
        if ( m_isResetEnabled )
        {
            TransformLink.localRotation = m_rotBackup;
        }
    }

    protected override void _onAwake()
    {
        base._onAwake();

        m_rotBackup = TransformLink.localRotation;
        // Speeds are read once here, so changing the serialized fields at runtime has no effect.
        m_rot = new Vector3(m_rotSpeedX, m_rotSpeedY, m_rotSpeedZ);
    }

    void Update()
    {
        if (m_isLocal)
        {
            TransformLink.Rotate(m_rot * Time.deltaTime);
        }
        else
        {
            TransformLink.Rotate(m_rot * Time.deltaTime, Space.World);
        }
    }
}
