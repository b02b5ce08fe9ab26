using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Codec for every form field and reply value exchanged with the game server: AES over UTF-8,
/// written as URL-safe Base64 (no '+', '/' or '=') so it passes through form encoding unchanged.
/// DecryptIt(EncryptIt(s)) == s.
/// </summary>
public static class Encryption
{
	private static readonly byte[] key = Encoding.UTF8.GetBytes("k7Qz2mW9pX4vB8nR1tY6uE3sA5dF0gH2");
	private static readonly byte[] iv = Encoding.UTF8.GetBytes("c4V8bN1mQ7wE2rT5");

	public static string EncryptIt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] plain = Encoding.UTF8.GetBytes(text);
			byte[] cipher = aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);
			return Convert.ToBase64String(cipher).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		}
	}

	public static string DecryptIt(string text)
	{
		string base64 = text.Replace('-', '+').Replace('_', '/');
		base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] plain = aes.DecryptCbc(Convert.FromBase64String(base64), iv, PaddingMode.PKCS7);
			return Encoding.UTF8.GetString(plain);
		}
	}
}
