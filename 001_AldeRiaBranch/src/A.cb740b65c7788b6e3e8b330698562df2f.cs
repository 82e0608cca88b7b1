// Hidden strings: an obfuscated lookup of the code's string table. Its text is not part of the
// source, so this class holds none: it has the member the callers use, returning the empty string.
namespace A
{
    internal static class cb740b65c7788b6e3e8b330698562df2f
    {
        public static string cf5739359d917dd51a599ec8def28ba74(int id)
        {
            return "";
        }
    }
}
