/*
 * Fetches delivery and shortage tables through Shortage.Shortdelivery, using one ldclasslibrary
 * object opened for the user in the constructor. Each method may log a history entry, then
 * fetches, checks the object's gcErrormessage with ErrorHelper and throws that text as an
 * exception. The connection is killed in a finally block on every exit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Model;
using Ldcommon;
using DAL;

namespace DAL
{
    public class dalDelSharesDemat : DalDispose
    {
        private Model.modUser _CurrentUser;
        /// <summary>
        /// Holds the connection and the error text that the Shortdelivery calls report back through
        /// gcErrormessage.
        /// </summary>
        private ldclasslibrary _LdClassLibrary = null;

        public dalDelSharesDemat(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            _LdClassLibrary = new ldclasslibrary();
            // Opens the connection for the stored user, with an empty string as the third
            // argument.
            string error = DBConnection.Initconnection(_CurrentUser, _LdClassLibrary, "");
        }

        /// <summary>
        /// Only angle selections 20, 16 and 17 write a history entry, each with its own program id
        /// and message. Any other value, such as 18, skips logging but still fetches.
        /// </summary>
        public DataTable getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            DataTable loTable = null;
            try
            {
                Shortage.Shortdelivery _Shortage;

                if (_Angleselection == 20)
                {
                    int programId = 262;
                    string historyMessage = "   DELIVERY DETAILS(AGAINST PAY- IN - OBLIGATION)";
                    new dalLDClassLibrary(_CurrentUser).OptionHistory("S O U R C E", historyMessage, programId, "Reported", "", "", 0, true, 1);
                }
                else if (_Angleselection == 16)
                {
                    int programId = 176;
                    string historyMessage = "   PENDING DELIVERY AS ON DATE";
                    new dalLDClassLibrary(_CurrentUser).OptionHistory("S O U R C E", historyMessage, programId, "Reported", "", "", 0, true, 1);
                }
                else if (_Angleselection == 17)
                {
                    int programId = 210;
                    string historyMessage = "   SHORTAGE AG.PAYIN / POA RECD(REPORTS)";
                    new dalLDClassLibrary(_CurrentUser).OptionHistory("S O U R C E", historyMessage, programId, "Reported", "", "", 0, true, 1);
                }

                _Shortage = new Shortage.Shortdelivery();
                // The second and third arguments are fixed at 0 and empty, and the login id comes
                // from the current user rather than from a parameter.
                loTable = _Shortage.getClientlisttable(_Angleselection, 0, string.Empty, _Ordercriteria, _Cashstring, _Fostring, _CurrentUser.LoginId, _LdClassLibrary, tdPoadate);

                string error = _LdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(error))
                    throw new Exception(error);

                return loTable;
            }
            finally
            {
                // Runs on success and on exception, so the connection is killed even when the
                // error check throws.
                DBConnection.Kill(_LdClassLibrary);
            }
        }

        /// <summary>
        /// Always logs program 123 before fetching, whatever the angle selection, so a run is
        /// recorded even if the fetch then fails.
        /// </summary>
        public DataTable getDelShareDematDtls(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode,
        int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, string tcFirmfilter, string tcProductfilter,DateTime tdMarketdate)
        {
            DataTable loTable = null;
            try
            {
                int programId = 123;
                string historyMessage = "   Firm Filter getting started.....";
                new dalLDClassLibrary(_CurrentUser).OptionHistory("Delivery Shortages", historyMessage, programId, "Reported", "", "", 0, true, 1);

                // A second, newly constructed ldclasslibrary is passed alongside _LdClassLibrary.
                // Only the gcErrormessage of _LdClassLibrary is checked afterwards.
                Ldcommon.ldclasslibrary ld = new Ldcommon.ldclasslibrary();

                Shortage.Shortdelivery Shortage = new Shortage.Shortdelivery();
                loTable = Shortage.Shortagedeliveries(tnAngleselection, tnDatasessionid, tcBackend, tcMainstring
                    , tcSubstring, tnOnlymismatch, tcShortagecriteria, tcExchangecode, tcBooktypecode, tnStartsettlement
                    , tcNodelfilter, tcPhysicalfilter, tcDematfilter, _LdClassLibrary, tcSettlementfilter, tcClientfilter, ld, tcScripfilter,tcFirmfilter,tcProductfilter,tdMarketdate);

                string error = _LdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(error))
                {
                    throw new Exception(error);
                }

                return loTable;
            }
            finally
            {
                DBConnection.Kill(_LdClassLibrary);
            }
        }

        public DataTable getDematTransDtls(string tcDematsettlementfilter, int tnAngleselection, string tcClientfilter, string tcScripfilter)
        {
            // Starts as an empty table but is replaced by whatever demattransaction returns. No
            // history entry is written for this fetch.
            DataTable loTable = new DataTable();
            try
            {

                Shortage.Shortdelivery p = new Shortage.Shortdelivery();
                // The eight trailing arguments are always empty strings, so only the settlement,
                // angle, client and scrip filters vary.
                loTable = p.demattransaction(tcDematsettlementfilter, tnAngleselection, tcClientfilter, tcScripfilter, _LdClassLibrary, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty
                    , string.Empty);

                string error = _LdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(error))
                {
                    throw new Exception(error);
                }
                return loTable;
            }
            finally
            {
                DBConnection.Kill(_LdClassLibrary);
            }

        }

    }
}
