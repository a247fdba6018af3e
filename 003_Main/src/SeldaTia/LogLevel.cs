namespace SeldaTia
{
    /// <summary>
    /// ログの出力レベル
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// エラー
        /// </summary>
        Error = 0,
        /// <summary>
        /// 警告
        /// </summary>
        Warning,
        /// <summary>
        /// 情報
        /// </summary>
        Info,
    }
}
