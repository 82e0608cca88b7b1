// Hidden strings of the business layer. The table these lookups read is not part of the source:
// this class holds no text, and every lookup returns the empty string. Nothing here decodes.
namespace Reports
{
    public static class StringTable
    {
        public static string Get(int id) => "";
        public static string GetString(int id) => "";
        public static string GetText(int id) => "";
        public static string SelectProgdesc(int id) => "";
        public static string Defreport(int id) => "";
        public static string EncryptString(int id) => "";
        public static string EXCHHEADER(int id) => "";
        public static string FillMessage(int id) => "";
        public static string cast(int id) => "";
        public static string mGetKeyValue(int id) => "";
        public static string cTxt(int id) => "";
        public static string Decode(int id) => "";
    }
}
