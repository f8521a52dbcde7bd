/*
 * String extension methods Encrypt and Decrypt that forward to one shared ICryptoProvider, which
 * the static constructor always sets to the Android provider.
 */
namespace TALVANIX
{
    public static class Crypto
    {

        private static readonly ICryptoProvider provider;

        static Crypto()
        {
            provider = new CryptoProviderAndroid();
        }

        public static string Encrypt(this string message, string password) { return provider.Encrypt(message, password); }

        public static string Decrypt(this string message, string passowrd) { return provider.Decrypt(message, passowrd); }
    }
}
