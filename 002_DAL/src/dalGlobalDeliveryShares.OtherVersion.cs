using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Net Final Delivery Data Availability Layer.
    /// </summary>
    public class dalGlobalDeliveryShares
    {
        /// <summary>The database.</summary>
        private Database _dbmanager;

        /// <summary>The ldcommon.</summary>
        private Ldcommon.ldclasslibrary ldcommon = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="dalGlobalDeliveryShares"/> class.
        /// </summary>
        /// <param name="vCurrUserObj">The v curr user object.</param>
        public dalGlobalDeliveryShares(Model.modUser vCurrUserObj)
        {
            // The connection is opened against this instance's ldcommon, which every method below
            // hands to the library and then closes again in its finally block.
            _CurrentUser = vCurrUserObj;
            this.ldcommon = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(_CurrentUser, this.ldcommon, "");
            _dbmanager = DBHelper.GetDatabase(_CurrentUser);
        }

        /// <summary>
        /// _s the current user.
        /// </summary>
        /// <value>
        /// The _ current user.
        /// </value>
        private Model.modUser _CurrentUser { get; set; }


        /// <summary>
        /// Gets the client list.
        /// </summary>
        /// <param name="_Angleselection">The _ angleselection.</param>
        /// <param name="_Ordercriteria">The _ ordercriteria.</param>
        /// <param name="_Cashstring">The _ cashstring.</param>
        /// <param name="_Fostring">The _ fostring.</param>
        /// <param name="tdPoadate">The td poadate.</param>
        /// <returns>DataTable</returns>
        public DataTable getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            // The finally block kills the ldcommon connection whether the call returns, reports an
            // error or throws.
            try
            {
                DataTable vDataTable = null;
                Shortage.Shortdelivery _Shortage = new Shortage.Shortdelivery();
                // The library returns a table even on failure; failure is only visible through
                // ldcommon.gcErrormessage, checked next.
                vDataTable = _Shortage.getClientlisttable(_Angleselection, 0, "P", _Ordercriteria, _Cashstring, _Fostring, "V", ldcommon, tdPoadate);
                // The error text is read inside the try, before finally runs DBConnection.Kill on
                // the same ldcommon, and is raised as a plain Exception.
                string errormessage = ldcommon.gcErrormessage; if (ErrorHelper.HasError(errormessage))
                {
                    
                    throw new Exception(errormessage);

                }
                return vDataTable;
            }
            finally
            {
                DBConnection.Kill(ldcommon);
            }

        }

        /// <summary>
        /// Gets the deldemat detail information.
        /// </summary>
        /// <param name="tnAngleselection">The tn angleselection.</param>
        /// <param name="tnDatasessionid">The tn datasessionid.</param>
        /// <param name="tcBackend">The tc backend.</param>
        /// <param name="tcMainstring">The tc mainstring.</param>
        /// <param name="tcSubstring">The tc substring.</param>
        /// <param name="tnOnlymismatch">The tn onlymismatch.</param>
        /// <param name="tcShortagecriteria">The tc shortagecriteria.</param>
        /// <param name="tcExchangecode">The tc exchangecode.</param>
        /// <param name="tcBooktypecode">The tc booktypecode.</param>
        /// <param name="tnStartsettlement">The tn startsettlement.</param>
        /// <param name="tcNodelfilter">The tc nodelfilter.</param>
        /// <param name="tcPhysicalfilter">The tc physicalfilter.</param>
        /// <param name="tcDematfilter">The tc dematfilter.</param>
        /// <param name="tcSettlementfilter">The tc settlementfilter.</param>
        /// <param name="tcClientfilter">The tc clientfilter.</param>
        /// <param name="tcScripfilter">The tc scripfilter.</param>
        /// <param name="tcFirmfilter">The tc firmfilter.</param>
        /// <param name="tcProductfilter">The tc productfilter.</param>
        /// <param name="tdMarketdate">The td marketdate.</param>
        /// <returns>DataTable</returns>
        public DataTable getDelShareDematDtls(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
            int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter,
            string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, string tcFirmfilter,
            string tcProductfilter, DateTime tdMarketdate)
        {
            try
            {


                DataTable vDataTable = null;
                // A fresh AldeRia library object is created for each call and passed alongside
                // ldcommon.
                Ldcommon.ldclasslibrary _ld = new Ldcommon.ldclasslibrary();
                Shortage.Shortdelivery _Shortage = new Shortage.Shortdelivery();
                vDataTable = _Shortage.Shortagedeliveries(tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring,
                                                          tnOnlymismatch, tcShortagecriteria, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter,
                                         tcPhysicalfilter, tcDematfilter, ldcommon, tcSettlementfilter, tcClientfilter,
                                         _ld, tcScripfilter, tcFirmfilter, tcProductfilter, tdMarketdate);
                // As in getClientList, errors surface only through gcErrormessage, so this check
                // must stay between the library call and the finally block.
                string errormessage = ldcommon.gcErrormessage; if (ErrorHelper.HasError(errormessage))
                {
                    
                    throw new Exception(errormessage);

                }
                return vDataTable;
            }
            finally
            {
                DBConnection.Kill(ldcommon);
            }

        }

        /// <summary>
        /// Gets the setle date.
        /// </summary>
        /// <param name="tcExchange">The tc exchange.</param>
        /// <param name="tcBooktype">The tc booktype.</param>
        /// <param name="tnSettlement">The tn settlement.</param>
        /// <returns>DataSet</returns>
        public DataSet getSettleDate(string tcExchange, string tcBooktype, int tnSettlement)
{
    DataSet vDataSet = new DataSet();
    DbCommand oDBCommand = null;
    string vselectQuery = string.Empty;
    try
    {
        // Builds one aggregate over every matching setcontrol row: the earliest start, the latest
        // end, and the earliest payout and auction dates.
        vselectQuery = "select ";
        vselectQuery = vselectQuery + "min(starttime) as " + "Setlstartdate" + ",";
        vselectQuery = vselectQuery + "max(endtime) as " + "Setlenddate" + ",";
        vselectQuery = vselectQuery + "min(paymentdateauction)  as " + "Setlpayoutdate" + ",";
        vselectQuery = vselectQuery + "min(auctiondate)  as " + "Auctiondate";
        vselectQuery = vselectQuery + " from behalf_setcontrol";
        // Rows are limited to the current user's firm; text values go inside quotes only after
        // EscapeSqlLiteral has doubled their quotes.
        vselectQuery = vselectQuery + " where firmnumber = '" + EscapeSqlLiteral(_CurrentUser.FirmNumber) + "'";
        vselectQuery = vselectQuery + " and exchange = '" + EscapeSqlLiteral(tcExchange) + "'";
        vselectQuery = vselectQuery + " and booktype= '" + EscapeSqlLiteral(tcBooktype) + "'";
        // The settlement number is an int, so it is appended without quotes.
        vselectQuery = vselectQuery + " and settno= " +  tnSettlement;
        string _query;        _query = DBHelper.QueryCreator(vselectQuery);
        oDBCommand = _dbmanager.GetSqlStringCommand(_query);
        DBHelper.AddCursor(ref oDBCommand);
        // Aggregates without GROUP BY always give exactly one row, so an unknown settlement yields
        // one row of DBNull values rather than an empty table.
        vDataSet = _dbmanager.ExecuteDataSet(oDBCommand);
    }
    finally
    {
        // There is no catch, so a failed execution propagates after the command is disposed, and
        // nothing is returned.
        if (oDBCommand != null) oDBCommand.Dispose();
    }
    return vDataSet;
}

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted SQL literal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The escaped text; empty for null.</returns>
        private static string EscapeSqlLiteral(object value)
        {
            // Convert.ToString accepts any object; for example, O'Neil becomes O''Neil, which
            // reads back as O'Neil inside a quoted literal.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
