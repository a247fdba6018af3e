/*
 * Computes an HMAC-SHA256 of a string's UTF-8 bytes, keyed with the UTF-8 bytes of a second
 * string, and returns it as lowercase hex.
 */
using System.Security.Cryptography;
using System.Text;
/// <summary>文字列拡張。SHA256変換を行います。</summary>
public static class StringExtension
{
    /// <summary>
    /// <para>文字列をキー付きSHA256（HMAC-SHA256）形式に変換するメソッド。</para>
    /// </summary>
    /// <param name="source">生の文字列</param>
    /// <param name="key">キー情報</param>
    /// <returns>SHA256変換した文字列。</returns>
	public static string ToSHA256(this string source, string key){
		var utf8 = new UTF8Encoding();
        var sourceBytes = utf8.GetBytes(source);  // 入力データ
        var keyBytes = utf8.GetBytes(key);        // 判別コード
 
        // ハッシュ化
		var hmacsha256 = new HMACSHA256(keyBytes);
		// The 32-byte result becomes 64 hex characters.
		byte[] buff = hmacsha256.ComputeHash(sourceBytes);
 
		var sb = new StringBuilder();
        foreach (byte bt in buff){
			// x2 gives two lowercase digits per byte, so 10 becomes 0a.
			sb.Append(string.Format("{0,0:x2}",bt));
		}
        return sb.ToString();
	}
}
