/*
 * Hashes UTF-8 text with SHA-1 or MD5 into lowercase hex, checks text against a stored hex hash,
 * and hands cipher calls to StringCipher.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Branono {
public class SecurityUtils {

	// SHA1 ENCRYPT METHODS
	
	public static string SHA1Encrypt(string hash)
	{
		var sha1 = SHA1.Create();
		var hashBytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(hash));
		return _HexStringFromBytes(hashBytes);
	}
	
	public static string MD5Encrypt(string hash)
	{
		var md5 = MD5.Create();
		var hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(hash));
		return _HexStringFromBytes(hashBytes);
	}
	
	public static string EncryptCipher(string value, string passPhrase)
	{
		return StringCipher.Encrypt(value,passPhrase);
	}
	
	public static string DecryptCipher(string value, string passPhrase)
	{
		return StringCipher.Decrypt(value, passPhrase);
	}
	
	public static bool SHA1Valid(string hash, string storedHashData)
	{
		var hashOfHash = SHA1Encrypt(hash);
		// string.Compare is case-sensitive, so a stored hash written in uppercase hex never
		// matches.
		return 0 == string.Compare(hashOfHash, storedHashData);
	}
	
	public static bool MD5Valid(string hash, string storedHashData)
	{
		var hashOfHash = MD5Encrypt(hash);
		return 0 == string.Compare(hashOfHash,storedHashData);
	}
	
	private static string _HexStringFromBytes(byte[] bytes)
	{
		var sb = new StringBuilder();
		foreach (var b in bytes)
		{
			// "x2" gives two lowercase digits per byte, so 10 becomes "0a"; SHA-1 yields 40
			// characters and MD5 yields 32.
			var hex = b.ToString("x2");
			sb.Append(hex);
		}
		return sb.ToString();
	}
}
}
