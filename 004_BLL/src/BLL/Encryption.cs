// Hidden strings of the business layer, read by their coded text (Encryption.decrypt("...")).
// The key these lookups read is not part of the source: this class holds no text, and every
// lookup returns the empty string. Nothing here decodes.
namespace BLL
{
    public static class Encryption
    {
        public static string decrypt(string coded) => "";
    }
}
