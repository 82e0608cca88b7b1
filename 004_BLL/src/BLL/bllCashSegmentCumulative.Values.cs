namespace BLL
{
    // Values not in the source, written for this build: the cash-plus-transaction groupings (distinct numbers, in the order getTransactionDetailsDosFile numbers them), the firm numbers its client filter joins, and the report selections R and N.
    public partial class bllCashSegmentCumulative
    {
        private const string Int32_ClientWise = "1";
        private const string Int32_BankWise = "2";
        private const string Int32_ScripWise = "3";
        private const string Int32_CliScipWise = "4";
        private const string ThirdBrokFirmNumber = "1";
        private const string CashFirmNumber = "2";
        private const string Con_R = "R";
        private const string Con_N = "N";
    }
}
