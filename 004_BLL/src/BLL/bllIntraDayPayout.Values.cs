namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build: the intraday payout's form statuses are the
    /// first letters of their names ("A" approved, "P" pending, beside the "R" the screen compares
    /// itself); Yes, No, Zero and the cheque series codes hold what their names say; the bank table's
    /// column names hold their own names.
    /// </summary>
    public partial class bllIntraDayPayout
    {
        private static class Captions
        {
            public const string Approved = "A";
            public const string Pending = "P";
            public const string Yes = "Yes";
            public const string No = "No";
            public const string Zero = "0";
        }

        private static class Tapl
        {
            public const string ClientCode = "ClientCode";
            public const string BankCode = "BankCode";
            public const string BankName = "BankName";
            public const string PaymentMode = "PaymentMode";
            public const string BankAccountNumber = "BankAccountNumber";
            public const string IFSCCode = "IFSCCode";
        }

        private static class Exch
        {
            public const string CDS = "CDS";
            public const string OC = "OC";
            public const string OF = "OF";
            public const string CO = "CO";
        }
    }
}
