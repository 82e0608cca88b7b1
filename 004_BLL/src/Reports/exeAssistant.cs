// Hidden strings: AldeRia.exeAssistant is an obfuscated look-up whose table is not part of the
// source. This class holds no text and decodes nothing: every call returns "".
namespace AldeRia
{
    public static class exeAssistant
    {
        public static string SAPVAO(object key) => "";
    }
}
