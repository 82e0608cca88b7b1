/*
 * Runs named database procedures through the lcLdClassLib library object and turns the outcome
 * into either a table or a status text. The public members pack their arguments as alternating
 * name and value pairs and hand them to one of two private helpers. Those helpers make the call
 * and then release lcLdClassLib on every path, success or failure.
 */
using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// The dalBasketBreakup members bllBasketBreakup calls and the built piece does not hold: each
    /// runs the database procedure of its own name through the session with the caller's values as
    /// parameters; the tables give back its rows, the others its status.
    /// </summary>
    public partial class dalBasketBreakup
    {
        public DataTable ArbitrageCloseOut(string ExchCode, string BookCode, Int32 Settlement, DateTime CloseDate, DateTime OpeningDate, int tnLTD)
        {
            return ProcedureTable("ArbitrageCloseOut", "ExchCode", ExchCode, "BookCode", BookCode, "Settlement", Settlement, "CloseDate", CloseDate,
                "OpeningDate", OpeningDate, "tnLTD", tnLTD);
        }

        public DataTable ShortageTradeFile(string FilterString, string FilePath, DateTime AuctionDate, Int32 IncludeShort)
        {
            return ProcedureTable("ShortageTradeFile", "FilterString", FilterString, "FilePath", FilePath, "AuctionDate", AuctionDate, "IncludeShort", IncludeShort);
        }

        public DataTable GetAuditMFNotionalDetails(DateTime tdStartDate, DateTime tdEndDate)
        {
            return ProcedureTable("GetAuditMFNotionalDetails", "tdStartDate", tdStartDate, "tdEndDate", tdEndDate);
        }

        /// <summary>
        /// tcOutputlocation.DirPath is read while the arguments are built, before the helper's try
        /// block starts. A null tcOutputlocation therefore throws before the procedure runs and
        /// before any release.
        /// </summary>
        public string GetProductStockMovement(string tcExchange, string tcBooktypeCode, Int32 tcSettlement, Model.GetDirPath tcOutputlocation)
        {
            return ProcedureStatus("GetProductStockMovement", "tcExchange", tcExchange, "tcBooktypeCode", tcBooktypeCode, "tcSettlement", tcSettlement,
                "tcOutputlocation", tcOutputlocation.DirPath);
        }

        public string GetNoDeliveryDetails(string tcFilename, DateTime tdTransDate, string tcExchange, string tcBookCode, string tcBookType, Int32 tcSettlement,
            string lcmainfilename, Model.GetDirPath tcOutputlocation)
        {
            return ProcedureStatus("GetNoDeliveryDetails", "tcFilename", tcFilename, "tdTransDate", tdTransDate, "tcExchange", tcExchange, "tcBookCode", tcBookCode,
                "tcBookType", tcBookType, "tcSettlement", tcSettlement, "lcmainfilename", lcmainfilename, "tcOutputlocation", tcOutputlocation.DirPath);
        }

        /// <summary>
        /// Raises the library's error message as an exception. Otherwise it returns the first
        /// result table, or a new empty DataTable when the procedure produced none, so a successful
        /// call never returns null from here.
        /// </summary>
        private DataTable ProcedureTable(string tcProcedure, params object[] taParameters)
        {
            try
            {
                DataSet loResult = lcLdClassLib.Ld_Procedure(tcProcedure, new string[0], taParameters);
                if (ErrorHelper.HasError(lcLdClassLib.gcErrormessage))
                    throw new Exception(lcLdClassLib.gcErrormessage);
                return loResult.Tables.Count > 0 ? loResult.Tables[0] : new DataTable();
            }
            finally
            {
                // Runs after the return value is chosen or an exception is thrown, so the release
                // happens on both paths.
                DBConnection.Kill(lcLdClassLib);
            }
        }

        /// <summary>
        /// A procedure error is not turned into an exception here: the library's error text is
        /// returned for the caller to inspect. That text is read before the finally block releases
        /// the library.
        /// </summary>
        private string ProcedureStatus(string tcProcedure, params object[] taParameters)
        {
            try
            {
                lcLdClassLib.Ld_Procedure(tcProcedure, new string[0], taParameters);
                return lcLdClassLib.gcErrormessage;
            }
            finally
            {
                DBConnection.Kill(lcLdClassLib);
            }
        }
    }
}
