// Hidden strings: n.getTranslation() is an obfuscated look-up of the report helper's texts. The
// table it reads is not part of the source: this class holds no text, decodes nothing, and every
// look-up returns the empty string.
namespace BLL.Report.Helper
{
    public static class Translation
    {
        public static string getTranslation(this int id) => "";
    }
}
