// Values of the bank reconciliation zip and its setup look-ups: not in the source, written for this build.
// The *Count members are the positions of the thirteen tables in the loaded data set, in the order
// of the files; the header, column and format lists are empty, so each file holds its table's own
// columns; strLibraryName and strInActiveProfile stand where CreateCSVFile takes the separator and quote.
namespace Esfvrw
{
    /// <summary>
    /// Every member is const, so callers get copies of these values when they are compiled and must
    /// be rebuilt to see a change.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The indexes alternate request then response for each family from 0 to 11, so even
        /// numbers are requests and odd numbers responses; the SAMASwiftBan family has only its
        /// request at 12, and a new table would take 13.
        /// </summary>
        public const int LCOfflineRequestCount = 0;
        public const int LCOfflineResponseCount = 1;
        public const int OfflineRequestCount = 2;
        public const int OfflineResponseCount = 3;
        public const int ProcessOfflineRequestCount = 4;
        public const int ProcessOfflineResponseCount = 5;
        public const int ProcessOnlineRequestCount = 6;
        public const int ProcessOnlineResponseCount = 7;
        public const int ReccOfflineRequestCount = 8;
        public const int ReccOfflineResponseCount = 9;
        public const int SAMAReccOfflineRequestCount = 10;
        public const int SAMAReccOfflineResponseCount = 11;
        public const int SAMASwiftBanReccOfflineRequestCount = 12;
        public const string BKF150Query = "";
        public const string LCOfflineRequestCSV = "";
        public const string LCOfflineRequestQuery = "";
        public const string LCOfflineRequestResponseQuery = "";
        public const string LCOfflineRequestStackHolder = "";
        public const string LCOfflineResponseCSV = "";
        public const string LCOfflineResponseStackHolder = "";
        public const string OfflineRequestCSV = "";
        public const string OfflineRequestQuery = "";
        public const string OfflineRequestResponseQuery = "";
        public const string OfflineRequestStackHolder = "";
        public const string OfflineResponseCSV = "";
        public const string OfflineResponseStackHolder = "";
        public const string ProcessOfflineRequestCSV = "";
        public const string ProcessOfflineRequestStackHolder = "";
        public const string ProcessOfflineResponseCSV = "";
        public const string ProcessOfflineResponseQuery = "";
        public const string ProcessOfflineResponseStackHolder = "";
        public const string ProcessOnlineRequestCSV = "";
        public const string ProcessOnlineRequestQuery = "";
        public const string ProcessOnlineResponseCSV = "";
        public const string ProcessOnlineResponseQuery = "";
        public const string ReccOfflineRequestCSV = "";
        public const string ReccOfflineRequestQuery = "";
        public const string ReccOfflineRequestStackHolder = "";
        public const string ReccOfflineResponseCSV = "";
        public const string ReccOfflineResponseQuery = "";
        public const string ReccOfflineResponseStackHolder = "";
        public const string SAMAOfflineRequestQuery = "";
        public const string SAMAOfflineResponseQuery = "";
        public const string SAMAReccOfflineRequestCSV = "";
        public const string SAMAReccOfflineResponseCSV = "";
        public const string SAMAReccOfflineResponseStackHolder = "";
        public const string SAMASwiftBanReccOfflineRequestCSV = "";
        public const string SAMASwiftBanReccOfflineRequestQuery = "";
        public const string SAMASwiftBanReccOfflineRequestStackHolder = "";
        /// <summary>
        /// SetupMemCodeEqual opens a quoted parameter value that a following sSEPquote can close.
        /// </summary>
        public const string SetupMemCodeEqual = " and parameter = '";
        public const string SetupMemCodeQuery = "defaultvalue is not null";
        /// <summary>
        /// bankRecoAloc holds the .log extension, unlike the .txt extension fixed inside
        /// strFullPathName.
        /// </summary>
        public const string bankRecoAloc = ".log";
        public const string currentPath = "";
        public const string enviPath = "";
        public const string errorLineNextFunc = "\r\n";
        /// <summary>
        /// The trailing space keeps any appended text apart from the word.
        /// </summary>
        public const string errorOccured = "errorOccured ";
        public const string getClientDBExtQuery45 = "' and ";
        /// <summary>
        /// Oracle's dual table has one row, so each run of this query yields a single next value of
        /// the sequence.
        /// </summary>
        public const string getJalletrosequenceQuery = "select jalletrosequence.nextval from dual";
        /// <summary>
        /// This fragment ends inside an open quote and getSetupMemCodeQueryExt begins by closing
        /// it, so a value placed between them lands inside a quoted literal in the exchangemaster
        /// query.
        /// </summary>
        public const string getSetupMemCodeQuery = "select defaultvalue from exchangemaster where ifirm = '";
        public const string getSetupMemCodeQueryExt = "' and finyear = '";
        /// <summary>
        /// Matches the fixed text inside strFullPathName, so the file name carries the method name.
        /// </summary>
        public const string methodName = "BuildBankRecoZip";
        public const string sSEPquote = "'";
        /// <summary>
        /// Has three placeholders: string.Format with "C:\logs\", "_" and "1" gives
        /// C:\logs\BuildBankRecoZip_1.txt.
        /// </summary>
        public const string strFullPathName = @"{0}BuildBankRecoZip{1}{2}.txt";
        public const string strInActiveProfile = "\"";
        public const string strLibraryName = ",";
        /// <summary>
        /// Puts the first argument and a space on one line and the second argument on the next,
        /// using the same CRLF as errorLineNextFunc.
        /// </summary>
        public const string strTaskError = "{0} \r\n{1}";
        /// <summary>
        /// A bare file name with no directory part.
        /// </summary>
        public const string xmlFile = "xmlFile.xml";
    }
}
