using UnityEngine;

/// <summary>
/// ランダム回転
/// </summary>
public class AcSmRandomRotation : LcMonoBehaviour
{
    /// <summary> 最大回転X </summary>
    [SerializeField]
    private float m_rotationMaxX;

    /// <summary> 最大回転Y </summary>
    [SerializeField]
    private float m_rotationMaxY;

    /// <summary> 最大回転Z </summary>
    [SerializeField]
    private float m_rotationMaxZ;

    /// <summary><see cref="%LcMonoBehaviour._onStart()"/>参照</summary>
    protected override void _onStart()
    {
        base._onStart();

        // Applied once, relative to the current rotation. Each axis gets a value in [-max, max]
        // degrees; max 30 gives -30 to 30.
        this.TransformLink.Rotate(
            Random.Range(-m_rotationMaxX, m_rotationMaxX),
            Random.Range(-m_rotationMaxY, m_rotationMaxY),
            Random.Range(-m_rotationMaxZ, m_rotationMaxZ));
    }
}
