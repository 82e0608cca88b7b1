using System.Security.Cryptography;

namespace Model.Encryption
{
    /// <summary>
    /// The product's symmetric encryption of the values it keeps encrypted (user ids, passwords
    /// and mail settings in the configuration, verification codes, licence requests), with the
    /// algorithm given as T (callers pass AesManaged). Callers hand in and get back strings.
    /// The key it encrypts with is not part of the source, and none is made up here: every call
    /// that needs the key fails as a call with a wrong key does, with a CryptographicException.
    /// </summary>
    public static class EncryptionAlgorithm
    {
        private const string NoKey = "The encryption key is not available.";

        public static string Encrypt<T>(string value) where T : SymmetricAlgorithm, new()
        {
            throw new CryptographicException(NoKey);
        }

        public static string Decrypt<T>(string value) where T : SymmetricAlgorithm, new()
        {
            throw new CryptographicException(NoKey);
        }
    }
}
