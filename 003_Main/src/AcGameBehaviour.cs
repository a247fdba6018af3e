/*
 * Base MonoBehaviour that scales time by a selectable AcTimer times its own local factor, and each
 * frame sets the first child Animator's speed to match before calling onUpdate. Subclasses
 * override onAwake, onStart and onUpdate instead of Unity's message methods.
 */
using UnityEngine;

public class AcGameBehaviour : MonoBehaviour
{
    [SerializeField]
    private TIMER m_timer = TIMER.SYSTEM;

    // パラメタ変更時にコードで書く必要があるのでプロパティで持つ必要 : remain
    protected Animator animator { get; set; }
    public TIMER timerType
    {
        get { return m_timer; }
        set { m_timer = value; }
    }

    [SerializeField]
    private float m_timeScale = 1.0f;

    public float deltaTime
    {
        get { return AcTimer.GetTimer( m_timer ).deltaTime * m_timeScale; }
    }

    public float timeScale
    {
        get { return AcTimer.GetTimer( m_timer ).timeScale * m_timeScale; }
        // Divides out the timer's scale so the getter returns what was set, e.g. a timer scale of
        // 0.5 and a value of 1 store a local factor of 2.
        set { m_timeScale = value / AcTimer.GetTimer( m_timer ).timeScale; }
    }

    public float localTimeScale
    {
        get { return m_timeScale; }
        set { m_timeScale = value; }
    }

    virtual public float animSpeed
    {
        // Animator speed is taken relative to the SYSTEM timer's scale.
        get { return (timeScale / AcTimer.GetTimer(TIMER.SYSTEM).timeScale); }
    }

    void Awake()
    {
        onAwake();
    }

    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        onStart();
    }

    void Update()
    {
        if( animator != null )
        {
            animator.speed = animSpeed;
        }

        onUpdate();
    }

    protected virtual void onAwake()
    {
    }

    protected virtual void onStart()
    {
    }

    protected virtual void onUpdate()
    {
    }
}
