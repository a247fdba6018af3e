/*
 * An abstract camera component that holds pivot, target and camera references and caches
 * transforms for subclasses that implement FollowTarget.
 */
using UnityEngine;

public abstract class AcCameraBase : MonoBehaviour
{
    [SerializeField] protected Transform m_Pivot;
    [SerializeField] protected Transform m_Target;
    [SerializeField] protected Camera m_Camera;

    protected Transform m_trans;
    protected Transform m_camTrans;

    public Transform Pivot
    {
        get
        {
            return m_Pivot;
        }
    }

    public Transform Target
    {
        get
        {
            return m_Target;
        }
    }

    public Transform CameraTransform
    {
        get
        {
            return m_camTrans;
        }
    }

    public Camera cam
    {
        get { return m_Camera; }
    }

    public Transform trans
    {
        get { return m_trans; }
    }

    protected abstract void FollowTarget();

    /// <summary>
    /// Stores the new target only; a subclass's FollowTarget uses it.
    /// </summary>
    public virtual void SetTarget(Transform newTransform)
    {
        m_Target = newTransform;
    }

    /// <summary>
    /// m_trans and m_camTrans stay null until this runs, and m_Camera must be assigned beforehand.
    /// Subclasses that override Awake must call base.Awake.
    /// </summary>
    protected virtual void Awake()
    {
        m_trans = transform;
        m_camTrans = m_Camera.transform;
    }
}
