/*
 * Runs three arbitrage reports, each through a fresh Arbit instance that is handed the shared
 * ldclasslibrary object set up in the constructor. Every method records the run with
 * OptionHistory, fetches the table, then reads gcErrormessage from the shared object and throws if
 * ErrorHelper reports an error. The finally block disposes the Arbit instance and then kills the
 * connection held by the shared object, whether the fetch succeeded or threw.
 */
using System;
using System.Diagnostics;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// Each public method logs the run, fetches through a new Arbit instance, and turns any error
    /// text left in the shared library object into an exception.
    /// </summary>
    public class dalArbitrageSummary : DalDispose
    {
        #region Common Declaration

        /// <summary>
        /// Hidden from debugger variable windows. The user is passed to the connection setup and to
        /// each history logger.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrentUser;
        /// <summary>
        /// Shared by every method. The connection lives on it, and Arbit writes its error text into
        /// its gcErrormessage.
        /// </summary>
        Ldcommon.ldclasslibrary ObjCommonClasslibrary = null;

        #endregion

        #region Constructor

        /// <summary>
        /// The connection is attached to ObjCommonClasslibrary here, and every fetch method kills
        /// it in its finally block.
        /// </summary>
        public dalArbitrageSummary(Model.modUser vCurrUserObj)


        {

            // The user is stored before Initconnection so that the connection is opened for that
            // user, and the library object must exist before it is passed in.
            _CurrentUser = vCurrUserObj;
            ObjCommonClasslibrary = new Ldcommon.ldclasslibrary();

            string lcBackenderr = DBConnection.Initconnection(_CurrentUser, ObjCommonClasslibrary);

        }

        #endregion

        #region Functions

        /// <summary>
        /// All six dates and the angle selection are passed to Arbitragebreakup unchanged, and the
        /// table is returned as is once the error text is clear.
        /// </summary>
        public DataTable getArbitrageSummary(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate, DateTime tdProfitEnddate, DateTime tdProfitmarketdate, int tnAngleselection)
        {

            DataTable rsArbitragesummary = null;
            // Created before the try, so the finally block always has an instance to dispose. If
            // construction throws, nothing is logged and the connection is not killed.
            Arbit StockMaster = new Arbit();

            try
            {

                int lnProcessselection = 2479;
                // Fields are "Name=dd/MM/yyyy" pairs joined by "$". Only the start and market
                // dates are written, not the end or profit dates.
                string lcParameter = "Fromdate=" + tdStartdate.ToString("dd/MM/yyyy") + "$" + "Marketdate=" + tdMarketdate.ToString("dd/MM/yyyy");

                dalLDClassLibrary objLddal1 = new dalLDClassLibrary(_CurrentUser);
                // This is logged before the fetch, so a run is recorded even when the fetch later
                // fails.
                objLddal1.OptionHistory(Constants.LANDGPROCESSES, lcParameter, lnProcessselection, "", "", "", 0, true, 1);

                rsArbitragesummary = StockMaster.Arbitragebreakup(tdStartdate, tdEnddate, tdMarketdate, tdProfitStartdate, tdProfitEnddate, tdProfitmarketdate, ObjCommonClasslibrary, tnAngleselection);

                // Arbit reports failure through gcErrormessage rather than by throwing, so the
                // text must be checked before the table is returned.
                string lcErrorMessage = ObjCommonClasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    // The thrown message is the library's own text, and the finally block still
                    // releases Arbit and the connection before the exception propagates.
                    throw new Exception(lcErrorMessage);
                }

                return rsArbitragesummary;
            }
            finally
            {
                StockMaster.Dispose();
                StockMaster = null;

                // This runs on success and on exception alike, after the Arbit instance has been
                // released.
                DBConnection.Kill(ObjCommonClasslibrary);


            }



        }

        /// <summary>
        /// Logs process 2481 with a parameter string of the form
        /// Uptodate=dd/MM/yyyy$Marketdate=dd/MM/yyyy, then fetches the global arbitrage table for
        /// the same two dates.
        /// </summary>
        public DataTable GlobalArbitrage(DateTime tdUptodate, DateTime tdMarketdate)
        {

            DataTable rsAvgNoofTrades = null;
            Arbit StockMaster = new Arbit();

            try
            {

                int lnProcessselection = 2481;
                // In a custom .NET format the / stands for the current culture's date separator,
                // so the logged text uses that culture's separator.
                string lcParameter = "Uptodate=" + tdUptodate.ToString("dd/MM/yyyy") + "$" + "Marketdate=" + tdMarketdate.ToString("dd/MM/yyyy");

                dalLDClassLibrary objLddal1 = new dalLDClassLibrary(_CurrentUser);
                objLddal1.OptionHistory(Constants.LANDGPROCESSES, lcParameter, lnProcessselection, "", "", "", 0, true, 1);

                // The trailing 2 and the empty strings are fixed for this report, so only the two
                // dates vary.
                rsAvgNoofTrades = StockMaster.GlobalArbitrage(tdUptodate, tdMarketdate, ObjCommonClasslibrary, 2, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

                string lcErrorMessage = ObjCommonClasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return rsAvgNoofTrades;
            }
            finally
            {
                // Same release order as the other methods: Arbit is disposed first, then the
                // connection is killed.
                StockMaster.Dispose();
                StockMaster = null;

                DBConnection.Kill(ObjCommonClasslibrary);


            }

        }

        /// <summary>
        /// Single-date variant. The parameter string holds just one Uptodate= field with no $
        /// separator, and the run is logged as process 1425.
        /// </summary>
        public DataTable Arbitragesummary(DateTime tdUptodate)
        {

            DataTable rsAvgNoofTrades = null;
            Arbit StockMaster = new Arbit();

            try
            {

                int lnProcessselection = 1425;
                string lcParameter = "Uptodate=" + tdUptodate.ToString("dd/MM/yyyy");

                dalLDClassLibrary objLddal1 = new dalLDClassLibrary(_CurrentUser);
                objLddal1.OptionHistory(Constants.LANDGPROCESSES, lcParameter, lnProcessselection, "", "", "", 0, true, 1);

                rsAvgNoofTrades = StockMaster.Arbitragesummary(tdUptodate, ObjCommonClasslibrary);

                string lcErrorMessage = ObjCommonClasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return rsAvgNoofTrades;
            }
            finally
            {
                StockMaster.Dispose();
                StockMaster = null;

                DBConnection.Kill(ObjCommonClasslibrary);


            }

        }



        #endregion


    }
}
