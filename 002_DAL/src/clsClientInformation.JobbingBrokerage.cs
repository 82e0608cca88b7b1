/*
 * Loads jobbing transactions (type JBB, target exchange NSE) for one firm and branch from the
 * Oracle settlement other-transaction table, and returns them as a DataTable whose column aliases
 * match a trade entry. It uses the shared connection, adapter and error-message fields of the
 * passed library object. It requires an already open connection and writes a status or error text
 * to gcErrormessage on every path. Exceptions raised while building and running the query are
 * caught and turned into a null return. A blank UserAction selects all matching rows, while any
 * other value keeps only rows with status INT that also have an unprocessed header row in the
 * integration header table.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using global::System.Data;
using global::System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class clsClientInformation
    {
        /// <summary>
        /// Returns null when the connection is not open, when the process is 32-bit on a 64-bit OS,
        /// when no rows match or when the query fails, so the caller reads gcErrormessage to tell
        /// these apart. Only cinternalcode and the library's gcFirmnumber reach the query as bind
        /// values.
        /// </summary>
        public DataTable getjobbingbrokdetail(string tcClientCode, string tcbranchcode, string cinternalcode, Ldcommon.ldclasslibrary loldclasslibrary, string UserAction)
        {
            
            // Any state other than Open, such as Closed or Connecting, is rejected here without
            // touching the connection.
            if (!(loldclasslibrary.gcConn.State == ConnectionState.Open))
            {
                loldclasslibrary.gcErrormessage = "Database Connection Is Busy";
                return null;
            }
            else
            {
                // A 32-bit process on a 64-bit OS is refused and the connection is closed, so the
                // caller must reopen it before retrying.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    loldclasslibrary.gcErrormessage = "Because Of Showing Mandatory Information Like Sysdate... Please Run The Applicaton By Setting Platform To X64 Instead Of Any Cpu.";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); };
                    return null;
                }
                else
                {
                    string lcSqlStatement = string.Empty;
                    StringBuilder loSqlText = new StringBuilder();
                    DataSet MasterJobbingEntryDataSet = new System.Data.DataSet();
                    DataTable MasterJobbingEntryDataTable = new System.Data.DataTable();
                    string gcCmdTxt = string.Empty;
                    int llError = 0;

                    try
                    {
                        // The returned value overwrites whatever the out argument set. Only an
                        // exact match against one setup value adds an extra sauda date filter, and
                        // it does so in both query branches.
                        gcCmdTxt = getSetupParameter(loldclasslibrary, out gcCmdTxt);
                        if (string.IsNullOrWhiteSpace(UserAction))
                        {
                            // Many output columns are constants or empty strings, and TOTAL feeds
                            // TAXABLEVALUE, NETAMOUNT and BROKAGERATE alike, so each row has the
                            // same column set whatever the source holds.
                            loSqlText.Append("SELECT A.COMPANY AS FIRMNO,A.COMPANY AS COMPANYCD,A.BRANCH AS BRANCHCD,A.SCRIP_ID AS SCRIPID,A.DPID ,A.BENF_ACCTNO AS BeneficiaryID, A.BENF_HD_NM AS BeneficiaryFName, A.BENF_DP_ID AS BOID, '' AS SETTLEMENTNO, A.SCRIP_CD AS SCRIPCD, ");
                            loSqlText.Append(" A.TRANSACTION_TYPE AS TRADETYPE,A.BENF_ACCTNO AS ACCTNO,A.TRANSACTION_NO AS BILLNO,  ");
                            loSqlText.Append(" A.ISIN,A.QUANTITY AS POSTQUANTITY,A.RATE,A.TOTAL AS TAXABLEVALUE,A.CHARGES AS BROKERAGE,A.TOTAL AS NETAMOUNT,A.TRADE_NO AS TRNO,'' TERMINALID,To_Char(Sysdate,'dd/MM/yyyy') AS ORDERDATE,'' AS REMARKS,A.TOTAL AS BROKAGERATE,'' AS BROKSTAX,'' BROKEDUCATIONCESS,FLAG1 AS FLAG1,'' ACTCODE,A.PHYSICAL_TYPE as DELFLAG ");
                            loSqlText.Append(" ,'JOBBING' as ORDERTYPE, 'N' as POSITIONFLAG, '' as TRADEQTY, '' as SCRIPNAME,'' as INVESTOR,'' as TRADEAMT ");
                            loSqlText.Append(" FROM MAPIN.T_SETTLEMENT_OTHERTRANSACTION A  ");
                            loSqlText.Append(" WHERE A.company = :firmno ");
                            loSqlText.Append(" AND A.branch = :branchcd ");
                            if(gcCmdTxt =="ZENRIDOR")
                            {
                                loSqlText.Append(" AND TO_CHAR(a.sauda_date,'DD/MM/YYYY') = '01/01/2013'");
                            }
                            loSqlText.Append(" 	AND UPPER(A.TRANSACTION_TYPE) ='JBB'");
							loSqlText.Append(" AND A.TARGET_EXCHANGE = 'NSE'");
						}
                        else
                        {
                            // Same column list as the blank-action query, but rows must have
                            // STATUS_ID INT and join to a header row in b with matching company,
                            // branch and transaction type (compared case-insensitively) and a null
                            // PROCESS_ID.
                            loSqlText.Append("    SELECT company AS firmno, company AS companycd, A.branch AS branchcd, scrip_id AS scripid ");
                            loSqlText.Append("                 , A.dpid, A.benf_acctno AS beneficiaryid, A.benf_hd_nm AS beneficiaryfname ");
                            loSqlText.Append("                 , A.benf_dp_id AS boid, '' AS settlementno, scrip_cd AS scripcd ");
                            loSqlText.Append("                 , transaction_type AS tradetype, A.benf_acctno AS acctno, A.transaction_no AS billno ");
                            loSqlText.Append("                 , isin, A.quantity AS postquantity, A.rate, A.total AS taxablevalue, A.charges AS brokerage, A.total AS netamount ");
                            loSqlText.Append("                 , A.trade_no AS trno, '' AS terminalid, TO_CHAR (SYSDATE, 'dd/MM/yyyy') AS orderdate, '' AS remarks ");
                            loSqlText.Append("                 , A.total AS brokagerate, '' AS broksstax, '' brokeducationcess, flag1 AS flag1, '' actcode ");
                            loSqlText.Append("                 , A.physical_type AS delflag, 'JOBBING' AS ordertype, 'N' AS positionflag ");
                            loSqlText.Append("                 , '' AS tradeqty, '' AS scripname, '' AS investor, '' AS tradeamt "); 
                            loSqlText.Append("              FROM mapin.T_SETTLEMENT_OTHERTRANSACTION A, TEMP_NSEINTEGRATION_HEADERMASTER b ");
                            loSqlText.Append("             WHERE A.STATUS_ID IS NOT NULL AND A.STATUS_ID ='INT' AND A.company = :firmno ");
                            loSqlText.Append(" AND A.branch = :branchcd ");
                            if (gcCmdTxt == "ZENRIDOR")
                            {
                                loSqlText.Append(" AND TO_CHAR(a.sauda_date,'DD/MM/YYYY') = '01/01/2013'");
                            }
                            loSqlText.Append(" 	AND UPPER(A.TRANSACTION_TYPE) ='JBB'");
							loSqlText.Append(" AND A.TARGET_EXCHANGE = 'NSE'");
                            loSqlText.Append(" AND A.company = b.firmnumber and A.branch = b.branchcd and UPPER(A.transaction_type) = UPPER(b.exchange)");
                            loSqlText.Append(" AND B.PROCESS_ID is NULL");
                        };
                        loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loSqlText.ToString(), loldclasslibrary.gcConn);
                        // Binding by name matches :firmno and :branchcd to the parameters below by
                        // name rather than by the order they were added.
                        loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                        loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("firmno", loldclasslibrary.gcFirmnumber));
                        loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("branchcd", cinternalcode));

                        int RS = loldclasslibrary.moDataadapter.Fill(MasterJobbingEntryDataTable);
                        // Adding the table to the local DataSet makes that DataSet its owner, so a
                        // caller cannot add the returned table to another DataSet without removing
                        // it first.
                        MasterJobbingEntryDataSet.Tables.Add(MasterJobbingEntryDataTable);
                        // An empty result closes the connection and returns null rather than an
                        // empty table.
                        if (MasterJobbingEntryDataTable.Rows.Count == 0)
                        {
                            if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); };
                            loldclasslibrary.gcErrormessage = "No Data Found";
                            return null;
                        }
                        else
                        {
                            // On success the connection stays open, and the message has no
                            // separator, so five rows give "Total rows5".
                            loldclasslibrary.gcErrormessage = "Total rows" + MasterJobbingEntryDataTable.Rows.Count.ToString();
                            return MasterJobbingEntryDataTable;
                        }

                       

                    }
                    catch (Exception E)
                    {
                        // The line number comes from the stack trace text. If ldclasslibrary
                        // appears past the start of the trace, the text from six characters after
                        // its first occurrence is parsed, and llError stays 0 unless that whole
                        // remaining text parses as an integer.
                        llError = 0;
                        if (Regex.IsMatch(E.StackTrace, "ldclasslibrary"))
                        {
                            if (Regex.Match(E.StackTrace, "ldclasslibrary").Index > 0)
                            {
                                int.TryParse(E.StackTrace.Substring(E.StackTrace.IndexOf("ldclasslibrary", 0) + 6), out llError);
                            };
                        };

                        loldclasslibrary.gcErrormessage = " Message : " + E.Message + Environment.NewLine + " Method Name : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "  Line Number : " + llError;
                        // The error log receives the method name, stack trace, composed message,
                        // firm, user and the SQL built so far, which is empty if the failure came
                        // before any Append. The connection is not closed on this path.
                        loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, E.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, loSqlText.ToString());
                        return null;
                    };
                };
            };
        }
    }
}
