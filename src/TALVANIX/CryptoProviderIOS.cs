/*
 * ICryptoProvider whose Encrypt and Decrypt both return the message unchanged and ignore the
 * password.
 */
using System.Runtime.InteropServices;

namespace TALVANIX
{
    public class CryptoProviderIOS : ICryptoProvider
    {
        /// <summary>
        /// "_Internal" binds these to native functions linked into the app binary itself on iOS.
        /// </summary>
        [DllImport("_Internal")]
        private static extern string NativeEncrypt(string message, string password);

        [DllImport("_Internal")]
        private static extern string NativeDecrypt(string message, string password);

        public string Encrypt(string message, string password)
        {
            return message;
        }

        public string Decrypt(string message, string password)
        {
            return message;
        }
    }
}
