/*
 * Encrypts and decrypts strings by calling the static Java methods encrypt and decrypt on a Java
 * class reached through AndroidJavaClass. That handle is created on first use and released by
 * Dispose, or by the finalizer if Dispose was never called.
 */
using System;
using UnityEngine;

namespace TALVANIX
{
    public class CryptoProviderAndroid : ICryptoProvider, IDisposable
    {
        AndroidJavaClass cryptoProvider;

        public AndroidJavaClass CryptoProvider
        {
            get
            {
                // The Java class is looked up on the first Encrypt or Decrypt call, not when the
                // object is built.
                if (cryptoProvider == null)
                {
                    cryptoProvider = new AndroidJavaClass("com.altevel.crypto.CryptoProvider");
                }
                return cryptoProvider;
            }
        }
    
        ~CryptoProviderAndroid()
        {
            Dispose();
        }

        #region ICryptoProvider

        public string Encrypt(string message, string password) { return CryptoProvider.CallStatic<string>("encrypt", new object[] { message, password }); }

        public string Decrypt(string message, string password) { return CryptoProvider.CallStatic<string>("decrypt", new object[] { message, password }); }

        #endregion

        #region IDisposable

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            // Repeated calls return early, so the Java handle is disposed only once.
            // SuppressFinalize keeps the finalizer from running Dispose again.
            if (IsDisposed) return;
            IsDisposed = true;
            if (cryptoProvider != null)
                cryptoProvider.Dispose();
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
