using UnityEngine;

public class AcGameTimer : Singleton<AcGameTimer>
{

    //--------------------------------------------------
    // タイマーアクセス
    //--------------------------------------------------

    /// <summary>
    /// システムタイマーを取得
    /// </summary>
    public static LiTimer System { get { return AcTimer.GetTimer(TIMER.SYSTEM); } }

    /// <summary>
    /// ゲームタイマーを取得
    /// </summary>
    public static LiTimer Game { get { return AcTimer.GetTimer(TIMER.GAME); } }

    /// <summary>
    /// UIタイマーを取得
    /// </summary>
    public static LiTimer UI { get { return AcTimer.GetTimer(TIMER.UI); } }

    /// <summary>
    /// オブジェクトタイマーを取得
    /// </summary>
    public static LiTimer Obj { get { return AcTimer.GetTimer(TIMER.OBJ); } }

    /// <summary>
    /// 全タイマー時間停止
    /// </summary>
    public static void StopTime()
    {
        // Also sets Unity's Time.timeScale through AcTimer.
        AcTimer.StopTime();
    }

    /// <summary>
    /// 全タイマー時間停止中か
    /// </summary>
    public static bool IsStopTime { get { return AcTimer.IsStopTime; } }

    /// <summary>
    /// 全タイマー時間再開
    /// </summary>
    public static void ResumeTime()
    {
        AcTimer.ResumeTime();
    }

    /// <summary>
    /// This is the only place the AcTimer timers advance. Without an active AcGameTimer, none of
    /// them move.
    /// </summary>
    private void Update()
    {
        AcTimer.Update();
    }


}
