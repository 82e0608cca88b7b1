using System;
using Model;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Data Access Logic class for Cash Bank Checker Maker
    /// </summary>
    public partial class dalCashBankChkrMaker : DalDispose
    {
        #region Declarations

        private Database db;
        private Model.modUser CurrUserObj { get; set; }
        private string lcResultString;
        Ldcommon.ldclasslibrary theSystemdatalibrary = null;

        #endregion Declarations

        #region Constructors

        /// <summary>
        /// Initializes the transaction with the user context
        /// </summary>
        /// <param name="vCurrUserObj"><see cref="Model.modUser"/></param>
        public dalCashBankChkrMaker(modUser vCurrUserObj)
        {
            // The library object is created before the connection is initialised because
            // Initconnection receives it and the later calls read state back from it.
            theSystemdatalibrary = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, theSystemdatalibrary);
        }

        #endregion Constructors

        #region getCashbankcheckermaker

        /// <summary>
        /// Load the grid in the Cash Bank Checker Maker window
        /// </summary>
        /// <param name="tdStartdate">from date</param>
        /// <param name="tdEnddate">to date</param>
        /// <param name="tnAngleselection">angle selection</param>
        /// <param name="tnDatasessionid">datasession id</param>
        /// <param name="tcBackend">back end</param>
        /// <param name="tcDbfalias">databse alias</param>
        /// <param name="tcMainstring">historical data</param>
        /// <param name="tcSubstring">entered data</param>
        /// <param name="tnParticularexchange">particular exchange</param>
        /// <param name="tcExchangecode">exchange code</param>
        /// <param name="tnEntirebranch">entire branch</param>
        /// <param name="tcBranchcode">branch code</param>
        /// <param name="tnProductcode">product</param>
        /// <param name="tnEntireZone">entire zone</param>
        /// <param name="tcZonefilter">zone filter</param>
        /// <param name="tnEntireregion">entire region</param>
        /// <param name="tcRegionfilter">region filter</param>
        /// <param name="PreFinancialYear">Previous Financial year</param>
        /// <returns>returns the data for the grid</returns>
        public DataTable getCashbankcheckermaker(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
                                        int tnDatasessionid, string tcBackend, string tcDbfalias,
                                        string tcMainstring, string tcSubstring, int tnParticularexchange,
                                        string tcExchangecode, int tnEntirebranch, string tcBranchcode,
                                        int tnProductcode, int tnEntireZone, string tcZonefilter,
                                        int tnEntireregion, string tcRegionfilter, string PreFinancialYear = "")
        {
            DataTable ltTable = null;
            cashandjournal.cashjournal vCashbankcheckermaker = new cashandjournal.cashjournal();
            try
            {
                string financialYear = CurrUserObj.FinancialYear;

                // Switches only when a non-blank year is given that differs from the current one.
                // The connection is re-initialised so the grid query runs under that year.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string DbString = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;// Current Closedate year
                    DBConnection.Initconnection(CurrUserObj, theSystemdatalibrary);
                }
                // The audit text records only the start date; the end date is not included.
                string tcsql = "Dates Between " + tdStartdate.ToString("dd/MMM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory(M.optionname.AUDITREPORTS, tcsql, 1725, M.entrystatus.ENTRY);
                ltTable =
                    vCashbankcheckermaker.getCashbankcheckermaker(tdStartdate, tdEnddate, tnAngleselection,
                                                                  tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                                                                  tcSubstring, tnParticularexchange, tcExchangecode,
                                                                  tnEntirebranch, tcBranchcode, tnProductcode,
                                                                  tnEntireZone, tcZonefilter, tnEntireregion,
                                                                  tcRegionfilter, theSystemdatalibrary);

                // Both the library and the shared user object are set back to the year captured
                // before the switch. This happens before the error check, so a reported error does
                // not leave the caller's user object on the earlier year.
                theSystemdatalibrary.gcFinancialyear = financialYear;
                CurrUserObj.FinancialYear = financialYear;

                // Failures inside the cashjournal call come back through gcErrormessage rather
                // than as exceptions, so they are turned into an exception here.
                lcResultString = theSystemdatalibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcResultString))
                    throw new Exception(lcResultString);
                return ltTable;
            }
            finally
            {
                // The connection is closed and the journal object disposed on every exit,
                // including when an error is thrown.
                DBConnection.Kill(theSystemdatalibrary);
                vCashbankcheckermaker.Dispose();
                vCashbankcheckermaker = null;
            }
        }

        #endregion getCashbankcheckermaker

    }
}
