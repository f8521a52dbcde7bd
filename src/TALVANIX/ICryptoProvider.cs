/*
 * Password-keyed string encryption, where Decrypt reverses Encrypt.
 */
namespace TALVANIX
{
    public interface ICryptoProvider
    {
        string Encrypt(string message, string password);
        string Decrypt(string message, string password);
    }
}
