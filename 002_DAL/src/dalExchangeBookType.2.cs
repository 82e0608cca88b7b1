#region Using Directives
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
#endregion

namespace DAL
{
    /// <summary>
    /// Reads and writes exchange book type mappings for the current user's firm. The database is
    /// chosen from that user when the object is built.
    /// </summary>
    public partial class dalExchangeBookType: DalDispose
    {
        #region Declarations
        private Database DBurd;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser CurrUserObj { get; set; }

        #endregion

        #region Constructor
        public dalExchangeBookType(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            DBurd = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion

        #region "Common Methods"

        public DataSet GetExchangeBookType(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            Count = 0;
            string SQLStr = string.Empty;
            try
            {
                if (AllRecords)
                {
                    SQLStr = "SELECT RECORDNO, CODE, BOOKTYPE, EXCHBROK,BROKBOOKTYPE, MRKTSEGMENT, EDRECNO,";

                    SQLStr += " DIRECTPAYOUT, GROUPCODE, DOWNCODE, DEMATBOOKTYPE,CDSLBOOKTYP, EQUIDER,clexch_connection_master.tcpRepeatDelayForOrderRelay,clexch_connection_master.RETRYCOUNTFORRELAY,";
                    SQLStr += "exh.ClearingExchange ,cdte.ACCOUNTTYPE,exh.ClearingBookType,exh.ClearingBookTypecode, exh.ASSOCIATEDCODE,exh.REMARKS,exh.SHORTCODE,exh.ENDSEGMENT,exh.STARTSEGMENT, BookTypeMarketSegment ";
                    // Left outer joins keep mappings that have no account type or no active
                    // connection. ACCOUNTTYPE, the relay delay and the retry count then come back
                    // null.
                    SQLStr += " from comm_exchbookTypemapping exh   left outer join  dpm_acctype cdte on exh.BookType=cdte.ACCTYPE and cdte.firmnumber=exh.firmnumber and cdte.Compcode='01' left outer join clexch_connection_master on clexch_connection_master.firmnumber=exh.firmnumber and clexch_connection_master.recordnumber=exh.reloconnectionasso and clexch_connection_master.activestatus='1' ";
                    SQLStr = SQLStr + "WHERE exh.FIRMNUMBER='" + EscapeSql(CurrUserObj.FirmNumber) + "' ORDER BY EXCHBROK, BOOKTYPE";
                    SQLStr = DBHelper.QueryCreator(SQLStr, "SELECT Count(*) from comm_exchbookTypemapping exh WHERE FIRMNUMBER='" + EscapeSql(CurrUserObj.FirmNumber) + "'");
                }
                else
                {
                    SQLStr = "SELECT RECORDNO, CODE, BOOKTYPE, EXCHBROK,BROKBOOKTYPE, MRKTSEGMENT, EDRECNO,";
                    SQLStr += " DIRECTPAYOUT, GROUPCODE, DOWNCODE, DEMATBOOKTYPE,CDSLBOOKTYP, EQUIDER ,clexch_connection_master.tcpRepeatDelayForOrderRelay,clexch_connection_master.RETRYCOUNTFORRELAY,";
                    SQLStr += "exh.ClearingExchange ,cdte.ACCOUNTTYPE,exh.ClearingBookType,exh.ClearingBookTypecode, exh.ASSOCIATEDCODE,exh.REMARKS,exh.SHORTCODE,exh.ENDSEGMENT,exh.STARTSEGMENT, BookTypeMarketSegment ";
                    SQLStr += " from comm_exchbookTypemapping exh   left outer join  dpm_acctype cdte on exh.BookType=cdte.ACCTYPE and cdte.firmnumber=exh.firmnumber and cdte.Compcode='01' left outer join clexch_connection_master on clexch_connection_master.firmnumber=exh.firmnumber and clexch_connection_master.recordnumber=exh.reloconnectionasso and clexch_connection_master.activestatus='1' ";
                    if (!RecordNum.HasValue)
                    {
                        // With no record number, only the first mapping by EXCHBROK and BOOKTYPE
                        // is returned. The count query still counts every mapping of the firm.
                        SQLStr = SQLStr + "WHERE exh.FIRMNUMBER='" + EscapeSql(CurrUserObj.FirmNumber) + "' ORDER BY EXCHBROK, BOOKTYPE ";
                        if (!AllRecords)
                        {
                            SQLStr += " LIMIT " + 1.ToString();
                        }
                        SQLStr = DBHelper.QueryCreator(SQLStr, "SELECT Count(*) from comm_exchbookTypemapping exh WHERE FIRMNUMBER='" + EscapeSql(CurrUserObj.FirmNumber) + "'");
                    }
                    else
                    {
                        // RecordNum is an int, so its text holds only digits. This path has no
                        // ORDER BY or LIMIT.
                        SQLStr = SQLStr + "WHERE exh.FIRMNUMBER='" + EscapeSql(CurrUserObj.FirmNumber) + "' and RECORDNO=" + RecordNum.ToString();
                    }
                }
                XmlFileWriter.FileWrite("GetExchangeBooktype_DAL", SQLStr);
                dbCmd = DBurd.GetSqlStringCommand(SQLStr);
                // Both cursor names are added on every path, including the single-record one that
                // passes no count query.
                DBHelper.AddCursor(ref dbCmd, "PM_CURSOR");
                DBHelper.AddCursor(ref dbCmd, "pm_cursor1");
                // Logged before the query runs, so the entry exists even if the query fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ExchangeBookType", "GETCOUNT", 12, "", "", "", 0, true, 1);
                ds = DBurd.ExecuteDataSet(dbCmd);
                return ds;
            }
            finally
            {
                dbCmd?.Dispose();
            }
        }

        public DataSet GetExchBookTypeLookup()
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            string SQLStr = string.Empty;
            try
            {
                // The view is read whole, with no firm filter.
                SQLStr = "SELECT * FROM vw_knockoff_booktype";
                SQLStr = DBHelper.QueryCreator(SQLStr);
                dbCmd = DBurd.GetSqlStringCommand(SQLStr);
                DBHelper.AddCursor(ref dbCmd, "PM_CURSOR");
                ds = DBurd.ExecuteDataSet(dbCmd);
                return ds;
            }
            finally
            {
                dbCmd?.Dispose();
            }
        }

