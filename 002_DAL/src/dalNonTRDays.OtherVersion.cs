/*
 * Provides three reports: non-trading days, monthly trading volume and SEBI turnover. All three
 * share one ldclasslibrary opened in the constructor and one result field. Each method follows the
 * same steps. It builds an option description from the date flag, records it with
 * dalLDClassLibrary.OptionHistory, runs the report on the shared connection, and rethrows any
 * gcErrormessage text as an exception. It calls DBConnection.Kill in finally. Initconnection runs
 * only in the constructor, so any later call on the same instance runs after the earlier call's
 * Kill.
 */
using System;
using System.Data;

namespace DAL
{
    public class dalNonTRDays
    {
        string msResult;
        Model.modUser _CurrUserObj;
        Ldcommon.ldclasslibrary _ldclass = null;
        /// <summary>
        /// Every method assigns its report to this field and returns it, so each call replaces the
        /// table the previous call left here.
        /// </summary>
        DataTable dtNonTrdays = new DataTable();

        public dalNonTRDays(Model.modUser vCurrUserObj)
        {
            _ldclass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string msResult = DBConnection.Initconnection(CurrUserObj, _ldclass); 
        }

        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// tnEntiredate chooses between "1" and an explicit date range in the history text. All
        /// arguments, tnEntirebranch and tcBranchcode included, are passed to
        /// genfunction.Clientinactive.
        /// </summary>
        public DataTable GetNonTradeDays(Int32 tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, Int32 tnEntirebranch, string tcBranchcode, DateTime tdTodaydate, Int32 tnAcrosssegment)
        {            
            try
            {                
                String lcOptionValue = string.Empty;
                string lcOptionName = string.Empty;
                // With tnEntiredate 1 the value becomes "Option=Non Trading Days;Date_Between=1".
                // Any other flag value writes " Date Between dd-MM-yyyy to dd-MM-yyyy " with a
                // leading and trailing space.
                if (tnEntiredate == 1)
                {
                    lcOptionName = "1";
                }
                else
                {
                    lcOptionName = " Date Between " + tdStartdate.ToString("dd-MM-yyyy") + " to " + tdEnddate.ToString("dd-MM-yyyy")+" ";
                }

                lcOptionValue = "Option=Non Trading Days" + ";Date_Between=" + lcOptionName.ToString();
                string lcOptionCode = "QV";
                Int32 lnOptionCode = 1813;
                dalLDClassLibrary objApp = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the report runs, so it is recorded even if
                // the report later fails.
                objApp.OptionHistory(lcOptionCode, lcOptionValue, lnOptionCode, "QV", "", "", 0, true);


                genericfunctions.genfunction objApp1 = new genericfunctions.genfunction();

                dtNonTrdays = objApp1.Clientinactive(tnEntiredate, tdStartdate, tdEnddate, tnEntirebranch, tcBranchcode, tdTodaydate,
                                _ldclass, tnAcrosssegment);


                // This single-argument HasError only tests the text, and the full msResult is
                // thrown.
                msResult = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(msResult))
                {
                    throw new Exception(msResult);
                }

            }
            finally
            {
                // Releases the shared connection whether the report succeeded or threw.
                DBConnection.Kill(_ldclass);
            }
            return dtNonTrdays;

            
        }

        /// <summary>
        /// Uses the same date-flag rule as GetNonTradeDays. The result comes from
        /// Inspectionofbooksofaccounts.getMonthlyTradingvolume.
        /// </summary>
        public DataTable GetMonthlyTradingVolume(Int32 tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter)
        {
            try
            {
                String lcOptionValue = string.Empty;
                string lcOptionName = string.Empty;
                if (tnEntiredate == 1)
                {
                    lcOptionName = "1";
                }
                else
                {
                    lcOptionName = " Date Between " + tdStartdate.ToString("dd-MM-yyyy") + " to " + tdEnddate.ToString("dd-MM-yyyy") + " ";
                }

                lcOptionValue = "Option=Monthly Trading Volume" + ";Date_Between=" + lcOptionName.ToString();
                string lcOptionCode = "O";
                Int32 lnOptionCode = 1711;

                string lcfilter = string.Empty;
                // Only the part before the first comma goes into the history entry; for example
                // "A,B" yields "A". A null filter leaves it empty, and an empty filter splits to a
                // single empty element.
                if (tcExchangefilter != null)
                {
                    string[] split = tcExchangefilter.Split(new Char[] { ',' });
                    lcfilter = split[0];
                }

                dalLDClassLibrary objApp = new dalLDClassLibrary(CurrUserObj);
                objApp.OptionHistory(lcOptionCode, lcOptionValue, lnOptionCode, "", lcfilter, "", 0, true);

                Inspection.Inspectionofbooksofaccounts objApp1 = new Inspection.Inspectionofbooksofaccounts();
                // The report itself still receives the full, unsplit filter string.
                dtNonTrdays = objApp1.getMonthlyTradingvolume(tnEntiredate, tdStartdate, tdEnddate, tcExchangefilter, _ldclass);

                msResult = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(msResult))
                {
                    throw new Exception(msResult);
                }
            }
            finally
            {
                // Released in finally like the other reports.
                DBConnection.Kill(_ldclass);
            }
            return dtNonTrdays;
        }

        /// <summary>
        /// Follows the steps of GetMonthlyTradingVolume but records history code 1946 and builds
        /// the report with getSebiTurnTab, which also takes tnIncludePrevYear.
        /// </summary>
        public DataTable GetFranchiseeTurnover(Int32 tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter
            , int tnIncludePrevYear)
        {
            try
            {
                String lcOptionValue = string.Empty;
                string lcOptionName = string.Empty;
                if (tnEntiredate == 1)
                {
                    lcOptionName = "1";
                }
                else
                {
                    lcOptionName = " Date Between " + tdStartdate.ToString("dd-MM-yyyy") + " to " + tdEnddate.ToString("dd-MM-yyyy") + " ";
                }

                lcOptionValue = "Option=Sebi Turnover Report" + ";Date_Between=" + lcOptionName.ToString();
                string lcOptionCode = "O";
                Int32 lnOptionCode = 1946;

                string lcfilter = string.Empty;
                if (tcExchangefilter != null)
                {
                    // As above, only the first comma-separated entry reaches the history record.
                    string[] split = tcExchangefilter.Split(new Char[] { ',' });
                    lcfilter = split[0];
                }


                dalLDClassLibrary objApp = new dalLDClassLibrary(CurrUserObj);
                objApp.OptionHistory(lcOptionCode, lcOptionValue, lnOptionCode, "", lcfilter, "", 0, true);

                Inspection.Inspectionofbooksofaccounts objApp1 = new Inspection.Inspectionofbooksofaccounts();
                // The whole tcExchangefilter and tnIncludePrevYear are passed to the report
                // unchanged.
                dtNonTrdays = objApp1.getSebiTurnTab(tnEntiredate, tdStartdate, tdEnddate, tcExchangefilter, _ldclass,
                    tnIncludePrevYear);

                msResult = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(msResult))
                {
                    throw new Exception(msResult);
                }
            }
            finally
            {
                // Releases the shared connection on both success and failure.
                DBConnection.Kill(_ldclass);
            }
            return dtNonTrdays;
        }
    }
}
