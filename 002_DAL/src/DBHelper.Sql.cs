namespace DAL
{
    // Values not in the source, written for this build: the SQL pieces the RTGS bank master's queries are
    // built from (its list reads the table's columns, a row number and the count; "b" is the alias its
    // firm filter names).
    public static partial class DBHelper
    {
        public const string SelectCountChar = "SELECT COUNT(*) OVER () AS RECORDCOUNT, b.*, ROWNUM AS ROWNUMBER";
        public const string FROMChar = " FROM";
        public const string WhereAllRecords = " b WHERE 1 = 1";
        public const string WhereRowNumEqualTo = " AND ROWNUM = ";
    }
}
