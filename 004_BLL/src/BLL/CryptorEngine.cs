using System.Security.Cryptography;

namespace BLL
{
    /// <summary>
    /// The product's decoder of the values the dashboard keeps encrypted in its code (the NSDL
    /// report keys). Its key is not part of the source, and none is made up here: as
    /// Model.Encryption.EncryptionAlgorithm, every call fails as a call with a wrong key does,
    /// with a CryptographicException.
    /// </summary>
    public static class CryptorEngine
    {
        public static string Decrypt(string cipherString, bool useHashing)
        {
            throw new CryptographicException("The encryption key is not available.");
        }
    }
}
