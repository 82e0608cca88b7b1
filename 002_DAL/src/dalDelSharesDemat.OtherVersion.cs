/*
 * Supplies share delivery and demat transaction tables by delegating to Shortdelivery from the
 * Shortage library. The constructor stores the user and opens a connection on one shared
 * ldclasslibrary object. Every query passes that object to Shortdelivery, reads its gcErrormessage
 * afterwards and raises any error as an exception, then releases it with DBConnection.Kill in
 * finally. The constructor is the only place in this class that opens the connection, while every
 * query method releases it.
 */
using System;
using System.Data;
using Model;
using Ldcommon;
using Shortage;

/* ------------------------------------------------------------------------------
Description     : This page contains Data adaptor methods for Details Of Share Deliveries & Demat Transactions
-------------------------------------------------------------------------------
*/
namespace DAL
{
    public class dalDelSharesDemat
    {
        #region Properties
        /// <summary>
        /// The user given to the constructor; used for the connection, the history entries and the
        /// directory path passed to the client list query.
        /// </summary>
        private Model.modUser _CurrentUser { get; set; } //Current User
        /// <summary>
        /// Shared connection holder, filled by the constructor and passed to DBConnection.Kill at
        /// the end of every query method.
        /// </summary>
        ldclasslibrary gobjLDcommonLib = null;
        #endregion

        #region Constructor
        public dalDelSharesDemat(modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            gobjLDcommonLib = new ldclasslibrary();
            // The returned string is not inspected; only gcErrormessage, read after a query,
            // decides whether an exception is thrown.
            string tcErrormsg = DBConnection.Initconnection(_CurrentUser, gobjLDcommonLib, "");
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the client filter list for an angle, writing a history entry first for the three
        /// angles that have one.
        /// </summary>
        public DataTable getClientList(int _Angleselection, string _Ordercriteria,string _Cashstring,string _Fostring, DateTime tdPoadate)
        {
            DataTable tblRetTable = null;
            try
            {
                #region devicehistory
                // Only angles 20, 16 and 17 write a history entry, each with its own device id and
                // message. Any other angle skips logging and goes straight to the query.
                int lnDeviceid = 0;
                string lcOptionHistory = "";
                if (_Angleselection == 20)
                {
                    lnDeviceid = 262;
                    lcOptionHistory = "Client Filter Window Opened - Forfeiture Clauses ";
                    dalLDClassLibrary lobjdalLDCommon = new dalLDClassLibrary(_CurrentUser);
                    lobjdalLDCommon.OptionHistory("E", lcOptionHistory, lnDeviceid, "M","","",0,true);
                }
                if (_Angleselection == 16)
                {
                    lnDeviceid = 176;
                    lcOptionHistory = "Client Filter Window Opened - Pending Objections ";
                    dalLDClassLibrary lobjdalLDCommon = new dalLDClassLibrary(_CurrentUser);
                    lobjdalLDCommon.OptionHistory("E", lcOptionHistory, lnDeviceid, "M","","",0,true);
                }
                if (_Angleselection == 17)
                {
                    lnDeviceid = 210;
                    lcOptionHistory = "Client Filter Window Opened - Oustanding Deliveries ";
                    dalLDClassLibrary lobjdalLDCommon = new dalLDClassLibrary(_CurrentUser);
                    lobjdalLDCommon.OptionHistory("E", lcOptionHistory, lnDeviceid, "M","","",0,true);
                }
                #endregion devicehistory

                Shortdelivery lobjdtl = new Shortdelivery();

                // Two Shortdelivery arguments are fixed at 0 and an empty string, and the user's
                // DirectoryPath is passed as text through Convert.ToString.
                tblRetTable = lobjdtl.getClientlisttable(_Angleselection, 0, string.Empty, _Ordercriteria,
                                    _Cashstring, _Fostring, Convert.ToString(_CurrentUser.DirectoryPath),
                                    gobjLDcommonLib,tdPoadate);

                // Shortdelivery reports failures through the shared library's message instead of
                // throwing, so an error found here becomes an exception and the table is not
                // returned.
                string lcErrorMessage = gobjLDcommonLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);

                return tblRetTable;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }
        }


        /// <summary>
        /// Passes the caller's settlement, client, scrip, firm and product filters and the market
        /// date straight through to Shortdelivery.Shortagedeliveries without changing them.
        /// </summary>
        public DataTable getDelShareDematDtls(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter,
            string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, string tcFirmfilter, string tcProductfilter, DateTime tdMarketdate)
        {
            DataTable tblRetTable = null;

            try
            {
                // A second, separate library object goes in alongside the shared one; only the
                // shared object's error text is checked below.
                Ldcommon.ldclasslibrary objLdLibrary = new Ldcommon.ldclasslibrary();
                Shortdelivery lobjdtl = new Shortdelivery();

                tblRetTable = lobjdtl.Shortagedeliveries(tnAngleselection, 
                                                        tnDatasessionid, 
                                                        tcBackend, 
                                                        tcMainstring,
                                                        tcSubstring,
                                                        tnOnlymismatch,
                                                        tcShortagecriteria,
                                                        tcExchangecode,
                                                        tcBooktypecode,
                                                        tnStartsettlement,
                                                        tcNodelfilter,
                                                        tcPhysicalfilter,
                                                        tcDematfilter,
                                                        gobjLDcommonLib,
                                                        tcSettlementfilter,
                                                        tcClientfilter,
                                                        objLdLibrary,
                                                        tcScripfilter,
                                                        tcFirmfilter,
                                                        tcProductfilter,
                                                        tdMarketdate);

                string lcErrorMessage = gobjLDcommonLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);

                return tblRetTable;
            }
            finally
            {
                DBConnection.Kill(gobjLDcommonLib);
            }
        }

        /// <summary>
        /// Sends the settlement, angle, client and scrip filters to Shortdelivery.demattransaction
        /// and fills its remaining eight text arguments with empty strings.
        /// </summary>
        public DataTable getDematTransDtls(string tcDematsettlementfilter, int tnAngleselection, string tcClientfilter, string tcScripfilter)
        {
            // Starts as an empty table rather than null, but the result of the call replaces it.
            DataTable tblRetTable = new DataTable();
            try
            {
                Shortdelivery lobjdtl = new Shortdelivery();

                tblRetTable = lobjdtl.demattransaction(tcDematsettlementfilter, tnAngleselection, tcClientfilter, tcScripfilter, gobjLDcommonLib,
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

                string lcErrorMessage = gobjLDcommonLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);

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
