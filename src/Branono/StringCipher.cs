using System;
using System.Security.Cryptography;
using System.Text;

namespace Branono
{
	/// <summary>
	/// AES-256 (CBC, PKCS7) with the key and IV derived from the pass phrase, text as Base64. The
	/// same value and pass phrase always give the same cipher text, so a cipher can serve as a
	/// lookup key.
	/// </summary>
	public class StringCipher
	{
		private static readonly byte[] _Salt = Encoding.UTF8.GetBytes("Branono.StringCipher");
		private const int _Iterations = 1000;

		// ---

		/// <summary>
		/// A null or empty value gives an empty string.
		/// </summary>
		public static string Encrypt(string value, string passPhrase)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}

			using (Aes aes = _CreateAes(passPhrase))
			using (ICryptoTransform encryptor = aes.CreateEncryptor())
			{
				byte[] plain = Encoding.UTF8.GetBytes(value);
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
			}
		}

		/// <summary>
		/// A null or empty value, text that is not Base64, or a cipher made with another pass
		/// phrase gives an empty string.
		/// </summary>
		public static string Decrypt(string value, string passPhrase)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}

			try
			{
				byte[] cipher = Convert.FromBase64String(value);

				using (Aes aes = _CreateAes(passPhrase))
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
				}
			}
			catch (FormatException)
			{
				return string.Empty;
			}
			catch (CryptographicException)
			{
				return string.Empty;
			}
			catch (ArgumentException)
			{
				return string.Empty;
			}
		}

		// ---

		private static Aes _CreateAes(string passPhrase)
		{
			// 32 bytes of key then 16 bytes of IV, both fixed for a given pass phrase.
			byte[] derived = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(passPhrase ?? string.Empty), _Salt, _Iterations, HashAlgorithmName.SHA256, 48);
			byte[] key = new byte[32];
			byte[] iv = new byte[16];
			Array.Copy(derived, 0, key, 0, 32);
			Array.Copy(derived, 32, iv, 0, 16);

			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = key;
			aes.IV = iv;
			return aes;
		}
	}
}
