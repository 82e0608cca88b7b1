/*
 * Builds one Oracle query that merges pending demat trade transactions for the library's firm
 * number with rejected or instructed entries from the transfer-file view, and returns the result
 * as a DataTable. The method checks the connection, the process bitness and the criteria string
 * before building any SQL, then fills the table through an OracleDataAdapter. Every exit after the
 * first check closes the shared connection held by ldclasslibrary, so the caller must reopen it
 * before the next call. Failures return null and leave the reason in gcErrormessage; success also
 * writes a row-count message there.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Ldcommon;
using System.Data.Odbc;
using System.Data.Common;

namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {
        /// <summary>
        /// tcDatacriteria is only checked against its three allowed values and does not change the
        /// query; tdTodaydate is the lower bound on tdtransactiondate and tdPayindate the upper
        /// bound on ltdTransactionDate.
        /// </summary>
        public DataTable demattransaction(ldclasslibrary loldclasslibrary, string tcDatacriteria, DateTime tdTodaydate, DateTime tdPayindate,int tnConsiderallsettle,int tnBatchnumber,int tnIgnoreSebimtfproduct) // datacriteria singlepay allpay settlement
        {
            // Declared outside the try so the catch block can pass the partly or fully built SQL
            // to the error log.
            string lcQuery = string.Empty;
            DataTable lodata;
            string lcPayindate;
            int lnSebifirmidcolumnload, lnSebiaccidcolumnload;
            try
            {
                // The connection must already be open; on this path it is returned untouched, not
                // closed.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Connection is not open";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is rejected; this check runs before any query is
                // built.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loldclasslibrary.gcErrormessage = "64-bit process required";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                if (tcDatacriteria != "SINGLEPAY" && tcDatacriteria != "ALLPAY" && tcDatacriteria != "SETTLEMENT")
                {
                    loldclasslibrary.gcErrormessage = "Parameters not valid in file <FUNDSSECURITIES> in function <DEMATTRANSACTION>";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                lodata = new DataTable();

                lcPayindate = "";
                // The resulting text has the form CAST( 'dd-MMM-yyyy' AS DATE ), and the month
                // abbreviation follows the current culture's formatting.
                lcPayindate = "CAST( '" + tdPayindate.ToString("dd-MMM-yyyy") + "'";
                lcPayindate += " AS DATE )";

                // Rows whose lnsequencenumber equals either of these two values are excluded
                // further down.
                lnSebifirmidcolumnload = 7;
                lnSebiaccidcolumnload = 17;

                // Outer column list over both UNION branches; the branches are matched by
                // position, so a column added here needs a matching column in the same place in
                // both inner selects.
                lcQuery += "SELECT largroupnumber,tdtransactiondate,tdordervaliddate,";
                lcQuery += "lcnnsepartymemberdpcode,lcnsecondnpartymemberdpcode,";
                lcQuery += "lcnnseproadelId,lcnsetransactiontype,lcnnseinstrumenttype,";
                lcQuery += "lcsecuritysymbol,lnsequencenumber,lcinstrumentgrouptype,";
                lcQuery += "lcbenefitiaryaccountnumber,lcnnsebeneficiarydpcode,lcsebiconfirmationstatus,";
                lcQuery += "lcsebisettlementstatus,lcnsebibrokerpartyfirmid,lcnsebibrokerpartyaccountid,";
                lcQuery += "lcnsebifirmid,lcnsebiaccountid,lnsebirejectreasoncode,";
                lcQuery += "lcsebirejectreasoncode,lcbankname,lcaccountnumber,";
                lcQuery += "lcIfsccode,lcRelationshipwithowner,TDLastmodifieddate,";
                lcQuery += "lnTotalQuantity,lcsebisettlementId,LCTRANSCONFIRMATIONID,LTDSETTLEDDATE,LCSETTLEMENTID,LCTRANSACTIONID,BENEFSETTLOR,LCSETTLOR,tdTransactionExecutionTime";
                lcQuery += " FROM(";

                lcQuery += "SELECT t.lcCorrelationNumber largroupnumber,t.tdtransactiondate tdtransactiondate,";
                lcQuery += "t.ltdTransactiondate tdordervaliddate,";
                lcQuery += "t.lcnnsepartymemberdpcode,t.lcsecondnpartymemberdpcode,";
                lcQuery += "t.lcNSETranstypeproadelid lcnnseproadelId,t.lcnsetransactiontype,";
                lcQuery += "t.lcnnseinstrumenttype,";
                lcQuery += "i.lcnseisincode lcsecuritysymbol,t.lnsequencenumber,";
                lcQuery += "t.lcinstrumentgrouptype,";
                lcQuery += "t.lcbenefitiaryaccountnumber,t.lcnnsebeneficiarydpcode,";
                lcQuery += "t.lcSETransconfirmationStatus lcsebiconfirmationstatus,";
                lcQuery += "t.lcSESettlementStatus  lcsebisettlementstatus,";
                // When the test on pa.LVFIRMNUMBER holds, the firm and account ids come from the
                // third-party clearing-firm row; otherwise they come from the transaction itself.
                lcQuery += "CASE WHEN COALESCE(pa.LVFIRMNUMBER,'')<>''";
                lcQuery += " THEN pa.lcpartyfirmid ELSE t.lcnsebibrokerpartyfirmid END lcnsebibrokerpartyfirmid,";
                lcQuery += "CASE WHEN COALESCE(pa.LVFIRMNUMBER,'')<>''";
                lcQuery += " THEN lcpartyaccountid ELSE t.lcsebibrokerpartyaccountid END  lcnsebibrokerpartyaccountid,";
                lcQuery += " CASE WHEN COALESCE(pa.LVFIRMNUMBER,'')<>''";
                lcQuery += " THEN pa.lcpartyfirmid ELSE t.lcnsebifirmid END lcnsebifirmid,";
                lcQuery += " CASE WHEN COALESCE(pa.LVFIRMNUMBER,'')<>''";
                lcQuery += " THEN pa.lcpartyaccountid ELSE t.lcnsebiaccountid END lcnsebiaccountid,";
                // This branch has no numeric reject code, so it emits an empty string and takes
                // the textual reason code from the user-details join.
                lcQuery += "'' lnsebirejectreasoncode,USR.RECREJECTIONREASONCODE lcsebirejectreasoncode,usr.lcbankname,usr.lcaccountno lcaccountnumber,";
                lcQuery += "usr.lcIfsccode,t.lcRelationshipwithowner,t.TSLastmodified TDLastmodifieddate,";
                // NULL quantities count as zero, so actual 100, blocked NULL and closed 5 give
                // lnTotalQuantity 105.
                lcQuery += "(COALESCE(t.lnactualquantity,0) + COALESCE(t.lnactualquantityblocked,0) + COALESCE(t.lnactualquantityclosed,0))";
                lcQuery += " as lnTotalQuantity,t.lcsebisettlementId,";
                lcQuery += "t.LCSETRANSACTIONCONFIRMATIONID LCTRANSCONFIRMATIONID,t.LTDSETTLEMENTDATE LTDSETTLEDDATE,t.LCSETTLEMENTID,t.LCTRANSACTIONID,t.LIISSETTLOR BENEFSETTLOR,t.lcsettlorname lcsettlor, ";
                lcQuery +=" t.tdTransactionExecutionTime tdTransactionExecutionTime";
                lcQuery += " FROM sett_mst_vw_tradetransactions_nsdl t";
                lcQuery += " LEFT JOIN sett_mst_thirdpartyclearingfirm pa";
                lcQuery += " ON t.lcsebibrokerpartyaccountid=pa.LCPARTYACCOUNTID";
                // An inner join, so a transaction whose lccmotcode has no instrument row is
                // dropped entirely.
                lcQuery += " INNER JOIN SETT_MST_VW_INDIAINSTRUMENT i ON i.lccmotcode=t.lccmotcode";
                lcQuery += " LEFT JOIN sett_mst_vw_partsettlement_Userdetails USR ON usr.LCPARTYFIRMID = t.lcnsepartymemberdpcode";
                lcQuery += " WHERE t.dmltype not in ('D') ";
                lcQuery += @"and t.lcGroupInstrumentType in ('SPS','SSS','BMT','BLK','LTCB','CNC','TTZZ','CVR','ODDLOT','EQIPO','BOUNDARY',
                           'RGT','OPTSK','WAPIND','IPO','ESS','SOVR','NCS','PSLBM','MFIPO','EMIPOT','ETFTRANSFER','LMNTF','PAYPERLOAN','SGB','DBTPOOLING','EGB') ";
                // Drops a transaction when a matching block-adjustment row exists for the same
                // beneficiary, DP, instrument, parties and transaction day.
                lcQuery+=" and NOT EXISTS (";
                lcQuery += "SELECT 1 FROM sett_mst_vw_blockadjustment adj";
                lcQuery += " WHERE adj.lcBenefitiaryaccountnumber=t.lcBenefitiaryaccountnumber";
                lcQuery += " AND adj.lcNnsebeneficiarydpcode=t.lcNnsebeneficiarydpcode";
                lcQuery += " AND adj.lcSebiinstrumenttype=t.lcnnseinstrumenttype";
                lcQuery += " AND adj.lcnseisincode=t.lcnseisincode";
                lcQuery += " AND adj.lcNszalrifenpartyfirmid=t.lcNsepartymemberdpcode";
                lcQuery += " AND adj.lcSebibrokerpartyfirmid=t.lcsecondnpartymemberdpcode";
                lcQuery += " AND adj.lcSebibrokerpartyaccountid=t.lcNszalrifenpartyaccountid";
                lcQuery += " AND TRUNC(adj.ltdTransactiondate)=TRUNC(t.ltdTransactiondate)";
                lcQuery += " AND adj.LIISSTT=1 AND adj.lctransactiontype<>'BLICA'";
                lcQuery += " AND COALESCE(adj.LCCORRESPONDINGCORRELATIONID, '') = '' AND adj.licacbit is not null";
                lcQuery += " AND adj.lcbenefitiaryaccountnumber=t.lcbenefitiaryaccountnumber";
                lcQuery += ")";

                // When the flag is 1, rows with the named functionality id and the one fixed
                // confirmation id are excluded; the MTF group filter further down uses the same
                // flag.
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcQuery += " and t.lcusefunctionalityid <> ";
                    lcQuery += "('" + ldclasslibrary.UseFunctionalityconstant.SEBIMutualFundCreationRedumption + "') ";
                    lcQuery += " AND t.lcSetransactionconfirmationid<>'121030500000007' ";
                }
                // The firm number is bound as the :tcFirmnumber parameter, while the pay-in date
                // is inlined as a literal.
                lcQuery = lcQuery + " AND COALESCE(t.lcnnsepartymemberdpcode,'')=:tcFirmnumber" + " AND t.ltdTransactionDate<=" + lcPayindate + " ";
                lcQuery = lcQuery + " AND t.lnsequencenumber<>" + lnSebifirmidcolumnload + " ";
                lcQuery = lcQuery + " AND t.lnsequencenumber<>" + lnSebiaccidcolumnload + " ";
                lcQuery += " AND COALESCE(t.lcSETransconfirmationStatus,'')<>'REJECTED'";
                lcQuery += " AND COALESCE(t.lcSESettlementStatus,'')<>'CANCELLED'";
                // Uses an ISO DATE literal, so only rows dated on or after tdTodaydate are kept.
                lcQuery = lcQuery + " AND t.tdtransactiondate>=DATE '" + tdTodaydate.ToString("yyyy-MM-dd") + "'";
                // With tnConsiderallsettle = 0, only rows without a settlement id are returned;
                // any other value keeps settled rows too.
                if (tnConsiderallsettle == 0)
                    lcQuery += " AND COALESCE(t.lcsebisettlementId,'')=''";
                // Only rows whose batch number, with NULL read as 0, equals tnBatchnumber are
                // kept, so batch 0 also picks up rows with no batch.
                lcQuery = lcQuery + " AND COALESCE(t.lnbatchnumber,0)=" + tnBatchnumber + " ";
                if (tnIgnoreSebimtfproduct == 1)
                    lcQuery += " AND COALESCE(t.lcinstrumentgrouptype,'')<>'MTF'";
                // Second branch from the transfer-file view; it pads the columns it lacks with ''
                // or 0 so the UNION lines up. UNION also removes rows that are identical across
                // both branches.
                lcQuery += " UNION SELECT 0,";
                lcQuery += "DUR.RJDATE tdtransactiondate,";
                lcQuery += "DUR.RJDATE tdordervaliddate,";
                lcQuery += "'' lcnnsepartymemberdpcode,'' lcsecondnpartymemberdpcode,";
                lcQuery += "'' lcnnseproadelId,'' lcnsetransactiontype,";
                lcQuery += "'' lcnnseinstrumenttype,";
                lcQuery += "'' lcsecuritysymbol,0 lnsequencenumber,'' lcinstrumentgrouptype,";
                lcQuery += "'' lcbenefitiaryaccountnumber,'' lcnnsebeneficiarydpcode,'' lcsebiconfirmationstatus,";
                lcQuery += "'' lcsebisettlementstatus,";
                lcQuery += "CASE WHEN COALESCE(pa.LVFIRMNUMBER,'')<>''";
                lcQuery += " THEN pa.lcpartyfirmid ELSE NVL(DUR.OUROWNFIRM,DUR.CLTDPID) END lcnsebibrokerpartyfirmid,";
                lcQuery += "CASE WHEN COALESCE(pa.LVFIRMNUMBER,'')<>''";
                lcQuery += " THEN lcpartyaccountid ELSE DUR.CLTDPAC END lcnsebibrokerpartyaccountid,";
                lcQuery += "CASE WHEN COALESCE(pa.LVFIRMNUMBER,'')<>''";
                lcQuery += " THEN pa.lcpartyfirmid ELSE DUR.CPARTY_DDPID END lcnsebifirmid,";
                lcQuery += "CASE WHEN COALESCE(pa.LVFIRMNUMBER,'')<>''";
                lcQuery += " THEN pa.lcpartyaccountid ELSE DUR.CPARTY_DDPAC END lcnsebiaccountid,";
                lcQuery += "DUR.REASONCODE lnsebirejectreasoncode,";
                // FETCH FIRST 1 ROWS ONLY keeps this scalar subquery to at most one row, so
                // several matching reason-master rows cannot make it fail.
                lcQuery += " (SELECT RM.RECREJECTIONREASONCODE FROM SETT_MST_VW_REJECTREASONMASTER RM WHERE RM.RECREJECTIONREASONCODE = DUR.REASONCODE FETCH FIRST 1 ROWS ONLY) lcsebirejectreasoncode,";
                lcQuery += " '' lcbankname,";
                lcQuery += " '' lcaccountnumber,'' lcIfsccode,'' lcRelationshipwithowner,LUSTMPMODIFIEDDATE TDLastmodifieddate,";
                lcQuery += "DUR.QTY lnTotalQuantity,'' lcsebisettlementId,";
                lcQuery += "'' LCTRANSCONFIRMATIONID,NULL LTDSETTLEDDATE,'' LCSETTLEMENTID,";
                lcQuery += " '' LCTRANSACTIONID,'' BENEFSETTLOR,'' lcsettlor,";
                lcQuery += "DUR.RJDATE tdTransactionExecutionTime";
                lcQuery += " FROM sett_mst_vw_transferfiles dur";
                lcQuery += " LEFT JOIN sett_mst_thirdpartyclearingfirm pa ";
                lcQuery += " ON dur.cpartyid=pa.lcpartyaccountid WHERE DUR.ACTION_CODE IN('R','I') and DUR.tYPE='B' and dmltype not in ('D') ";
                // The ordering groups rows by broker party account, then order date and sequence
                // number, for whoever reads the table in order.
                lcQuery += ")T ORDER BY lcnsebibrokerpartyaccountid,tdordervaliddate,lnsequencenumber,lcbenefitiaryaccountnumber,lcnnsebeneficiarydpcode";

                OracleDataAdapter loDataadapter = new OracleDataAdapter(lcQuery, loldclasslibrary.gcConn);
                // A null gcFirmnumber is sent as DBNull.
                loDataadapter.SelectCommand.Parameters.Add(new OracleParameter("tcFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                // The adapter is stored on the shared library object before Fill, so other code
                // can reach it after this call.
                loldclasslibrary.moDataadapter = loDataadapter;
                loldclasslibrary.moDataadapter.Fill(lodata);
                // An empty result is an error only when settled rows are excluded; with
                // tnConsiderallsettle other than 0, an empty table is returned.
                if (lodata.Rows.Count == 0 && tnConsiderallsettle==0)
                {
                    loldclasslibrary.gcErrormessage = "No Option Files to Process";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // gcErrormessage doubles as a status field on success, for example "No. of Rows
                // :12".
                loldclasslibrary.gcErrormessage = "No. of Rows :" + lodata.Rows.Count.ToString();
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return lodata;
            }
            catch (Exception loEx)
            {
                // The line number stays 0 unless the stack trace ends with ":line" followed by
                // digits.
                Int32 lnErrorLineNumber = Convert.ToInt32(0);
                if (Regex.IsMatch(loEx.StackTrace, @":line \d+$"))
                {
                    if (Regex.Match(loEx.StackTrace, @":line \d+$").Index > 0)
                    {
                        lnErrorLineNumber = Convert.ToInt32((loEx.StackTrace.Substring(loEx.StackTrace.LastIndexOf(":line") + 6)));
                    }
                }
                loldclasslibrary.gcErrormessage = @"Error: -" + loEx.Message + System.Environment.NewLine + " <" + MethodBase.GetCurrentMethod().Name + "> at Error Line Number : " + lnErrorLineNumber;           
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();

                // The query text built so far goes into the log, so a failure during Fill records
                // the exact SQL that was sent.
                loldclasslibrary.WriteToErrorLog("Query", loEx.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, "", lcQuery);
                return null;
            }
        }
    }
}
