// Hidden strings of the business layer read as 560594.zzz(): an obfuscated lookup whose table is
// not part of the source. This class holds no text, and every lookup returns the empty string.
// Nothing here decodes.
namespace BLL
{
    public static class IntStringTable
    {
        public static string zzz(this int id) => "";
    }
}