        /// <summary>
        /// Add / Update Operations of Exchange Book Type
        /// </summary>
        /// <param name="vExchParam"></param>
        /// <param name="UserAction"></param>
        /// <returns></returns>
        public string GetExchangeBooktypeDetails(Model.getExchangeBooktype vExchParam, string UserAction)
        {
            string Retvalue = null;
            string SQLStr = string.Empty;
            DbCommand dbCmd = null;
            DataSet ds = new DataSet();
            try
            {
                // Only code, book type and the action go into the log text.
                string logData = "CODE="+ vExchParam.CODE + ",BOOKTYPE=" + vExchParam.BOOKTYPE + ",UserAction=" + (UserAction == "ADD" ? "Add" : (UserAction == "EDIT" ? "Edit" : "Other")) + ";";
                // The history entry is written before the add or edit runs. It is recorded even
                // when the command fails, or when UserAction is neither ADD nor EDIT and nothing
                // is executed.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("GetExchangeBooktypeDetails", logData, 12, "", "", "", 0, true, 1);
                if (UserAction == "ADD")
                {
                    // Firm number and financial year come from the current user, not from
                    // vExchParam. BROKBOOKTYPE_ is filled from BOOKTYPEBROK.
                    dbCmd = DBurd.GetStoredProcCommand("sp_save_exchbooktype_detail");
                    DBurd.AddInParameter(dbCmd, "FirmNumber", DbType.String, CurrUserObj.FirmNumber);
                    DBurd.AddInParameter(dbCmd, "FIN_YEAR", DbType.String, CurrUserObj.FinancialYear);
                    DBurd.AddInParameter(dbCmd, "CODE_", DbType.String, vExchParam.CODE);
                    DBurd.AddInParameter(dbCmd, "BOOKTYPE_", DbType.String, vExchParam.BOOKTYPE);
                    DBurd.AddInParameter(dbCmd, "GROUPCODE_", DbType.String, vExchParam.GROUPCODE);
                    DBurd.AddInParameter(dbCmd, "DOWNCODE_", DbType.String, vExchParam.DOWNCODE);
                    DBurd.AddInParameter(dbCmd, "DEMATBOOKTYPE_", DbType.String, vExchParam.DEMATBOOKTYPE);
                    DBurd.AddInParameter(dbCmd, "CDSLBOOKTYP_", DbType.String, vExchParam.CDSLBOOKTYP);
                    DBurd.AddInParameter(dbCmd, "EQUIDER_", DbType.String, vExchParam.EQUIDER);
                    DBurd.AddInParameter(dbCmd, "EXCHBROK_", DbType.String, vExchParam.EXCHBROK);
                    DBurd.AddInParameter(dbCmd, "BROKBOOKTYPE_", DbType.String, vExchParam.BOOKTYPEBROK);
                    DBurd.AddInParameter(dbCmd, "ClearingExchange", DbType.String, vExchParam.ClearingExchange);
                    DBurd.AddInParameter(dbCmd, "ClearingBookType", DbType.String, vExchParam.ClearingBooktype);
                    DBurd.AddInParameter(dbCmd, "ClearingBookTypecode", DbType.String, vExchParam.ClearingBooktypecode);
                    int n = DBurd.ExecuteNonQuery(dbCmd);
                }
                else if (UserAction == "EDIT")
                {
                    // Only the demat, CDSL, EQUIDER and clearing columns change. If no row matches
                    // firm, record, book type and group code, nothing is updated and null is still
                    // returned.
                    SQLStr = "update  comm_exchbookTypemapping set DEMATBOOKTYPE=" + ParameterMarker("pDematBookType") + ",";
                    SQLStr += "CDSLBOOKTYP=" + ParameterMarker("pCdslBookTyp") + ",";
                    SQLStr += "EQUIDER=" + ParameterMarker("pEquider") + ",";
                    SQLStr += "ClearingExchange=" + ParameterMarker("pClearingExchange") + ",";
                    SQLStr += "ClearingBookType=" + ParameterMarker("pClearingBookType") + ",";
                    SQLStr += "ClearingBookTypecode=" + ParameterMarker("pClearingBookTypecode");
                    SQLStr += " where FIrmNumber=" + ParameterMarker("pFirmNumber");
                    SQLStr += " and RecordNo=" + ParameterMarker("pRecordNo");
                    SQLStr += " and BookType=" + ParameterMarker("pBookType");
                    SQLStr += " and GROUPCODE=" + ParameterMarker("pGroupCode");
                    dbCmd = DBurd.GetSqlStringCommand(Convert.ToString(SQLStr));
                    DBurd.AddInParameter(dbCmd, "pDematBookType", DbType.String, vExchParam.DEMATBOOKTYPE);
                    DBurd.AddInParameter(dbCmd, "pCdslBookTyp", DbType.String, vExchParam.CDSLBOOKTYP);
                    DBurd.AddInParameter(dbCmd, "pEquider", DbType.String, vExchParam.EQUIDER);
                    DBurd.AddInParameter(dbCmd, "pClearingExchange", DbType.String, vExchParam.ClearingExchange);
                    DBurd.AddInParameter(dbCmd, "pClearingBookType", DbType.String, vExchParam.ClearingBooktype);
                    DBurd.AddInParameter(dbCmd, "pClearingBookTypecode", DbType.String, vExchParam.ClearingBooktypecode);
                    DBurd.AddInParameter(dbCmd, "pFirmNumber", DbType.String, CurrUserObj.FirmNumber);
                    // RecordNo is matched against the CODE value, so for an edit the caller must
                    // pass the record number in CODE.
                    DBurd.AddInParameter(dbCmd, "pRecordNo", DbType.String, vExchParam.CODE);
                    DBurd.AddInParameter(dbCmd, "pBookType", DbType.String, vExchParam.BOOKTYPE);
                    DBurd.AddInParameter(dbCmd, "pGroupCode", DbType.String, vExchParam.GROUPCODE);
                    int n = DBurd.ExecuteNonQuery(dbCmd);
                }
            }
            catch (Exception ex1)
            {
                // Failures are returned as text instead of thrown. A null return means no
                // exception occurred, not that a row changed.
                Retvalue = ex1.Message + "Not Updated";
            }
            finally
            {
                dbCmd?.Dispose();
            }
            return Retvalue;
        }

        private static string EscapeSql(string value)
        {
            // Doubles single quotes so a value placed inside a quoted literal cannot end it early,
            // e.g. O'K becomes O''K. Null stays null, and concatenating it yields an empty
            // literal.
            return value == null ? null : value.Replace("'", "''");
        }

        private string ParameterMarker(string name)
        {
            // The marker written into the SQL text must use the provider's own syntax, while
            // AddInParameter gets the bare name. For example, "pFirmNumber" becomes "@pFirmNumber"
            // on MySQL and ":pFirmNumber" on Oracle. Any other provider gets the library's
            // BuildParameterName result.
            if (DBurd.DbProviderFactory is MySql.Data.MySqlClient.MySqlClientFactory)
                return "@" + name;
            if (DBurd.DbProviderFactory is Oracle.ManagedDataAccess.Client.OracleClientFactory)
                return ":" + name;
            return DBurd.BuildParameterName(name);
        }
        #endregion
    }
}
