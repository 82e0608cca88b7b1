namespace tlhelp
{
    // Its values are not in the source and were written for this build: the SQL pieces dalChequeBookMaster builds its queries from (keywords, and the cheque-book and bank master tables and columns its own SQL names), the actions it accepts, and the procedure and parameter names, each its own member name.
    public static class tlhelp
    {
        public const string sall = "SELECT";
        public const string swhere = " WHERE ";
        public const string sAnd = " AND ";
        public new const string Equals = " = ";
        public const string dot = ".";
        public const string squote = "'";
        public const string sleftouterjoin = " LEFT OUTER JOIN ";
        public const string sorderby = " ORDER BY ";
        public const string srownum = "ROWNUM";

        public const string sbankchqmaster = "bankchqmaster";
        public const string sbank = "sysbankmaster";
        public const string ssysbankmaster = "sysbankmaster";
        public const string shistoption = "histoption";
        public const string sBankCode = "BankCode";
        public const string sBankName = "BankName";
        public const string sfirmnumber = "firmnumber";
        public const string sBankIFS = "BankIFS";
        public const string sBankAccNum = "BankAccNum";
        public const string socFcon = "ocFcon";
        public const string socRecId = " RecId";

        public const string sA = "A";
        public const string sE = "E";
        public const string sD = "D";

        public const string SPGETCHEQUEBOOKMASTERINSERT = "SPGETCHEQUEBOOKMASTERINSERT";
        public const string sqpFirmNum = "sqpFirmNum";
        public const string sqpFinYear = "sqpFinYear";
        public const string sqpBankIFSCode = "sqpBankIFSCode";
        public const string sqpBankAccNum = "sqpBankAccNum";
        public const string sqpChqStartNum = "sqpChqStartNum";
        public const string sqpChqEndNum = "sqpChqEndNum";
        public const string sqpActionCode = "sqpActionCode";
    }
}
