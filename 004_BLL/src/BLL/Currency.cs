using System;

namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build: the contract notes' amount-in-words and
    /// charge texts (bllContracts.AmountText). Codes and words hold what their names say; the flag Y holds
    /// "Y", the value the given SQL compares its yes flags with; the derivative segment is "FO", the
    /// contract code the contract jobs compare for derivatives; column and document names hold their
    /// own names; charge lines use the "0.00" amount format the given code uses elsewhere; the suffix
    /// firm is read from the host's appSettings entry of its own name, as Branch.CIMA.firm is. The
    /// amount in words cuts the 13-digit rupees into the groups 2,2,2,2,2,1,2 (GetNoInWords' own
    /// example: 12345 gives "12", "3", "45"), and each group's word is the Indian place that group
    /// stands for (kharab, arab, crore, lakh, thousand, hundred), whatever its member's name says.
    /// </summary>
    public static class Currency
    {
        public const string Y = "Y";
        public const string Yes = "Yes";
        public const string DEB = "DEB";
        public const string CRA = "CRA";
        public const string INS = "INS";
        public const string Challan = "Challan";
        public const string SELL = " SELL";
        public const string BUY = " BUY";
        public const string Nill = " Nil";
        public const string Derivative = "FO";
        public const string CDX = "CDX";
        public const string Exchange = "Exchange ";
        public const string DPChargesDetails = "{0}DP Charges: {1:0.00} ";
        public const string Brokerage = "{0}Brokerage: {1:0.00} ";
        public const string BrokerageGST = "{0}GST on Brokerage: {1:0.00} ";
        public const string CGST = "{0}CGST: {1:0.00} ";
        public const string IGST = "{0}IGST: {1:0.00} ";
        public const string SGST = "{0}SGST: {1:0.00} ";
        public const string NSETRANSACTIONCHARGES = "{0}Transaction Charges: {1:0.00} ";
        public const string SebiChargesDetails = "{0}SEBI Charges: {1:0.00} ";
        public const string STTDetails = "{0}STT: {1:0.00} ";
        public const string A_Total = "Total {0}";
        public static readonly string LineFive = Environment.NewLine;
        public const string Somelinesremovedkindlytak = "Some lines removed, kindly take note";
        public const string Somelinesremoved = "Some lines removed";
        public const string NRISWITCH = "NRISWITCH";
        public const string CLIPAN = "CLIPAN";
        public const string DCLIPAN = "DCLIPAN";
        public const string TCLIPAN = "TCLIPAN";
        public const string DerivativesDigitalContractPrint = "DerivativesDigitalContractPrint";
        public const string crores = " Kharab ";
        public const string lakhs = " Arab ";
        public const string thousands = " Crore ";
        public const string hundreds = " Lakh ";
        public const string Millions = " Thousand ";
        public const string Crore = " Hundred ";
        public const string paise = " Paise ";
        public const string Dot = "and ";
        public const string onlyeight = "Only)";

        public static string SuffixFirmNumber
        {
            get { return System.Configuration.ConfigurationManager.AppSettings["Currency.SuffixFirmNumber"]; }
        }
    }
}
