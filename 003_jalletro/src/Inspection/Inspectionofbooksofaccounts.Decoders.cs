using System.Security.Cryptography;
using Ldcommon;

namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {
        /// <summary>
        /// The field decoder of the values this class reads stored encrypted. Its key is the host's and
        /// is not in the source, so none is written here (as Model.Encryption.EncryptionAlgorithm): every
        /// call fails as a call with a wrong key does.
        /// </summary>
        private string InspBilanceconv(string tcValue, int tnMode, ldclasslibrary loLdcommon)
        {
            throw new CryptographicException("The decryption key is not available.");
        }
    }
}
