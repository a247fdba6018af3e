/*
 * Extension methods that return the SHA-1 digest of a byte array or a stream as lowercase hex:
 * each of the 20 digest bytes becomes two characters, so every result is 40 characters long.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;

public static class BytesExtension
{
    public static string GetSHA1Hash (this byte[] source)
    {
        using (var sha1 = new SHA1CryptoServiceProvider ()) {
            var hash = sha1.ComputeHash (source);

            var sb = new StringBuilder();
            foreach (var b in hash) {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    public static string GetSHA1Hash (this Stream source)
    {
        using (var sha1 = new SHA1CryptoServiceProvider ()) {
            // The stream is read from its current position to the end and is left positioned
            // there.
            var hash = sha1.ComputeHash (source);

            var sb = new StringBuilder();
            foreach (var b in hash) {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
