/*
 * Counts down a serialized time each frame and then ends the object, either deactivating it for
 * reuse when IsCached is set or destroying it. When m_destroyOnGameResult is set it also ends
 * early while the game result is being shown.
 */
using UnityEngine;

public class AcDestroyTimer : MonoBehaviour
{
    [SerializeField]
    private float m_destroyTime = 0.0f;

    [Tooltip("リザルト画面で表示しない")]
    [SerializeField]
    private bool m_destroyOnGameResult = false;

    public bool IsCached { get; set; }

    private float m_CurrentTime = 0.0f;

    public void Suspend() {
        gameObject.SetActive( false );
    }

    /// <summary>
    /// Reactivating also restarts the countdown from the full time.
    /// </summary>
    public void Resume() {
        gameObject.SetActive( true );
        Play();
    }

    public bool IsActive
    {
        get { return gameObject.activeSelf; }
    }

    public float DestroyTime
    {
        get { return m_destroyTime; }
    }

    void Start()
    {
        Play();
    }

    void Update()
    {
        this.m_CurrentTime -= Time.deltaTime;
        if( this.m_CurrentTime <= 0.0f )
        {
            End();
        } else if( this.m_destroyOnGameResult && AcBattleController.IsGameResultCutting ) {
            End();
        }
    }

    public void Play()
    {
        // With a destroy time of 0 the first Update ends the object.
        this.m_CurrentTime = m_destroyTime;
    }

    public void End() {
        if( IsCached ) {
            Suspend();
        }
        else {
            Destroy( gameObject );
        }
    }
}
