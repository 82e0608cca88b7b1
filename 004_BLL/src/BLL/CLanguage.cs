// Hidden strings of the maker-checker screen. The table these lookups read is not part of the
// source: this class holds no text, and every lookup returns the empty string. Nothing here decodes.
namespace BLL
{
    internal static class CLanguage
    {
        public static string cC(char id) => "";
    }
}
