using System.Configuration;

namespace DAL
{
    /// <summary>
    /// Stored procedure names the exchange-file imports run (dalImportExchange.BenPoolTransactions). No file gives
    /// their values, so each name stands for itself: its value is its own member name, as the
    /// build's other name constants (Literal, DbAction) do.
    /// </summary>
    public static class GlobalVariables
    {
        public const string sGenericStoreProcName = "sGenericStoreProcName";
        public const string sUFSApplProcName = "sUFSApplProcName";
        public const string sCDSLPoolStoreProcName = "sCDSLPoolStoreProcName";
        public const string sUFSApplPoolProcName = "sUFSApplPoolProcName";

        // Values not in the source, written for this build: the firm's DP id and DP name, settings read from
        // the host's appSettings entry of their own name ("" when the host gives none).
        public static string gcDADematIDnumber
        {
            get { return ConfigurationManager.AppSettings["gcDADematIDnumber"] ?? ""; }
        }

        public static string gcDADematIdname
        {
            get { return ConfigurationManager.AppSettings["gcDADematIdname"] ?? ""; }
        }

        // Values not in the source, written for this build: the exchange codes of the cash (trade) and derivative
        // segments, settings read from the host's appSettings entry of their own name ("" when the host gives none).
        public static string gcTradeexchcode
        {
            get { return ConfigurationManager.AppSettings["gcTradeexchcode"] ?? ""; }
        }

        public static string gcDerivativeexchcode
        {
            get { return ConfigurationManager.AppSettings["gcDerivativeexchcode"] ?? ""; }
        }
    }
}
