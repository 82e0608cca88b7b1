using System.Security.Cryptography;

namespace BLL.GlobalPieces
{
    /// <summary>
    /// The reports' field decoder (M_CONVI), which the ultimate status report runs its report number
    /// through. Its key is the host's and is not in the source, so none is written here (as
    /// Model.Encryption.EncryptionAlgorithm): every call fails as a call with a wrong key does.
    /// </summary>
    public static class DesFunctions
    {
        public static string M_CONVI(string tcValue)
        {
            throw new CryptographicException("The decryption key is not available.");
        }
    }
}
