/*
 * Reads and writes span pickup mappings, which are rows in con_SPANPICKUPMAST that link a charge
 * code to an exchange, each with an initial-margin flag and an MTM-margin flag, always limited to
 * the current user's firm number. The constructor sets up two database paths from the same user
 * object. The first is an Ldcommon library whose connection (gcConn) serves the exchange lookup
 * and the transactional writes. The second is an Enterprise Library Database that runs the
 * two-cursor read queries. Reads throw when loDB.gcErrormessage holds an error, while writes
 * return the error text instead of throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DAL
{
    public class dalSpanPickupMaster
    {
        /// <summary>
        /// GetExchangeDetails passes loDB to DBConnection.Kill in its finally block, and
        /// AddUpdateDelOperation begins its transaction on loDB.gcConn, so both methods depend on
        /// this same instance.
        /// </summary>
        private Ldcommon.ldclasslibrary loDB = null;
        modUser CurrUserObj;
        Database objdb;
        /// <summary>
        /// Holds the last error text copied from loDB.gcErrormessage and is shared by every method
        /// of the instance.
        /// </summary>
        string loError = string.Empty;

        public dalSpanPickupMaster(modUser vCurrUserObj)
        {
            loDB = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            objdb = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(this.CurrUserObj, this.loDB, "");
        }

        /// <summary>
        /// Only builds SQL text and never runs it. tcmainstring is appended straight after the
        /// charge code column, so the caller supplies the leading comma: ",cExchId" yields "SELECT
        /// DISTINCT trim(cChargecode) cChargeCode,cExchId FROM vw_SPANZCODE zc WHERE FIRMNO
        /// ='&lt;firm&gt;'". A null or empty value selects ccode instead.
        /// </summary>
        public string SerachChargeCode(string tcmainstring)
        {
            string lcstring = string.Empty;
            lcstring += " SELECT DISTINCT ";
            lcstring += " trim(cChargecode) cChargeCode";
            if (!string.IsNullOrEmpty(tcmainstring))
            {
                lcstring = lcstring + tcmainstring + " ";
            }
            else
            {
                lcstring += " ,ccode";
            }
            lcstring = lcstring + " FROM vw_SPANZCODE zc WHERE FIRMNO ='" + CurrUserObj.FirmNumber + "'";
            return lcstring;
        }

        public DataSet GetExchangeDetails(int tnDatasessionid, int tnAngleselection)
        {
            DataSet tnAngleDataSet = null;
            try
            {
                // A second library instance makes the call but is handed loDB, so the error is
                // read back from loDB rather than from that instance.
                tnAngleDataSet = new Ldcommon.ldclasslibrary().getExchangemaster(tnDatasessionid, tnAngleselection, loDB);
                loError = loDB.gcErrormessage;
                if (ErrorHelper.HasError(loError))
                {
                    throw new Exception(loError);
                }
                return tnAngleDataSet;
            }
            finally
            {
                // Runs whether the call succeeded or threw, so loDB goes to DBConnection.Kill
                // after every exchange lookup.
                DBConnection.Kill(loDB);
            }
        }

        /// <summary>
        /// UserAction must equal "Add", "Modify" or "Delete" exactly, with matching case. Every row
        /// in _SpanData gets the same action, and the method returns "Success" or the exception
        /// message.
        /// </summary>
        public string AddUpdateDelOperation(List<SpanPickup> _SpanData, string UserAction, string oldCCode)
        {
            string _openhist = "Span Pickup Mapping: " + UserAction;
            string _ModCode = "SpanPickup";
            int _menuid = 2290;

            // The history entry is written before the transaction opens, so it is recorded even
            // when the writes later roll back.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(_ModCode, _openhist, _menuid, "Open", "", "", 0, true);

            string lcResult = null;
            string locrystring = string.Empty;
            DataSet dset = new DataSet();

            DbCommand dbcmd = null;

            OracleTransaction transaction = null;
            // One transaction covers the whole list, so a failure on any row undoes the rows
            // already written in this call.
            transaction = loDB.gcConn.BeginTransaction();

            OracleCommand cmd = loDB.gcConn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = transaction;

            int _initial = 0;
            int _MTM = 0;

            // Placeholders bind by name, not by position. Modify uses EXCHCODE and FIRMNO twice
            // each and adds its parameters in a different order from the SQL text, so positional
            // binding would mismatch them.
            cmd.BindByName = true;

            try
            {
                foreach (SpanPickup Span in _SpanData)
                {
                    if (UserAction == "Add")
                    {
                        // The flags become 1 or 0 and are written into the SQL text as literals
                        // rather than bound, so only those two values can appear.
                        if (Span.nInitialMargin == true)
                            _initial = 1;
                        else
                            _initial = 0;

                        if (Span.nMTMMargin == true)
                            _MTM = 1;
                        else
                            _MTM = 0;

                        locrystring = "insert into con_SPANPICKUPMAST (FIRMNO,cFinYear,cChargeCode,cExchId,nInitialMargin,nMTMMargin,drep,urep) values (";
                        locrystring = locrystring + ":FIRMNO,:FINYEAR,";
                        locrystring = locrystring + ":CHARGECODE,:EXCHCODE," + Convert.ToInt16(_initial) + ",";
                        locrystring = locrystring + Convert.ToInt16(_MTM) + ",sysdate,sysdate)";

                        cmd.Parameters.Clear();
                        cmd.Parameters.Add("FIRMNO", (object)CurrUserObj.FirmNumber ?? DBNull.Value);
                        // Only the first four characters of FinancialYear are stored, and
                        // Substring throws if the value is shorter than four characters.
                        cmd.Parameters.Add("FINYEAR", CurrUserObj.FinancialYear.Substring(0, 4));
                        cmd.Parameters.Add("CHARGECODE", Span.cChargeCode.Trim());
                        cmd.Parameters.Add("EXCHCODE", Span.EXCHCODE.Trim());
                    }
                    else if (UserAction == "Modify")
                    {
                        if (Span.nInitialMargin == true)
                            _initial = 1;
                        else
                            _initial = 0;

                        if (Span.nMTMMargin == true)
                            _MTM = 1;
                        else
                            _MTM = 0;

                        // Rows are matched by trimmed exchange id and firm, not by charge code.
                        // Every row of that exchange for the firm therefore takes the new charge
                        // code and flags, and ccode takes oldCCode, or DBNull when it is null.
                        locrystring = "update con_SPANPICKUPMAST";
                        locrystring = locrystring + " Set FIRMNO =:FIRMNO,";
                        locrystring = locrystring + "cexchId=:EXCHCODE, ";
                        locrystring = locrystring + "cChargeCode=:CHARGECODE,";
                        locrystring = locrystring + "ninitialmargin=" + Convert.ToInt16(_initial) + ",";
                        locrystring = locrystring + "nmtmmargin=" + Convert.ToInt16(_MTM) + ",ccode=:OLDCCODE";
                        locrystring = locrystring + ", drep=sysdate where trim(cexchId)=:EXCHCODE and FIRMNO=:FIRMNO";

                        cmd.Parameters.Clear();
                        cmd.Parameters.Add("FIRMNO", (object)CurrUserObj.FirmNumber ?? DBNull.Value);
                        cmd.Parameters.Add("EXCHCODE", Span.EXCHCODE.Trim());
                        cmd.Parameters.Add("CHARGECODE", Span.cChargeCode.Trim());
                        cmd.Parameters.Add("OLDCCODE", (object)oldCCode ?? DBNull.Value);
                    }
                    else if (UserAction == "Delete")
                    {
                        // Rows are matched by trimmed charge code and firm, so every exchange row
                        // for that charge code is removed and the margin flags play no part.
                        locrystring = "delete from con_SPANPICKUPMAST";
                        locrystring = locrystring + " where trim(cChargeCode)=:CHARGECODE and FIRMNO=:FIRMNO";

                        cmd.Parameters.Clear();
                        cmd.Parameters.Add("CHARGECODE", Span.cChargeCode.Trim());
                        cmd.Parameters.Add("FIRMNO", (object)CurrUserObj.FirmNumber ?? DBNull.Value);
                    }
                    cmd.CommandText = locrystring;
                    // A statement that affects zero rows is not treated as an error and still
                    // counts towards "Success".
                    int isUpdated = cmd.ExecuteNonQuery();
                }

                // With an empty list the loop never runs, so an empty transaction commits and
                // "Success" is returned. cmd is set to null after disposal so the finally block
                // skips it.
                transaction.Commit();
                cmd.Dispose();
                cmd = null;
                lcResult = "Success";
            }
            catch (Exception exp)
            {
                // Errors are returned as text instead of rethrown, so callers must compare the
                // result with "Success".
                lcResult = exp.Message;
                transaction.Rollback();
            }
            finally
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                transaction.Dispose();
            }

            return lcResult;
        }

        /// <summary>
        /// Count is always set to 0 here. The total arrives as the TOTAL column of the second table
        /// in the returned DataSet, while the first table holds the rows.
        /// </summary>
        public DataSet getSpanPickupMain(int? vRecordnumber, bool AllRecords, out int Count)
        {

            DataSet dSet = new DataSet();
            DbCommand dbcmd = null;
            StringBuilder lcQuery = new StringBuilder();
            string lcQryLimit = string.Empty;

            try
            {

                Count = 0;

                if (AllRecords == true)
                {
                    // The view name takes the first four characters of FinancialYear as a prefix
                    // and returns every column, unlike the paged branch, which reads the
                    // unprefixed view.
                    lcQuery.Append("select * from " + CurrUserObj.FinancialYear.Substring(0, 4) + "vw_spanpickupmast");
                    lcQuery.Append(" where FIRMNO='" + CurrUserObj.FirmNumber + "'");
                    lcQuery.Append(" order by cChargecode desc");
                    lcQryLimit = lcQuery.ToString();
                }
                else
                {
                    // Oracle assigns rownum before ORDER BY at the same query level, so the rows
                    // are ordered in the innermost query and numbered one level up. With
                    // vRecordnumber = 50, rows with RNO 1 to 50 of the descending charge-code
                    // order come back.
                    lcQuery.Append("select rnum RNO,cExchid,cChargecode,nInitialMargin,nMTMMargin,urep,drep FROM ( ");
                    lcQuery.Append("SELECT rownum rnum, cExchid,cChargecode,nInitialMargin,nMTMMargin,urep,drep FROM ( ");
                    lcQuery.Append("SELECT cExchid,cChargecode,nInitialMargin,nMTMMargin,urep,drep ");
                    lcQuery.Append("FROM vw_spanpickupmast WHERE FIRMNO='" + CurrUserObj.FirmNumber + "' ORDER BY cChargecode DESC ))");
                    if (vRecordnumber.HasValue)
                    {
                        lcQuery.Append(" WHERE rnum <= " + vRecordnumber);
                        lcQryLimit = lcQuery.ToString();
                    }
                    else
                    {
                        // With no limit given, "rnum > 0" keeps every numbered row while the outer
                        // WHERE stays valid.
                        lcQuery.Append(" WHERE rnum > 0");
                    }
                }

                // The count always reads the unprefixed view for the firm, whichever branch built
                // the first query.
                string[] queryToExecute = new string[] { lcQuery.ToString(), "select count(*) TOTAL from vw_spanpickupmast where FIRMNO='" + CurrUserObj.FirmNumber + "'" };
                string query = DBHelper.QueryCreator(queryToExecute);
                dbcmd = objdb.GetSqlStringCommand(query);

                // One cursor is added for each of the two queries in queryToExecute.
                DBHelper.AddCursor(ref dbcmd,"pcursor");
                DBHelper.AddCursor(ref dbcmd, "pCursor2");


                dSet = objdb.ExecuteDataSet(dbcmd);

                /*Inserting data into Audit Log*/
                string audit_str = "Getting spanpickup data";

                // The read is logged only after the query has run, and loError is checked
                // afterwards, so an error in loDB is thrown after the history entry is written.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Read", audit_str, 2290, "Open", "", "", 0, true);
                loError = loDB.gcErrormessage;
                if (ErrorHelper.HasError(loError))
                {
                    throw new Exception(loError);
                }

            }
            finally
            {

                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                }

            }

            return dSet;

        }

        /// <summary>
        /// A null cChargeCode returns every non-null charge code for the firm. Any other value
        /// filters on the trimmed charge code, and the count query applies the same filter.
        /// </summary>
        public DataSet getSpanPickupData(string cChargeCode)
        {
            DataSet dSet = new DataSet();
            DbCommand dbcmd = null;
            StringBuilder lcQuery = new StringBuilder();

            try
            {
                string recordsLogCode = "Span Pickup Mapping: ";

                string additionalCCodeCondition;
                // A blank or empty string is logged as reading all codes, but the filter further
                // down tests only for null, so such a string is still added as a condition.
                if (!string.IsNullOrWhiteSpace(cChargeCode))
                {
                    additionalCCodeCondition = "Read selected charge code";
                }
                else
                {
                    additionalCCodeCondition = "Read all charge codes";
                }

                string operationLog = recordsLogCode + additionalCCodeCondition;

                /*Inserting data into Audit Log*/
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SpanPickup", operationLog, 2290, "Open", "", "", 0, true);

                // Single quotes are doubled so the value stays inside one SQL string literal: AB'C
                // becomes 'AB''C'.
                string safeChargeCode = cChargeCode == null ? null : cChargeCode.Replace("'", "''");

                lcQuery.Append("select * from " + CurrUserObj.FinancialYear.Substring(0, 4) + "vw_spanpickupmast");
                // "1=1" lets each following condition begin with "and" whether or not the
                // charge-code filter is added.
                lcQuery.Append(" where 1=1");
                lcQuery.Append(" and cChargecode is not null");
                lcQuery.Append(" and FIRMNO='" + CurrUserObj.FirmNumber + "'");

                if (cChargeCode != null)
                {
                    lcQuery.Append(" and trim(cChargecode)='" + safeChargeCode + "'");
                }

                // Like getSpanPickupMain, the count reads the unprefixed view, so TOTAL can differ
                // from the row count of the year-prefixed first query.
                string[] queryToExecute = new string[] { lcQuery.ToString(), "select count(*) TOTAL from vw_spanpickupmast where FIRMNO='" + CurrUserObj.FirmNumber + "'" + (cChargeCode != null ? " and trim(cChargecode)='" + safeChargeCode + "'" : "") };
                string query = DBHelper.QueryCreator(queryToExecute);
                dbcmd = objdb.GetSqlStringCommand(query);

                DBHelper.AddCursor(ref dbcmd,"pcursor");
                DBHelper.AddCursor(ref dbcmd, "pCursor2");

                dSet = objdb.ExecuteDataSet(dbcmd);

                // Unlike getSpanPickupMain, no history is written after the query, because the
                // entry was already recorded before the query was built.
                loError = loDB.gcErrormessage;
                if (ErrorHelper.HasError(loError))
                {
                    throw new Exception(loError);
                }
            }
            finally
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                }
            }

            return dSet;
        }
    }
}
