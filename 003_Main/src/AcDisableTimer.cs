/*
 * Deactivates its GameObject once the GAME timer has accumulated the set number of seconds;
 * StartUpdate resets the count and activates the object.
 */
using UnityEngine;

public class AcDisableTimer : LcMonoBehaviour
{
    float m_time;

    float m_elapsedTime;

    public void SetTime( float aTime )
    {
        this.m_time          = aTime;
        this.m_elapsedTime   = 0.0f;
    }

    public void StartUpdate( float aTime )
    {
        SetTime( aTime );
        LcUtility.SetIsGameObjectActive( gameObject, true );
    }

    protected override void _onAwake()
    {
        base._onAwake();

        this.m_time          = 0.0f;
        this.m_elapsedTime   = 0.0f;
    }

    private void Update()
    {
        // A time of zero or less, the state after Awake, keeps the timer idle.
        if( this.m_time <= 0.0f )
        {
            return;
        }

        // Elapsed time follows the GAME timer's deltaTime rather than Unity's Time.
        this.m_elapsedTime += AcTimer.GetTimer( TIMER.GAME ).deltaTime;

        if( this.m_time <= this.m_elapsedTime )
        {
            LcUtility.SetIsGameObjectActive( gameObject, false );
        }
    }
}
