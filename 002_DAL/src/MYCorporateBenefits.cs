/*
 * Returns one client's posted ledger rows and APPLCON rows for a firm over a date range, sorted by
 * account code and date, after first finding the financial year that covers the range in lent.
 * Everything goes through the shared ldclasslibrary object: its connection must already be open,
 * its firm number filters every query, its data adapter slot holds each adapter in turn, and its
 * gcErrormessage carries the outcome. The method returns null when it fails or finds nothing. If
 * the connection is still open at any later return, it is closed first.
 */
using System;
using System.Linq;
using System.Data;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Text.RegularExpressions;
using DAL;
namespace DAL
{
    /// <summary>
    /// Holds no state of its own; each call works only through the library object passed in.
    /// </summary>
    public class MYCorporateBenefits
    {
        public MYCorporateBenefits() { }
        /// <summary>
        /// tdTransactiondate starts the range and tdEndTrandate ends it, with both days included.
        /// Only the date part of each is used, because they are formatted without a time.
        /// </summary>
        public DataTable SeptProductwiseledgerbalance(ldclasslibrary loldclasslibrary,DateTime tdTransactiondate,DateTime tdEndTrandate, string tcClientcode)
        {
            // This one string first holds the year lookup SQL and then the main query. The catch
            // block logs whichever text it holds last.
            string lcactualfinfromdate = "";
            DataTable moDataset = new DataTable();
            DataTable lcDatasetotherMenu = new DataTable();     
            DateTime finfromdate = new DateTime();
            DateTime finenddate = new DateTime();

            try
            {
                // The caller must open the connection, because this method never opens it. On this
                // early return the connection is not closed.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "0 Database connection failed. Please Call Calrilio Support";
                    return null;
                }
                
                // A 32-bit process on a 64-bit OS is turned away before any query runs.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    loldclasslibrary.gcErrormessage = "0 Please call calrilio support - 64 bit";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                //get financial year start and end dates to be used for productwise ledger balance
                lcactualfinfromdate = "select FINFROMYEAR,FINTOYEAR from ( ";
                // Dates are written with the current culture's month abbreviation and read by
                // Oracle as 'dd/mon/yyyy', so the two languages must agree. The year row must have
                // FROMYEAR on or before the start date, the firm's latest FINFROMYEAR, and
                // FINTOYEAR on or after the end date.
                lcactualfinfromdate = lcactualfinfromdate + " select FINFROMYEAR,FINTOYEAR,FROMYEAR from lent where FROMYEAR <= to_date('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')";
                lcactualfinfromdate += " and FINFROMYEAR in ( select max(FINFROMYEAR) from lent";
                lcactualfinfromdate = lcactualfinfromdate + " where FIRMNUMBER = '" + loldclasslibrary.gcFirmnumber + "'";
                lcactualfinfromdate += " and FROMYEAR <= FINTOYEAR ) ";
                lcactualfinfromdate = lcactualfinfromdate + " and FINTOYEAR >= to_date('" + tdEndTrandate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')";
                lcactualfinfromdate += " ) finyr ";
                // The inner lent rows are not filtered by firm, so this EXISTS keeps only a
                // FINFROMYEAR that the firm itself has in lent.
                lcactualfinfromdate = lcactualfinfromdate + " where exists (select 1 from lent where FIRMNUMBER = '" + loldclasslibrary.gcFirmnumber + "'";
                lcactualfinfromdate += " and lent.FINFROMYEAR = finyr.FINFROMYEAR) ";
                lcactualfinfromdate += " order by FINFROMYEAR desc";

                // The adapter is kept on the library object. The main query later replaces it
                // there.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcactualfinfromdate, loldclasslibrary.gcConn);
                int recordsAffectedMenu = loldclasslibrary.moDataadapter.Fill(lcDatasetotherMenu);

                // If no year covers the whole range, the main query is skipped and moDataset stays
                // empty. That leads to the "No Records Found" return below.
                if (lcDatasetotherMenu.Rows.Count > 0)
                {
                    // Every row shares the latest FINFROMYEAR, so FINTOYEAR comes from whichever
                    // row Oracle returns first.
                    finfromdate = Convert.ToDateTime(lcDatasetotherMenu.Rows[0]["FINFROMYEAR"]);
                    finenddate = Convert.ToDateTime(lcDatasetotherMenu.Rows[0]["FINTOYEAR"]);

                    // Four branches: ledger rows from the start date to before the end date, APPLCON
                    // rows for the same span, ledger rows on the end date, and APPLCON rows on the end date.
                    // The two APPLCON branches are limited to codes tied to the client for the
                    // year found: through OP and its year start, and through APPLCON and its year
                    // end.
                    lcactualfinfromdate = "SELECT FIRMNUMBER,ACCODE,MAINBRANCHCODE,BRANCHCODE,PAYTOCLICODE,RECEIVEDFROMCLICODE,TRANCODE,PVOUCHERTYPE,P_VOUCHERSLNO," +
                                          "AMOUNT,TRANDATE,DRCRFLAG,GLNOTYPE,TRANTYPE,CLICODE,ACTUALDATE FROM ( ";

                    lcactualfinfromdate = lcactualfinfromdate + " SELECT gledg.FIRMNUMBER,gledg.ACCODE,gledg.MAINBRANCHCODE,gledg.BRANCHCODE,gledg.PAYTOCLICODE," +
                                          "gledg.RECEIVEDFROMCLICODE,gledg.TRANCODE,gledg.PVOUCHERTYPE,gledg.P_VOUCHERSLNO,gledg.AMOUNT,gledg.TRANDATE," +
                                          "gledg.CRDRFLAG as DRCRFLAG,gledg.GLNOTYPE,gledg.TRANTYPE,gledg.CLICODE,gledg.TRANDATE as ACTUALDATE" +
                                          " FROM GLEDG gledg" +
                                          " Where gledg.FIRMNUMBER = '" + loldclasslibrary.gcFirmnumber + "'";
                    // The range is half-open here: the start day is included and the end day is
                    // excluded. End-day rows come only from the third and fourth branches, so no
                    // row is counted twice.
                    lcactualfinfromdate = lcactualfinfromdate + " and gledg.TRANDATE >= to_date('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')" +
                                          " and gledg.TRANDATE < to_date('" + tdEndTrandate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')" +
                                          " AND gledg.POSTEDIN IN ('S') AND (gledg.POSTING= '1' AND gledg.POSTING IS NOT NULL)";
                    // The name :clicode appears four times. Binding by name lets the one parameter
                    // added below fill all of them.
                    lcactualfinfromdate = lcactualfinfromdate + " and gledg.CLICODE = :clicode";
                    lcactualfinfromdate = lcactualfinfromdate + " UNION ALL SELECT applcon.FIRMNUMBER,applcon.APPLICODE as ACCODE,NULL,NULL,NULL,NULL,NULL,NULL,NULL," +
                                          "applcon.AMOUNT,applcon.ACTUALDATE as TRANDATE,applcon.DRCRFLAG,NULL,NULL,applcon.CLICODE,applcon.ACTUALDATE" +
                                          " from APPLCON applcon" +
                                          " Where applcon.FIRMNUMBER = '" + loldclasslibrary.gcFirmnumber + "'";
                    lcactualfinfromdate = lcactualfinfromdate + " and applcon.ACTUALDATE >= to_date('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')" +
                                          " and applcon.ACTUALDATE < to_date('" + tdEndTrandate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')";
                    // The first APPLCON branch keeps only codes held in OP by this client for the
                    // year start found above.
                    lcactualfinfromdate = lcactualfinfromdate + " and applcon.APPLICODE in (select op.ACCODE from OP op" +
                                          " where op.FIRMNUMBER = '" + loldclasslibrary.gcFirmnumber + "'";
                    lcactualfinfromdate = lcactualfinfromdate + " and op.CLICODE = :clicode";
                    lcactualfinfromdate = lcactualfinfromdate + " and op.FINYRSTART = to_date('" + finfromdate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy'))";

                    lcactualfinfromdate = lcactualfinfromdate + " UNION ALL SELECT gledg.FIRMNUMBER,gledg.ACCODE,gledg.MAINBRANCHCODE,gledg.BRANCHCODE,gledg.PAYTOCLICODE," +
                                          "gledg.RECEIVEDFROMCLICODE,gledg.TRANCODE,gledg.PVOUCHERTYPE,gledg.P_VOUCHERSLNO,gledg.AMOUNT,gledg.TRANDATE," +
                                          "gledg.CRDRFLAG as DRCRFLAG,gledg.GLNOTYPE,gledg.TRANTYPE,gledg.CLICODE,gledg.TRANDATE as ACTUALDATE" +
                                          " FROM GLEDG gledg" +
                                          " Where gledg.FIRMNUMBER = '" + loldclasslibrary.gcFirmnumber + "'";
                    // Taken together, these three conditions mean TRANDATE equals the end date,
                    // and only when the end date is not before the start date. For example, with
                    // start equal to end on day d, branches one and two return nothing, and
                    // branches three and four return the rows for day d.
                    lcactualfinfromdate = lcactualfinfromdate + " and gledg.TRANDATE <= to_date('" + tdEndTrandate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')" +
                                          " and gledg.TRANDATE >= to_date('" + tdEndTrandate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')" +
                                          " and gledg.TRANDATE >= to_date('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')" +
                                          " AND gledg.POSTEDIN IN ('S') AND (gledg.POSTING= '1' AND gledg.POSTING IS NOT NULL)";
                    lcactualfinfromdate = lcactualfinfromdate + " and gledg.CLICODE = :clicode";
                    lcactualfinfromdate = lcactualfinfromdate + " UNION ALL SELECT applcon.FIRMNUMBER,applcon.APPLICODE as ACCODE,NULL,NULL,NULL,NULL,NULL,NULL,NULL," +
                                          "applcon.AMOUNT,applcon.ACTUALDATE as TRANDATE,applcon.DRCRFLAG,NULL,NULL,applcon.CLICODE,applcon.ACTUALDATE" +
                                          " from APPLCON applcon" +
                                          " Where applcon.FIRMNUMBER = '" + loldclasslibrary.gcFirmnumber + "'";
                    lcactualfinfromdate = lcactualfinfromdate + " and applcon.ACTUALDATE <= to_date('" + tdEndTrandate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')" +
                                          " and applcon.ACTUALDATE >= to_date('" + tdEndTrandate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')" +
                                          " and applcon.ACTUALDATE >= to_date('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy')";
                    // The second APPLCON branch keeps only codes that APPLCON ties to this client
                    // for the year end found above.
                    lcactualfinfromdate = lcactualfinfromdate + " and applcon.APPLICODE in (select ap.APPLICODE from APPLCON ap" +
                                          " where ap.FIRMNUMBER = '" + loldclasslibrary.gcFirmnumber + "'";
                    lcactualfinfromdate = lcactualfinfromdate + " and ap.CLICODE = :clicode";
                    lcactualfinfromdate = lcactualfinfromdate + " and ap.FINANENDDATE = to_date('" + finenddate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy'))";
                    // The APPLCON rows fill the ledger-only columns with NULL so that the UNION
                    // ALL columns line up.
                    lcactualfinfromdate += " ) productwiseledbal order by ACCODE,ACTUALDATE";

                    // The full SQL text is logged before it runs, so a failing query can be seen
                    // in the log.
                    loldclasslibrary.WriteToSqlLog(MethodBase.GetCurrentMethod().Name, lcactualfinfromdate, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, "Error_Log", lcactualfinfromdate);
                    OracleDataAdapter Dataadapterledarray = new OracleDataAdapter(lcactualfinfromdate, loldclasslibrary.gcConn);
                    // ODP.NET binds parameters by position by default. Without this setting, the
                    // four placeholders would each need their own parameter.
                    Dataadapterledarray.SelectCommand.BindByName = true;
                    // A null client code becomes DBNull. In SQL, an equality test against NULL is
                    // never true, so the result is then empty.
                    Dataadapterledarray.SelectCommand.Parameters.Add(new OracleParameter("clicode", (object)tcClientcode ?? DBNull.Value));
                    loldclasslibrary.moDataadapter = Dataadapterledarray;
                    int recordsAffectedledarray = loldclasslibrary.moDataadapter.Fill(moDataset);
                }

                // An empty result returns null, not an empty table. Callers tell the outcomes
                // apart by null and by the message.
                if (moDataset.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "0 No Records Found";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                // On success the message holds the row count, and it is written to the log below.
                loldclasslibrary.gcErrormessage = "0 No Of rows Fetched = " + moDataset.Rows.Count;  
              
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // Logs the outcome with an empty stack trace and the last query text.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, "", loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, "Error_Log", lcactualfinfromdate);
                return moDataset;
            }
            catch (Exception ex)
            {
                string lcmethodname = "";
                // lcmethodname stays empty unless "customized" appears in the stack trace after
                // its first character. In that case it takes the stack trace text from six
                // characters past the first underscore.
                if (Regex.IsMatch(ex.StackTrace, "customized"))
                {
                    if (Regex.Match(ex.StackTrace, "customized").Index > 0)
                    {
                        lcmethodname = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("_", 0) + 6));
                    }
                }

                // The message starts with "0" and joins the exception text, this method's name and
                // the extracted text.
                loldclasslibrary.gcErrormessage = "0" + ex.Message + Environment.NewLine + "Method : " + MethodBase.GetCurrentMethod().Name + " App Line No: " + lcmethodname;               

                // Logs the stack trace along with the SQL text last built, which may be either the
                // year lookup or the main query.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, "Error_Log", lcactualfinfromdate);

                // The connection is closed on failure as well, so the caller has to reopen it
                // before the next call.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // Failure is shown only by the null return and gcErrormessage. No exception goes
                // back to the caller.
                return null;
            }
        }

    }
}
