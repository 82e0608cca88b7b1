/*
 * Runs the cash/bank checker-maker report for a date range and set of branch, zone, region and
 * exchange filters, and returns the result as a DataTable. The constructor opens a connection on a
 * shared ldclasslibrary object. The report method then optionally points that connection at an
 * earlier financial year, records the chosen start date in option history, and delegates the query
 * to cashjournal. Errors come back through the library object's error message and are thrown as
 * exceptions. The user's financial year is restored and the connection is released when the call
 * ends.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using Ldcommon;
using cashandjournal;
namespace DAL
{
    public partial class dalCashBankChkrMaker
    {
        private Database db;
        private string errstr;
        private Model.modUser CurrUserObj;
        ldclasslibrary objldclass = null;
        /// <summary>
        /// The message returned by Initconnection is not checked, so a connection failure only
        /// shows later through gcErrormessage.
        /// </summary>
        public dalCashBankChkrMaker(modUser vCurrUserObj)
        {
            objldclass = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string ErrorMessage = DBConnection.Initconnection(CurrUserObj, objldclass);
        }

        public System.Data.DataTable getCashbankcheckermaker(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,string PreFinancialYear="")
        {
            DataTable dt = null;
            // Captured before any swap so both the success path and the finally block can put the
            // user's year back.
            string tempFinancialYear = CurrUserObj.FinancialYear;
            try {
            // The connection is re-initialised only when PreFinancialYear is non-blank and differs
            // from the current year.
            if (!string.IsNullOrWhiteSpace(PreFinancialYear) && (PreFinancialYear != CurrUserObj.FinancialYear)) {
                    //swap the financial year to get records and then swap back to pass the correct financial year to method.
                string DataString = CurrUserObj.DataString;
                CurrUserObj.FinancialYear = PreFinancialYear;
                string ErrorMessage = DBConnection.Initconnection(CurrUserObj, objldclass);
            }
            //Save options chosen.
            {
                // Only the start date, as dd/MM/yyyy, is saved to option history.
                string q1 = Environment.NewLine + "Start date" + tdStartdate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Cash Bank Register", q1, 1725, "Report", "", "", 0);
            }
            cashjournal objldclasslibrary = new cashjournal();

            dt = objldclasslibrary.getCashbankcheckermaker(tdStartdate, tdEnddate, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, objldclass);
            objldclass.gcFinancialyear = tempFinancialYear;
            //swap back to current financial year
            CurrUserObj.FinancialYear = tempFinancialYear;
            // cashjournal reports failure through objldclass rather than by throwing.
            errstr = objldclass.gcErrormessage;
            if (ErrorHelper.HasError(errstr)) {
                throw new Exception(errstr);
            }
            return dt;
            }
            finally {
            // Runs even when an exception is thrown, so the caller's modUser never keeps the
            // earlier year.
            CurrUserObj.FinancialYear = tempFinancialYear;
            DBConnection.Kill(objldclass);
            }
        }
    }
}
