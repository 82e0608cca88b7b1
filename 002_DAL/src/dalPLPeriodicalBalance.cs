/*
 * Produces profit-and-loss, balance-sheet and schedule DataTables from Finprobsreport.Plbsschedule
 * for one user, over the ldLibrary connection the constructor opens through
 * DBConnection.Initconnection. Each report method builds an option string holding the date range
 * and, for most angles, a report-format label. It writes that string to OptionHistory with a
 * report type and a form code chosen by tnAngleselection, then runs the schedule call. It throws
 * when ldLibrary.gcErrormessage holds an error or the table is empty. Profit-and-loss and
 * balance-sheet can switch the user to PreFinancialYear for the call and restore the original year
 * afterwards. Each method's finally passes ldLibrary to DBConnection.Kill and disposes its
 * per-call helper objects.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using System.ServiceModel;
using System.Security.Cryptography;
using System.Data.OleDb;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Types;

namespace DAL
{
    public class dalPLPeriodicalBalance : DalDispose
    {
        /// <summary>
        /// Created and connected in the constructor and shared by all three report methods, which
        /// pass it to the schedule calls and read its gcErrormessage afterwards.
        /// </summary>
        ldclasslibrary ldLibrary = null;
        /// <summary>
        /// Keeps the backing field out of debugger variable windows; code reaches it through the
        /// private CurrUserObj property.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Each report method overwrites this with ldLibrary.gcErrormessage just before its error
        /// check.
        /// </summary>
        string strErrorMessage;

        public dalPLPeriodicalBalance(Model.modUser vCurrUserObj)
        {
            try
            {
                ldLibrary = new ldclasslibrary();
                CurrUserObj = vCurrUserObj;
                // Connects ldLibrary for this user before any report runs; the returned string is
                // not examined, and the catch below only rethrows.
                string DALconn = DBConnection.Initconnection(CurrUserObj, ldLibrary, "");

            }
            catch (Exception) { throw; }
            finally
            {
            }
        }

        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Returns profit-and-loss rows between tdStartdate and tdEnddate. tnAngleselection picks
        /// the format label and form code: 1 Schedule, 3 Trial Balance, 4 Trial Balance Charge, and
        /// any other value Comparison. All four branches log the report type "profitloss". The
        /// method throws on an error in gcErrormessage or when no rows return.
        /// </summary>
        public System.Data.DataTable getProfitloss(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring
            , DateTime tdStartdate, DateTime tdEnddate, string tcFirmFilter, string tcProductFilter
            , int tnEntirebranch, string tcBranchfilter, int tnEntireZone, string tcZonefilter
            , int tnEntireregion, string tcRegionfilter, int tnEntireexchange, string tcExchangecode
            , int tnPreviousyearcomparision, string PreFinancialYear = "")
        {
            System.Data.DataTable dt = null;
            Ldcommon.ldclasslibrary ldLibraryAddon = new Ldcommon.ldclasslibrary();
            Finprobsreport.Plbsschedule objPLSSchedule = new Finprobsreport.Plbsschedule();
            try
            {
                string strCompanyName;
                dt = new DataTable();
                #region Process Start
                // This fixed company-name string is passed to Profitloss as its fifth argument.
                strCompanyName = "CONTOSO SECURITIES";
                string lcOptionstr = string.Empty, lcReporttype = string.Empty;
                int lnFormid = 0;

                if (tnAngleselection == 1)
                {
                    // Fields are separated by tab characters, for example "Startdate : <start>", a
                    // tab, "Enddate : <end>", a tab, "Report Format : Schedule", with both dates
                    // in dd/MM/yyyy form.
                    lcOptionstr = "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\t" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy") + "\t" + "Report Format : Schedule";
                    lcReporttype = "profitloss";
                    lnFormid = 1917;
                }
                else if (tnAngleselection == 3)
                {
                    lcOptionstr = "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\t" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy") + "\t" + "Report Format : Trial Balance";
                    lcReporttype = "profitloss";
                    lnFormid = 1942;
                }
                else if (tnAngleselection == 4)
                {
                    lcOptionstr = "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\t" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy") + "\t" + "Report Format : Trial Balance Charge";
                    lcReporttype = "profitloss";
                    lnFormid = 2682;
                }
                else
                {
                    lcOptionstr = "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\t" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy") + "\t" + "Report Format : Comparison";
                    lcReporttype = "profitloss";
                    lnFormid = 1919;
                }

                #region Take Change Financial Year
                // Saved so that both ldLibrary.gcFinancialyear and CurrUserObj.FinancialYear can
                // be set back once the report call returns.
                string oldFinancialYear = CurrUserObj.FinancialYear;
                // Only a non-blank PreFinancialYear that differs from the current year causes a
                // reconnect; otherwise the constructor's connection is used.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string OldUserString = CurrUserObj.DataString;
                    // Set before Initconnection so the call receives the user object already
                    // carrying the previous year; the same ldLibrary instance is reconnected.
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string modeConn = DBConnection.Initconnection(CurrUserObj, ldLibrary, "");
                }
                #endregion Take Change Financial Year

                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(CurrUserObj);
                // Logged after any year switch, so dalLDClassLibrary is built from the user object
                // with PreFinancialYear applied. Every OptionHistory call in this class passes "R"
                // as the fourth argument.
                dalLDClass.OptionHistory(lcReporttype, lcOptionstr, lnFormid, "R", "", "", 0, true);
                dt = objPLSSchedule.Profitloss(tdStartdate, tdEnddate, tnAngleselection, tnDatasessionid, strCompanyName
                    , tcMainstring, tcSubstring, tcFirmFilter, tcProductFilter
                    , tnEntirebranch, tcBranchfilter, tnEntireZone, tcZonefilter
                    , tnEntireregion, tcRegionfilter, ldLibrary, tnEntireexchange, tcExchangecode, tnPreviousyearcomparision);

                #region Revoke Financial Year
                // Restored before the error and row checks, so the original year is back even when
                // one of the exceptions below is thrown.
                ldLibrary.gcFinancialyear = oldFinancialYear;
                CurrUserObj.FinancialYear = oldFinancialYear;
                #endregion Revoke Financial Year

                strErrorMessage = ldLibrary.gcErrormessage;

                if (ErrorHelper.HasError(strErrorMessage))
                {
                    throw new Exception(strErrorMessage);
                }

                // An empty result becomes an exception with the text "No Record Found" rather than
                // a zero-row table.
                if (dt.Rows.Count <= 0)
                {
                    throw new Exception("No Record Found");
                }

                #endregion Process Start
                return dt;
            }
            catch (Exception) { throw; }
            finally
            {
                // Runs after a return or a throw: ldLibrary goes to DBConnection.Kill, and the
                // per-call helper objects are disposed and set to null.
                DBConnection.Kill(ldLibrary);
                objPLSSchedule.Dispose();
                objPLSSchedule = null;
                ldLibraryAddon.Dispose();
                ldLibraryAddon = null;
            }
        }

        /// <summary>
        /// Follows the getProfitloss pattern, but uses Bsheet and the report type "balancesheet".
        /// The option text holds only the two dates, with no format label. Angle 1 logs form 1923
        /// and every other value logs 1925.
        /// </summary>
        public System.Data.DataTable getBalanceSheet(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring
            , DateTime tdStartdate, DateTime tdEnddate, string tcFirmFilter, string tcProductFilter
            , int tnEntirebranch, string tcBranchfilter, int tnEntireZone, string tcZonefilter
            , int tnEntireregion, string tcRegionfilter, int tnEntireexchange, string tcExchangecode
            , int tnPreviousyearcomparision, string PreFinancialYear = "")
        {
            System.Data.DataTable dt = null;
            Ldcommon.ldclasslibrary ldLibraryAddon = new Ldcommon.ldclasslibrary();
            Finprobsreport.Plbsschedule objPLSSchedule = new Finprobsreport.Plbsschedule();
            try
            {
                #region Process Start
                string lcOptionstr = string.Empty, lcReporttype = string.Empty;
                int lnFormid = 0;

                if (tnAngleselection == 1)
                {
                    lcOptionstr = "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\t" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy");
                    lcReporttype = "balancesheet";
                    lnFormid = 1923;
                }
                else
                {
                    lcOptionstr = "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\t" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy");
                    lcReporttype = "balancesheet";
                    lnFormid = 1925;
                }

                // Unlike getProfitloss, history is written before the year switch, so
                // dalLDClassLibrary is built from the user object still on its current year.
                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(CurrUserObj);
                dalLDClass.OptionHistory(lcReporttype, lcOptionstr, lnFormid, "R", "", "", 0, true);

                string strCompanyName;
                dt = new DataTable();
                strCompanyName = "CONTOSO SECURITIES";

                #region Take Change Financial Year
                string oldFinancialYear = CurrUserObj.FinancialYear;
                // This is the same previous-year switch as getProfitloss; it is undone after
                // Bsheet returns and before the checks below.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string OldUserString = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string modeConn = DBConnection.Initconnection(CurrUserObj, ldLibrary, "");
                }
                #endregion Take Change Financial Year

                dt = objPLSSchedule.Bsheet(tdStartdate, tdEnddate, tnAngleselection, tnDatasessionid, strCompanyName
                    , tcMainstring, tcSubstring, tcFirmFilter, tcProductFilter
                    , tnEntirebranch, tcBranchfilter, tnEntireZone, tcZonefilter
                    , tnEntireregion, tcRegionfilter, ldLibrary, tnEntireexchange, tcExchangecode, tnPreviousyearcomparision);

                #region Revoke Financial Year
                // Both year fields are reset before any exception below can be thrown.
                ldLibrary.gcFinancialyear = oldFinancialYear;
                CurrUserObj.FinancialYear = oldFinancialYear;
                #endregion Revoke Financial Year

                strErrorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(strErrorMessage))
                {
                    throw new Exception(strErrorMessage);
                }

                // Zero rows become a "No Record Found" exception.
                if (dt.Rows.Count <= 0)
                {
                    throw new Exception("No Record Found");
                }

                #endregion Process Start

                return dt;
            }
            catch (Exception) { throw; }
            finally
            {
                DBConnection.Kill(ldLibrary);
                objPLSSchedule.Dispose();
                objPLSSchedule = null;
                ldLibraryAddon.Dispose();
                ldLibraryAddon = null;
            }
        }

        /// <summary>
        /// Runs Schedule on the constructor's connection with no financial-year switch. The three
        /// checks are separate ifs on distinct values, so at most one applies: 1 Schedule, 4 Trial
        /// Balance Charge, 2 Comparison. Any other angle leaves the option text and report type
        /// empty and the form code at 0, and these still go to OptionHistory.
        /// </summary>
        public System.Data.DataTable getSchedule(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring
            , DateTime tdStartdate, DateTime tdEnddate, string tcFirmFilter, string tcProductFilter
            , int tnEntirebranch, string tcBranchfilter, int tnEntireZone, string tcZonefilter
            , int tnEntireregion, string tcRegionfilter, int tnEntireexchange, string tcExchangecode
            , int tnPreviousyearcomparision)
        {
            System.Data.DataTable dt = null;
            Ldcommon.ldclasslibrary ldLibraryAddon = new Ldcommon.ldclasslibrary();
            Finprobsreport.Plbsschedule objPLSSchedule = new Finprobsreport.Plbsschedule();
            try
            {
                #region Process Start
                string strCompanyName;
                strCompanyName = "CONTOSO SECURITIES";
                string lcOptionstr = string.Empty, lcReporttype = string.Empty;
                int lnFormid = 0;

                if (tnAngleselection == 1)
                {
                    lcOptionstr = "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\t" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy") + "\t" + "Report Format : Schedule";
                    lcReporttype = "schedule";
                    lnFormid = 1920;
                }
                if (tnAngleselection == 4)
                {
                    lcOptionstr = "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\t" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy") + "\t" + "Report Format : Trial Balance Charge";
                    lcReporttype = "schedule";
                    lnFormid = 2682;
                }
                if (tnAngleselection == 2)
                {
                    lcOptionstr = "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\t" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy") + "\t" + "Report Format : Comparison";
                    lcReporttype = "schedule";
                    lnFormid = 1922;
                }

                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(CurrUserObj);
                dalLDClass.OptionHistory(lcReporttype, lcOptionstr, lnFormid, "R", "", "", 0, true);

                dt = new DataTable();
                // The same fixed company-name string and ldLibrary are passed here as in the other
                // two report methods.
                dt = objPLSSchedule.Schedule(tdStartdate, tdEnddate, tnAngleselection, tnDatasessionid, strCompanyName
                    , tcMainstring, tcSubstring, tcFirmFilter, tcProductFilter
                    , tnEntirebranch, tcBranchfilter, tnEntireZone, tcZonefilter
                    , tnEntireregion, tcRegionfilter, ldLibrary, tnEntireexchange, tcExchangecode, tnPreviousyearcomparision);
                strErrorMessage = ldLibrary.gcErrormessage;

                if (ErrorHelper.HasError(strErrorMessage))
                {
                    throw new Exception(strErrorMessage);
                }

                // As in the other methods, an empty table is turned into a "No Record Found"
                // exception.
                if (dt.Rows.Count <= 0)
                {
                    throw new Exception("No Record Found");
                }
                #endregion Process Start
                return dt;
            }
            catch (Exception) { throw; }
            finally
            {
                // Releases ldLibrary through DBConnection.Kill and disposes the schedule helper,
                // on success or failure.
                DBConnection.Kill(ldLibrary);
                objPLSSchedule.Dispose();
                objPLSSchedule = null;
                ldLibraryAddon.Dispose();
                ldLibraryAddon = null;
            }
        }
    }
}
