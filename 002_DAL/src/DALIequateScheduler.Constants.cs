namespace DAL
{
    // Values not in the source, written for this build: the connection string's keywords; the SQL pieces,
    // on the tables the given queries beside them use (the job query as InsertJobDetails' other branch
    // writes it); "Valid", the status the screen reads as a good FTP save; "Yes"/"No" as the class compares
    // them; the messages shown to the user hold no text.
    public partial class DALIequateScheduler
    {
        private const string CMDATA_SOURCE = "Data Source=";
        private const string CMUSER_ID = ";User Id=";
        private const string CMPASSWORD = ";Password=";
        private const string CONORAPOOLING = ";Pooling=false";
        private const string M_LdSelectstatement = "SELECT PARTICIPANTCODE FROM";
        private const string DefaultString = " EXCHANGEMASTER WHERE";
        private const string CFirmkey = " FIRMNUMBER = ";
        private const string GlobalFilter = " AND EXCHANGECODE = ";
        private const string SingleQuote = "'";
        private const int CIntegerZero = 0;
        private const string SelectStatement = "Select * from cmcs.csbd_jobs where job= '";
        private const string CLogicalAnd = " AND ";
        private const string SQLRT = " AND JOB_SQL <> '";
        private const string SQLRTE = "'";
        private const string CNSECM = "NSECM";
        private const string CChkYes = "Yes";
        private const string CNo = "No";
        private const string COk = "Valid";
        private const string CMessageSuccess = "";
        private const string CMessageFailed = "";
        private const string CErrorMessage = "";
    }
}
