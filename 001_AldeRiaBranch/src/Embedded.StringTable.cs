// Hidden strings: the code's embedded string table. Its text is not part of the source, so this
// class holds none: it has the members the callers use, and each returns the empty string.
namespace Embedded
{
    internal static class StringTable
    {
        public static string ReadString(int id)
        {
            return "";
        }

        public static string Get(int id)
        {
            return "";
        }
    }
}
