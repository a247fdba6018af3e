using UnityEngine;

/// <summary>
/// 文字盤オブジェクトへのアクセスインターフェース。
/// </summary>
interface IBoard
{
    /// <summary>
    /// 指定文字列へ変更する。
    /// </summary>
    /// <param name="str"> 表示したい文字列。</param>
    void SetText(string str);

    /// <summary>
    /// 現在表示している文字列を取得する。
    /// </summary>
    /// <returns> 現在表示している文字列。</returns>
    string GetText();
}
