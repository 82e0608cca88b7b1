/*
 * Produces a firm turnover plus brokerage table through graph.Graphdetails, using the loLD object
 * that the constructor creates and initialises. The method logs to the option history first, then
 * fetches. It throws when loLD.gcErrormessage holds an error or the table has no rows, and always
 * passes loLD to DBConnection.Kill in finally. With no catch block, exceptions reach the caller
 * unchanged.
 */
using System;
using System.Security.Cryptography;
using Ldcommon;
using Model;
using System.Data;
using Oracle.ManagedDataAccess.Client;


namespace DAL
{
    public class dalGraphicalRepresentation
    {
        private string lcErrormessage;

        private modUser CurrUserObj { get; set; }
        ldclasslibrary loLD = null;

        public dalGraphicalRepresentation(modUser currUser)
        {
            loLD = new ldclasslibrary();
            CurrUserObj = currUser;
            string connStr = DBConnection.Initconnection(CurrUserObj, loLD, "");
        }


        /// <summary>
        /// tcOptionType only affects logging. tnAngleselection is passed tenth, after
        /// tnIgnorefirmnumber, and the last argument is fixed at 0.
        /// </summary>
        public DataTable getFirmTurnplusbrok(int tnAngleselection, int tnEntireExchange, string tcExchangeCode, int tnEntireBookType, string tcBookTypeCode, int tnStartSettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcFirmFilter, int tnEntireproduct, string tcProductfilter, int tnTurnonStrike, string tcOptionType)
        {
            try
            {
                string lcerrormessage = string.Empty;
                string lccall = string.Empty;
                int lnscrid = 0;
                // Only an empty tcOptionType sets the log values: "" logs code "564" with id 558.
                // Any other value, including null or "PE", logs empty strings and 0.
                if (tcOptionType == "")
                {
                    lcerrormessage = "Firm TurnOver Generation Initiated";
                    lccall = "564";
                    lnscrid = 558;
                }
                ;
                // This runs before the fetch, so requests that later fail are still recorded.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(lccall, lcerrormessage, lnscrid, "I", "", "", 0, true);
                DataTable lotmpData = new DataTable();
                graph.Graphdetails graph = new graph.Graphdetails();
                lotmpData = graph.getFirmTurnplusbrok(tnEntireExchange, tcExchangeCode, tnEntireBookType, tcBookTypeCode, tnStartSettlement,
                    tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, loLD, tcFirmFilter, tnEntireproduct, tcProductfilter, tnTurnonStrike,0);
                // Graphdetails reports failure through loLD.gcErrormessage instead of throwing.
                this.lcErrormessage = loLD.gcErrormessage;
                if (ErrorHelper.HasError(this.lcErrormessage))
                    throw new Exception(this.lcErrormessage);
                // Callers never receive an empty table; zero rows becomes an exception with its
                // own message.
                if (lotmpData.Rows.Count <= 0)
                {
                    throw new Exception("No records were found in this filter");
                }
                return lotmpData;
            }
            finally
            {
                // Runs on success and failure alike.
                DBConnection.Kill(loLD);
            }
        }
    
    }
}
