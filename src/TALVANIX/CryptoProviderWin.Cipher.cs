/*
 * Encrypts and decrypts strings with any SymmetricAlgorithm type. The text is encoded as UTF-8,
 * encrypted, and the result is returned as Base64; Decrypt runs the same steps in reverse. The key
 * comes from the password through PBKDF2, so both directions need the same password, VECTOR and
 * KEY_SIZE to round-trip.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TALVANIX
{
    public partial class CryptoProviderWin
    {
        public string Encrypt<T>(string value, string password) where T : SymmetricAlgorithm, new()
        {
            using (var algorithm = Create<T>(password))
            {
                var bytes = Encoding.UTF8.GetBytes(value);
                return Convert.ToBase64String(algorithm.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public string Decrypt<T>(string value, string password) where T : SymmetricAlgorithm, new()
        {
            using (var algorithm = Create<T>(password))
            {
                // Input that is not valid Base64 throws a FormatException here, before any
                // decryption.
                var bytes = Convert.FromBase64String(value);
                return Encoding.UTF8.GetString(algorithm.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        /// <summary>
        /// The caller owns the returned algorithm and disposes it through its using block.
        /// </summary>
        private static T Create<T>(string password) where T : SymmetricAlgorithm, new()
        {
            var algorithm = new T();
            algorithm.IV = Encoding.ASCII.GetBytes(VECTOR);
            // The IV doubles as the PBKDF2 salt with 1000 SHA-256 iterations. KEY_SIZE is in bits,
            // so a KEY_SIZE of 256 would give a 32-byte key.
            algorithm.Key = Rfc2898DeriveBytes.Pbkdf2(password, algorithm.IV, 1000, HashAlgorithmName.SHA256, KEY_SIZE / 8);
            return algorithm;
        }
    }
}
