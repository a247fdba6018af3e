/*
 * Static registry of LiTimer objects, one per TIMER id. The static constructor runs Init, which
 * creates the timers and links them as SYSTEM → GAME → UI and OBJ. Each frame AcGameTimer calls
 * Update, which feeds every timer the unscaled frame time in array order. StopTime and ResumeTime
 * switch Unity's Time.timeScale and set a flag.
 */
using UnityEngine;


public class AcTimer
{
    //--------------------------------------------------
    // 静的メンバ
    //--------------------------------------------------

    private static LiTimer[] g_timer;

    /// <summary>
    /// Only a flag: Update keeps advancing the timers while it is set.
    /// </summary>
    private static bool g_isStopTime;

    //親子関係
    //親の時間の影響を受ける(時間が遅くなったりとまったり)
    private class TimerTree
    {
        public TIMER id;
        public TimerTree[] children;

        public TimerTree( TIMER _id ) : this( _id, null){}

        public TimerTree( TIMER _id, TimerTree[] _child )
        {
            id = _id;
            children = _child;
        }

        //setup
        public void Setup()
        {
            LiTimer t = AcTimer.GetTimer( id );

            if ( children != null )
            {
                for( int i = 0; i < children.Length; i++ )
                {
                    // The parent is assigned before recursing, so links are made top-down.
                    AcTimer.GetTimer( children [i].id).parent = t;
                    children[i].Setup();
                }
            }
        }
    }

    //--------------------------------------------------

    static AcTimer()
    {
        g_timer = new LiTimer[(int)TIMER.NUM];

        g_isStopTime = false;

        // Runs before the first access to any static member, so GetTimer never sees an empty
        // array.
        Init();
    }


    /// <summary>
    /// Acontroller側でタイマーを取得する際は、このメソッドを使用してください
    /// </summary>
    public static LiTimer GetTimer( TIMER aTimer )
    {
        return g_timer[(int)aTimer];
    }

    /// <summary>
    /// 各タイマーの進行時間をストップ
    /// </summary>
    public static void StopTime()
    {
        g_isStopTime = true;
        Time.timeScale = LcTimerSystem.STOP_TIME_SCALE;
    }

    /// <summary>
    /// 各タイマーがストップ中か
    /// </summary>
    public static bool IsStopTime { get { return g_isStopTime; } }

    /// <summary>
    /// 時間再開
    /// </summary>
    public static void ResumeTime()
    {
        g_isStopTime = false;
        // Restores Unity's scale from the SYSTEM timer.
        Time.timeScale = GetTimer( TIMER.SYSTEM ).timeScale;
        // The fixed step scales with timeScale.
        Time.fixedDeltaTime = 0.033333335f * Time.timeScale;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Init()
    {
        g_timer[(int)TIMER.SYSTEM] = new LcTimerSystem();

        // Every id from GAME up to NUM gets a plain LcTimer.
        for( int i = (int)TIMER.GAME; i < (int)TIMER.NUM; i++ )
        {
            g_timer[i] = new LcTimer();
        }

        TimerTree tree = new TimerTree( TIMER.SYSTEM, new TimerTree[]{
            new TimerTree( TIMER.GAME, new TimerTree[]{
				                       new TimerTree( TIMER.UI ),
				                       new TimerTree( TIMER.OBJ )
			                       }
            )} );
        tree.Setup();

        return;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public static void Update()
    {
        // Unscaled, so the time fed in does not shrink when StopTime lowers Time.timeScale.
        float dt = Time.unscaledDeltaTime;

        for( int i = 0, l = g_timer.Length; i < l; i++ )
        {
            g_timer[i].Update( dt );
        }
    }

}
