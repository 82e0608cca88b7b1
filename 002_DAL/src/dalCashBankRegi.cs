/*
 * Loads cash/bank register details and summaries, builds SQL text for bank reconciliation updates,
 * and uploads files to a server. The constructor opens a connection on a shared ldclasslibrary
 * object, and every operation reports errors through that object's gcErrormessage. Both query
 * methods can switch the user's financial year to an earlier one before querying, then set the
 * year back on the user and on the library object. Both also release the connection in a finally
 * block. The three update methods only return SQL strings, scoped by the user's firm number and
 * the first four characters of the financial year, for a caller to run.
 */
using ftpservertransfer;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using cashandjournal;
using System.Collections.Generic;
using cashbankdetails;




namespace DAL
{
    public partial class dalCashBankRegi
    {
        #region Member variables
        private Database db;
        private string errstr;
        private Model.modUser CurrUserObj;
        Ldcommon.ldclasslibrary objldclass = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Initconnection's result is ignored, and connection problems surface later through
        /// gcErrormessage.
        /// </summary>
        public dalCashBankRegi(modUser vCurrUserObj)
        {
            objldclass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string ErrorMessage = DBConnection.Initconnection(CurrUserObj, objldclass);
        }
        #endregion

        /// <summary>
        /// Delegates to cashjournal.getcashbankdetails with the shared library object. The XML
        /// file, DOS file, copies and text file name parameters are not used here.
        /// </summary>
        public DataSet getcashbankdetails(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, string tcStartchequeno, string tcEndchequeno, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,string p_XmlFileName, string lcDosFileName, int tnCopies, string ctxtFileName, string PreFinancialYear)
        {
            DataSet DataynNumVal = null;
            try {
            Ldcommon.ldclasslibrary objaddonlibrary = new Ldcommon.ldclasslibrary();
            cashjournal objldclasslibrary = new cashjournal();
            string tempFinancialYear = CurrUserObj.FinancialYear;
            // The connection is re-initialised only when PreFinancialYear is non-blank and differs
            // from the user's current year.
            if (!string.IsNullOrWhiteSpace(PreFinancialYear) && (PreFinancialYear != CurrUserObj.FinancialYear))
            {
                //swap the financial year to get records and then swap back to pass the correct financial year to method.
                string DataString = CurrUserObj.DataString;
                CurrUserObj.FinancialYear = PreFinancialYear;
                string ErrorMessage = DBConnection.Initconnection(CurrUserObj, objldclass);
            }

                DataynNumVal = objldclasslibrary.getcashbankdetails(tcCashbankcode, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tcStartchequeno, tcEndchequeno, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, objldclass, 1);

            // Both the library object and the user are set back to the year captured before the
            // swap, so later SQL built from CurrUserObj uses the user's own year.
            objldclass.gcFinancialyear = tempFinancialYear;
            //swap back to current financial year
            CurrUserObj.FinancialYear = tempFinancialYear;

            // Errors from the query come back in gcErrormessage and are rethrown as a plain
            // Exception.
            errstr = objldclass.gcErrormessage;
            if (ErrorHelper.HasError(errstr))
            {
                throw new Exception(errstr);
            }
            return DataynNumVal;
            }
            finally {
            // The connection is released whether the query succeeds or throws.
            DBConnection.Kill(objldclass);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside one quoted SQL literal, for example
        /// A'B becomes A''B. A null input stays null.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region UpdateCashrpmainLedger
        /// <summary>
        /// Returns SQL text and does not execute it. For the CASHRPMAIN row with the given document
        /// number, BANKRECON becomes 'X' only when ENTRYTYPE equals lnBankreco. Otherwise BANKRECON
        /// keeps its value.
        /// </summary>
        public string UpdateCashrpmainLedger(string lnBankreco, string Jvnumchk)
        {
            string updateRecdetail = string.Empty;
            updateRecdetail += " UPDATE CASHRPMAIN SET ";
            updateRecdetail += " BANKRECON=";
            updateRecdetail = updateRecdetail + " CASE WHEN CASHRPMAIN.ENTRYTYPE='" + SqlValue(lnBankreco) + "' THEN 'X' ELSE BANKRECON END";
            updateRecdetail =updateRecdetail+" WHERE FIRMNUMBER='" + CurrUserObj.FirmNumber + "' AND DOCUMENTNUMBER='" +SqlValue(Jvnumchk) + "' ";
            // Substring(0, 4) needs a year string of at least four characters, and only those four
            // are compared.
            updateRecdetail = updateRecdetail + " AND FINANCIALYEAR='" + CurrUserObj.FinancialYear.Substring(0, 4) +  "';";
            return updateRecdetail;
        }
        #endregion
        #region UpdateLager
        /// <summary>
        /// Same statement as UpdateCashrpmainLedger, but aimed at LEDGERMAIN.
        /// </summary>
        public string UpdateLager(string lnBankreco, string Jvnumchk)
        {
            string updateLedgerdetail = string.Empty;
            updateLedgerdetail+=" UPDATE LEDGERMAIN SET ";
            updateLedgerdetail=updateLedgerdetail+" BANKRECON=";
            updateLedgerdetail = updateLedgerdetail + " CASE WHEN LEDGERMAIN.ENTRYTYPE='" + SqlValue(lnBankreco) + "' THEN 'X' ELSE BANKRECON END";
            updateLedgerdetail = updateLedgerdetail + " WHERE FIRMNUMBER='" + CurrUserObj.FirmNumber + "' AND DOCUMENTNUMBER='" + SqlValue(Jvnumchk) + "' ";
            updateLedgerdetail = updateLedgerdetail + " AND FINANCIALYEAR='" + CurrUserObj.FinancialYear.Substring(0, 4) + "';";
            return updateLedgerdetail;
        }
        #endregion

        #region UpdateCashpmainElsePart
        /// <summary>
        /// For the matching CASHRPMAIN row, BANKRECON is cleared to an empty string when
        /// RCBANKRECON is 'X'. Otherwise BANKRECON is copied from RCBANKRECON.
        /// </summary>
        public string UpdateCashpmainElsePart(string Jvnumchk)
        {
            string updateRecdetail  =string.Empty;
            updateRecdetail+=" UPDATE CASHRPMAIN SET ";
            updateRecdetail=updateRecdetail+" BANKRECON=";
            updateRecdetail=updateRecdetail+" (CASE WHEN RCBANKRECON='X' THEN '' ELSE RCBANKRECON END)" ;
            updateRecdetail=updateRecdetail+" WHERE FIRMNUMBER='" + CurrUserObj.FirmNumber + "' AND DOCUMENTNUMBER='"+ SqlValue(Jvnumchk) + "' ";
            updateRecdetail = updateRecdetail + " AND FINANCIALYEAR='" + CurrUserObj.FinancialYear.Substring(0, 4) + "';";
            return updateRecdetail;
        }
        #endregion

        #region UploadDataServer
        /// <summary>
        /// The upload reports failure through gcErrormessage, which is turned into an exception.
        /// </summary>
        public void UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try {
                WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, objldclass);
                
                errstr = objldclass.gcErrormessage;
                if (ErrorHelper.HasError(errstr)) {
                    throw new Exception(errstr);
                }
            }
            catch (Exception ex) {
                // Rewraps only the message, so the original exception type and stack trace are not
                // kept.
                throw new Exception(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Builds the cash/bank summary through cashbank.getCashbanksummary, using the same
        /// financial-year swap as getcashbankdetails.
        /// </summary>
        public System.Data.DataTable RefreshCBankSmary(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnAngleSelection, int tnDataSessId, string tcBackend, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear)
        {
            System.Data.DataTable refreshRs = null;
            List<GetCashBankDetail> tmpclsGetDsnoFields = new List<GetCashBankDetail>();
            try {
                string tempFinancialYear = CurrUserObj.FinancialYear;
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && (PreFinancialYear != CurrUserObj.FinancialYear)) {
                    //swap the financial year to get records and then swap back to pass the correct financial year to method.
                    string DataString = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string ErrorMessage = DBConnection.Initconnection(CurrUserObj, objldclass);
                }
                cashbank objldclasslibrary = new cashbank();
                refreshRs = objldclasslibrary.getCashbanksummary(tcCashbankcode, tdStartdate, tdEnddate, tnAngleSelection, tnDataSessId, tcBackend, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, objldclass);

                // The error is read before the year is restored, and it is thrown only after both
                // the library object and the user are back on the original year.
                errstr = objldclass.gcErrormessage;
                objldclass.gcFinancialyear = tempFinancialYear;
                //swap back to current financial year
                CurrUserObj.FinancialYear = tempFinancialYear;
                if (ErrorHelper.HasError(errstr)) {
                    throw new Exception(errstr);
                }
                return refreshRs;
            }
            finally {
            // Releases the connection even when the summary call or the error check throws.
            DBConnection.Kill(objldclass);
            }
        }
    }
}
