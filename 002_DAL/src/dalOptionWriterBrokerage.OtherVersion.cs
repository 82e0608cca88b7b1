/*
 * Reads and saves option writer brokerage records held in ICBROKER with their ICBRKRULE rules, and
 * exchange trade-charge slabs held in ICSEBTRN, always for the current user's firm. The
 * constructor prepares two data paths: an Enterprise Library Database used by the view,
 * other-details and update methods, and an ldclasslibrary instance whose Ld_Datatable,
 * gcErrormessage and gcConn serve the browse and slab save methods. The view methods write an
 * OptionHistory entry, run a cursor query, and append an extra table when the first result has
 * rows. The slab save runs every statement in one Oracle transaction, committing at the end or
 * rolling back and rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Web;

using Ldcommon;
using Model;


namespace DAL
{
    #region OptionWriterBrokerage
    public class dalOptionWriterBrokerage
    {
        /// <summary>
        /// Resolved once per instance from the user; every cursor query and the stored procedure
        /// call go through it.
        /// </summary>
        private Database DB;
        private modUser _CurrUserObj;
        /// <summary>
        /// Shared by the browse methods and getBSETranBasicDtlsCrud, each of which calls
        /// DBConnection.Kill on it in its finally block.
        /// </summary>
        ldclasslibrary LDClass = null;

        #region Constructor Connections
        public dalOptionWriterBrokerage(modUser vCurrUserObj)
        {
            LDClass = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;

            // CurrUserObj has to be assigned first, because GetDatabase reads it through the
            // property.
            DB = DBHelper.GetDatabase(CurrUserObj);


            // Initconnection is handed the same LDClass instance whose gcConn and gcErrormessage
            // the browse and save methods read later.
            string connectionString = DBConnection.Initconnection(CurrUserObj, LDClass, "");
        }
        #endregion

        #region Properties
        private modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }
        #endregion

        #region OptionWriterBrokerage methods

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'K
        /// becomes O''K. A null input comes back as null, and concatenating it then yields an empty
        /// literal ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Picks one of three queries. With no record number it lists the firm's brokers, up to 100
        /// unless AllRecords, and adds a total count. With a record number and SearchRecord it
        /// matches the code in lcOownCode. Otherwise it matches RECORDNUMBER. Count is an out
        /// parameter and is set to 0 only. Exceptions are not caught.
        /// </summary>
        public DataSet GetOptionWriterBrokerageView(int? vRecordnumber, Boolean AllRecords, out int Count, Boolean SearchRecord, string lcOownCode)
        {
            DataSet dsHelper = new DataSet();
            DataTable Tbl = new DataTable();
            System.Data.Common.DbCommand cmd = null;

            try
            {
                Count = 0;
                String icQuery = string.Empty;
                // RecordNumber is computed by Row_Number over ICBROKCODE, so it numbers only the
                // rows the query returns.
                icQuery = "Select Row_Number() OVER ( ORDER BY ICBROKCODE) AS RecordNumber, ICBROKCODE AS OwnCode,";
                icQuery = icQuery + "ICBROKNAME AS Description, ICBROKDEFAULT AS IsActiveStr,";
                icQuery = icQuery + "INCONTRACTBROK AS ContractBrok,";
                icQuery = icQuery + "ICBROKDETAIL AS BrokDetail";


                // Double negation: this branch is the list case, taken when vRecordnumber is null.
                if (!(vRecordnumber != null))
                {
                    icQuery = icQuery + " FROM ICBROKER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    icQuery = icQuery + " AND ICBROKCODE IS NOT NULL";
                    if (!AllRecords)
                    {
                        // ROWNUM is filtered in the WHERE clause, so the 100 rows are picked
                        // before Row_Number numbers them.
                        icQuery = icQuery + " AND ROWNUM <= 100";
                    }
                    // Only the list branch gets the count query. The other branches send a single
                    // select even though two cursors are added below.
                    icQuery = DBHelper.QueryCreator(icQuery, "Select Count(*) AS Total FROM ICBROKER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'");
                }
                else
                {
                    if (SearchRecord)
                    {
                        icQuery = icQuery + " FROM ICBROKER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        icQuery = icQuery + " AND ICBROKCODE = '" + SqlText(lcOownCode) + "'";
                    }
                    else
                    {
                        icQuery = icQuery + " FROM ICBROKER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        // The nullable int is concatenated as a bare number, so no quoting is
                        // needed.
                        icQuery = icQuery + " AND RECORDNUMBER = " + vRecordnumber + "";

                    }
                }

                cmd = DB.GetSqlStringCommand(icQuery);

                string iclog = "Option Records Fetching data from ICBROKER Table 1211";
                // The lcOownCode text is added to the log only for a search with a non-blank code.
                if (SearchRecord && !string.IsNullOrWhiteSpace(lcOownCode))
                    iclog += "Search Particular data from ICBROKER Table " + lcOownCode + " From Option Parameter";
                else
                    iclog += "Search Particular data from ICBROKER Table From Option Parameter";
                // The history entry is written before the query runs, so it exists even if
                // ExecuteDataSet throws.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ICBROKERFetch", iclog, 1211, "NoValues", "", "", 0, true);

                // Both cursors are added in every branch.
                DBHelper.AddCursor(ref cmd, "icCursor");
                DBHelper.AddCursor(ref cmd, "icCursor1");
                dsHelper = DB.ExecuteDataSet(cmd);

                // Rules are loaded only when a broker row came back. The OwnCode of the first row
                // is matched against the ICBROKCODE column. The rules are appended as an extra
                // table after the cursor results.
                if (dsHelper.Tables[0].Rows.Count > 0)
                {
                    icQuery = "";
                    icQuery = icQuery + "SELECT * from ICBRKRULE ";
                    icQuery = icQuery + "where ICBROKER IN (Select ICBROKCODE";
                    icQuery = icQuery + " FROM ICBROKER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    // Convert.ToString turns a DBNull OwnCode into "", and the result is quoted
                    // through SqlText.
                    icQuery = icQuery + " AND ICBROKCODE = '" + SqlText(Convert.ToString(dsHelper.Tables[0].Rows[0]["OwnCode"])) + "'";
                    icQuery = icQuery + ") order by RULENO";

                    // The rules table goes after the cursor tables, so callers find it as the last
                    // table of the DataSet.
                    Tbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(icQuery, true);
                    dsHelper.Tables.Add(Tbl);
                }
                return dsHelper;
            }
            finally
            {
                // The command is disposed on both the normal return and an exception; the
                // exception itself still propagates.
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Returns the FIRM row or rows for the user's firm through a single cursor. Exceptions
        /// propagate after the command is disposed.
        /// </summary>
        public DataSet GetOptionWriterBrokerageOtherDetails()
        {
            DataSet dsGetOptionWriterBrokerageOtherDetails = new DataSet();
            System.Data.Common.DbCommand cmd = null;
            String icQuery = string.Empty;

            try
            {
                icQuery = DBHelper.QueryCreator("SELECT * FROM FIRM WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'");
                cmd = DB.GetSqlStringCommand(icQuery);
                DBHelper.AddCursor(ref cmd, "icCursor");
                dsGetOptionWriterBrokerageOtherDetails = DB.ExecuteDataSet(cmd);

                return dsGetOptionWriterBrokerageOtherDetails;

            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Returns one row per broker, rule and tier. Brokers are joined to their rules of the
        /// listed CATYPE values. Tiers are left-joined on broker code and rule number, so a rule
        /// with no tiers still appears, with null limit and amount columns. Rows are ordered by the
        /// broker's RECORDNUMBER.
        /// </summary>
        public DataTable GetOptionWriterBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dts = null;
            String icQuery = string.Empty;
            try
            {

                icQuery = "SELECT BASE.ICBROKCODE As Code, Base.ICBROKNAME As Name, Base.RULENO, Base.RULEDESC, ";
                icQuery = icQuery + "Base.IQSLAP, Base.INQTY1, Base.INQTY2, Base.ICBROKDEFAULT, Base.INCONTRACTBROK, Base.ICBROKDETAIL, ";
                icQuery = icQuery + "Base.INCSTPERC, E.INLOWLIMIT, E.INHIGHLIMIT, E.INBROKEAMT, E.INTAXAMT FROM ";
                icQuery = icQuery + "(Select  A.*, B.ICBROKER, B.RULENO, B.RULEDESC, ";
                icQuery = icQuery + "B.IQSLAP, B.INQTY1, B.INQTY2, B.INCSTPERC FROM ";
                icQuery = icQuery + "   ICBRKRULE B, ";
                icQuery = icQuery + "       (Select ICBROKCODE, ICBROKNAME, ICBROKDEFAULT, INCONTRACTBROK, ";
                icQuery = icQuery + "           ICBROKDETAIL, RECORDNUMBER, ";
                icQuery = icQuery + "           CBROKEPNL, ";
                icQuery = icQuery + "           CBROKEPNL1";
                icQuery = icQuery + " FROM ICBROKER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                // Keeps a broker when CBROKEPNL is 'P', or when CBROKEPNL1 is null, empty or 'N'.
                icQuery = icQuery + " AND (CBROKEPNL = 'P' or CBROKEPNL1  Is Null or CBROKEPNL1  ='' or CBROKEPNL1='N')) A ";
                icQuery = icQuery + "   WHERE A.ICBROKCODE = B.ICBROKER AND B.CATYPE in('A','C','D','E','F','G','H','I','J','K','L','R','S') ) Base LEFT OUTER JOIN ";
                icQuery = icQuery + "   ICBRKTIER E ON Base.ICBROKCODE = E.ICBROKER AND Base.ruleno = E.Ruleno ORDER BY Base.RECORDNUMBER ";
                dts = LDClass.Ld_Datatable(icQuery);
                // The error text is copied into p_Error before any throw. The caller therefore
                // sees it through the ref parameter even when the exception propagates.
                p_Error = LDClass.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) { throw (new Exception(p_Error)); }
                return dts;
            }
            finally
            {
                // Runs on success and on error alike.
                DBConnection.Kill(LDClass);
            }
        }

        /// <summary>
        /// Returns "" on success or the exception message on failure; no exception escapes.
        /// UserAction only decides whether the procedure parameters are built and sets the log
        /// label. The procedure gets its action from icuseraction on the parameter object.
        /// </summary>
        public string GetOptionWriterBrokerageUpdate(OptionWriterBrokerageParam vOptionWriterBrokerageParam, string UserAction)
        {
            string result = null;
            System.Data.Common.DbCommand cmd = null;

            try
            {
                if (UserAction == "A" || UserAction == "M" || UserAction == "D")
                {
                    // Maps "A" to Add and "M" to Modify; any other accepted value ("D") reads as
                    // Delete.
                    string icLog = "Code=" + vOptionWriterBrokerageParam.icbrokcode + ",UserAction=" + ((UserAction == "A") ? "Add" : (UserAction == "M") ? "Modify" : "Delete") + ",Table=ICBROKER";
                    String lclogType = "ICBROKERFetch";
                    int lcRecordNumber = 211;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lclogType, icLog, lcRecordNumber, "NoValues", "", "", 0, true);
                    cmd = DB.GetStoredProcCommand("ICBROKER_IUD");
                    DB.AddInParameter(cmd, "icfirmnumber", DbType.String, vOptionWriterBrokerageParam.icfirmnumber);
                    DB.AddInParameter(cmd, "icfinancialyear", DbType.String, vOptionWriterBrokerageParam.icfinancialyear);
                    DB.AddInParameter(cmd, "icuseraction", DbType.String, vOptionWriterBrokerageParam.icuseraction);
                    DB.AddInParameter(cmd, "icbrokcode", DbType.String, vOptionWriterBrokerageParam.icbrokcode);
                    DB.AddInParameter(cmd, "icbrokname", DbType.String, vOptionWriterBrokerageParam.icbrokname);
                    DB.AddInParameter(cmd, "icbrokdefault", DbType.String, vOptionWriterBrokerageParam.icbrokdefault);
                    // The contract brokerage value is the only parameter bound as a number; the
                    // rest are strings.
                    DB.AddInParameter(cmd, "incontractbrok", DbType.Double, vOptionWriterBrokerageParam.incontractbrok);
                    DB.AddInParameter(cmd, "icbrokdetail", DbType.String, vOptionWriterBrokerageParam.icbrokdetail);
                }
                DB.ExecuteNonQuery(cmd);
                result = "";
                return result;
            }
            catch (Exception ex)
            {
                // The message is kept here and returned by the final return after finally disposes
                // the command.
                result = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Reads slab rows of master account type 'TR' from ICSEBTRN. A record number or a
        /// non-blank search code wraps the numbered select in a subquery. The outer WHERE can then
        /// filter on the RecordNumber and icexch2 aliases, which the same-level WHERE cannot see.
        /// Count is set to 0 only.
        /// </summary>
        public DataSet getBSETranBasicDtlsView(int? vRecordnumber, Boolean AllRecords, out int Count, Boolean SearchRecord, string lcOownCode)
        {
            DataSet dsHelper = new DataSet();
            DataTable Tbl = new DataTable();
            System.Data.Common.DbCommand cmd = null;

            try
            {
                Count = 0;
                String icQuery = string.Empty;
                icQuery = "Select Row_Number() OVER ( ORDER BY CEXCHANGECODE, NSTARTTRADES) AS RecordNumber, ";
                icQuery += "CEXCHANGECODE AS icexch2, NSTARTTRADES AS icstartvol2, ";
                icQuery += "NENDTRADES AS icendvol2, ";
                icQuery += "NCHARGEINRS AS icamt";

                // Taken for a record number, or for SearchRecord with a non-blank code; both
                // filters may apply together.
                if (vRecordnumber != null || (SearchRecord && !string.IsNullOrWhiteSpace(lcOownCode)))
                {
                    icQuery = "Select * From (Select Row_Number() OVER ( ORDER BY CEXCHANGECODE, NSTARTTRADES) AS RecordNumber, ";
                    icQuery += "CEXCHANGECODE AS icexch2, NSTARTTRADES AS icstartvol2, NENDTRADES AS icendvol2, ";
                    icQuery += "NCHARGEINRS AS icamt";
                    icQuery += ", NDAYBOOK1, NDAYBOOK2";
                    icQuery += ", NBASISMARGIN, NSPREADMARGIN";
                    icQuery += ", CUSERNAME";
                    icQuery += ", NDATEUPDATED";
                    icQuery += " FROM ICSEBTRN WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    icQuery += " AND CMASTERACTYP = 'TR'";
                    // WHERE 1 = 1 lets each optional AND below be appended on its own.
                    icQuery += ") Trn WHERE 1 = 1";
                    if (vRecordnumber != null)
                        icQuery += " AND RecordNumber = " + vRecordnumber + "";
                    if (SearchRecord && !string.IsNullOrWhiteSpace(lcOownCode))
                        icQuery += " AND icexch2 = '" + SqlText(lcOownCode) + "'";
                }
                else
                {
                    icQuery += " FROM ICSEBTRN WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    // NVL lists rows with a null CMASTERACTYP as 'TR'. The count query below and
                    // the filtered branch compare CMASTERACTYP = 'TR' directly.
                    icQuery += " AND NVL(CMASTERACTYP, 'TR') = 'TR'";
                    if (!AllRecords)
                        icQuery += " AND ROWNUM <= 100";
                    icQuery = DBHelper.QueryCreator(icQuery, "Select Count(*) AS Total FROM ICSEBTRN WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' AND CMASTERACTYP = 'TR'");
                }

                cmd = DB.GetSqlStringCommand(icQuery);

                string iclog = "Option Records Fetching data from ICSEBTRN Table";
                if (SearchRecord && !string.IsNullOrWhiteSpace(lcOownCode))
                    iclog += "Search Particular data from ICBROKER Table " + lcOownCode + " From Option Parameter";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ICBROKERFetch", iclog, 2646, "NoValues", "", "", 0, true);

                DBHelper.AddCursor(ref cmd, "icCursor");
                DBHelper.AddCursor(ref cmd, "icCursor1");
                dsHelper = DB.ExecuteDataSet(cmd);

                if (dsHelper.Tables[0].Rows.Count > 0)
                {
                    icQuery = "";
                    icQuery += "Select * From (Select Row_Number() OVER ( ORDER BY CEXCHANGECODE, NSTARTTRADES) AS RecordNumber, ";
                    icQuery += "CEXCHANGECODE AS icexch2, NSTARTTRADES AS icstartvol2, NENDTRADES AS icendvol2, ";
                    icQuery += "NCHARGEINRS AS icamt";
                    icQuery += " FROM ICSEBTRN WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    // Column 0 of the first returned row is its RecordNumber, so this fetches that
                    // one slab again as an extra table.
                    icQuery += " AND CMASTERACTYP = 'TR') Trn WHERE RecordNumber = '" + dsHelper.Tables[0].Rows[0][0] + "'";
                    icQuery += " order by RecordNumber";
                    Tbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(icQuery, true);
                    dsHelper.Tables.Add(Tbl);
                }
                return dsHelper;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }
        /// <summary>
        /// Pairs each broker with the ICSEBTRN rows that share its RECORDNUMBER, filtered on the
        /// slab table's firm. DISTINCT drops repeated pairs, and rows are ordered by broker code.
        /// </summary>
        public DataTable getBSETranBasicDtlsBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dts = null;
            String icQuery = String.Empty;
            try
            {
                icQuery = "SELECT DISTINCT ICBROKER.ICBROKCODE Code, ICBROKER.ICBROKNAME Name,";
                icQuery += "ICSEBTRN.CEXCHANGECODE Exchange,";
                icQuery += "ICSEBTRN.NSTARTTRADES startvol,";
                icQuery += "ICSEBTRN.NENDTRADES endvol,";
                icQuery += "ICSEBTRN.NCHARGEINRS Amt FROM ";
                icQuery += "ICBROKER, ICSEBTRN ";
                icQuery += "WHERE ICBROKER.RECORDNUMBER = ICSEBTRN.RECORDNUMBER AND ICSEBTRN.FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                icQuery += " ORDER BY ICBROKER.ICBROKCODE";
                dts = LDClass.Ld_Datatable(icQuery);
                p_Error = LDClass.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) { throw (new Exception(p_Error)); }
                return dts;
            }
            finally
            {
                DBConnection.Kill(LDClass);
            }
        }

        /// <summary>
        /// tcOptionType "U" or "A" saves the listed slabs and "D" deletes one exchange. The
        /// statements share one transaction on LDClass.gcConn. Returns "" on success or the ADD
        /// duplicate message; failures are rethrown.
        /// </summary>
        public string getBSETranBasicDtlsCrud(List<getBSETransDtls> _BSETrnDtls, String tcOptionType, String tcExchange)
        {
            string retString = string.Empty;
            Oracle.ManagedDataAccess.Client.OracleTransaction dbTrn = null;
            try
            {
                string icLog = "";
                icLog = icLog + ((tcOptionType == "U") ? "Update" : (tcOptionType == "A") ? "Add" : "Delete");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ICBROKERFetch", icLog, 2646, "NoValues", "", "", 0, true);

                // i marks the first list item. The existence check and the U clear use only that
                // item's CEXCHANGECODE.
                int i = 1;
                string icQry = string.Empty;
                dbTrn = LDClass.gcConn.BeginTransaction();

                Oracle.ManagedDataAccess.Client.OracleCommand dbCmd = LDClass.gcConn.CreateCommand();
                dbCmd.Transaction = dbTrn;
                // Binding by name lets :firmnumber and the other placeholders appear several times
                // in the MERGE while each parameter is added once.
                dbCmd.BindByName = true;
                dbCmd.CommandType = CommandType.Text;

                if ((tcOptionType == "U") || (tcOptionType == "A"))
                {
                    foreach (getBSETransDtls _BSETrnDts in _BSETrnDtls)
                    {
                        if (i == 1)
                        {
                            i++;
                            icQry = string.Empty;
                            icQry = icQry + "Select count(*) from icsebtrn Where FIRMNUMBER = :firmnumber and cexchangecode = :cexchangecode";
                            dbCmd.CommandText = icQry;
                            dbCmd.Parameters.Clear();
                            dbCmd.Parameters.Add("firmnumber", CurrUserObj.FirmNumber);
                            dbCmd.Parameters.Add("cexchangecode", _BSETrnDts.CEXCHANGECODE);
                            int lcRecordNumber = 0;
                            lcRecordNumber = Convert.ToInt32(dbCmd.ExecuteScalar());

                            // Returns before Commit; the finally block still runs Kill.
                            if ((lcRecordNumber > 0) && (tcOptionType == "A"))
                            {
                                retString = "Option Selected is ADD, and valid exchnages are already exist..";
                                return retString;
                            }

                            // For "U" every existing slab of the exchange is deleted before the
                            // merge, so slabs left out of the list are removed.
                            if ((lcRecordNumber > 0) && (tcOptionType == "U"))
                            {
                                icQry = string.Empty;
                                icQry = icQry + "Delete from icsebtrn Where FIRMNUMBER = :firmnumber and cexchangecode = :cexchangecode";
                                dbCmd.CommandText = icQry;
                                dbCmd.Parameters.Clear();
                                dbCmd.Parameters.Add("firmnumber", CurrUserObj.FirmNumber);
                                dbCmd.Parameters.Add("cexchangecode", _BSETrnDts.CEXCHANGECODE);
                                int results2 = dbCmd.ExecuteNonQuery();

                            }

                        }
                        icQry = string.Empty;
                        // The MERGE is keyed on firm, exchange and start trades. A match updates
                        // the end trades and charge and zeroes the day-book and margin columns; no
                        // match inserts a new row. Two list items with the same start trades
                        // therefore leave only the second item's values.
                        icQry = icQry + "Merge Into icsebtrn T Using dual ";
                        icQry = icQry + "On (T.firmnumber = :firmnumber";
                        icQry = icQry + " And T.cexchangecode = :cexchangecode";
                        icQry = icQry + " And T.nstarttrades = :nstarttrades) ";
                        icQry = icQry + "When Matched Then Update Set ";
                        icQry = icQry + "ndaybook1 = 0, ndaybook2 = 0, ";
                        icQry = icQry + "nbasismargin = 0, ";
                        icQry = icQry + "nspreadmargin = 0, ";
                        icQry = icQry + "nendtrades = :nendtrades, ";
                        icQry = icQry + "nchargeinrs = :nchargeinrs";
                        // The user name is stored as the fixed text 'ADMIN' and the update date is
                        // SYSDATE.
                        icQry = icQry + ", cusername = 'ADMIN'";
                        icQry = icQry + ", ndateupdated = SYSDATE ";
                        icQry = icQry + "When Not Matched Then Insert (firmnumber, cexchangecode, nstarttrades, nendtrades, nchargeinrs, ";
                        icQry = icQry + "ndaybook1, ndaybook2, nbasismargin, nspreadmargin, cusername, ndateupdated) ";
                        icQry = icQry + "Values (:firmnumber, :cexchangecode, :nstarttrades, :nendtrades, :nchargeinrs, 0,0,0,0,'ADMIN',SYSDATE)";
                        dbCmd.CommandText = icQry;
                        dbCmd.Parameters.Clear();
                        dbCmd.Parameters.Add("firmnumber", CurrUserObj.FirmNumber);
                        dbCmd.Parameters.Add("cexchangecode", _BSETrnDts.CEXCHANGECODE);
                        dbCmd.Parameters.Add("nstarttrades", _BSETrnDts.NSTARTTRADES);
                        dbCmd.Parameters.Add("nendtrades", _BSETrnDts.NENDTRADES);
                        dbCmd.Parameters.Add("nchargeinrs", _BSETrnDts.NCHARGEINRS);
                        int results3 = dbCmd.ExecuteNonQuery();
                    }
                }
                else if (tcOptionType == "D")
                {
                    icQry = string.Empty;
                    // The delete uses tcExchange, trimmed and quoted; the list is not read for
                    // "D".
                    icQry = icQry + "Delete from icsebtrn Where FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' And cexchangecode='" + SqlText(tcExchange.Trim()) + "'";
                    dbCmd.CommandText = icQry;
                    dbCmd.ArrayBindCount = Convert.ToInt32(1);
                    int results = dbCmd.ExecuteNonQuery();
                }

                // Reached only when every statement succeeded, so the delete and merges are
                // committed together.
                dbTrn.Commit();
                dbCmd.Dispose();
                dbCmd = null;
                retString = "";
            }
            catch (Exception ex)
            {
                // Rolls back, then rethrows. ORA-01403 is replaced with a fixed message, and any
                // other error is rethrown with its original text.
                dbTrn.Rollback();
                retString = "Errors Exists!!! " + ex.Message;
                if (ex.Message.StartsWith("ORA-01403: no data found"))
                {
                    throw new Exception("Data Not Available for the Selected UTI...!!!!");
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                // Kill runs on every exit, including the early ADD duplicate return and the
                // rethrows.
                DBConnection.Kill(LDClass);
            }

            return retString;
        }
        #endregion
    }
    #endregion
}
