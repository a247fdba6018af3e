using UnityEngine;

/// <summary>
/// イベント用のハンドラ
/// </summary>
public delegate void LogTargetHandler(object sender, LogEventArgs args);
