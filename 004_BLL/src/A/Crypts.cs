// Hidden strings: an encrypted lookup of the code's texts (bllDealerMaster's Unhash calls). Its key
// and text are not part of the source, so this class holds none: it has the member the callers
// use, returning the empty string.
namespace A
{
    internal static class Crypts
    {
        public static string Unhash(string value)
        {
            return "";
        }
    }
}
