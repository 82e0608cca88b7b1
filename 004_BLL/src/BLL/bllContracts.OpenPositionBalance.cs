/*
 * Turns query result tables into typed lists for the main report: one method builds open-position
 * records and the other builds finance-balance records. Each one reads every row by lowercase
 * column name and parses the numeric columns from their string form. Each calls ToList before
 * passing the table to DisposeDataTable, so all rows are copied into objects before the table is
 * handed off.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model.MainReport;

namespace BLL
{
    public partial class bllContracts : BllDisposable 
    {
        /// <summary>
        /// A numeric column holding DBNull becomes an empty string, so int.Parse or decimal.Parse
        /// throws FormatException and no list is returned. Parsing follows the current culture's
        /// number format. ExpDate gets the dd/MM/yyyy pattern only when the cell holds an
        /// IFormattable value such as a DateTime; any other value is written with its plain
        /// ToString.
        /// </summary>
        public List<Model.MainReport.CpOpenPosition> FillContOpenPositionSC(DataTable vDataTable)
        {
            var OpenPositionList = new List<CpOpenPosition>();
            // ToList runs the projection at once, so every row is read here rather than after the
            // table is handed off below.
            OpenPositionList = vDataTable.Rows.Cast<DataRow>().Select(x => new CpOpenPosition()
            {
                TradingID = int.Parse(x["tradingid"].ToString()),
                SettilementDate = x["settlementdate"].ToString(),
                TradingAccount = x["tradingaccount"].ToString(),
                Contractid = x["conid"].ToString(),
                ClOrderId = x["clordid"].ToString(),
                Vol = int.Parse(x["vol"].ToString()),
                Series = x["series"].ToString(),
                ExpDate = string.Format("{0:dd/MM/yyyy}", x["expiry_date"]),
                StrikePrice = decimal.Parse(x["strikeprice"].ToString()),
                OptionType = x["optiontype"].ToString(),
                BuySell = x["buysell"].ToString(),
                QtyPerLot = int.Parse(x["qtyperlot"].ToString()),
                ContSettlementPrice = decimal.Parse(x["contsettlementprice"].ToString()),
                ATMStrike = x["atmstrike"].ToString(),
                BuyAvg = decimal.Parse(x["buyavg"].ToString()),
                SellAvg = decimal.Parse(x["sellavg"].ToString()),
                CostOfCntrct = decimal.Parse(x["costofcntrct"].ToString()),
                MtmOnFutPos = decimal.Parse(x["mtmonfutpos"].ToString()),
                TotalMtm = decimal.Parse(x["totalmtm"].ToString()),
                TodBuyVol = int.Parse(x["tod_buyvol"].ToString()),
                TodSellVol = int.Parse(x["tod_sellvol"].ToString()),
                Participanttype = x["participanttype"].ToString()
            }).ToList();

            // The table is passed by reference only after every row has been copied, so the
            // returned list does not depend on it.
            DisposeDataTable(ref vDataTable);
            return OpenPositionList;
        }

        public List<CpFinanceBalance> FillFinanceBalanceSC(DataTable vDataTable)
        {
            var FinanceBalanceList = new List<CpFinanceBalance>();
            // Convert.ToInt32 and Convert.ToDecimal on a string parse it just like the Parse
            // methods above, so TradingID, ParentId or Amount holding DBNull also throws
            // FormatException.
            FinanceBalanceList = vDataTable.Rows.Cast<DataRow>().Select(x => new CpFinanceBalance()
            {
                TradingID = Convert.ToInt32(x["tradingid"].ToString()),
                SettilementDate = Convert.ToString(x["settlementdate"].ToString()),
                Recordtype = Convert.ToString(x["recordtype"].ToString()),
                TradingAccount = Convert.ToString(x["tradingaccount"].ToString()),
                Segment = Convert.ToString(x["segment"].ToString()),
                ParentId = Convert.ToInt32(x["parentid"].ToString()),
                Description = Convert.ToString(x["description"].ToString()),
                Amount = Convert.ToDecimal(x["amount"].ToString()),
                ParticipantType = Convert.ToString(x["participanttype"].ToString())
            }).ToList();

            DisposeDataTable(ref vDataTable);
            return FinanceBalanceList;
        }

    }
    
}
