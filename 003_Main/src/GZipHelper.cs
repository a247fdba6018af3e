using System.IO;
using System.IO.Compression;

/// <summary>GZip helpers for the data the server sends compressed (replays).</summary>
public static class GZipHelper
{
	public static byte[] UncompressBuffer(byte[] aCompressed)
	{
		using (MemoryStream input = new MemoryStream(aCompressed))
		using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
		using (MemoryStream output = new MemoryStream())
		{
			gzip.CopyTo(output);
			return output.ToArray();
		}
	}
}
