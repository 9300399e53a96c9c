/*
 * Static wrapper over PlayerPrefs that stores keys and values in enciphered form. Every read and
 * write derives a cipher key by passing a fixed pass phrase through SHA1Encrypt. The caller's key
 * is enciphered with that cipher key, and the value is enciphered on write and deciphered on read.
 * Numbers are stored as text and parsed back, and writes reach disk only when autoSave is true or
 * Save is called.
 */
using UnityEngine;
using Branono;

namespace SocialReward
{
    public class LocalSecurity
    {
        private const string _PassPhrase = "Branono";

        public LocalSecurity()
        {
        }

        public static string GetString(string key)
        {
            return _GetValue(key);
        }

        public static float GetFloat(string key)
        {
            // float.Parse and value.ToString("R") both use the current culture, so the text
            // written by SetFloat parses back under the same culture settings.
            return float.Parse(_GetValue(key));
        }

        public static int GetInt(string key)
        {
            return System.Convert.ToInt32(_GetValue(key));
        }

        public static void SetString(string key, string value, bool autoSave = false)
        {
            _SetValue(key, value, autoSave);
        }

        public static void SetFloat(string key, float value, bool autoSave = false)
        {
            _SetValue(key, value.ToString("R"), autoSave);
        }

        public static void SetInt(string key, int value, bool autoSave = false)
        {
            _SetValue(key, value.ToString(), autoSave);
        }

        public static void Save()
        {
            _Save();
        }

        private static string _GetValue(string key)
        {
            // A null or empty key reads as an empty string without touching PlayerPrefs.
            if (string.IsNullOrEmpty(key)) return string.Empty;

            string passPhraseKey = SecurityUtils.SHA1Encrypt(_PassPhrase);
            key = SecurityUtils.EncryptCipher(key, passPhraseKey);

            return SecurityUtils.DecryptCipher(PlayerPrefs.GetString(key), passPhraseKey);
        }

        private static void _SetValue(string key, string value, bool autoSave = false)
        {
            // A null or empty key writes nothing, and autoSave is then ignored.
            if (string.IsNullOrEmpty(key)) return;

            string passPhraseKey = SecurityUtils.SHA1Encrypt(_PassPhrase);
            key = SecurityUtils.EncryptCipher(key, passPhraseKey);
            value = SecurityUtils.EncryptCipher(value, passPhraseKey);

            PlayerPrefs.SetString(key, value);

            if (autoSave) _Save();
        }

        private static void _Save()
        {
            PlayerPrefs.Save();
        }
    }
}
