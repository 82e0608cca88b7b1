/*
 * Fetches a firm turnover plus brokerage table through a new graph.Graphdetails object per call,
 * with the shared castro object carrying the connection and error state. The method logs to the
 * option history, fetches, and throws if castro.gcErrormessage holds an error or the table is
 * empty. Its finally block releases castro and then disposes the Graphdetails object. Exceptions
 * are not caught, so they reach the caller unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public class dalGraphicalRepresentation : DAL.DalDispose
    {
        private Model.modUser CurrUserObj { get; set; }
        private string lcErrormessage;
        /// <summary>
        /// castro is created and initialised in the constructor, then passed to Graphdetails and to
        /// DBConnection.Kill.
        /// </summary>
        private Ldcommon.ldclasslibrary castro = null;
        #region constructor
        /// <summary>
        /// method to call for DAL object instantiation
        /// </summary>
        public dalGraphicalRepresentation(Model.modUser currUser)
        {
            castro = new Ldcommon.ldclasslibrary();
            CurrUserObj = currUser;
            string lcconnectionstring = DBConnection.Initconnection(CurrUserObj, castro,""); 
        }

        #endregion constructor
        #region getFirmTurnplusbrok
        /// <summary>
        /// method to call for getFirmTurnplusbrok
        /// </summary>
        public DataTable getFirmTurnplusbrok(int tnAngleselection, int tnEntireExchange, string tcExchangeCode, int tnEntireBookType,
            string tcBookTypeCode, int tnStartSettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcFirmFilter,
            int tnEntireproduct, string tcProductfilter, int tnTurnonStrike, string tcOptionType)
        {
            // Created before try so the finally block can dispose it.
            graph.Graphdetails lP_NseTurnover = new graph.Graphdetails();
            try
            {
                string sp_name = string.Empty;
                string menu_id = string.Empty;
                int trans_id = 0;

                // Only "PE" sets the log values, giving menu id "659" and id 558. Any other value,
                // including null or "", logs empty strings and 0.
                if (tcOptionType == "PE")
                {
                    sp_name = "Firm wise - Turnover + Brokerage-PE (10 inputs)";
                    menu_id = "659";
                    trans_id = 558;
                }
                // Written before the fetch, so requests that fail are still recorded.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(menu_id, sp_name, trans_id, "insert", "", "", 0, true, 1);

                DataTable lrdatatable = new DataTable();
                // tnAngleselection goes tenth, after tnIgnorefirmnumber, and castro goes eleventh;
                // the last argument is fixed at 0.
                lrdatatable = lP_NseTurnover.getFirmTurnplusbrok(tnEntireExchange, tcExchangeCode, tnEntireBookType, tcBookTypeCode, tnStartSettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, castro,tcFirmFilter,tnEntireproduct,tcProductfilter,tnTurnonStrike,0);
                lcErrormessage = castro.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new System.Exception(lcErrormessage);
                }
                // Zero rows is turned into an exception, so callers only ever receive a table with
                // at least one row.
                if (!(lrdatatable.Rows.Count > 0))
                {
                    throw new System.Exception("No Rows Found");
                }
                return lrdatatable;

            }
            finally
            {
                // castro is released before the Graphdetails object is disposed, on both paths.
                DBConnection.Kill(castro);
                lP_NseTurnover.Dispose();
                lP_NseTurnover = null;
            }      
        }
        #endregion getFirmTurnplusbrok
    }
}
