/*
 * Builds and runs one Oracle query that lists margin-allowed clients with their summed DATAIEOD
 * amount for the current financial year, and stores the result in dsDataset. Odclientzeromaster
 * first checks that gcConn is open and that a 64-bit OS is not running a 32-bit process. It then
 * builds firm and voucher-type filter fragments as text and splices them into the SQL. Status and
 * errors come back through loLdcommon.gcErrormessage rather than a return value, so callers read
 * that field after the call. On success gcConn is left as it was; on any exception the error is
 * logged and gcConn is closed.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data.OleDb;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class DALFtOdinMarginUpload:DalDispose
    {
        /// <summary>
        /// Holds the table from the last successful Odclientzeromaster call. It is assigned only
        /// after Fill completes, so a call that fails leaves the previous result in place.
        /// </summary>
        private System.Data.DataTable dsDataset;
        /// <summary>
        /// tcFirmFilter is a comma-separated list of firm numbers that may contain the token
        /// &lt;ALL&gt;. tnLoginFirm decides whether that list or the login firm is used.
        /// tnIgnoreinactiveclient and tnIpaddressfile switch optional query parts when set to 1.
        /// </summary>
        public void Odclientzeromaster(string tcFirmFilter, Ldcommon.ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcPeriodicityselected, int tnLoginFirm,int tnIgnoreinactiveclient,int tnIpaddressfile)
        {
            // Declared before the try so the catch block can pass the SQL text built so far to the
            // error log.
            string lcSqlstring = string.Empty;
            try
            {
                // Returns with only gcErrormessage set; dsDataset is not touched.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Database connection is not open.";
                    return;
                }
                // A 64-bit OS running a 32-bit process is rejected, and gcConn is closed before
                // returning.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {

                    loLdcommon.gcErrormessage = "This OS is 64 Bit and Program is 32 Bit, Compile Program in Platform Target as x64 and Retry.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return;

                }

                string lcBegtrtype = string.Empty;
                string lcAgedtrtype = string.Empty;
                string lcMscbil = string.Empty;
                string lcDatafidalcmf = string.Empty;
                string lcMscapt = string.Empty;
                string lcDatalcuad = string.Empty;
                string lcMscptn = string.Empty;
                string lcFirmcode = string.Empty;
                string lcPeriodcondition = string.Empty;
                // Every fragment gets an IN clause on firm number. With a non-empty filter and
                // tnLoginFirm 0 the caller's list is used; otherwise the login firm in
                // gcFirmnumber is used. <ALL> is replaced by the column itself, so "1,<ALL>" gives
                // " and nvl(firm_no,0) in(1,nvl(firm_no,0))", which matches every row because nvl
                // never yields null.
                if (tcFirmFilter.Trim() != String.Empty)
                {
                    if (tnLoginFirm == 0)
                    {
                        // Only this fragment uses firm_no; the others name the column firmnumber.
                        lcFirmcode = lcFirmcode + " and nvl(firm_no,0) in(" + tcFirmFilter.Replace("<ALL>", "nvl(firm_no,0)") + ")";
                        lcAgedtrtype = lcAgedtrtype + " and nvl(firmnumber,0) in(" + tcFirmFilter.Replace("<ALL>", "nvl(firmnumber,0)") + ")";
                        lcBegtrtype = lcBegtrtype + " and nvl(firmnumber,0) in(" + tcFirmFilter.Replace("<ALL>", "nvl(firmnumber,0)") + ")";
                        lcMscbil = lcMscbil + " and nvl(firmnumber,0) in(" + tcFirmFilter.Replace("<ALL>", "nvl(firmnumber,0)") + ")";
                        lcDatafidalcmf = lcDatafidalcmf + " and nvl(firmnumber,0) in(" + tcFirmFilter.Replace("<ALL>", "nvl(firmnumber,0)") + ")";
                        lcMscapt = lcMscapt + " and nvl(firmnumber,0) in(" + tcFirmFilter.Replace("<ALL>", "nvl(firmnumber,0)") + ")";
                        lcDatalcuad = lcDatalcuad + " and nvl(firmnumber,0) in(" + tcFirmFilter.Replace("<ALL>", "nvl(firmnumber,0)") + ")";
                        lcMscptn = lcMscptn + " and nvl(firmnumber,0) in(" + tcFirmFilter.Replace("<ALL>", "nvl(firmnumber,0)") + ")";
                    }



                    else
                    {
                        lcFirmcode = lcFirmcode + " and nvl(firm_no,0) in(" + loLdcommon.gcFirmnumber + ")";
                        lcAgedtrtype = lcAgedtrtype + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                        lcBegtrtype = lcBegtrtype + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                        lcMscbil = lcMscbil + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                        lcDatafidalcmf = lcDatafidalcmf + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                        lcMscapt = lcMscapt + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                        lcDatalcuad = lcDatalcuad + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                        lcMscptn = lcMscptn + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";


                    }
                }
                else
                {
                    lcFirmcode = lcFirmcode + " and nvl(firm_no,0) in(" + loLdcommon.gcFirmnumber + ")";
                    lcAgedtrtype = lcAgedtrtype + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                    lcBegtrtype = lcBegtrtype + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                    lcMscbil = lcMscbil + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                    lcDatafidalcmf = lcDatafidalcmf + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                    lcMscapt = lcMscapt + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                    lcDatalcuad = lcDatalcuad + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";
                    lcMscptn = lcMscptn + " and nvl(firmnumber,0) in(" + loLdcommon.gcFirmnumber + ")";

                }
                // Example: "'A','<ALL>'" becomes " and voucher_type in ('A','FT') ". A null or
                // empty selection adds no voucher-type condition.
                if (!string.IsNullOrEmpty(tcPeriodicityselected))
                {
                    lcPeriodcondition = " and voucher_type in (" + tcPeriodicityselected.Replace("<ALL>", "'FT'") + ") ";
                }
               
                System.Data.DataTable loDatatable = new System.Data.DataTable();
                lcSqlstring = string.Empty;
                // The GROUP BY below keeps firm, bill group and client columns, so each client
                // yields one row, and sum(amount) over its joined DATAIEOD rows becomes openbal.
                lcSqlstring += " SELECT    MSCBSE.FIRM_NO,MSCONG.COMPANY_CODE ClMargin_code,MSCONG.COMPANY_NAME ClMargin_name,MSCBSE.BSE_CLIENTID sett_no,";
                lcSqlstring += " MSCBSE.BSE_CLIENTID client_code,MSCBSE.BSE_CLIENTID cl_code,MSCBSE.CLIENT_NAME1 cl_name ,MSCBSE.BILL_GR BILLGR_GRP_CODE,";
                lcSqlstring += " MSCBGR.BILL_GR_NAME GROUP_NAME,MSCONG.ACNT_GROUP typetype,MSCBSE.BSE_CLIENTID clientcode,sum(amount) openbal,trunc(sysdate) as entryDate,";
                // ACCTYP comes from the database function FN_ACT_MARGIN_CLTYPE, called per client
                // with today's date.
                lcSqlstring += "  FN_ACT_MARGIN_CLTYPE(MSCBSE.BSE_CLIENTID,trunc(sysdate)) ACCTYP ";
                // From here the select list adds constant literal columns, so every row carries
                // the same values in them.
                lcSqlstring += "  ,0 as MGT_expiry_limit,NULL as addr1,NULL as addr2,NULL as addr3,null as city,null as state,null as country,0 as pincode,123 as PhoneNo,'3234234' as FaxNo,   ";
                lcSqlstring += "  \'test\' as ContactPerson,\'test\' as email , \'test\' as ConsultantClientCode,\'test\' as ConsultantCompanyShortName,0 cancel_form,";
                lcSqlstring += "  0 as start_date,0 as end_date,0 as start_time,0 as end_time,0 as settflag,0 as filler1,0 as filler2,'test' as filler3,'test' as filler4,0 as filler5 ";
                // The tables are joined in the WHERE clause: client to company by bill group, bill
                // group to its name table, and DATAIEOD by client code.
                lcSqlstring += "  FROM  MSCBSE,MSCONG,MSCBGR,DATAIEOD  ";
                lcSqlstring += "  WHERE  MSCBSE.BILL_GR=MSCONG.COMPANY_CODE ";
                lcSqlstring += "  AND MSCBGR.BILL_GR_CODE = MSCBSE.BILL_GR ";
                lcSqlstring += "  AND DATAIEOD.CL_CODE = MSCBSE.BSE_CLIENTID ";
                lcSqlstring += "  AND (ANNEX_FORM_D = 1 or STOCK_BROKER = 1)";
                // Keeps only clients with MARGIN_ALLOW 1 and a non-empty drcr_type, then appends
                // the firm and voucher-type fragments built above.
                lcSqlstring += "  AND length(drcr_type)>=1 AND  nvl(MARGIN_ALLOW,0) = 1 " + lcAgedtrtype + " " + lcPeriodcondition;
                lcSqlstring += "  AND 1 = 1 " + lcFirmcode + " ";
                // Limits DATAIEOD rows to the financial year held in gnFinancialyear.
                lcSqlstring += "  AND DATAIEOD.FIN_YEAR = " + loLdcommon.gnFinancialyear.ToString() + " ";
                lcSqlstring += "  AND MSCONG.COMPANY_CODE is not null " + lcMscapt;
                lcSqlstring += "  AND MSCBSE.BSE_CLIENTID is not null " + lcAgedtrtype;

                // With flag 1, the query drops rows with trx_mult 2, client ids containing '$',
                // and status codes starting with I.
                if (tnIgnoreinactiveclient == 1)
                {
                    lcSqlstring += "  and trx_mult != 2 and bse_clientid not like ('%$%') ";
                    lcSqlstring += "  and nvl(status_codes,' ') not like 'I%' ";
                }
                lcSqlstring += "  GROUP BY MSCBSE.FIRM_NO,";
                lcSqlstring += "  MSCONG.COMPANY_CODE ,MSCONG.COMPANY_NAME,MSCBSE.BSE_CLIENTID  ,MSCBSE.BILL_GR ,";
                lcSqlstring += "  MSCBGR.BILL_GR_NAME ,MSCONG.ACNT_GROUP ,MSCBSE.CLIENT_NAME1 ";
                // Flag 1 sorts by firm and then by sett_no, which is the client id; any other
                // value sorts by sett_no alone.
                if (tnIpaddressfile == 1)
                {
                    lcSqlstring += " order by ";
                    lcSqlstring += "MSCBSE.FIRM_NO,sett_no";
                    lcSqlstring += " ";
                }
                else
                {
                    lcSqlstring += " order by ";
                    lcSqlstring += "sett_no";
                    lcSqlstring += " ";
                }

                // The adapter receives the connection string with the password appended, not
                // gcConn itself, so Fill opens and closes its own connection. The adapter is also
                // stored in the shared moDataadapter field on loLdcommon.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn.ConnectionString + ";password=" + loLdcommon.gcPassword);
                loLdcommon.moDataadapter.Fill(loDatatable);
                this.dsDataset = loDatatable;
                // On success gcErrormessage holds a row count rather than an error, e.g. "Master
                // Rows Count : 42".
                loLdcommon.gcErrormessage = "Master Rows Count : " + loDatatable.Rows.Count.ToString();
            }
            catch (Exception ex)
            {
                string stackTrace = string.Empty;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        stackTrace = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error Occurred: " + ex.Message + Environment.NewLine + "Error In Function Name: " + MethodBase.GetCurrentMethod().Name + ". Error Occurred at Line Number: " + stackTrace;
                // Logs under the class name with the login firm and the SQL built so far, then
                // closes gcConn.
                loLdcommon.WriteToErrorLog("DALFtOdinMarginUpload", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "-", lcSqlstring);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }
        }
    }
}
