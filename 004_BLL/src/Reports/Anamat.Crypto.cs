// Hidden strings: Anamat.Crypto.DecryptCipherV25 is an obfuscated look-up whose key and table are
// not part of the source. This class holds no text and decodes nothing: every call returns "".
namespace Anamat
{
    public static class Crypto
    {
        public static string DecryptCipherV25(string cipher) => "";
    }
}
