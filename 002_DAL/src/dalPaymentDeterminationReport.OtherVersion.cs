/*
 * Wraps a payment-release report workflow for one user. The constructor opens a database session
 * on a shared library object, and the public methods hand that object to external risk and funds
 * components, then check its error text. Paytoreleasenormal builds the report DataSet and also
 * writes it, with its schema, to a uniquely named XML file under the download path.
 * Paytoreleasesave posts the release and, when filtered, prunes pending payments, while
 * lastchequeno looks up a cheque number. Errors from the external calls arrive only through the
 * shared object's gcErrormessage and are turned into exceptions here, whereas UpdatePayPending
 * reports failure by returning false with the message set on the object it is given.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web.Security;

namespace DAL
{
    /// <summary>
    /// Holds one user's session state for the report calls. The constructor and the filtered branch
    /// of Paytoreleasesave are the only places that call DBConnection.Initconnection, and every
    /// public method except UpdatePayPending passes the shared object to DBConnection.Kill when it
    /// finishes.
    /// </summary>
    public class dalPaymentDeterminationReport
    {
        #region Decelaration
        /// <summary>
        /// Copied from the shared library object after each external call and tested with
        /// ErrorHelper.HasError; a non-empty value becomes the message of the thrown exception.
        /// </summary>
        string gcErrormessage = "";
        /// <summary>
        /// Shared session object: created and connected in the constructor, passed into every
        /// external call as the channel for its errors, and passed to DBConnection.Kill when a
        /// public method finishes.
        /// </summary>
        Ldcommon.ldclasslibrary mobjLdcommon = null;
        /// <summary>
        /// Kept so that option history can be recorded, and the connection reopened, for the same
        /// user later.
        /// </summary>
        modUser currUser = null;
        #endregion
        #region Constructor
        public dalPaymentDeterminationReport(Model.modUser currUser)
        {
            mobjLdcommon = new Ldcommon.ldclasslibrary();
            #region Database Connection
            this.currUser = currUser;
            // The returned role string is not used; the call matters for the connection it sets up
            // on mobjLdcommon.
            string Userrole = DBConnection.Initconnection(currUser, mobjLdcommon, "");

            #endregion
        }
        #endregion

        /// <summary>
        /// Delegates the whole computation to riskinfo.Paytoreleasenormal, passing the shared
        /// object for errors plus two fresh library objects. It then records the run in option
        /// history under code 1505 and saves a copy of the result as XML before returning it.
        /// </summary>
        public DataSet Paytoreleasenormal(String tcBackend, int tnDatasessionid, String tcDbfalias,
            double tnHaircut, DateTime tdStartdate, double tnlosspercentage,  double tnProfitpercentage,
            int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate,
            String tcMainstring, String tcSubstring, Boolean tlCategoryclient,
            int tnIgnorespan, int tnClearbalance,  double tnOssalesper, int tnClearStocks, string tcFirmFilter,
            String tcExchangeFilter, String tcDatacriteria, String tcFirmnumber, int tnBalancemargin, int tnProductgroup,
            int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd,
            int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff,
            String tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber,
            double tnSchemeper,int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, 
            double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, 
            int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnRtgsgeneratechequeno,
            string tcRtgsseries, string tcBankvouchxmlfile, int tnExcludepoa, string tcPaytrfxmlfile, string tcPayxmlfile, 
            int tnOnlyIntraday, int tnSpanchargecode, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, 
            int tnIgnorePoabenefitflag, int tnTransfermodeclearance, int tnIgnoreAdhoc, int tnIgnorecusaaccount, int tnage, 
            int tnIgnoreNriclient, int tnIgnorePOAValuation, int tnDeducttodayqty)
        {
            try
            {
                DataSet dsResult = new DataSet();
                dalvezo.rel mobjRellib = new dalvezo.rel();
                riskdetails.riskinfo objRiskinfo = new riskdetails.riskinfo();
                Ldcommon.ldclasslibrary mobjAlderia = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary mobjLdmasters = new Ldcommon.ldclasslibrary();
                
                #region Formula
                // Whatever exchange filter the caller sends is cleared, so the risk component
                // always receives an empty string for it.
                tcExchangeFilter = "";
                #endregion
                dsResult = objRiskinfo.Paytoreleasenormal(tcBackend, tnDatasessionid, tcDbfalias,
                    tnHaircut, tdStartdate, tnlosspercentage,  tnProfitpercentage, tnExcludevb, tnAngleselection, 
                    tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance,
                     tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber,
                    tnBalancemargin, tnProductgroup, mobjLdcommon, tnLoginfirm, tcSeries, tnClitypeusd, tnProdtypeusd,
                    tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo,
                    tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper, 
                    tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket,
                    tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter, tnIgnoremaxlogic, 
                    tnRtgsgeneratechequeno, tcBankvouchxmlfile, tcRtgsseries, tnExcludepoa, mobjAlderia, mobjLdmasters, tcPayxmlfile, 
                    tcPaytrfxmlfile, tnOnlyIntraday, tnSpanchargecode, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate , 
                    tnIgnorePoabenefitflag, tnTransfermodeclearance, tnIgnoreAdhoc, tnIgnorecusaaccount, tnage, 
                    tnIgnoreNriclient, tnIgnorePOAValuation, tnDeducttodayqty);
                // The risk component reports failure only through the shared object's error text,
                // so this check must run before the result is used; otherwise a failed run would
                // be logged and written to disk as if it had succeeded.
                gcErrormessage = mobjLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                // Reached only after a successful run; the as-on date is written in dd/MM/yyyy
                // form.
                new dalLDClassLibrary(currUser).OptionHistory("Report", "Pay to release normal AsondDt: " + tdStartdate.ToString("dd/MM/yyyy"), 1505, "Generate", "", "", 0, true);
                // Each run gets a new GUID file name, so repeated runs never overwrite an earlier
                // export; the backslash joins the name to the download folder.
                string filename = string.Format("{0}\\" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                // WriteSchema stores the table definitions with the data, so the file can be read
                // back into a DataSet with the same column types.
                dsResult.WriteXml(filename, System.Data.XmlWriteMode.WriteSchema);
                return dsResult;
            }
            finally
            {
                // Runs whether the report succeeds or throws, so the session opened by the
                // constructor is handed to Kill even after an error.
                DBConnection.Kill(mobjLdcommon);
            }
        }

        /// <summary>
        /// Asks the funds component for the last cheque number of an account type, cash/bank code,
        /// series and voucher, using the shared object for errors.
        /// </summary>
        public String lastchequeno(String tcAccounttype, String tcCashbankcode, String tcSeriescode, int tnVoucherno)
        {
            try
            {
                fundssecuritiesflush.fundssecurities objFundssecurities = new fundssecuritiesflush.fundssecurities();
                string Lastchequeno = string.Empty;
                Lastchequeno = objFundssecurities.lastchequeno(tcAccounttype, tcCashbankcode, tcSeriescode, tnVoucherno, mobjLdcommon);
                gcErrormessage = mobjLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                // A blank answer and the literal "0" both mean no cheque number and both come back
                // as an empty string, so callers need only test for empty.
                if (String.IsNullOrWhiteSpace(Lastchequeno) || Lastchequeno == "0")
                    Lastchequeno = "";
                return Lastchequeno;
            }
            finally
            {
                DBConnection.Kill(mobjLdcommon);
            }
        }
        
        
        /// <summary>
        /// Posts the release through riskinfo.Paytoreleasesave, which sets the out parameter
        /// tcPaymentexportfile. When tbFiltered is set, a second step then runs on the
        /// pending-payment file, and that step's result replaces the return value.
        /// </summary>
        public bool Paytoreleasesave(string tcPayxmlfile, string tcPayformulaxmlfile, string tcPaytrfxmlfile, String tcFilepath, String tcExchangecode,
            DateTime tdVoucherdate, String tcNarrationline1, String tcNarrationline2, String tcNarrationline3, String tcNarrationline4, 
            out String tcPaymentexportfile, int tnRtgsgeneratechequeno, int tnUseCommonsequence, int tnPurpose, Boolean tbFiltered,
            String tcPaypendingfile)
        {
            try
            {
                bool lReturn = false;
                riskdetails.riskinfo objRiskinfo = new riskdetails.riskinfo();
                // Logs today's date and the voucher date, both raw and as dd/MM/yyyy, through the
                // error log before anything is saved.
                mobjLdcommon.WriteToErrorLog("Payment release", "" + DateTime.Today.ToString(), tdVoucherdate.ToString(),
                    DateTime.Today.ToString("dd/MM/yyyy"), tdVoucherdate.ToString("dd/MM/yyyy"), "");
                lReturn = objRiskinfo.Paytoreleasesave(tcPaytrfxmlfile, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), mobjLdcommon, tcPayformulaxmlfile, tcPayxmlfile, tcFilepath, tcExchangecode, tdVoucherdate, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, out tcPaymentexportfile,
                    tnRtgsgeneratechequeno, tnUseCommonsequence, tnPurpose);
                gcErrormessage = mobjLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                // Written only after the save reported no error.
                new dalLDClassLibrary(currUser).OptionHistory("Report", "Pay to release normal AsondDt: " + tdVoucherdate.ToString("dd/MM/yyyy"), 1505, "Generate", "", "", 0, true);
                // The filtered path opens the connection again on mobjLdcommon before the pending
                // update, then checks errors the same way. A false from that step is returned even
                // if the save itself returned true.
                if (tbFiltered)
                {
                    string Userrole = DBConnection.Initconnection(currUser, mobjLdcommon, "");
                    lReturn = objRiskinfo.UpdatePayPending(mobjLdcommon, tcPaypendingfile);
                    gcErrormessage = mobjLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                }
                return lReturn;
            }
            finally
            {
                DBConnection.Kill(mobjLdcommon);
            }
        }
        
        /// <summary>
        /// Keeps only the rows listed in the given XML file in the firm's paypending table and
        /// deletes all others, in one transaction on the caller's open connection. It needs an open
        /// connection and a 64-bit process, and it reports failure through a false return and
        /// gcErrormessage rather than by throwing to the caller.
        /// </summary>
        public bool UpdatePayPending(Ldcommon.ldclasslibrary loLdcommon, string tcPaypendingfile)
        {
            string lsSql = "";
            DataTable loPaypending = new DataTable();
            Oracle.ManagedDataAccess.Client.OracleTransaction loTrans = null;
            try
            {
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection is closed";
                    return false;
                }
                // A 32-bit process on a 64-bit system is refused before any file or database work,
                // and the open connection is closed first.
                if ((System.Environment.Is64BitOperatingSystem) && (!System.Environment.Is64BitProcess))
                {
                    loLdcommon.gcErrormessage = "Your PC has 64 bit operating system check with your vendor or IT support for 64 bit version of NetAngel";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // The file must hold a table with cashbankcode, voucherno and voucherdt columns; a
                // missing column or an unconvertible value throws and lands in the catch below.
                loPaypending.ReadXml(tcPaypendingfile);
                List<string> tccashbankcode = new List<string>();
                List<long> tnvoucherno = new List<long>();
                List<DateTime> tdvoucherdt = new List<DateTime>();

                // Splits each row into three parallel lists, so index i in every list describes
                // the same voucher.
                for (int i = 0; i <= loPaypending.Rows.Count - 1; i++)
                {
                    tccashbankcode.Add(Convert.ToString(loPaypending.Rows[i]["cashbankcode"]));
                    tnvoucherno.Add(Convert.ToInt64(loPaypending.Rows[i]["voucherno"]));
                    tdvoucherdt.Add(Convert.ToDateTime(loPaypending.Rows[i]["voucherdt"]));
                }

                Oracle.ManagedDataAccess.Client.OracleCommand cmd = loLdcommon.gcConn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // All deletes run in this transaction, so either every unlisted row is removed or,
                // on failure, the rollback below leaves the table as it was.
                loTrans = loLdcommon.gcConn.BeginTransaction();
                cmd.Transaction = loTrans;
                // For each paypending row, the block scans the bound arrays for an entry with the
                // same cash/bank code, voucher number and voucher date, and deletes the row by
                // rowid only when no match is found. Example: if the file lists only (B01, 101,
                // d), a table row (B01, 102, d) finds no match and is deleted, while (B01, 101, d)
                // stays.
                lsSql = "Declare lc pkgvchtrans.tcstringarr := :p_cashbankcode; ln pkgvchtrans.tcnumberarr := :p_voucherno;";
                lsSql = lsSql + " ld pkgvchtrans.tcdatearr := :p_voucherdt; lk boolean; ";
                lsSql = lsSql + "Begin ";
                // The schema name is lbldata followed by the firm number, so the block works on
                // the paypending table of whichever firm the session belongs to.
                lsSql = lsSql + " for r in (select rowid rid, cashbankcode, voucherno, voucherdt from lbldata" + loLdcommon.gcFirmnumber + ".paypending) loop lk := false;";
                lsSql = lsSql + " for i in 1 .. lc.count loop if lc(i) = r.cashbankcode and ln(i) = r.voucherno and ld(i) = r.voucherdt then lk := true; exit; end if; end loop;";
                lsSql = lsSql + " if not lk then delete from lbldata" + loLdcommon.gcFirmnumber + ".paypending T where T.rowid = r.rid; end if;";
                lsSql = lsSql + " end loop; end; ";
                cmd.CommandText = lsSql;
                cmd.CommandType = System.Data.CommandType.Text;
                // BindByName matches the :p_ names in the block to the parameters by name rather
                // than by position.
                cmd.BindByName = true;
                // Each of the three parameters carries one PL/SQL array holding one entry
                // per selected row, and all three must have this same length.
                int lnCount = Convert.ToInt32(tccashbankcode.Count());
                Oracle.ManagedDataAccess.Client.OracleParameter p_cashbankcode = new Oracle.ManagedDataAccess.Client.OracleParameter("p_cashbankcode", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter p_voucherno = new Oracle.ManagedDataAccess.Client.OracleParameter("p_voucherno", Oracle.ManagedDataAccess.Client.OracleDbType.Decimal, System.Data.ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter p_voucherdt = new Oracle.ManagedDataAccess.Client.OracleParameter("p_voucherdt", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
                // Associative-array binding lets the anonymous block receive each whole list and
                // index it from 1 to lc.count.
                p_cashbankcode.CollectionType = Oracle.ManagedDataAccess.Client.OracleCollectionType.PLSQLAssociativeArray;
                p_voucherno.CollectionType = Oracle.ManagedDataAccess.Client.OracleCollectionType.PLSQLAssociativeArray;
                p_voucherdt.CollectionType = Oracle.ManagedDataAccess.Client.OracleCollectionType.PLSQLAssociativeArray;
                // On an array parameter, Size is the element count, so all three take the number
                // of rows read from the file.
                p_cashbankcode.Size = lnCount;
                p_voucherno.Size = lnCount;
                p_voucherdt.Size = lnCount;
                // Gives every code element a bind size of 10, matching the Char size declared for
                // this parameter.
                p_cashbankcode.ArrayBindSize = Enumerable.Repeat(10, lnCount).ToArray();
                p_cashbankcode.Value = tccashbankcode.ToArray();
                p_voucherno.Value = tnvoucherno.ToArray();
                p_voucherdt.Value = tdvoucherdt.ToArray();
                cmd.Parameters.Clear();
                cmd.Parameters.Add(p_cashbankcode);
                cmd.Parameters.Add(p_voucherno);
                cmd.Parameters.Add(p_voucherdt);
                int i1 = cmd.ExecuteNonQuery();
                // Reached only when the block ran without error; the method then reports success.
                loTrans.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // Takes the text after the first " line " in the stack trace so the message can
                // point at where the failure happened; without such text, the suffix stays empty.
                string lsLineNo = string.Empty;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, " line "))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, " line ").Index > 0)
                    {
                        lsLineNo = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(" line ", 0) + 6));
                    }
                }
                // The caller learns of the failure only from this message and the false return.
                loLdcommon.gcErrormessage = "Error #: " + ex.Message + System.Environment.NewLine + " Method Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " @" + lsLineNo;
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lsSql);
                // loTrans is still null when the failure happened before BeginTransaction, for
                // example while reading the XML file, so there is nothing to roll back then.
                if (loTrans != null)
                {
                    loTrans.Rollback();
                }
                // After any failure, the caller's connection is left closed.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return false;
            }
        }
    }
}
