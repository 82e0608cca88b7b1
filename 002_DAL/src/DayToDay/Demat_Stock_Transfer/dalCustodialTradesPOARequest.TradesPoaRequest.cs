/*
 * Returns a table of POA instructions for a date and scrip filter, using a buy-side query for the
 * POA request option and a sell-side query for every other option. Before querying, it logs option
 * history and, for the time-limited options, throws to block entry once the server clock passes
 * the cut-off. It opens the objLD connection if it is closed, turns objLD.gcErrormessage into an
 * exception, and kills the connection in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using DAL;
using Oracle.ManagedDataAccess.Client;
using Poatoobligation;

namespace DAL.DayToDay.Demat_Stock_Transfer
{
    public partial class dalCustodialTradesPOARequest : DalDispose
    {
        Model.modUser currUserObj;
        /// <summary>
        /// Holds the error text read from objLD after the query, overwritten on each call that
        /// reaches it.
        /// </summary>
        string _errormsg;


        // To Get List of Companies

        /// <summary>
        ///  to get POA instructions based on date
        /// </summary>
        /// <param name="dPOADate"></param>
        /// <returns></returns>
        public DataTable getCustodialTradesPOARequest(DateTime dPOADate, String cScripfilter, DateTime tdFinancedate, string cCutOffTime, string OptionName, DateTime? dEndDate, string vExchangeCode = " ", int tnIncludePledgestocks = 0)
        {
            if (OptionName == Option.CstlPOAReq) new dalLDClassLibrary(CurrUserObj).OptionHistory(Option.DayToDay_StockTransfer, Option.CstlPOAReq, 2710, Option.CstlPOAReqNFLabel);
            if (OptionName == Option.CstlNonPOAReq) new dalLDClassLibrary(CurrUserObj).OptionHistory(Option.DayToDay_StockTransfer, Option.CstlNonPOAReq, 2752, Option.CstlPOAReqNFLabel);

            if (OptionName == Option.OfferForSaleInstructions) new dalLDClassLibrary(CurrUserObj).OptionHistory(Option.DayToDay_StockTransfer, Option.OfferForSaleInstructions, 2726, Option.CstlPOAReqNFLabel);

            // Only the offer-for-sale and POA request options are time-limited; a blank cut-off or
            // "12:00 AM" skips the check.
            if ((OptionName == Option.OfferForSaleInstructions || OptionName == Option.CstlPOAReq) && !string.IsNullOrWhiteSpace(cCutOffTime) && cCutOffTime != "12:00 AM")
            {
                TimeSpan tServerCurrentTime;
                // A server time that does not parse leaves the value at TimeSpan.Zero. The cut-off
                // comes as 12-hour or 24-hour text; one that can't be read, or midnight, sets no limit.
                var boolServerCurrentTime = TimeSpan.TryParse(GetServerTime(false), out tServerCurrentTime);
                // Example: a cut-off of "05:30 PM" gives 17:30, so a server time of 18:00 blocks
                // entry and 17:00 does not.
                TimeSpan tCutOffTime = DateTime.TryParse(cCutOffTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dCutOff) && dCutOff.TimeOfDay > TimeSpan.Zero ? dCutOff.TimeOfDay : TimeSpan.MaxValue;

                // With an end date, the POA request is blocked only on or after that day; earlier
                // days pass even after the cut-off time.
                if (OptionName == Option.CstlPOAReq && dEndDate != null)
                {
                    DateTime dtCutOffTime;
                    DateTime dtradesIndateTime;
                    // Formatting and reparsing drops the time part so the days compare as whole
                    // dates; GetServerTime(true) must return dd/MM/yyyy text or ParseExact throws.
                    dtCutOffTime = DateTime.ParseExact(Convert.ToDateTime(dEndDate).ToString("dd/MM/yyyy"), "dd/MM/yyyy", new CultureInfo("en-US"));
                    dtradesIndateTime = DateTime.ParseExact(GetServerTime(true), "dd/MM/yyyy", new CultureInfo("en-US"));

                    if (dtradesIndateTime >= dtCutOffTime && tServerCurrentTime > tCutOffTime)
                        throw new System.Exception("Entry for Script " + cScripfilter + " has been blocked");
                }
                else if (tServerCurrentTime > tCutOffTime)
                    throw new System.Exception("Entry for Script " + cScripfilter + " has been blocked");
            }

            if (objLD.gcConn.State == ConnectionState.Closed)
                DBConnection.Initconnection(CurrUserObj, objLD, "");

            DataTable dtInstructions = new DataTable();
            try
            {
                poainstructions objPoainstructions = new poainstructions();
                // Only the buy-side query gets the finance date and pledge flag; only the
                // sell-side query gets the exchange code.
                if (OptionName == Option.CstlPOAReq)
                    dtInstructions = objPoainstructions.Offerforbuymarketinstruction(dPOADate, cScripfilter, objLD, tdFinancedate, tnIncludePledgestocks);
                else
                    dtInstructions = objPoainstructions.Offerforsellmarketinstruction(dPOADate, cScripfilter, objLD, vExchangeCode);

                _errormsg = objLD.gcErrormessage;

                // A table is never returned alongside a reported error.
                if (ErrorHelper.HasError(_errormsg))
                {
                    throw new Exception(_errormsg);
                }
            }
            finally
            {
                // Runs on success and on error, so the connection is released before the table
                // returns or the exception leaves.
                DBConnection.Kill(objLD);
            }

            return dtInstructions;
        }






    }
}
