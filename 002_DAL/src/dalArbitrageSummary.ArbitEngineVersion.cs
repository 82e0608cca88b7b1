/*
 * Wraps three arbitrage reports from the Arbit engine for the current user. The constructor opens
 * one connection into a shared ldclasslibrary object. Each report method records an option-history
 * entry, calls the engine with that object, and turns an error reported in gcErrormessage into an
 * exception. The connection is killed in a finally block whether or not the call succeeded, and
 * the engine's DataTable is returned unchanged.
 */
using System;
using System.Data;
using Model;
using Ldcommon;

/* 
 =============================================================================
 Description		: Dal layer for Arb summary
 =============================================================================
*/

namespace DAL
{
    public class dalArbitrageSummary
    {
        #region Properties
        /// <summary>
        /// The user passed to the constructor, used both for connection setup and for
        /// option-history entries.
        /// </summary>
        private Model.modUser _CurrentUser { get; set; } //Current User
        /// <summary>
        /// Shared by all three methods. The engine writes its error text here, and each method
        /// kills this object's connection when it is done.
        /// </summary>
        ldclasslibrary gobjLDcommonLib = null;
        #endregion

        #region Constructor
        public dalArbitrageSummary(modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            gobjLDcommonLib = new ldclasslibrary();
            string tcErrormsg = DBConnection.Initconnection(_CurrentUser, gobjLDcommonLib, "");
        }
        #endregion

        #region Methods

        public DataTable getArbitrageSummary(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate, DateTime tdProfitEnddate, DateTime tdProfitmarketdate, int tnAngleselection)
        {
            DataTable tblRetTable = null;
            try
            {
                int lnDeviceid = 2479;
                // Dates in the history text are written as dd/MM/yyyy.
                string lcHistory = "Opening the tn_angleselection ='10' " + " TranStartDate= " +tdStartdate.ToString("dd/MM/yyyy")+ " Mktdate " + tdMarketdate.ToString("dd/MM/yyyy");
                dalLDClassLibrary lobjdalLDCommon = new dalLDClassLibrary(_CurrentUser);

                // The history entry is written before the engine runs, so it is recorded even if
                // the report then fails.
                lobjdalLDCommon.OptionHistory("P", lcHistory, lnDeviceid, "M","","",0,true);
                Arbit lobjbllbase = new Arbit();
                tblRetTable = lobjbllbase.Arbitragebreakup(tdStartdate, tdEnddate, tdMarketdate, tdProfitStartdate, tdProfitEnddate, tdProfitmarketdate, gobjLDcommonLib, tnAngleselection);
                string lcErrorMessage = gobjLDcommonLib.gcErrormessage;

                // The engine signals failure through gcErrormessage instead of throwing. HasError
                // decides whether that text is an error, and the finally block still kills the
                // connection when the exception is thrown.
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return tblRetTable;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }
        }

        public DataTable GlobalArbitrage(DateTime tdUptodate, DateTime tdMarketdate)
        {
            DataTable tblRetTable = null;
            try
            {
                int lnDeviceid = 2481;
                string lcHistory = "Opening the tn_angleselection ='10' " + " TranStartDate= " + tdUptodate.ToString("dd/MM/yyyy") + " Mktdate " + tdMarketdate.ToString("dd/MM/yyyy");
                dalLDClassLibrary lobjdalLDCommon = new dalLDClassLibrary(_CurrentUser);

                lobjdalLDCommon.OptionHistory("P", lcHistory, lnDeviceid, "M","","",0,true);
                Arbit lobjbllbase = new Arbit();
                // Selection 2 and empty strings fill the engine's remaining arguments, so this
                // report always runs with that fixed selection.
                tblRetTable = lobjbllbase.GlobalArbitrage(tdUptodate
                    , tdMarketdate, gobjLDcommonLib, 2
                    , string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                string lcErrorMessage = gobjLDcommonLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return tblRetTable;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }
        }

        public DataTable Arbitragesummary(DateTime tdUptodate)
        {
            DataTable tblRetTable = null;
            try
            {
                int lnDeviceid = 1425;
                string lcHistory = "Opening the Arbitragesummary TranStartDate= " + tdUptodate.ToString("dd/MM/yyyy") ;
                dalLDClassLibrary lobjdalLDCommon = new dalLDClassLibrary(_CurrentUser);

                lobjdalLDCommon.OptionHistory("P", lcHistory, lnDeviceid, "M","","",0,true);
                Arbit lobjbllbase = new Arbit();
                // Only the as-of date and the shared library object are passed here.
                tblRetTable = lobjbllbase.Arbitragesummary(tdUptodate, gobjLDcommonLib);
                string lcErrorMessage = gobjLDcommonLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return tblRetTable;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }

        }
        #endregion
    }
}
