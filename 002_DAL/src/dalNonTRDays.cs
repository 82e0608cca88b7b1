/*
 * Produces the non-trading-days, monthly trading volume and franchisee turnover reports on one
 * ldclasslibrary connection, which the constructor opens. Each method follows the same steps. It
 * builds a history description from the date flag, records it with
 * dalLDClassLibrary.OptionHistory, runs its report and stores the table in a shared field. It then
 * checks gcErrormessage, and in finally it calls DBConnection.Kill and disposes its report helper.
 * Because Initconnection runs only once, any later call on the same instance follows an earlier
 * Kill.
 */
using System;
using System.Data;
using System.Diagnostics;
using genericfunctions;
using Inspection;
using Ldcommon;
using Model;
using System.Diagnostics.CodeAnalysis;


namespace DAL
{
	public class dalNonTRDays : DalDispose
    {
        /// <summary>
        /// DebuggerBrowsable(Never) hides this field from debugger variable windows.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private modUser CurrUserObj = null;
		private string gcErrormessage;
		private ldclasslibrary gobjldclasslib = null;
		/// <summary>
		/// Each method assigns this field and returns it, so each call replaces the previous call's
		/// table.
		/// </summary>
		private DataTable Gdtbdata = new DataTable();

        public dalNonTRDays(modUser vCurrUserObj)
        {
            this.gobjldclasslib = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(this.CurrUserObj, gobjldclasslib, "");
        }

        public DataTable GetNonTradeDays(int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnEntirebranch, string tcBranchcode, DateTime tdTodaydate,int tnAcrosssegment)
        {
            // Created before the try block so that the finally block can always dispose it.
            var objgen = new genfunction();
            try
            {
                string lcstring2 = string.Empty;

                string lcParastr;
                if (tnEntiredate == 1)
                {
                    // The assignment sets lcParastr to the fixed date string, and comparing it
                    // with String.Empty yields false. The expression therefore always evaluates to
                    // that same fixed string.
                    lcstring2 = (String.Equals(lcParastr = "1980/04/01", String.Empty) ? "1980/04/01" : lcParastr);
                }
                else
                {
                    // With the flag not equal to 1, the text becomes two quoted dd MMM yyyy dates
                    // joined by " and ".
                    lcstring2 = "'" + tdStartdate.ToString("dd MMM yyyy") + "' and '" + tdEnddate.ToString("dd MMM yyyy") + "'";
                }

                string strOption = @"Non Trading Days: From " + lcstring2.ToString() + "";
                string strfilter = "Cash Market: GENERAL BUSINESS INFORMATION";
                int intsubopt = 1813;
                var objLDClassLib = new dalLDClassLibrary(this.CurrUserObj);
                // The history entry is written before Clientinactive runs, so it is recorded even
                // if the report fails.
                objLDClassLib.OptionHistory(strfilter, strOption, intsubopt, "Nov 27 2015");

                Gdtbdata = objgen.Clientinactive(tnEntiredate, tdStartdate, tdEnddate, tnEntirebranch, tcBranchcode, tdTodaydate, gobjldclasslib, tnAcrosssegment);

                gcErrormessage = gobjldclasslib.gcErrormessage;
                // This HasError form only tests the text, and gcErrormessage is thrown unchanged.
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally 
            { 
                // Kill runs before the helper is disposed, on both the success and the failure
                // path.
                DBConnection.Kill(this.gobjldclasslib); 
                objgen.Dispose();
                objgen = null;
            }

            return Gdtbdata;
        }

        /// <summary>
        /// Applies the same date-flag rule as GetNonTradeDays. The history code is 1711, and the
        /// report comes from getMonthlyTradingvolume.
        /// </summary>
        public DataTable GetMonthlyTradingVolume(int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter)
        {
            var objInsOfBooks = new Inspectionofbooksofaccounts();
            try
            {
                string lcstring2 = string.Empty;
                string lcParastr;
                if (tnEntiredate == 1)
                {
                    lcstring2 = (String.Equals(lcParastr = "1980/04/01", String.Empty) ? "1980/04/01" : lcParastr);
                }
                else
                {
                    lcstring2 = "'" + tdStartdate.ToString("dd MMM yyyy") + "' and '" + tdEnddate.ToString("dd MMM yyyy") + "'";
                }

                string strOption = @"Monthly Trading Volume: From " + lcstring2.ToString() + "";
                string strfilter = string.Empty;
                int intsubopt = 1711;
                string exchange = string.Empty;
                // Only the text before the first comma is recorded; for example "A,B" records "A".
                // A null filter records an empty string.
                if (tcExchangefilter != null)
                {
                    string[] tenant = tcExchangefilter.Split(',');
                    exchange = tenant[0];
                }
                var objLDClassLib = new dalLDClassLibrary(this.CurrUserObj);
                objLDClassLib.OptionHistory(strfilter, strOption, intsubopt, string.Empty, exchange, string.Empty, 0, true);

                // The report receives the full comma-separated filter, not just its first entry.
                Gdtbdata = objInsOfBooks.getMonthlyTradingvolume(tnEntiredate, tdStartdate, tdEnddate, tcExchangefilter, gobjldclasslib);

                gcErrormessage = gobjldclasslib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally 
            {
                // The connection is released and the helper disposed even when the report throws.
                DBConnection.Kill(this.gobjldclasslib);
                objInsOfBooks.Dispose();
                objInsOfBooks = null;
            }

            return Gdtbdata;
        }

        /// <summary>
        /// Same flow as GetMonthlyTradingVolume, with history code 1946. It calls getSebiTurnTab,
        /// which also receives tnIncludePrevYear.
        /// </summary>
        public DataTable GetFranchiseeTurnover(int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter,int tnIncludePrevYear)
        {
            var objInsOfBooks = new Inspectionofbooksofaccounts();
            try
            {
                string lcstring2 = string.Empty;
                string lcParastr;
                if (tnEntiredate == 1)
                {
                    // Always yields the fixed date string, exactly as in GetNonTradeDays.
                    lcstring2 = (String.Equals(lcParastr = "1980/04/01", String.Empty) ? "1980/04/01" : lcParastr);
                }
                else
                {
                    lcstring2 = "'" + tdStartdate.ToString("dd MMM yyyy") + "' and '" + tdEnddate.ToString("dd MMM yyyy") + "'";
                }

                string strOption = @"Franchisee Turnover : From " + lcstring2.ToString() + "";
                string strfilter = string.Empty;
                int intsubopt = 1946;
                string exchange = string.Empty;
                if (tcExchangefilter != null)
                {
                    // Only the first comma-separated entry goes into the history record.
                    string[] tenant = tcExchangefilter.Split(',');
                    exchange = tenant[0];
                }
                var objLDClassLib = new dalLDClassLibrary(this.CurrUserObj);
                objLDClassLib.OptionHistory(strfilter, strOption, intsubopt, string.Empty, exchange, string.Empty, 0, true);

                // tcExchangefilter is passed whole, together with tnIncludePrevYear.
                Gdtbdata = objInsOfBooks.getSebiTurnTab(tnEntiredate, tdStartdate, tdEnddate, tcExchangefilter, gobjldclasslib, tnIncludePrevYear);

                gcErrormessage = gobjldclasslib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally 
            {
                // Releases the shared connection and disposes this method's helper on every exit.
                DBConnection.Kill(this.gobjldclasslib);
                objInsOfBooks.Dispose();
                objInsOfBooks = null;
            }

            return Gdtbdata;
        }
	}
}
