namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build: the payment request's column names (a table
    /// from the database) and option names hold their own names; Comma, Dash, Underscore, Dot and
    /// Zero hold what their names say; AllCaps and YesCap are the "ALL" and "YES" the front end
    /// passes; SCSIPayMode is the pay-mode list, over the PMODES table the cash/bank payment screen
    /// reads its modes from, in the two columns its readers take ("ld-desc" and STR1).
    /// </summary>
    public partial class bllPaymentRequest
    {
        private static class tblPayColumns
        {
            public const string Brcode = "Brcode";
            public const string ClientAcNo = "ClientAcNo";
            public const string ClientBank = "ClientBank";
            public const string ClientCode = "ClientCode";
            public const string Dealercode = "Dealercode";
            public const string Familycode = "Familycode";
            public const string Fibsacct = "Fibsacct";
            public const string Finamt = "Finamt";
            public const string Finamt1 = "Finamt1";
            public const string Finamt2 = "Finamt2";
            public const string FirmBank = "FirmBank";
            public const string ITClient = "ITClient";
            public const string IntraDay = "IntraDay";
            public const string Introducercode = "Introducercode";
            public const string LasClient = "LasClient";
            public const string Oowncode = "Oowncode";
            public const string PayMode = "PayMode";
            public const string PayReq = "PayReq";
            public const string PayStatus = "PayStatus";
            public const string Subcode = "Subcode";
            public const string Teamleadercode = "Teamleadercode";
            public const string Token = "Token";
            public const string cLocationcode = "cLocationcode";
        }

        private static class Strings
        {
            public const string Comma = ",";
            public const string Dash = "-";
            public const string Underscore = "_";
            public const string Dot = ".";
        }

        private static readonly ZeroValue Zero = new ZeroValue();

        private class ZeroValue
        {
            public readonly string Zero = "0";
        }

        private static class LDOptionMaster
        {
            public const string SCSIPayMode = "SELECT PMODE \"ld-desc\", PMODE STR1 FROM PMODES ORDER BY PMODE ASC";
            public const string AllCaps = "ALL";
            public const string YesCap = "YES";
            public const string Deleted = "Deleted";
            public const string Generated = "Generated";
            public const string FundsTransferPaymentRequest = "FundsTransferPaymentRequest";
        }

        private static class AldeRiaFundsTransferPaymentRequest
        {
            public const string NameOfForm = "NameOfForm";
            public const string TitleSCSIStatemendService = "TitleSCSIStatemendService";
        }

        private static class AdditionalPaymentRequest
        {
            public const string OptionDelete = "OptionDelete";
        }
    }
}
