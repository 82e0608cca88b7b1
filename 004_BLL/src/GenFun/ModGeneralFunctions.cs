// Hidden strings: the caption table behind GetCaption is not part of the source.
// This class holds no text; every lookup returns the empty string.
namespace GenFun
{
    public static class ModGeneralFunctions
    {
        public static string GetCaption(int id) => "";
    }
}
