namespace DAL.Resources
{
    /// <summary>
    /// Hidden strings: the keys of the SQL resource table the code reads through
    /// ResourceHelper.NameOf. The table is not part of the source, so each key holds no text.
    /// </summary>
    internal static class DalCommonSQLSanganak
    {
        public static string Key_SPS_LDCCLIB_REGCHARECTER1 { get { return string.Empty; } }
        public static string Key_SPS_LDCCLIB_CASHJOURNAL_IND_GENTEXT { get { return string.Empty; } }
        public static string Key_SPS_LDCCLIB_OrderbyKey { get { return string.Empty; } }
        public static string Key_SPS_LDCCLIB_CASH_JOURNAL_REG_GENTEXT { get { return string.Empty; } }
    }
}
