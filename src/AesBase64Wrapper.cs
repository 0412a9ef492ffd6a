using System;
using System.Security.Cryptography;
using System.Text;

namespace delme
{
	/// <summary>
	/// AES-256-CBC with PKCS7 padding over UTF-8 text; the cipher text travels as Base64. Client and
	/// server share the key and the IV below.
	/// </summary>
	public static class AesBase64Wrapper
	{
		private const string KEY = "GameRestAesKey-32ByteSharedKey!!";
		private const string IV = "GameRestAesIV-16";

		private static Aes Create()
		{
			Aes aes = Aes.Create();
			aes.Key = Encoding.UTF8.GetBytes(KEY);
			aes.IV = Encoding.UTF8.GetBytes(IV);
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			return aes;
		}

		public static string encrypt(string text)
		{
			using (Aes aes = Create())
			{
				byte[] plain = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
			}
		}

		public static string decrypt(string text)
		{
			using (Aes aes = Create())
			{
				byte[] cipher = Convert.FromBase64String(text);
				return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
			}
		}
	}
}
