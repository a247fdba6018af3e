using System;

/// <summary>
/// イベント用の引数 (LogTargetHandler)
/// </summary>
public class LogEventArgs : EventArgs
{
}
