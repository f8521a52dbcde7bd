/*
 * Static entry points that pass encrypt and decrypt to one shared CryptoProviderWin instance.
 */
using TALVANIX;

namespace com.altevel.crypto
{
    public static class CryptoProvider
    {
        private static readonly CryptoProviderWin provider = new CryptoProviderWin();

        public static string encrypt(string message, string password) { return provider.Encrypt(message, password); }

        public static string decrypt(string message, string password) { return provider.Decrypt(message, password); }
    }
}
