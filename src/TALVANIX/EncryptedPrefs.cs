/*
 * Stores typed values in Unity PlayerPrefs, with both the key and the value encrypted under one
 * fixed password through the string extensions. Set writes primitives and strings as invariant
 * text and other types as JsonUtility JSON, then saves the encrypted pair as a PlayerPrefs string.
 * Get reverses these steps, and the typed Get and Set methods only wrap the generic ones.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace TALVANIX
{
    public static class EncryptedPrefs
    {
        /// <summary>
        /// Changing this password changes every encrypted key and value, so entries written under
        /// the old password are no longer found.
        /// </summary>
        private const string pass = " ║█║▌║█║▌│║▌║▌█║"; //можно поменять

        #region PlayerPrefs

        public static void DeleteKey(string key)
        {
            // Finding an entry depends on the same key encrypting to the same text every time,
            // because DeleteKey, Get and Set all look it up by that encrypted form.
            var encKey = key.Encrypt(pass);
            PlayerPrefs.DeleteKey(encKey);
        }

        public static void Save()
        {
            // Writes pending PlayerPrefs changes to disk. The Set methods here do not call it
            // themselves.
            PlayerPrefs.Save();
        }

        #endregion

        #region String

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        #endregion

        #region Int

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        #endregion

        #region Bool

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return Get(key, defaultValue);
        }

        public static void SetBool(string key, bool value)
        {
            Set(key, value);
        }

        #endregion

        #region Float

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        #endregion

        #region Any

        public static T Get<T>(string key, T defaultValue = default(T))
        {
            var encKey = key.Encrypt(pass);
            var value = PlayerPrefs.GetString(encKey, string.Empty);
            // A missing key reads as an empty string, so both an absent entry and an empty stored
            // string return defaultValue without decrypting.
            if (string.IsNullOrEmpty(value)) return defaultValue;
            var json = value.Decrypt(pass);
            var type = typeof(T);
            // Primitives and strings are parsed from plain text with the invariant culture. Every
            // other type, such as a serializable class, goes through JsonUtility instead.
            if (IsSimpleType(type)) return (T)Convert.ChangeType(json, type, CultureInfo.InvariantCulture);

            return JsonUtility.FromJson<T>(json);
        }

        public static void Set<T>(string key, T value)
        {
            var type = typeof(T);
            var json = IsSimpleType(type) ? value.ToStringInvariant() : JsonUtility.ToJson(value);
            var encKey = key.Encrypt(pass);
            var encValue = json.Encrypt(pass);
            PlayerPrefs.SetString(encKey, encValue);
        }

        #endregion

        #region help


        private static bool IsSimpleType(Type type)
        {
            // Only primitives, such as int, float and bool, and string count as simple. Decimal,
            // enums and structs take the JSON route.
            return type.IsPrimitive || type == typeof(string);
        }
        #endregion

        #region For Update

        private static bool IsKeyUnencrypted(string key)
        {
            // True only when the plain key exists and its encrypted form does not.
            var isDefaultMathcing = PlayerPrefs.HasKey(key);
            if (!isDefaultMathcing) return false;
            var encKey = key.Encrypt(pass);
            var isEncryptedMathcing = PlayerPrefs.HasKey(encKey);
            return !isEncryptedMathcing;
        }

        #endregion
    }
}
