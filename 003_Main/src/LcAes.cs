using System;
using System.Security.Cryptography;

/// <summary>
/// AES (CBC, PKCS7) for the battle datagrams. Each message is a fresh random IV followed by the
/// cipher text; the key is the same constant on the client and on the relay.
/// </summary>
public static class LcAes
{
	private const int IvSize = 16;
	private static readonly byte[] s_key = {
		0x4c, 0x61, 0x70, 0x75, 0x74, 0x61, 0x2d, 0x42, 0x61, 0x74, 0x74, 0x6c, 0x65, 0x2d, 0x44, 0x47,
		0x52, 0x41, 0x4d, 0x2d, 0x4b, 0x65, 0x79, 0x2d, 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37,
	};

	public static byte[] EncryptWithIV(byte[] plain)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = s_key;
			aes.GenerateIV();
			byte[] body = aes.EncryptCbc(plain, aes.IV, PaddingMode.PKCS7);
			byte[] result = new byte[IvSize + body.Length];
			Buffer.BlockCopy(aes.IV, 0, result, 0, IvSize);
			Buffer.BlockCopy(body, 0, result, IvSize, body.Length);
			return result;
		}
	}

	public static byte[] DecryptWithIV(byte[] data)
	{
		if (data == null || data.Length < IvSize) throw new CryptographicException("datagram shorter than its IV");
		using (Aes aes = Aes.Create())
		{
			aes.Key = s_key;
			byte[] iv = new byte[IvSize];
			Buffer.BlockCopy(data, 0, iv, 0, IvSize);
			return aes.DecryptCbc(new ReadOnlySpan<byte>(data, IvSize, data.Length - IvSize), iv, PaddingMode.PKCS7);
		}
	}
}
