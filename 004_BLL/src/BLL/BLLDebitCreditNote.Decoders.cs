// The decoded values BLLDebitCreditNote.ClientAgtsReport.cs reads (file extensions, formats, column names and
// filters of the AGTS reports), which the program keeps encoded and decodes with a key of the host's.
// That key is not in the source, so none is written here (as Model.Encryption.EncryptionAlgorithm):
// every value read fails as a decoding with a wrong key does.
using System.Security.Cryptography;

namespace BLL
{
    public partial class BLLDebitCreditNote
    {
        /// <summary>
        /// Each of these expression-bodied getters calls DecodeValue again on every read and passes
        /// its own property name as the lookup name. Nothing is cached, so reading the same value
        /// twice decodes it twice. Any exception from DecodeValue therefore surfaces at the line in
        /// the calling code that reads the property, not when the class is first loaded.
        /// </summary>
        private static string DVEncrypt1 => DecodeValue("DVEncrypt1");
        private static string DVEncrypt2 => DecodeValue("DVEncrypt2");
        private static string DVEncrypt3 => DecodeValue("DVEncrypt3");
        private static string DVEncrypt4 => DecodeValue("DVEncrypt4");
        private static string DVEncrypt5 => DecodeValue("DVEncrypt5");
        private static string DVEncrypt6 => DecodeValue("DVEncrypt6");
        private static string DVEncrypt7 => DecodeValue("DVEncrypt7");
        private static string DVEncrypt9 => DecodeValue("DVEncrypt9");
        private static string DVEncrypt10 => DecodeValue("DVEncrypt10");
        private static string DVEncrypt11 => DecodeValue("DVEncrypt11");
        private static string DVEncrypt12 => DecodeValue("DVEncrypt12");
        private static string DVEncrypt13 => DecodeValue("DVEncrypt13");
        private static string DVEncrypt14 => DecodeValue("DVEncrypt14");
        private static string DVEncrypt15 => DecodeValue("DVEncrypt15");
        private static string DVEncrypt16 => DecodeValue("DVEncrypt16");
        private static string DVEncrypt17 => DecodeValue("DVEncrypt17");
        private static string DVEncrypt18 => DecodeValue("DVEncrypt18");
        private static string DVEncrypt19 => DecodeValue("DVEncrypt19");
        private static string DVEncrypt20 => DecodeValue("DVEncrypt20");
        private static string DVEncrypt21 => DecodeValue("DVEncrypt21");
        private static string DVEncrypt22 => DecodeValue("DVEncrypt22");
        private static string DVEncrypt23 => DecodeValue("DVEncrypt23");
        private static string DVEncrypt24 => DecodeValue("DVEncrypt24");
        private static string DVEncrypt25 => DecodeValue("DVEncrypt25");
        private static string DVEncrypt26 => DecodeValue("DVEncrypt26");
        private static string DVEncrypt27 => DecodeValue("DVEncrypt27");
        private static string DVEncrypt28 => DecodeValue("DVEncrypt28");
        private static string DVEncrypt29 => DecodeValue("DVEncrypt29");
        private static string DVEncrypt30 => DecodeValue("DVEncrypt30");
        private static string DVEncrypt31 => DecodeValue("DVEncrypt31");
        private static string DVEncrypt32 => DecodeValue("DVEncrypt32");
        private static string DVEncrypt33 => DecodeValue("DVEncrypt33");
        private static string DVEncrypt34 => DecodeValue("DVEncrypt34");
        private static string DVEncrypt35 => DecodeValue("DVEncrypt35");
        private static string DVEncrypt36 => DecodeValue("DVEncrypt36");
        private static string DVEncrypt37 => DecodeValue("DVEncrypt37");
        private static string DVEncrypt38 => DecodeValue("DVEncrypt38");
        private static string DVEncrypt39 => DecodeValue("DVEncrypt39");
        /// <summary>
        /// The DetailedVersion getters follow the same pattern and take the same failure path as
        /// the DVEncrypt ones; only the name passed in differs.
        /// </summary>
        private static string DetailedVersion1 => DecodeValue("DetailedVersion1");
        private static string DetailedVersion5 => DecodeValue("DetailedVersion5");

        /// <summary>
        /// DecodeValue receives a property name rather than an encoded payload. As written it never
        /// returns a value and always throws, so it never yields null or an empty string. Callers
        /// can tell one value's failure from another only by the name embedded in the exception
        /// message.
        /// </summary>
        private static string DecodeValue(string tcName)
        {
            // Putting tcName in the message shows which getter was read, so reading DVEncrypt3
            // produces "The decryption key is not available (DVEncrypt3)."
            throw new CryptographicException("The decryption key is not available (" + tcName + ").");
        }
    }
}
