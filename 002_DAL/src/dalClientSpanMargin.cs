/*
 * Reads client margin data through three stored procedures, each scoped to the current user's firm
 * number. The constructor picks the database once from the user object. Every method reuses that
 * database and firm number, passes parameter names and values in alternating pairs to
 * dalProcedure.Table, and returns the DataTable it gives back.
 */
using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Span and MTM margin of clients for a day against the previous day, the client list the
    /// screen picks from, and the settlements of an exchange on a day.
    /// </summary>
    public class dalClientSpanMargin
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        /// <summary>
        /// Both fields are set only here, so an instance stays tied to one user's firm and database
        /// for its whole life.
        /// </summary>
        public dalClientSpanMargin(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// The bool tlBrowsedata is handed over unchanged under INBROWSEDATA, and
        /// dalProcedure.Table receives it as the last pair.
        /// </summary>
        public DataTable getClientSpanMargin(DateTime Transactiondate, int Angleselection, string Clientfilter, string Scripfilter, string Mainstring, DateTime Previousdate, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, bool tlBrowsedata)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_CLIENTSPANMARGIN",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "IDTRANSACTIONDATE", Transactiondate, "INANGLESELECTION", Angleselection,
                "ICCLIENTFILTER", Clientfilter, "ICSCRIPFILTER", Scripfilter, "ICMAINSTRING", Mainstring, "IDPREVIOUSDATE", Previousdate,
                "ICSTARTCLIENTCODE", tcStartclientcode, "ICENDCLIENTCODE", tcEndclientcode, "ICSTARTCLIENTNAME", tcStartclientname,
                "ICENDCLIENTNAME", tcEndclientname, "INBROWSEDATA", tlBrowsedata);
        }

        public DataTable getClientList(int Angleselection, string MainString, string ClientCode, string ScripCode)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_CLIENTSPANMARGIN_CLIENTS",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "INANGLESELECTION", Angleselection, "ICMAINSTRING", MainString,
                "ICCLIENTCODE", ClientCode, "ICSCRIPCODE", ScripCode);
        }

        /// <summary>
        /// Only the exchange and date come from the caller; the firm number is added from the user
        /// object, as in the other two calls.
        /// </summary>
        public DataTable getSettleDtls(string tcExchange, DateTime tdTransactionDate)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_CLIENTSPANMARGIN_SETTLE",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICEXCHANGE", tcExchange, "IDTRANSACTIONDATE", tdTransactionDate);
        }
    }
}
