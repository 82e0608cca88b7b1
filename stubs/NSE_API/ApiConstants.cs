// Stand-in for NSE_API.ApiConstants of the exchange API client library, which can't be had:
// the names of the columns its results carry (each the column's own name) and its flag strings.
namespace NSE_API
{
    public static class ApiConstants
    {
        public const string STRING_ONE = "1";
        public const string STRING_Y = "Y";

        public const string COLUMN_NAME_JVDATE = "JVDATE";
        public const string COLUMN_NAME_JVNUMBER = "JVNUMBER";
        public const string COLUMN_NAME_OOWNCODE = "OOWNCODE";

        public const string BOOKTYPE = "BOOKTYPE";
        public const string CBRCODE = "CBRCODE";
        public const string CDEALERCODE = "CDEALERCODE";
        public const string CEXCHCODE = "CEXCHCODE";
        public const string CFAMILY = "CFAMILY";
        public const string CIMAGE = "CIMAGE";
        public const string CINTRODUCERCODE = "CINTRODUCERCODE";
        public const string CINVOICENUMBER = "CINVOICENUMBER";
        public const string CRELATIONSHIPCODE = "CRELATIONSHIPCODE";
        public const string CSUBCODE = "CSUBCODE";
        public const string CSUBFAMILY = "CSUBFAMILY";
        public const string CTEAMLEADER = "CTEAMLEADER";
        public const string CTERMCODE = "CTERMCODE";
        public const string DESCRIPT = "DESCRIPT";
        public const string DINVOICEDATE = "DINVOICEDATE";
        public const string JVCREDIT = "JVCREDIT";
        public const string JVDEBIT = "JVDEBIT";
        public const string JVDESC1 = "JVDESC1";
        public const string JVDESC2 = "JVDESC2";
        public const string JVDESC3 = "JVDESC3";
        public const string JVDESC4 = "JVDESC4";
        public const string JVNAME = "JVNAME";
        public const string JVPOS = "JVPOS";
        public const string NINCOMEFLAG = "NINCOMEFLAG";
        public const string NINVOICENUMBER = "NINVOICENUMBER";
        public const string NJOURNALTYPE = "NJOURNALTYPE";
        public const string NJVNUMCHK = "NJVNUMCHK";
        public const string NREVINVOICENUMBER = "NREVINVOICENUMBER";
        public const string SPECIAL = "SPECIAL";
        public const string VALLAN = "VALLAN";
    }
}
