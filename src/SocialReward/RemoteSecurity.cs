/*
 * Creates and checks a locally stored token tied to the bundle id and a stored generated hash. The
 * prefix is SHA1Encrypt of the bundle id plus that hash, reversed character by character.
 * GenerateToken hashes the prefix together with the saved token. ValidToken checks whether the
 * saved token begins with the prefix.
 */
using UnityEngine;
using Branono;
using System.Security.Cryptography;
using System.Text;

namespace SocialReward
{
    public class RemoteSecurity
    {
        public RemoteSecurity()
        {
        }

        public static string GenerateHash()
        {
            string hash = UniqueID.Generate();
            LocalSecurity.SetString("hash", hash, true);
            return hash;
        }

        public static string GenerateToken()
        {
            return SecurityUtils.SHA1Encrypt(_GeneratePrefix() + _GetToken());
        }

        public static void SaveToken(string token)
        {
            LocalSecurity.SetString("token", token, true);
        }

        public static bool ValidToken()
        {
            // Substring(0, 40) throws when the saved token is shorter than 40 characters.
            string prefix = _GetToken().Substring(0, 40);
            return string.Compare(prefix, _GeneratePrefix()) == 0;
        }

        private static string _GeneratePrefix()
        {
            char[] charArray = SecurityUtils.SHA1Encrypt(Config.Instance.BundleId + _GetHash()).ToCharArray();
            System.Array.Reverse(charArray);
            return new string(charArray);
        }

        private static string _GetHash()
        {
            return LocalSecurity.GetString("hash");
        }

        private static string _GetToken()
        {
            return LocalSecurity.GetString("token");
        }
    }
}
