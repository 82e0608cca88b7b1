/*
 * Fetches order-wise or round-off trade detail for one exchange, book, settlement, client and
 * scrip through a TradeTransfer call on dcLib, and returns it as a DataSet. A run through "Round
 * off" yields a single DataTable, which is wrapped in a new DataSet. Any other menu option returns
 * the order-wise DataSet directly. The error text that dcLib leaves behind is copied and turned
 * into an exception, and the finally block closes dcLib on every exit.
 */
using System;
using System.Data;
using Ldcommon;
using System.Diagnostics;
using InstTradeTransfer;
using Model;

namespace DAL
{
	public partial class dalInstitutionalsummary : DalDispose
	{
        #region "Public Methods"
        public DataSet getOrderwisedet(string tcExchangecode, string tcBooktypecode,int tnSettlement,string tcClientCode, string tcScripCode,int tnBlockdeal,int tnInstMark,string tcBuySell,double tnStrikeprice,string tcOptiontype,bool tbCashSegment,string tcMenuOptiontype,int tnProductcode,string tcTerminal, string tcEltalioTerminalid, string tcStarttime, string tcEndtime,int tnClearingmethod)
        {
            try
            {
                // A history entry is written only for the "Trade Settlement Wise" and "Sauda"
                // menus. It uses code 1435 for cash segment and 1437 otherwise, and adds the
                // terminal only when one is given.
                if (!string.IsNullOrWhiteSpace(tcMenuOptiontype) && (tcMenuOptiontype == "Trade Settlement Wise" || tcMenuOptiontype == "Sauda")) new dalLDClassLibrary(CurrUserObj).OptionHistory("Process", "getOrderwisedet || " + tcExchangecode + "||" + tcBooktypecode + "||" + Convert.ToString(tnSettlement) + "||" + tcClientCode + "||" + tcScripCode + "||" + (tbCashSegment ? "C" : "D") + "||"+ Convert.ToString(tnInstMark) + (string.IsNullOrWhiteSpace(tcTerminal)? "" : "||" + tcTerminal), tbCashSegment ? 1435 : 1437, "C", "", "", 0, true, 1);
                DataSet roundoffsett = null;
                DataTable granularLevel = null;
                TradeTransfer tfr = new TradeTransfer();
                // This is true for "EQ" in any letter case, for example "eq".
                bool fbOption = tcOptiontype.ToUpper() == "EQ" ? true : false;
                Print("Params: " + tcExchangecode + "-" + tcBooktypecode + "-" + tnSettlement + "-" + tcClientCode + "-" + tcScripCode + "-" + tnBlockdeal + "-" + tnInstMark + "-" + tcBuySell + "-" + fbOption.ToString());
                // The round-off query is passed strike 0 and an empty option type rather than the
                // caller's values.
                if (tcMenuOptiontype == "Round off") granularLevel = tfr.getRoundoffClientTrade(dcLib, tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstMark, tcBuySell, 0, "", fbOption, tnClearingmethod);
                else roundoffsett = tfr.getOrderwiseTrade(dcLib, tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstMark, tcBuySell, tnStrikeprice, tcOptiontype, tbCashSegment, tnProductcode, tcTerminal, tcStarttime, tcEndtime,tcEltalioTerminalid, tnClearingmethod);
                // Failures surface through dcLib.gcErrormessage rather than as exceptions, so
                // it is checked before any result is used.
                gcErrormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new System.Exception(gcErrormessage);
                }
                // When the round-off table is null, roundoffsett stays null, so the method returns
                // null.
                if (tcMenuOptiontype == "Round off" && granularLevel != null)
                {
                    granularLevel.TableName = "Round Off";
                    roundoffsett = new DataSet();
                    roundoffsett.Tables.Add(granularLevel);
                }
                return roundoffsett;
            }
            finally
            {
                // Runs on every exit, including the rethrown error and the null return, so the
                // connection held by dcLib is always released.
                DBConnection.Kill(dcLib);
            }
        }
        #endregion

    }
}
