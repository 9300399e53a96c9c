/*
 * Computes an HMAC-SHA256 of the UTF-8 content, keyed with the UTF-8 key, and returns it as hex.
 */
using System.Text;
using System.Security.Cryptography;

namespace Branono {

public class Hmac
{
    public static string Get256(string content, string key)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] keyByte = encoding.GetBytes (key);
        byte[] messageBytes = encoding.GetBytes (content);
        using (HMACSHA256 hmacsha256 = new HMACSHA256 (keyByte)) {
            // Dashes are stripped and the case lowered, so "AB-0F" becomes "ab0f"; the output is
            // always 64 characters.
            return System.BitConverter.ToString (hmacsha256.ComputeHash(messageBytes)).Replace ("-", string.Empty).ToLower ();
        }
    }
}
}
