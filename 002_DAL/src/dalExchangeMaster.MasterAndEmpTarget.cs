/*
 * Reads and writes exchange rows in LDEXCHANGE and per-designation target rows in
 * LDempagrwisetarget, always limited to the current user's firm. The constructor resolves the
 * database once from the user, and every method uses that database. Each method first writes an
 * audit entry through dalLDClassLibrary.OptionHistory, then either builds SQL text by
 * concatenation or fills a stored procedure command, and runs it. The read methods return a
 * DataSet and let exceptions reach the caller. The write methods catch every exception and return
 * its message as their result.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Model;

namespace DAL
{
    public partial class dalExchangeMaster : DalDispose
    {
        /// <summary>
        /// Assigned only in the constructor and used by every method, so each call runs against the
        /// database chosen for the user given at construction.
        /// </summary>
        Database db1;
        public dalExchangeMaster(modUser vCurrUserObj)
        {

            CurrUserObj = vCurrUserObj;
            // This reads the property assigned on the line above, so these two assignments must
            // stay in this order or GetDatabase receives null.
            db1 = DBHelper.GetDatabase(CurrUserObj);
        }
        /// <summary>
        /// Supplies FirmNumber, which goes into every WHERE clause and insert, and FinancialYear,
        /// which goes to the exchange procedure and whose first four characters become BKPYEAR.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil. Null stays null, and concatenating null adds nothing, so a null
        /// designation produces the literal ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region "Exchange Master"

        /// <summary>
        /// Count is set to 0 and never changed. Nothing is caught here, so a failure in the audit
        /// call, in building the query or in execution reaches the caller, and only the command is
        /// disposed on the way out.
        /// </summary>
        public DataSet  GetExchangeMaster(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            Count = 0;
            string query = string.Empty;
            try
            {
                string apino = "305027";
                short stocktype = 11;
                // The audit entry is written before any query is built, so if it throws, no data
                // is read.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("CUSTOMERMASTERS", apino, stocktype, "", "", "", 0, true, 1);

                // When AllRecords is true, RecordNum is ignored and no row limit is applied.
                if (AllRecords)
                {
                    query = " Select FIRMNUMBER,CODE,EXCHANGE,NVL(OPERATION,' ') as OPERATION,CODETYPE,WAPOPERATION,NVL(CSEGMENTPERMITTED,' ') as CSEGMENTPERMITTED,NVL(icuact,' ') as icuact,NVL(NPREFERENCE,' ') as NPREFERENCE,NVL(NMARGINPREFERENCE,' ') as NMARGINPREFERENCE from LDEXCHANGE  ";
                    query += " Where FIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                    // The query already ends with this firm filter, and DBHelper.QueryCreator
                    // receives both the query and that same WHERE text. Its result replaces the
                    // query.
                    query = DBHelper.QueryCreator(new string[] { query, " Where FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'" });
                }
                else
                {
                    query = " Select FIRMNUMBER,CODE,EXCHANGE,NVL(OPERATION,' ') as OPERATION,CODETYPE,WAPOPERATION,NVL(CSEGMENTPERMITTED,' ') as CSEGMENTPERMITTED,NVL(icuact,' ') as icuact ,NVL(NPREFERENCE,' ') as NPREFERENCE,NVL(NMARGINPREFERENCE,' ') as NMARGINPREFERENCE from LDEXCHANGE  ";

                    if (RecordNum == null)
                    {
                        query = query + " Where FIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                        // Inside this branch AllRecords is always false, so the condition always
                        // holds and the query is capped at rownum<=1, returning at most one row.
                        if (AllRecords == false) { query = query + " and rownum<=" + Convert.ToInt32(1).ToString(); }
                        query = DBHelper.QueryCreator(new string[] { query, " Where FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'" });
                    }
                    else
                    {
                        // For RecordNum 50 the query ends with "rownum<=50". A RecordNum of 0 or
                        // less returns no rows. This path does not pass through
                        // DBHelper.QueryCreator.
                        query = query + " Where FIRMNUMBER='" + CurrUserObj.FirmNumber + "' and rownum<=" + (RecordNum).ToString();
                    }
                }


                cmd = db1.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref cmd, "pCursor1");
                DBHelper.AddCursor(ref cmd, "pCursor2");

                // The empty DataSet created at the start is only returned if execution does not
                // happen, and an exception skips that return anyway.
                ds = db1.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Returns null on success and the exception's message on failure. A null vExchParam fails
        /// while the audit text is built, and that failure is reported the same way.
        /// </summary>
        public string GetExchangeDetails(Model.getExchangeMast vExchParam, String UserAction)
        {
            string retvalue = null;
            string strQuery = string.Empty;
            DbCommand cmd = null;
            DataSet ds = new DataSet();
            try
            {

                // For CODE "N1" and action "Save", the details text is "305063, USING Code = N1,
                // UserAction = Save,".
                string apino = "305063" + ", USING Code = " + vExchParam.CODE + ", UserAction = " + UserAction + ",";
                short stocktype = 11;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("MARGINMASTERS", apino, stocktype, "", "", "", 0, true, 1);
                // The comparison is exact and case-sensitive, so "save" builds no command. cmd
                // then stays null, and whatever ExecuteNonQuery raises for it is returned as the
                // message.
                if (UserAction == "Save" || UserAction == "Update" || UserAction == "Delete")
                {
                    // UserAction itself is not passed to IUD_LDEXCHANGE. These names must match
                    // the procedure's parameter names.
                    cmd = db1.GetStoredProcCommand("IUD_LDEXCHANGE");
                    db1.AddInParameter(cmd, "pFirmNumber", DbType.String, CurrUserObj.FirmNumber);
                    db1.AddInParameter(cmd, "pFinYear", DbType.String, CurrUserObj.FinancialYear);
                    db1.AddInParameter(cmd, "pCODE", DbType.String, vExchParam.CODE);
                    db1.AddInParameter(cmd, "pEXCHANGE", DbType.String, vExchParam.EXCHANGE);
                    db1.AddInParameter(cmd, "pOPERATION", DbType.String, vExchParam.OPERATION);
                    db1.AddInParameter(cmd, "pCODETYPE", DbType.String, vExchParam.CODETYPE);
                    db1.AddInParameter(cmd, "pWAPOPERATION", DbType.String, vExchParam.WAPOPERATION);
                    db1.AddInParameter(cmd, "pCSEGMENTPERMITTED", DbType.String, vExchParam.CSEGMENTPERMITTED);
                    // The procedure parameter piOrd receives the model's icuact value.
                    db1.AddInParameter(cmd, "piOrd", DbType.String, vExchParam.icuact);
                    db1.AddInParameter(cmd, "pNPREFERENCE", DbType.String, vExchParam.NPREFERENCE);
                    db1.AddInParameter(cmd, "pNMARGINPREFERENCE", DbType.String, vExchParam.NMARGINPREFERENCE);
                    db1.AddInParameter(cmd, "pNFTEXCHANGE", DbType.String, vExchParam.NFTEXCHANGECODE);
                    db1.AddInParameter(cmd, "pNFTAPIEXCHANGECODE", DbType.String, vExchParam.NFTAPIEXCHANGECODE);
                    db1.AddInParameter(cmd, "piCCMCCCODE", DbType.String, vExchParam.iCCMCCCODE);
                    db1.AddInParameter(cmd, "pcmembershipcode", DbType.String, vExchParam.cmembershipcode);
                    db1.AddInParameter(cmd, "pcfuturesclearingcode", DbType.String, vExchParam.cfuturesclearingcode);
                }
                // The affected-row count is not checked, so a call that changes nothing still
                // returns null.
                int iCtr = db1.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                retvalue = ex.Message;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return retvalue;
        }
        #endregion
        public string SetEmpTargetMaster(Model.EmployeeTargetMaster vEmpParam)
        {
            string RetValue = null; DbCommand cmd = null; DataTable dtexistAc = null;
            string Qry = string.Empty;
            try
            {
                // Any icuact other than "a" or "u" is logged as "Delete". Only the exact uppercase
                // "D" builds a delete, though, so "d" is logged as Delete but builds no query.
                string usertype = (vEmpParam.icuact == "a") ? "Save" : (vEmpParam.icuact == "u") ? "Update" : "Delete";
                // Uses the same 2671 that GetEmpTargetMaster uses for its audit entry.
                short stocktype = 2671;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("MARGINMASTERS", usertype, stocktype, "", "", "", 0, true, 1);

                if (vEmpParam.icuact == "a")
                {
                    Qry = "select * from LDempagrwisetarget ";
                    Qry = Qry + " where FIRMNUMBER='" + CurrUserObj.FirmNumber + "' and cDesignation='" + SqlText(vEmpParam.cDesignation) + "'";
                    dtexistAc = new dalLDClassLibrary(CurrUserObj).LD_DataTable(Qry, true);
                    // A designation that already exists for this firm stops the insert. The caller
                    // gets this message text as the result instead of "Success".
                    if (dtexistAc != null && dtexistAc.Rows.Count > 0) throw new Exception("Agreement Already Exist for this Designation. Please Try Another");

                    Qry = " INSERT INTO LDempagrwisetarget ";
                    Qry += " (FIRMNUMBER,BKPYEAR,cDesignation,nNooftimes,nNoofacccounts,nAUM,nIncentive,nnoofsip,nMFlumpsum,cRemark) ";
                    Qry += " values ";
                    // The first four characters of FinancialYear go into the insert unquoted. A
                    // year shorter than four characters throws there, and that message is
                    // returned.
                    Qry = Qry + "('" + CurrUserObj.FirmNumber + "'," + CurrUserObj.FinancialYear.Substring(0, 4) + ",";
                    Qry = Qry + "'" + SqlText(vEmpParam.cDesignation) + "'," + vEmpParam.nNooftimes.ToString() + "," + vEmpParam.nNoofacccounts.ToString() + ",";
                    Qry = Qry + vEmpParam.nAUM.ToString() + "," + vEmpParam.nIncentive.ToString() + "," + vEmpParam.nnoofsip.ToString() + "," + vEmpParam.nMFlumpsum.ToString() + ",'" + SqlText(vEmpParam.cRemark) + "') ";

                    // "Success" is set before the statement runs. If execution throws, the catch
                    // replaces it with the exception's message.
                    RetValue  = "Success";


                }
                else if (vEmpParam.icuact == "u")
                {
                    Qry = "update LDempagrwisetarget ";
                    Qry = Qry + " set nNooftimes=" + vEmpParam.nNooftimes.ToString() + ",nNoofacccounts=" + vEmpParam.nNoofacccounts.ToString() + ",";
                    Qry = Qry + " nAUM=" + vEmpParam.nAUM.ToString() + ",nIncentive=" + vEmpParam.nIncentive.ToString() + ",nnoofsip=" + vEmpParam.nnoofsip.ToString() + ",";
                    Qry = Qry + " nMFlumpsum=" + vEmpParam.nMFlumpsum.ToString() + ",cRemark='" + SqlText(vEmpParam.cRemark) + "'";
                    // Matches on firm and designation only, with no existence check, so an update
                    // that touches no row still reports "Success".
                    Qry = Qry + " where FIRMNUMBER='" + CurrUserObj.FirmNumber + "' and cDesignation='" + SqlText(vEmpParam.cDesignation) + "'";
                    RetValue = "Success";
                }
                else if (vEmpParam.icuact == "D")
                {
                    Qry = "delete LDempagrwisetarget ";
                    // Removes every row for this firm and designation.
                    Qry = Qry + " where FIRMNUMBER='" + CurrUserObj.FirmNumber + "' and cDesignation='" + SqlText(vEmpParam.cDesignation) + "'";

                    RetValue = "Success";
                }
                // This is the single execution point for all three branches. For any other icuact,
                // Qry is still empty and that empty text is executed. RetValue stays null unless
                // an exception supplies a message.
                cmd = db1.GetSqlStringCommand(Qry);
                int iCtr = db1.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                RetValue = ex.Message;
            }
            return RetValue;
        }
        /// <summary>
        /// Follows the same three query shapes and the same Count and error behaviour as
        /// GetExchangeMaster, but reads the target table.
        /// </summary>
        public DataSet GetEmpTargetMaster(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            Count = 0;
            string query = string.Empty;
            try
            {
                string apino = "305027";
                short stocktype = 2671;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("MARGINMASTERS", apino, stocktype, "", "", "", 0, true, 1);

                if (AllRecords)
                {
                 // BKPYEAR is not read from the table. It is the first four characters of the
                 // user's FinancialYear, returned as a literal on every row.
                 query = "  SELECT FIRMNUMBER, cDesignation, '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' as BKPYEAR , TRAN_CDATE, ACT_DATE,nNooftimes,nNoofacccounts,nAUM,nIncentive,nnoofsip,nMFlumpsum,cRemark ";
                 query = query + " FROM LDempagrwisetarget ";
                 query = query + " WHERE FIRMNUMBER ='" + CurrUserObj.FirmNumber + "'";
                 query = DBHelper.QueryCreator(new string[] { query, " WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'" });
                }
                else
                {
                 query = "  SELECT FIRMNUMBER, cDesignation, '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' as BKPYEAR , TRAN_CDATE, ACT_DATE,nNooftimes,nNoofacccounts,nAUM,nIncentive,nnoofsip,nMFlumpsum,cRemark ";
                 query = query + " FROM LDempagrwisetarget ";

                    if (RecordNum == null)
                    {
                     query = query + " WHERE FIRMNUMBER ='" + CurrUserObj.FirmNumber + "'";
                        // AllRecords is always false here, so the result is capped at one row.
                        if (AllRecords == false) { query = query + " and rownum<=" + Convert.ToInt32(1).ToString(); }
                       query = DBHelper.QueryCreator(new string[] { query, " WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'" });
                    }
                    else
                    {
                        // As in the exchange read, RecordNum sets the rownum cap directly, and
                        // this path skips DBHelper.QueryCreator.
                        query = query + " WHERE FIRMNUMBER ='" + CurrUserObj.FirmNumber + "' and rownum<=" + (RecordNum).ToString();
                    } 
                }


                cmd = db1.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref cmd, "pCursor1");
                DBHelper.AddCursor(ref cmd, "pCursor2");

                ds = db1.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return ds;
        }
    }
}
