/*
 * ICryptoProvider that hands each Encrypt and Decrypt call to the generic methods of this partial
 * class, choosing AesManaged as the algorithm type.
 */
using System.Security.Cryptography;

namespace TALVANIX
{
    public partial class CryptoProviderWin : ICryptoProvider
    {
        private const int KEY_SIZE = 256;
        private const string VECTOR = "8947az34awl34kjq";

        public string Encrypt(string value, string password)
        {
            return Encrypt<AesManaged>(value, password);
        }

        public string Decrypt(string value, string password)
        {
            return Decrypt<AesManaged>(value, password);
        }
    }
}
