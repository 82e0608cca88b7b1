/*
 * Reads and saves per-state stamp-duty settings for an exchange, the per-cash-code rows in
 * slsanscheme, and JV invoice numbers by state and date range. The constructor ties one
 * common-library object and one Database to the current user, and every method draws firm number,
 * financial year or credentials from that user. Stamp settings go through PR_STATE_WISE_STAMP, and
 * state names are flagged in PG_UTILITY_M_40 over db_link, in one Oracle transaction;
 * getStatelookup reads back the flagged states and getcommodityDet joins them to slsanscheme. Most
 * methods log through OptionHistory with an action word such as Select, Update or Save, and
 * successful writes return "Info~Record Updated Successfully".
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DAL;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;
using Stampcharges;
namespace DAL
{
    public class DALStateWiseStamp : DalDispose
    {
        /// <summary>
        /// The user whose firm number, financial year and credentials drive every query in this
        /// class.
        /// </summary>
        private Model.modUser currUserObj;
        /// <summary>
        /// Common-library object shared by all calls; StateStampduty is given it, its
        /// gcErrormessage is checked for failures, and DBConnection.Kill receives it in the finally
        /// blocks.
        /// </summary>
        ldclasslibrary objld = null;
        /// <summary>
        /// Database built from the user; InsertUpdateComDet opens its connection and transaction
        /// from it.
        /// </summary>
        Database db = null;
        /// <summary>
        /// Command field used by InsertUpdateComDet. The JV invoice methods declare their own cmd
        /// inside their try blocks, so the cmd their finally blocks dispose is this field.
        /// </summary>
        DbCommand cmd = null;

        public DALStateWiseStamp(Model.modUser currUser)
        {
            currUserObj =currUser;
            objld = new ldclasslibrary();
            db = DBHelper.GetDatabase(currUserObj);
            // Connection setup with the shared common-library object and an empty third argument;
            // the returned string is not used afterwards.
            var connectionString = DBConnection.Initconnection(currUserObj, objld, "");

        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. a'b becomes
        /// a''b; null stays null, and concatenating null into the SQL yields an empty literal ''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Logs the request, then asks stampcharge.StateStampduty for the exchange's state stamp
        /// table and throws when objld.gcErrormessage holds an error. The finally block runs on
        /// success and failure alike, passing objld to DBConnection.Kill and disposing the
        /// stampcharge object.
        /// </summary>
        public DataTable getStateWiseStamp(string tcExchCode)
        {
            const int FORMID = 1482;
            // The log text is Constants.Exchangecode, then the exchange code, then a comma.
            string logMessage = string.Concat(Constants.Exchangecode, tcExchCode, ",");
            new dalLDClassLibrary(currUserObj).OptionHistory("Select", logMessage, FORMID, "StateWiseStamp");
            string errormessage = string.Empty;
            DataTable dsWiseStamp = new DataTable();
            stampcharge Stampcharges = new stampcharge();
            try
            {
                dsWiseStamp = Stampcharges.StateStampduty(tcExchCode,objld);
                errormessage = objld.gcErrormessage;
                if (ErrorHelper.HasError(errormessage)) throw new Exception(errormessage);
            }
            finally
            {
                DBConnection.Kill(objld);
                Stampcharges.Dispose();
                Stampcharges = null;
            }
            return dsWiseStamp;
        }
        /// <summary>
        /// Stores each list entry's charges with PR_STATE_WISE_STAMP and then flags each state in
        /// PG_UTILITY_M_40, on a new OracleConnection under one transaction. Despite its name,
        /// errorMessage holds the connection string returned by GetMyconn.
        /// </summary>
        public string SetStateWiseStamp(List<StateWiseStampSC> lstState, string tcExchCode)
        {
            const int FORMID = 1482;
            string logMessage =string.Concat(Constants.Exchangecode,tcExchCode,",");
            new dalLDClassLibrary(currUserObj).OptionHistory("Update", logMessage, FORMID, "StateWiseStamp");

            var errorMessage = string.Empty;
            errorMessage = DBHelper.GetMyconn(currUserObj);
            var oconn = new OracleConnection(errorMessage);
            oconn.Open();
            OracleTransaction oTransaction = null;
            oTransaction = oconn.BeginTransaction();
            var cmd = oconn.CreateCommand();
            try
            {
                cmd.CommandText = "PR_STATE_WISE_STAMP";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = oTransaction;

                List<string> StateCode = new List<string>();
                List<string> StateName = new List<string>();
                // Built once and re-added on every pass. BindByName is false at this point, so
                // ODP.NET binds by position: the Add order in the loop must follow the procedure's
                // parameter list, and the names given here play no part in matching.
                OracleParameter dCompanyCode = new OracleParameter("A_COMPANYCODE", OracleDbType.Char, 10);
                OracleParameter dcExchangeCode = new OracleParameter("A_CEXCHANGECODE", OracleDbType.Char);
                OracleParameter dcState = new OracleParameter("A_CSTATE", OracleDbType.Char);
                OracleParameter dcStampon = new OracleParameter("A_CSTAMPON", OracleDbType.Char);
                OracleParameter dnJobstampcharges = new OracleParameter("A_NJOBSTAMPCHARGES", OracleDbType.Double);
                OracleParameter dnDeliverystampcharges = new OracleParameter("A_NDELIVERYSTAMPCHARGES", OracleDbType.Double);
                OracleParameter dnJobstampocharges = new OracleParameter("A_NJOBSTAMPOCHARGES", OracleDbType.Double);
                OracleParameter dnDeliverystampocharges = new OracleParameter("A_NDELIVERYSTAMPOCHARGES", OracleDbType.Double);
                OracleParameter dnMinimumamount = new OracleParameter("A_NMINIMUMAMOUNT", OracleDbType.Double);
                OracleParameter dnMaximumamount = new OracleParameter("A_NMAXIMUMAMOUNT", OracleDbType.Double);
                OracleParameter dnAgriJobstampcharges = new OracleParameter("A_NAGRIJOBSTAMPCHARGES", OracleDbType.Double);
                OracleParameter dCFinancialYear = new OracleParameter("A_CFINANCIALYEAR", OracleDbType.Char, 10);
                OracleParameter dnBondJobstampocharges = new OracleParameter("A_NBONDJOBSTAMPOCHARGES", OracleDbType.Double);
                OracleParameter dnBondDeliverystampcharges = new OracleParameter("A_NBONDDELIVERYSTAMPCHARGES", OracleDbType.Double);
                OracleParameter dNBONDJOBSTAMPOCHARGES = new OracleParameter("A_NBONDJOBSTAMPOCHARGES", OracleDbType.Double);
                OracleParameter dNBONDDELIVERYSTAMPOCHARGES = new OracleParameter("A_NBONDDELIVERYSTAMPOCHARGES", OracleDbType.Double);
                OracleParameter dNDAYMINIMUMAMOUNT = new OracleParameter("A_NDAYMINIMUMAMOUNT", OracleDbType.Double);
                OracleParameter dNDAYMAXIMUMAMOUNT = new OracleParameter("A_NDAYMAXIMUMAMOUNT", OracleDbType.Double);
                OracleParameter dingstapplicable = new OracleParameter("A_CINGSTAPPLICABLE", OracleDbType.Int32);
                OracleParameter dNJOBMINIMUMAMOUNT = new OracleParameter("A_NDAYMAXIMUMAMOUNT", OracleDbType.Double);
                OracleParameter dNJOBMAXIMUMAMOUNT = new OracleParameter("A_NDAYMAXIMUMAMOUNT", OracleDbType.Double);
                OracleParameter dNDELMINIMUMAMOUNT = new OracleParameter("A_NDAYMAXIMUMAMOUNT", OracleDbType.Double);
                OracleParameter dNDELMAXIMUMAMOUNT = new OracleParameter("A_NDAYMAXIMUMAMOUNT", OracleDbType.Double);
                OracleParameter dNOPTIONCHARGES = new OracleParameter("A_NOPTIONCHARGES", OracleDbType.Double);
                OracleParameter dNEXASSCHARGES = new OracleParameter("A_NEXASSCHARGES", OracleDbType.Double);
                OracleParameter dNOFFERFORSALE = new OracleParameter("A_NOFFERFORSALE", OracleDbType.Double);
                OracleParameter dNTAKEOVER = new OracleParameter("A_NTAKEOVER", OracleDbType.Double);
                
                for (int i = 0; i < lstState.Count; i++)
                {
                    // Each pass re-adds the same parameter objects, so the collection is cleared
                    // first to give each call exactly one copy of each.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(dCompanyCode).Value = currUserObj.FirmNumber;
                    cmd.Parameters.Add(dcExchangeCode).Value = tcExchCode;
                    // An empty or all-space state code is padded to 25 characters, e.g. "" becomes
                    // 25 spaces; any other code passes unchanged. A null Cstate throws on Trim,
                    // and the catch handles it.
                    cmd.Parameters.Add(dcState).Value = string.IsNullOrWhiteSpace(lstState[i].Cstate.Trim())? lstState[i].Cstate.ToString().PadRight(25) : lstState[i].Cstate;
                    cmd.Parameters.Add(dcStampon).Value = lstState[i].cStampon;
                    cmd.Parameters.Add(dnJobstampcharges).Value = lstState[i].nJobstampcharges;
                    cmd.Parameters.Add(dnDeliverystampcharges).Value = lstState[i].nDeliverystampcharges;
                    cmd.Parameters.Add(dnJobstampocharges).Value = lstState[i].nJobstampocharges;
                    cmd.Parameters.Add(dnDeliverystampocharges).Value = lstState[i].nDeliverystampocharges;
                    cmd.Parameters.Add(dnMinimumamount).Value = lstState[i].nMinimumamount;
                    cmd.Parameters.Add(dnMaximumamount).Value = lstState[i].nMaximumamount;
                    cmd.Parameters.Add(dnAgriJobstampcharges).Value = lstState[i].nAgriJobstampcharges;
                    cmd.Parameters.Add(dCFinancialYear).Value = currUserObj.FinancialYear;
                    // By position, the four bond values go in this order: nBondJobstampocharges,
                    // nBondDeliverystampcharges, nBondJobstampcharges, nBondDeliverystampocharges.
                    cmd.Parameters.Add(dnBondJobstampocharges).Value = lstState[i].nBondJobstampocharges;
                    cmd.Parameters.Add(dnBondDeliverystampcharges).Value = lstState[i].nBondDeliverystampcharges;
                    cmd.Parameters.Add(dNBONDJOBSTAMPOCHARGES).Value = lstState[i].nBondJobstampcharges;
                    cmd.Parameters.Add(dNBONDDELIVERYSTAMPOCHARGES).Value = lstState[i].nBondDeliverystampocharges;
                    cmd.Parameters.Add(dNDAYMINIMUMAMOUNT).Value = lstState[i].NDAYMINIMUMAMOUNT;
                    cmd.Parameters.Add(dNDAYMAXIMUMAMOUNT).Value = lstState[i].NDAYMAXIMUMAMOUNT;
                    cmd.Parameters.Add(dingstapplicable).Value = lstState[i].ingstapplicable;
                    cmd.Parameters.Add(dNJOBMINIMUMAMOUNT).Value = lstState[i].NJOBMINIMUMAMOUNT;
                    cmd.Parameters.Add(dNJOBMAXIMUMAMOUNT).Value = lstState[i].NJOBMAXIMUMAMOUNT;
                    cmd.Parameters.Add(dNDELMINIMUMAMOUNT).Value = lstState[i].NDELMINIMUMAMOUNT;
                    cmd.Parameters.Add(dNDELMAXIMUMAMOUNT).Value = lstState[i].NDELMAXIMUMAMOUNT;
                    cmd.Parameters.Add(dNOPTIONCHARGES).Value = lstState[i].NOPTIONCHARGES;
                    cmd.Parameters.Add(dNEXASSCHARGES).Value = lstState[i].NEXASSCHARGES;
                    cmd.Parameters.Add(dNOFFERFORSALE).Value = lstState[i].NOFFERFORSALE;
                    cmd.Parameters.Add(dNTAKEOVER).Value = lstState[i].NTAKEOVER;
                    // One procedure call per entry, in list order; an empty list makes none.
                    cmd.ExecuteNonQuery();   
                }

                // Both Char inputs of size 20, matched by name to the placeholders of the update
                // below.
                var dcStateName = new OracleParameter("A_CSTATENAME", OracleDbType.Char, 20, ParameterDirection.Input);
                var dcStateCode = new OracleParameter("A_CSTATECODE", OracleDbType.Char, 20, ParameterDirection.Input);
                // Codes and names are gathered in list order so that element i of each array forms
                // one pair.
                for (int i = 0; i < lstState.Count; i++)
                {
                    StateCode.Add(lstState[i].Cstate.Trim());
                    StateName.Add(lstState[i].cStateName.Trim());
                }

                string commandText = string.Empty;
                // The block holds a single UPDATE on the linked table: a row whose cstatecode
                // matches gets NSTATESTAMPDUTY set to 1 and the given name. A code with no
                // matching row is not added, and it stays absent from getStatelookup.
                commandText += "BEGIN ";
                commandText += "UPDATE PG_UTILITY_M_40@db_link set NSTATESTAMPDUTY=1,CSTATENAME = :A_CSTATENAME where  cstatecode= :A_CSTATECODE; ";
                commandText += "END;";
                cmd.CommandText = commandText;
                cmd.CommandType = System.Data.CommandType.Text;
                // By-name binding matches :A_CSTATENAME and :A_CSTATECODE whatever the Add order;
                // the name is added first below.
                cmd.BindByName = true;
                // The block runs once per array element in one ExecuteNonQuery, e.g. three states
                // give three updates; the count equals the length of both arrays.
                cmd.ArrayBindCount = StateCode.Count;
                dcStateName.Value = StateName.ToArray();
                dcStateCode.Value = StateCode.ToArray();
                // Removes the last procedure parameters before the two array parameters are
                // attached.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(dcStateName);
                cmd.Parameters.Add(dcStateCode);
                int RetVal1 = cmd.ExecuteNonQuery();
            }
            catch (Exception Err)
            {
                // Any failure rolls back every procedure call and the update together, closes the
                // connection and rethrows the message ErrorHelper extracts, only when HasError
                // reports one.
                cmd.Dispose();
                if (oTransaction != null) { oTransaction.Rollback(); }
                oconn.Close();
                oconn.Dispose();
                oconn = null;
                string xErrorString = string.Empty;
                if (ErrorHelper.HasError(Err.Message, out xErrorString)) throw new Exception(xErrorString);
            }
            // Reached once both phases complete, so the charges and the state flags are committed
            // as one unit.
            oTransaction.Commit();
            oconn.Close();
            oconn.Dispose();
            oconn = null;
            return "Info~Record Updated Successfully";
        }
        /// <summary>
        /// Lists the distinct state codes and names flagged with nstatestampduty=1, the flag
        /// SetStateWiseStamp sets. The text is a PL/SQL block that opens :cur_OutParam and is
        /// handed to LD_DataTable. Returns null instead of an empty table when no state is flagged.
        /// </summary>
        public DataTable getStatelookup()
        {
            var sqlCondition = string.Empty;
            DataTable dtState = new DataTable();

            sqlCondition = "Begin ";
            sqlCondition += "Open :cur_OutParam For ";
            sqlCondition += "select distinct CSTATECODE,CSTATENAME  from PG_UTILITY_M_40@db_link where nstatestampduty=1; ";
            sqlCondition += "End;";
            dtState = new dalLDClassLibrary(currUserObj).LD_DataTable(sqlCondition, true);
            if (dtState.Rows.Count > 0)
            {
                return dtState;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Logs the request, then reads the slsanscheme settings for one exchange, state and cash
        /// code, joined to the linked state table and commoncompanyinfo. These are inner joins, so
        /// a row without a matching state code or company record is left out. Returns null when no
        /// rows are found.
        /// </summary>
        public DataTable getcommodityDet(string tcExch, string tcState, string tcSearchCode)
        {
            string logMessage = string.Concat(Constants.Exchangecode, tcExch, Constants.CState, tcState, Constants.CAssetcode, tcSearchCode, ",");
            const int FORMID1 = 1482;
            new dalLDClassLibrary(currUserObj).OptionHistory("Select", logMessage, FORMID1, "StateWiseStamp");
            var sqlCondition = string.Empty;
            DataTable dtgetAssetsCombo = new DataTable();
            sqlCondition = "select distinct ";
            // CFINANCIALYEAR is a literal made from the first four characters of the user's
            // financial year, so each row carries the same value; a year shorter than four
            // characters throws here.
            sqlCondition = sqlCondition + "'" + currUserObj.FinancialYear.Substring(0, 4) + "'" + @" as CFINANCIALYEAR,
                                            c.cexchangecode,
                                            c.cstate,
                                            c.ccashsearchcode,
                                            l.cstatename,
                                            c.cstampon,
                                            d.cd_companyname,
                                            d.cd_dpmemcode,
                                            d.cd_dpid,
                                            c.nagristampcharges,
                                            c.njobstampcharges,
                                            c.ndeliverystampcharges,
                                            c.cstampchargeon,
                                            c.nbondjobstampcharges,
                                            c.nbonddeliverystampcharges,
                                            c.nbondjobstampocharges,
                                            c.nbonddeliverystampocharges,
                                            l.cstatecode,
                                            c.njobstampocharges,
                                            c.ndeliverystampocharges,
                                            c.nminimumamount,
                                            c.nmaximumamount,
                                            c.NDAYMINIMUMAMOUNT,
                                            c.NDAYMAXIMUMAMOUNT,
                                            pg.CSENSEX_NSE,
                                            NVL(c.CINGSTAPPLICABLE,0) AS ingstapplicable,"
                                            + " c.NJOBMINIMUMAMOUNT, c.NJOBMAXIMUMAMOUNT, c.NDELMINIMUMAMOUNT, c.NDELMAXIMUMAMOUNT, c.NOPTIONCHARGES, c.NEXASSCHARGES, c.NOFFERFORSALE, c.NTAKEOVER "
                                            + " from  pg_utility_m_40@db_link l ,slsanscheme c,commoncompanyinfo d" +
                                            " where  c.cstate = l.cstatecode" +
                                            " and d.cd_companycode = c.ccompanycode" +
                                            " and d.cd_exchangecode = c.CEXCHANGECODE";
            // Filter values are escaped with SqlQuote before they are placed inside the quotes.
            sqlCondition = sqlCondition + " and c.cexchangecode='" + SqlQuote(tcExch) + "'";
            sqlCondition = sqlCondition + " and c.cstate='" + SqlQuote(tcState) + "'";
            sqlCondition = sqlCondition + " and c.ccashsearchcode='" + SqlQuote(tcSearchCode) + "'";

            dtgetAssetsCombo = new dalLDClassLibrary(currUserObj).LD_DataTable(sqlCondition, true);
            if (dtgetAssetsCombo.Rows.Count > 0)
            {
                return dtgetAssetsCombo;
            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// Replaces the slsanscheme rows for one exchange, state and cash code with a single row
        /// built from lstDetails[0]; later elements are ignored, and an empty list throws when the
        /// first element is read. The delete and the insert share one transaction from db, and the
        /// method returns "Info~Record Updated Successfully".
        /// </summary>
        public String InsertUpdateComDet(List<StateWiseStampSC> lstDetails)
        {
            DataTable lsttable = new DataTable();
            string errormessage = string.Empty;
            string sqlText = string.Empty;
            var logMessage = "State Wise Charges FOR-" + lstDetails[0].cExchcode;
            const int FORMID = 2614;
            DbConnection conn = null;
            DbTransaction tran = null;
            try
            {
                new dalLDClassLibrary(currUserObj).OptionHistory("Save", logMessage, FORMID, "StateWiseStamp");

                // A count(*) query returns one row even when the count is 0, so Rows.Count > 0 is
                // true whenever this query succeeds and the delete below runs each time; deleting
                // no rows leaves the table unchanged.
                sqlText = "select count(*) ncount from slsanscheme s where 1=1";
                sqlText = sqlText + " and s.cexchangecode='" + SqlQuote(lstDetails[0].cExchcode) + "'";
                sqlText = sqlText + " and s.cstate='" + SqlQuote(lstDetails[0].Cstate) + "'";
                sqlText = sqlText + " and s.ccashsearchcode='" + SqlQuote(lstDetails[0].Ccashsearchcode) + "'";
                lsttable = new dalLDClassLibrary(currUserObj).LD_DataTable(sqlText, true);
                // The count query above runs outside this transaction; only the delete and the
                // insert are bound to tran.
                conn = db.CreateConnection();
                conn.Open();
                tran = conn.BeginTransaction();
                if (lsttable.Rows.Count > 0)
                {
                    sqlText = "delete from slsanscheme s where 1=1";
                    sqlText = sqlText + " and s.cexchangecode='" + SqlQuote(lstDetails[0].cExchcode) + "'";
                    sqlText = sqlText + " and s.cstate='" + SqlQuote(lstDetails[0].Cstate) + "'";
                    sqlText = sqlText + " and s.ccashsearchcode='" + SqlQuote(lstDetails[0].Ccashsearchcode) + "'";

                    cmd = db.GetSqlStringCommand(sqlText);
                    db.ExecuteNonQuery(cmd, tran);
                }

                // Numeric charges are inserted unquoted from each value's ToString text, while the
                // state code is trimmed before escaping.
                sqlText = "insert into slsanscheme (ccompanycode,cexchangecode,cstate,cstampon,njobstampcharges,ndeliverystampcharges,njobstampocharges,";
                sqlText += "ndeliverystampocharges,nminimumamount,nmaximumamount,nagristampcharges,";
                sqlText += "nbondjobstampcharges,nbondjobstampocharges,nbonddeliverystampcharges,nbonddeliverystampocharges,NDAYMINIMUMAMOUNT,NDAYMAXIMUMAMOUNT,";
                sqlText += "ccashsearchcode)";
                sqlText += " values('" + currUserObj.FirmNumber + "','" + SqlQuote(lstDetails[0].cExchcode) + "','" + SqlQuote(lstDetails[0].Cstate.Trim()) + "','" + SqlQuote(lstDetails[0].cStampon) + "',"
                                        + lstDetails[0].nJobstampcharges.ToString() + "," + lstDetails[0].nDeliverystampcharges.ToString() + "," + lstDetails[0].nJobstampocharges.ToString() + ",";
                sqlText += lstDetails[0].nDeliverystampocharges.ToString() + "," + lstDetails[0].nMinimumamount.ToString() + "," + lstDetails[0].nMaximumamount.ToString() + "," + lstDetails[0].nAgriJobstampcharges.ToString() + ",";
                sqlText += lstDetails[0].nBondJobstampcharges.ToString() + "," + lstDetails[0].nBondJobstampocharges.ToString() + "," + lstDetails[0].nBondDeliverystampcharges.ToString() + ","
                                        + lstDetails[0].nBondDeliverystampocharges.ToString() + "," + lstDetails[0].NDAYMINIMUMAMOUNT.ToString() + "," + lstDetails[0].NDAYMAXIMUMAMOUNT.ToString() + ",'"
                                        + SqlQuote(lstDetails[0].Ccashsearchcode) + "')";

                cmd = db.GetSqlStringCommand(sqlText);
                db.ExecuteNonQuery(cmd, tran);
                // tran is set to null after the commit so that the finally block does not roll
                // back a transaction that has already been committed.
                tran.Commit();
                tran.Dispose();
                tran = null;

                // The shared error message is checked after the commit, so a reported error throws
                // but does not undo the saved row.
                errormessage = objld.gcErrormessage;
                if (ErrorHelper.HasError(errormessage)) { throw new Exception(errormessage); }
                errormessage = "Info~Record Updated Successfully";
            }
            finally
            {
                // A non-null tran means the commit was never reached, so it is rolled back here;
                // the connection is then disposed and objld passed to DBConnection.Kill in every
                // case.
                if (tran != null) { tran.Rollback(); tran.Dispose(); }
                if (conn != null) { conn.Dispose(); }
                DBConnection.Kill(objld);
            }
            return errormessage;
        }

        /// <summary>
        /// Logs the request, then runs PROC_DISP_STATEWISESTAMPJVINVNO for the user's firm, the
        /// state, a date range passed as strings, and the financial year. It returns the first
        /// table filled from the O_RESULTSET cursor, or an empty table when ExecuteDataSet returns
        /// null.
        /// </summary>
        public DataTable getDisplayJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
        {
            try
            {
                string logMessage = "State" + "," + tcState + "," +
                                    "From Date" + "," + tcFromDate + "," + "To Date" + "," + tcToDate;
                const int FORMID = 2663;

                new dalLDClassLibrary(currUserObj).OptionHistory("Select", logMessage, FORMID, "StateWiseStamp");
                DataTable dtgetAssetsCombo = new DataTable();
                Database db = DBConnection.GetDatabase(currUserObj.UserName, currUserObj.Password, currUserObj.DataString,
                                                     "ORACLE");
                DbCommand cmd = db.GetStoredProcCommand("PROC_DISP_STATEWISESTAMPJVINVNO");
                db.AddInParameter(cmd, "A_COMPANYCODE", DbType.String, currUserObj.FirmNumber);
                db.AddInParameter(cmd, "A_CSTATE", DbType.String, tcState);
                db.AddInParameter(cmd, "A_DTFROM", DbType.String, tcFromDate);
                db.AddInParameter(cmd, "A_DTTO", DbType.String, tcToDate);
                // The ref-cursor output is added on the OracleCommand directly because DbType has
                // no cursor type; the returned parameter object is not used afterwards.
                var parameter = ((System.Data.Common.DbParameter)(((OracleCommand)(cmd)).Parameters.Add("O_RESULTSET", OracleDbType.RefCursor, ParameterDirection.Output)));
                db.AddInParameter(cmd, "A_CFINANCIALYEAR", DbType.String, currUserObj.FinancialYear);
                var dsResult = db.ExecuteDataSet(cmd);
                if (dsResult != null) dtgetAssetsCombo = dsResult.Tables[0];
                return dtgetAssetsCombo;
            }
            catch (Exception ex)
            {throw new Exception(ex.Message);}
            finally
            {if (cmd != null) cmd.Dispose();}
        }
        /// <summary>
        /// Runs PROC_GENSTATEWISESTAMPJVINVNO with the same firm, state, dates and financial year
        /// as the display method, but with no cursor and no history entry, and returns the success
        /// text once the call completes. Failures are rethrown as a plain Exception carrying only
        /// the message.
        /// </summary>
        public string getGenerateJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
        {
            string strResult = null;
            try
            {

                Database db = DBConnection.GetDatabase(currUserObj.UserName, currUserObj.Password, currUserObj.DataString,
                                                     "ORACLE");
                DbCommand cmd = db.GetStoredProcCommand("PROC_GENSTATEWISESTAMPJVINVNO");
                db.AddInParameter(cmd, "A_COMPANYCODE", DbType.String, currUserObj.FirmNumber);
                db.AddInParameter(cmd, "A_CSTATE", DbType.String, tcState);
                db.AddInParameter(cmd, "A_DTFROM", DbType.String, tcFromDate);
                db.AddInParameter(cmd, "A_DTTO", DbType.String, tcToDate);
                db.AddInParameter(cmd, "A_CFINANCIALYEAR", DbType.String, currUserObj.FinancialYear);
                db.ExecuteNonQuery(cmd);
                strResult = "Info~Record Updated Successfully";
                return strResult;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
    }
}
