/*
 * Builds profit-and-loss, balance-sheet and schedule DataTables for one user. Each method hands a
 * date range, an angle value and branch, zone, region and exchange filters to
 * Finprobsreport.Plbsschedule. The constructor stores the user and connects ObjLDCommon. Each
 * report method then records an OptionHistory entry, calls the schedule object with ObjLDCommon,
 * reads ObjLDCommon.gcErrormessage, and throws if that text holds an error or if the table has no
 * rows. The profit-and-loss and balance-sheet methods can point the user at another financial year
 * for the report call and set it back afterwards. Every method passes ObjLDCommon to
 * DBConnection.Kill in a finally block, whether it returns or throws.
 */
using Ldcommon;
using Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    #region Profitandloss
    public class dalPLPeriodicalBalance
    {
        /// <summary>
        /// Holds the last error text copied from ObjLDCommon.gcErrormessage; each report method
        /// overwrites it just before deciding whether to throw.
        /// </summary>
        string vMessage;

        #region Variable Declaration

        /// <summary>
        /// Shared by all three report methods: the constructor connects it, the schedule calls
        /// receive it, and its gcErrormessage is read after each call.
        /// </summary>
        ldclasslibrary ObjLDCommon = null;
        private modUser _CurrUserObj;
        #endregion

        #region Constructor

        public dalPLPeriodicalBalance(modUser vCurrUserObj)
        {
            ObjLDCommon = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // Connects ObjLDCommon for the given user before any report method can run; the
            // returned string is not examined here.
            string result = DBConnection.Initconnection(CurrUserObj, ObjLDCommon);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The report methods change FinancialYear through this property, so they alter the same
        /// user object the caller passed to the constructor.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        #endregion


        /// <summary>
        /// Returns the profit-and-loss table for tdStartdate to tdEnddate. tnAngleselection 1, 3
        /// and 4 each pick their own history description and code, and any other value falls to the
        /// standard-format Excel branch. A non-blank PreFinancialYear that differs from the user's
        /// year reconnects to that year for the report call.
        /// </summary>
        public DataTable getProfitloss(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, string tcFirmFilter, string tcProductFilter, int tnEntirebranch, string tcBranchfilter, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntireexchange, string tcExchangecode, int tnPreviousyearcomparision, string PreFinancialYear = "")
        {
            
            try
            {
                string puserid = "";
                DataTable lDtProfitandloss = new DataTable();
                Ldcommon.ldclasslibrary objld = new Ldcommon.ldclasslibrary();
                Finprobsreport.Plbsschedule ObjFinprobsSchedule = new Finprobsreport.Plbsschedule();
                string lcDescription=string.Empty,lcSource=string.Empty;
                int lcCode=0;
                // Only the logged description and code are chosen here; the same angle value is
                // also passed unchanged to Profitloss.
                if (tnAngleselection == 1)
                {
                    // In the "dd/MM/yyyy" custom format, "/" is replaced by the current culture's
                    // date separator, so the logged text can show another character there.
                    lcDescription = "Profit and Loss Report for the period "+tdStartdate.ToString("dd/MM/yyyy")+ " to "+ tdEnddate.ToString("dd/MM/yyyy")+".";
                    lcSource = "Finprob_profitandloss_Report";
                    lcCode = 1917; 
                }
                else if (tnAngleselection == 3)
                {
                    lcDescription = "Profit and Loss Standard Format for the period " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy") + ".";
                    lcSource = "Finprob_profitandloss_Report";
                    lcCode = 1942;
                }
                else if (tnAngleselection == 4)
                {
                    lcDescription = "Profit and Loss Excel Report for the period " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy") + ".";
                    lcSource = "Finprob_profitandloss_Report";
                    lcCode = 2682;
                }
                else
                {
                    lcDescription = "Profit and Loss Standard Format Excel Report for the period " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy") + ".";
                    lcSource = "Finprob_profitandloss_Report";
                    lcCode = 1919; 
                }
                // Kept so the original year can be written back to both
                // ObjLDCommon.gcFinancialyear and CurrUserObj.FinancialYear after the report call.
                string currentYear = CurrUserObj.FinancialYear;
                // A blank PreFinancialYear, or one equal to the current year, leaves the
                // connection opened by the constructor in use.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    //Need to establish connection for previous financial year.
                    string setCurrentConn = CurrUserObj.DataString;
                    // FinancialYear is set before Initconnection, so that call receives the user
                    // object already carrying the previous year, and ObjLDCommon is reconnected in
                    // place.
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string destConn = DBConnection.Initconnection(CurrUserObj, ObjLDCommon);
                   
                }
                // This runs after any year switch, so the history entry is built from the user
                // object that already carries PreFinancialYear when one was applied.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(lcSource, lcDescription, lcCode, DataFilter.FeaturesReportType.ProfitLoss.GetEnumDescription(), "", "", 0, true);

                // The report reads through ObjLDCommon, whichever year it is now connected to.
                // Error text is read from ObjLDCommon afterwards rather than caught from this
                // call.
                lDtProfitandloss = ObjFinprobsSchedule.Profitloss(tdStartdate, tdEnddate, tnAngleselection, tnDatasessionid, puserid, tcMainstring, tcSubstring, tcFirmFilter, tcProductFilter, tnEntirebranch, tcBranchfilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter,ObjLDCommon, tnEntireexchange, tcExchangecode, tnPreviousyearcomparision);
                // The year is restored before the error and row checks, so an exception below
                // still leaves both objects on the original year.
                ObjLDCommon.gcFinancialyear = currentYear;
                CurrUserObj.FinancialYear = currentYear;
                vMessage = ObjLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(vMessage)) throw new Exception(vMessage);

                // Callers never receive an empty table: zero rows become an exception carrying
                // CommonConstants.NoDataMsg.
                if (lDtProfitandloss.Rows.Count == 0) throw new Exception(CommonConstants.NoDataMsg);
                return lDtProfitandloss;
            }
            finally
            {
                // Runs on return and on every throw. Apart from a previous-year reconnect, the
                // constructor is the only place a connection is opened for this instance.
                DBConnection.Kill(ObjLDCommon);
            }
        }

        /// <summary>
        /// Works like getProfitloss but calls Bsheet. Only tnAngleselection 1 gets its own
        /// description and code; every other value takes the standard-format branch.
        /// </summary>
        public DataTable getBalanceSheet(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, string tcFirmFilter, string tcProductFilter, int tnEntirebranch, string tcBranchfilter, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntireexchange, string tcExchangecode, int tnPreviousyearcomparision, string PreFinancialYear = "")
        {
            try
            {
                string lcDescription = string.Empty, lcSource = string.Empty;
                int lcCode = 0;
                if (tnAngleselection == 1)
                {
                    lcDescription = "Balance Sheet for the perod " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy") + ".";
                    lcSource = "Finprob_profitandloss_Report";
                    lcCode = 1923; 
                }
                else
                {
                    lcDescription = "Balance Sheet Standard Format for the period " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy") + ".";
                    lcSource = "Finprob_profitandloss_Report";
                    lcCode = 1925; 
                }
                // Unlike getProfitloss, this history entry is written before any year switch, so
                // it is built from the user object still on its current year.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(lcSource, lcDescription, lcCode, DataFilter.FeaturesReportType.ProfitLoss.GetEnumDescription(), "", "", 0, true);

                string puserid = "";
                DataTable lDtBalanceSheet = new DataTable();
                Ldcommon.ldclasslibrary objld = new Ldcommon.ldclasslibrary();
                Finprobsreport.Plbsschedule ObjFinprobsSchedule = new Finprobsreport.Plbsschedule();
                string currentYear = CurrUserObj.FinancialYear;
                // This is the same previous-year switch as in getProfitloss: FinancialYear changes
                // before Initconnection and is written back after Bsheet returns.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    //Need to establish connection for previous financial year.
                    string setCurrentConn = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string destConn = DBConnection.Initconnection(CurrUserObj, ObjLDCommon);
                }
                lDtBalanceSheet = ObjFinprobsSchedule.Bsheet(tdStartdate, tdEnddate, tnAngleselection, tnDatasessionid, puserid, tcMainstring, tcSubstring, tcFirmFilter, tcProductFilter, tnEntirebranch, tcBranchfilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, ObjLDCommon, tnEntireexchange, tcExchangecode, tnPreviousyearcomparision);
                // The year is restored before the checks below, so a thrown error or an empty
                // result still leaves the original year in place.
                ObjLDCommon.gcFinancialyear = currentYear;
                CurrUserObj.FinancialYear = currentYear;
                vMessage = ObjLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(vMessage)) throw new Exception(vMessage);

                // Zero rows become an exception carrying CommonConstants.NoDataMsg instead of an
                // empty table.
                if (lDtBalanceSheet.Rows.Count == 0) throw new Exception(CommonConstants.NoDataMsg);
                return lDtBalanceSheet;
            }
            finally
            {
                DBConnection.Kill(ObjLDCommon);
            }
        }

        /// <summary>
        /// Runs Schedule on the constructor's connection without any financial-year switch. Angles
        /// 1, 2 and 4 each set a description and code. Any other value leaves source and
        /// description empty and the code at 0, and those values still go to OptionHistory.
        /// </summary>
        public DataTable getSchedule(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, string tcFirmFilter, string tcProductFilter, int tnEntirebranch, string tcBranchfilter, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntireexchange, string tcExchangecode, int tnPreviousyearcomparision)
        {
            try
            {
                string lcDescription = string.Empty, lcSource = string.Empty;
                int lcCode = 0;
                if (tnAngleselection == 1)
                { lcDescription = "Schedule Format for the period " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy") + "."; lcSource = "Finprob_profitandloss_Report"; lcCode = 1920; }
                else if (tnAngleselection == 4)
                { lcDescription = "Profit and Loss Excel Report for the period " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy") + "."; lcSource = "Finprob_profitandloss_Report"; lcCode = 2682; }
                else if (tnAngleselection == 2)
                { lcDescription = "Annexure of schedule format for the period " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy") + "."; lcSource = "Finprob_profitandloss_Report"; lcCode = 1922; }
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(lcSource, lcDescription, lcCode, DataFilter.FeaturesReportType.ProfitLoss.GetEnumDescription(), "", "", 0, true);

                string puserid = "";
                DataTable lDtschedule = new DataTable();
                Ldcommon.ldclasslibrary objld = new Ldcommon.ldclasslibrary();
                Finprobsreport.Plbsschedule ObjFinprobsSchedule = new Finprobsreport.Plbsschedule();
                // Error text is read from ObjLDCommon after this call; the angle value that chose
                // the logged entry is passed through unchanged.
                lDtschedule = ObjFinprobsSchedule.Schedule(tdStartdate, tdEnddate, tnAngleselection, tnDatasessionid, puserid, tcMainstring, tcSubstring, tcFirmFilter, tcProductFilter, tnEntirebranch, tcBranchfilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, ObjLDCommon, tnEntireexchange, tcExchangecode, tnPreviousyearcomparision);
                vMessage = ObjLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(vMessage)) throw new Exception(vMessage);

                // As in the other report methods, an empty schedule becomes an exception with
                // CommonConstants.NoDataMsg.
                if (lDtschedule.Rows.Count == 0) throw new Exception(CommonConstants.NoDataMsg);
                return lDtschedule;
            }
            finally
            {
                DBConnection.Kill(ObjLDCommon);
            }
        }
    }
    #endregion
}
