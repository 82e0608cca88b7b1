// Hidden strings of the bill summary report. The table these lookups read is not part of the
// source: this class holds no text, and every lookup returns the empty string. Nothing here decodes.
namespace Reports
{
    public static class StringTable3
    {
        public static string GetString(int id) => "";
    }
}
