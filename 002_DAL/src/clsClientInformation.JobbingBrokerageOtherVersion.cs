/*
 * Builds and runs an Oracle query that nets credit against debit entries per exchange and segment
 * for one internal code under the library object's firm number, and returns the grouped rows as a
 * DataTable. The caller's ldclasslibrary supplies an already open connection and receives the
 * status or error text in gcErrormessage. UserAction picks between two query shapes, and the setup
 * parameter can add a CD filter to either. Null signals any failure or empty result, and the
 * connection is closed on some of those paths but left open when rows are returned.
 */
namespace DAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Oracle.ManagedDataAccess.Client;
    public class clsClientInformation : DalDispose
    {
        #region "getjobbingbrokdetail"
        /// <summary>
        /// Returns null without querying unless the connection is already open and the process is
        /// 64-bit on a 64-bit OS.
        /// </summary>
        public DataTable getjobbingbrokdetail(string tcClientCode, string tcbranchcode, string cinternalcode, Ldcommon.ldclasslibrary loldclasslibrary, string UserAction)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Database Connection Is Not Open.";
                return null;
            }
            else if (System.Environment.Is64BitOperatingSystem && System.Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Operating System Is 64 Bit Operating System And Is Running In 32 bit Mode. Please Run In 64 Bit Mode";
                // This path closes the caller's connection, while the closed-connection path above
                // leaves it as it is.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            else
            {
                string lcSPNSETUP = string.Empty;
                System.Text.StringBuilder moSB = (new System.Text.StringBuilder());
                DataSet ds = new DataSet();
                DataTable tabladd = new DataTable();

                try
                {
                    // The returned value, not the out argument, decides whether the CONSOLSETUP.
                    // filter is appended below.
                    lcSPNSETUP = getSetupParameter(loldclasslibrary, out lcSPNSETUP);

                    // A null, empty or whitespace UserAction selects the join against the
                    // brokerage matrix; any other value reads completed rows from
                    // T_DAILY_CONTRACT.
                    if (string.IsNullOrWhiteSpace(UserAction))
                    {
                        moSB.Append("select trim(a.exchange)||trim(a.segment) code,trim(a.Exchange)||' - '||trim(A.segment) excsegment ");
                        // Each total is credit minus debit, so credit rows of 10 and 4 with a
                        // debit row of 3 give 11.
                        moSB.Append(" ,b.rcparty,sum(decode(REMARKS,'credit',entriesdealt,0))-sum(decode(REMARKS,'debit',entriesdealt,0)) entriesdealt ");
                        moSB.Append(" ,sum(decode(REMARKS,'credit',entriesdeltvalue,0))-sum(decode(REMARKS,'debit',entriesdeltvalue,0)) entriesdeltvalue ");
                        // Brokerage counts for FUTSTK rows with COMPLIANCE_BLOCK=1, and otherwise
                        // only where BROKAPPLIED=1; every other row adds 0.
                        moSB.Append(" ,sum(decode(REMARKS,'credit',CASE WHEN INSTRUMENT_TYPE='FUTSTK' AND COMPLIANCE_BLOCK=1 THEN brokvalue else (case when BROKAPPLIED=1 THEN brokvalue else 0 end) end,0))-sum(decode(REMARKS,'debit',CASE WHEN INSTRUMENT_TYPE='FUTSTK' AND COMPLIANCE_BLOCK=1 THEN brokvalue else (case when BROKAPPLIED=1 THEN brokvalue else 0 end)end,0)) brokvalue ");
                        moSB.Append(" from 其他部分 a,COMMONREGISTER.brokmatrix b ");
                        // Only matrix rows carrying the highest EDITNUM for their exchange and
                        // segment take part in the join.
                        moSB.Append(" where trim(a.Exchange)||trim(A.segment)=trim(b.exchange)||trim(B.segment) AND EDITNUM=(SELECT MAX(EDITNUM) FROM COMMONREGISTER.BROKMATRIX WHERE TRIM(EXCHANGE)=TRIM(B.EXCHANGE) AND TRIM(SEGMENT)=TRIM(B.SEGMENT)) ");
                        moSB.Append(" and trim(A.trcode) in (:pFirmnumber) and trim(a.petran) in (:pInternalcode)");
                        if (lcSPNSETUP == "CONSOLSETUP.")
                        {
                            moSB.Append(" and a.cd in ()");
                        }
                        moSB.Append(" GROUP BY trim(a.exchange)||trim(a.segment),trim(A.exchange)||' - '||trim(A.segment),rcparty ");
                    }
                    else
                    {
                        // DECODE with no default yields null when PROCESSTOUCH is not COMPLETED,
                        // though the WHERE clause keeps only completed rows.
                        moSB.Append("SELECT DECODE(PROCESSTOUCH,'COMPLETED',EXCHANGE_CODE || ':' || SEGMENT_CODE) code, ");
                        moSB.Append("DECODE(PROCESSTOUCH,'COMPLETED',EXCHANGE_CODE || ' - ' || SEGMENT_CODE) EXCSEGMENT, ");
                        moSB.Append("RCPARTY, SUM(decode(REMARKS,'Credit',ENTRIESDEALT,0))- SUM(decode(REMARKS,'Debit',ENTRIESDEALT,0)) ENTRIESDEALT,");
                        moSB.Append("SUM(decode(REMARKS,'Credit',ENTRIESDEALTVALUE,0))-SUM(decode(REMARKS,'Debit',ENTRIESDEALTVALUE,0)) ENTRIESDEALTVALUE,");
                        moSB.Append("SUM(decode(REMARKS,'Credit',CASE WHEN INSTRUMENT_TYPE='FUTSTK' AND COMPLIANCE_BLOCK=1 THEN BROKVALUE else (case when BROKAPPLIED=1 THEN BROKVALUE else 0 end) end,0))- ");
                        moSB.Append("SUM(decode(REMARKS,'Debit',CASE WHEN INSTRUMENT_TYPE='FUTSTK' AND COMPLIANCE_BLOCK=1 THEN BROKVALUE else (case when BROKAPPLIED=1 THEN BROKVALUE else 0 end) end,0)) BROKVALUE ");
                        moSB.Append("FROM T_DAILY_CONTRACT WHERE TRCODE=:pFirmnumber AND PETRAN=:pInternalcode AND PROCESSTOUCH='COMPLETED'");
                        if (lcSPNSETUP == "CONSOLSETUP.")
                        {
                            moSB.Append(" AND CD IN ()");
                        }
                        moSB.Append(" GROUP BY EXCHANGE_CODE || ':' || SEGMENT_CODE,EXCHANGE_CODE || ' - ' || SEGMENT_CODE,RCPARTY,PROCESSTOUCH");
                    }

                    OracleDataAdapter loAdapter = new OracleDataAdapter(moSB.ToString(), loldclasslibrary.gcConn);
                    // Binding by name lets both placeholders be matched to the parameters below by
                    // name rather than by position.
                    loAdapter.SelectCommand.BindByName = true;
                    // A null firm number or internal code is sent as DBNull.Value.
                    loAdapter.SelectCommand.Parameters.Add(new OracleParameter("pFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                    loAdapter.SelectCommand.Parameters.Add(new OracleParameter("pInternalcode", (object)cinternalcode ?? DBNull.Value));
                    // The adapter is kept on the library object, so it stays reachable after this
                    // method returns.
                    loldclasslibrary.moDataadapter = loAdapter;
                    loldclasslibrary.moDataadapter.Fill(tabladd);

                    ds.Tables.Add(tabladd);

                    // An empty result closes the connection and is reported as missing jobbing
                    // brokerage parameters rather than as an error.
                    if (tabladd.Rows.Count == 0)
                    {
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }

                        loldclasslibrary.gcErrormessage = "No Parameter Sets For Jobbing Brokerage ";
                        return null;
                    }
                    else
                    {
                        // On success the row count is written to gcErrormessage, and the
                        // connection stays open for the caller.
                        loldclasslibrary.gcErrormessage = "Table Records - " + tabladd.Rows.Count.ToString();
                        return tabladd;
                    }
                }
                catch (System.Exception ex)
                {
                    int lnrowno;
                    lnrowno = 0;

                    if (Regex.IsMatch(ex.StackTrace, @".*:(?<num>\d+)$"))  //regular expression to fetch line number.
                    {

                        // The trailing number is used only when the match starts after the first
                        // character of the stack trace; otherwise it stays 0.
                        if (Regex.Match(ex.StackTrace, @".*:(?<num>\d+)$").Index > 0)
                        {
                            // The num group holds the digits after the last colon at the end of
                            // the trace.
                            lnrowno = Convert.ToInt32(Regex.Match(ex.StackTrace, @".*:(?<num>\d+)$").Groups["num"].Value);
                        }
                    }

                    loldclasslibrary.gcErrormessage = "Error is : " + ex.Message + Environment.NewLine + "Error generating in : " + MethodBase.GetCurrentMethod().Name + " at line number : " + lnrowno.ToString();
                    // The SQL text built so far is logged with the error, so a failure part-way
                    // through building the query logs only the appended part.
                    loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, moSB.ToString());

                    return null;
                }
            }
        }
        #endregion getjobbingbrokdetail
    }
}
