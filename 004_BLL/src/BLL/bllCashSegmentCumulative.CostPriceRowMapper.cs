/*
 * Turns one DataRow of a cost-basis result set into a CashSegmentCostPriceSC record, using Table
 * to decide which columns to read and Owner for the one derived value. Both fields must be set
 * before MapRow is called. Client code, scrip code and scrip name are read with StringWithoutTrim
 * and the next text fields with String, each with a "?? string.Empty" fallback. From cOperation
 * onward the text fields have no such fallback, so whatever bllBase.String returns is stored
 * unchanged. The last four values go through BLLConverter.GetString, which takes the row itself
 * and is not guarded by Table.Columns.Contains.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        private sealed partial class CashSegmentRowMapper2
        {
            /// <summary>
            /// Used only to compute BrokPlusPL through GetColumnDifference; if it is left null,
            /// MapRow throws a NullReferenceException when it reaches that field.
            /// </summary>
            public bllCashSegmentCumulative Owner;
            /// <summary>
            /// Every Contains check reads this table's schema, so it must be set before MapRow; a
            /// null Table throws on the first field.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Maps one row into a new record. Each column is read only if it exists in Table, so
            /// result sets with different shapes can share this mapper. A missing numeric column
            /// becomes 0, a missing text column becomes an empty string, and a missing date becomes
            /// the current time. Because of this, a zero or today's date in the record can mean the
            /// column was absent rather than stored. Table, not row.Table, decides which columns
            /// are read. The row must therefore belong to Table or have at least its columns, or
            /// the row indexer throws for a column the row's table lacks.
            /// DataColumnCollection.Contains and the DataRow indexer match names without regard to
            /// case, so spellings such as "cBookTypecode" and "cUnitoftrading" still find their
            /// columns.
            /// </summary>
            internal Model.CashSegmentCostPriceSC MapRow(DataRow row)
            {
                // nProfitLoss fills both NPROLOSS and NPROFITLOSS. EXPIRYDATE tries dExpirydate,
                // then dContdate, then the current time, so a table with only dContdate still gets
                // a real date. NSETTLEMENT and NERRORFLAG are read as Int32 and every other number
                // as Double, counts such as nNoOfTrades included. BrokPlusPL is handed to Owner
                // with the nProfitLoss and nBrokerage column names. cNseSymbol, cBsecode and
                // cIsincode read the differently named columns cSecurity, cProc_Bsecode and
                // cProc_isincode.
                Model.CashSegmentCostPriceSC cSCRIP = new CashSegmentCostPriceSC
                {

                    CCLIENTCODE = Table.Columns.Contains("cClientCode") ? bllBase.StringWithoutTrim(row["cClientCode"], true) ?? string.Empty : string.Empty,
                    CSCRIPCODE = Table.Columns.Contains("cScripCode") ? bllBase.StringWithoutTrim(row["cScripCode"], true) ?? string.Empty : string.Empty,
                    CSCRIPNAME = Table.Columns.Contains("cScripName") ? bllBase.StringWithoutTrim(row["cScripName"], true) ?? string.Empty : string.Empty,
                    NPURCHQTY = Table.Columns.Contains("nPurchQty") ? bllBase.Double(row["nPurchQty"]) : 0,
                    NPURCHVALUE = Table.Columns.Contains("nPurchValue") ? bllBase.Double(row["nPurchValue"]) : 0,
                    NPURCHAVG = Table.Columns.Contains("nPurchAvg") ? bllBase.Double(row["nPurchAvg"]) : 0,
                    NSALESQTY = Table.Columns.Contains("nSalesQty") ? bllBase.Double(row["nSalesQty"]) : 0,
                    NSALESVALUE = Table.Columns.Contains("nSalesValue") ? bllBase.Double(row["nSalesValue"]) : 0,
                    NSALESAVG = Table.Columns.Contains("nSalesAvg") ? bllBase.Double(row["nSalesAvg"]) : 0,
                    NOSSTOCK = Table.Columns.Contains("nOSStock") ? bllBase.Double(row["nOSStock"]) : 0,
                    NOSSTOCKAVG = Table.Columns.Contains("nOSStockAvg") ? bllBase.Double(row["nOSStockAvg"]) : 0,
                    NOSSTOCKVALUE = Table.Columns.Contains("nOSStockValue") ? bllBase.Double(row["nOSStockValue"]) : 0,
                    NPROLOSS = Table.Columns.Contains("nProfitLoss") ? bllBase.Double(row["nProfitLoss"]) : 0,
                    NMARKETRATE = Table.Columns.Contains("nMarketRate") ? bllBase.Double(row["nMarketRate"]) : 0,
                    NMARKETVALUE = Table.Columns.Contains("nMarketValue") ? bllBase.Double(row["nMarketValue"]) : 0,
                    NUNREALPRLO = Table.Columns.Contains("nUnrealPrLo") ? bllBase.Double(row["nUnrealPrLo"]) : 0,
                    NPROFITLOSS1 = Table.Columns.Contains("nProfitLoss1") ? bllBase.Double(row["nProfitLoss1"]) : 0,
                    NOVERALLPRLO = Table.Columns.Contains("nOverAllPrLo") ? bllBase.Double(row["nOverAllPrLo"]) : 0,
                    NPRVCLOSEPRICE = Table.Columns.Contains("nPrvClosePrice") ? bllBase.Double(row["nPrvClosePrice"]) : 0,
                    NHIGHPRICE = Table.Columns.Contains("nHighPrice") ? bllBase.Double(row["nHighPrice"]) : 0,
                    NLOWPRICE = Table.Columns.Contains("nLowPrice") ? bllBase.Double(row["nLowPrice"]) : 0,
                    NLOWERCIRCUITLIMIT = Table.Columns.Contains("nLowerCircuitLimit") ? bllBase.Double(row["nLowerCircuitLimit"]) : 0,
                    NOPENPRICE = Table.Columns.Contains("nOpenPrice") ? bllBase.Double(row["nOpenPrice"]) : 0,
                    NUPPERCIRCUITLIMIT = Table.Columns.Contains("nUpperCircuitLimit") ? bllBase.Double(row["nUpperCircuitLimit"]) : 0,
                    NNOOFTRADES = Table.Columns.Contains("nNoOfTrades") ? bllBase.Double(row["nNoOfTrades"]) : 0,
                    NVOLTRADEDTODAY = Table.Columns.Contains("nVolTradedToday") ? bllBase.Double(row["nVolTradedToday"]) : 0,
                    NVOLQUANTITY = Table.Columns.Contains("nVolQuantity") ? bllBase.Double(row["nVolQuantity"]) : 0,
                    DLASTUPDATEDATE = Table.Columns.Contains("dLastUpdateDate") ? bllBase.DateTime(row["dLastUpdateDate"]) : System.DateTime.Now,
                    N52WEEKLOW = Table.Columns.Contains("n52WeekLow") ? bllBase.Double(row["n52WeekLow"]) : 0,
                    N52WEEKHIGH = Table.Columns.Contains("n52WeekHigh") ? bllBase.Double(row["n52WeekHigh"]) : 0,
                    CCLIENTNAME = Table.Columns.Contains("cClientName") ? bllBase.String(row["cClientName"], true) ?? string.Empty : string.Empty,
                    CEXCHCODE = Table.Columns.Contains("cExchCode") ? bllBase.String(row["cExchCode"], true) ?? string.Empty : string.Empty,
                    CBOOKTYPE = Table.Columns.Contains("cBookType") ? bllBase.String(row["cBookType"], true) ?? string.Empty : string.Empty,
                    CBOOKTYPECODE = Table.Columns.Contains("cBookTypecode") ? bllBase.String(row["cBookTypecode"], true) ?? string.Empty : string.Empty,
                    NSETTLEMENT = Table.Columns.Contains("nSettlement") ? bllBase.Int32(row["nSettlement"]) : 0,
                    NSTRIKEPRICE = Table.Columns.Contains("nStrikePrice") ? bllBase.Double(row["nStrikePrice"]) : 0,
                    OPTIONTYPE = Table.Columns.Contains("OptionType") ? bllBase.String(row["OptionType"], true) ?? string.Empty : string.Empty,
                    EXPIRYDATE = Table.Columns.Contains("dExpirydate") ? bllBase.DateTime(row["dExpirydate"]) : Table.Columns.Contains("dContdate") ? bllBase.DateTime(row["dContdate"]) : System.DateTime.Now,
                    DBUYDATE = Table.Columns.Contains("dBuydate") ? bllBase.DateTime(row["dBuydate"]) : System.DateTime.Now,
                    DSELLDATE = Table.Columns.Contains("dSellDate") ? bllBase.DateTime(row["dSellDate"]) : System.DateTime.Now,
                    NBUYQUANTITY = Table.Columns.Contains("nBuyQuantity") ? bllBase.Double(row["nBuyQuantity"]) : 0,
                    NBUYNETRATE = Table.Columns.Contains("nBuyNetRate") ? bllBase.Double(row["nBuyNetRate"]) : 0,
                    NBOUGHTAMT = Table.Columns.Contains("nBoughtAmt") ? bllBase.Double(row["nBoughtAmt"]) : 0,
                    NSELLQUANTITY = Table.Columns.Contains("nSellQuantity") ? bllBase.Double(row["nSellQuantity"]) : 0,
                    NSELLNETRATE = Table.Columns.Contains("nSellNetRate") ? bllBase.Double(row["nSellNetRate"]) : 0,
                    NSALESAMT = Table.Columns.Contains("nSalesAmt") ? bllBase.Double(row["nSalesAmt"]) : 0,
                    NPROFITLOSS = Table.Columns.Contains("nProfitLoss") ? bllBase.Double(row["nProfitLoss"]) : 0,
                    NSTOCKQUANTITY = Table.Columns.Contains("nStockQuantity") ? bllBase.Double(row["nStockQuantity"]) : 0,
                    NSHORTPRLO = Table.Columns.Contains("nShortPrLo") ? bllBase.Double(row["nShortPrLo"]) : 0,
                    NLONGPRLO = Table.Columns.Contains("nLongPrLo") ? bllBase.Double(row["nLongPrLo"]) : 0,
                    NSPECPRLO = Table.Columns.Contains("nSpecPrLo") ? bllBase.Double(row["nSpecPrLo"]) : 0,
                    COPERATION = Table.Columns.Contains("cOperation") ? bllBase.String(row["cOperation"], true) : string.Empty,
                    CINSTRUTYP = Table.Columns.Contains("cInstruTyp") ? bllBase.String(row["cInstruTyp"], true) : string.Empty,
                    CUNITOFMEASUREMENT = Table.Columns.Contains("cUnitOfMeasurement") ? bllBase.String(row["cUnitOfMeasurement"], true) : string.Empty,
                    CUNITOFTRADING = Table.Columns.Contains("cUnitoftrading") ? bllBase.String(row["cUnitoftrading"], true) : string.Empty,
                    NBASEUNIT = Table.Columns.Contains("nBaseUnit") ? bllBase.Double(row["nBaseUnit"]) : 0,
                    NGENERALDENOMINATOR = Table.Columns.Contains("nGeneralDenominator") ? bllBase.Double(row["nGeneralDenominator"]) : 0,
                    NGENERALNUMERATOR = Table.Columns.Contains("nGeneralNumerator") ? bllBase.Double(row["nGeneralNumerator"]) : 0,
                    NPRICEDENOMINATOR = Table.Columns.Contains("nPriceDenominator") ? bllBase.Double(row["nPriceDenominator"]) : 0,
                    NTRADEABLELOT = Table.Columns.Contains("nTradeableLot") ? bllBase.Double(row["nTradeableLot"]) : 0,
                    NPRICENUMERATOR = Table.Columns.Contains("nPriceNumerator") ? bllBase.Double(row["nPriceNumerator"]) : 0,
                    NCHARGES = Table.Columns.Contains("nCharges") ? bllBase.Double(row["nCharges"]) : 0,
                    NGROSSBOOKEDPROFIT = Table.Columns.Contains("nGrossBookedProfit") ? bllBase.Double(row["nGrossBookedProfit"]) : 0,
                    NGROSSBOOKEDLOSS = Table.Columns.Contains("nGrossBookedLoss") ? bllBase.Double(row["nGrossBookedLoss"]) : 0,
                    NGROSSMTM = Table.Columns.Contains("nGrossMTM") ? bllBase.Double(row["nGrossMTM"]) : 0,
                    NGROSSRETURN = Table.Columns.Contains("nGrossReturn") ? bllBase.Double(row["nGrossReturn"]) : 0,
                    NBROKERAGE = Table.Columns.Contains("nBrokerage") ? bllBase.Double(row["nBrokerage"]) : 0,
                    NSTTCHARGES = Table.Columns.Contains("nStTCharges") ? bllBase.Double(row["nStTCharges"]) : 0,
                    NOTHERCHARGES = Table.Columns.Contains("nOtherCharges") ? bllBase.Double(row["nOtherCharges"]) : 0,
                    NNETRETURN = Table.Columns.Contains("nNetReturn") ? bllBase.Double(row["nNetReturn"]) : 0,
                    CTERMCODE = Table.Columns.Contains("cTermcode") ? bllBase.String(row["cTermcode"], true) : string.Empty,
                    CBRANCHCODE = Table.Columns.Contains("cBranchCode") ? bllBase.String(row["cBranchCode"], true) : string.Empty,
                    CDEALERCODE = Table.Columns.Contains("cDealerCode") ? bllBase.String(row["cDealerCode"], true) : string.Empty,
                    CFAMILYCODE = Table.Columns.Contains("cFamilyCode") ? bllBase.String(row["cFamilyCode"], true) : string.Empty,
                    CSUBCODE = Table.Columns.Contains("cSubCode") ? bllBase.String(row["cSubCode"], true) : string.Empty,
                    CTEAMLEADERCODE = Table.Columns.Contains("cTeamLeaderCode") ? bllBase.String(row["cTeamLeaderCode"], true) : string.Empty,
                    CINTRODUCERCODE = Table.Columns.Contains("cIntroducerCode") ? bllBase.String(row["cIntroducerCode"], true) : string.Empty,
                    CSUBFAMILYCODE = Table.Columns.Contains("cSubFamilyCode") ? bllBase.String(row["cSubFamilyCode"], true) : string.Empty,
                    CRELATIONSHIPCODE = Table.Columns.Contains("cRelationshipCode") ? bllBase.String(row["cRelationshipCode"], true) : string.Empty,
                    BrokPlusPL = Owner.GetColumnDifference(row, Table, "nProfitLoss", "nBrokerage"),
                    NERRORFLAG = Table.Columns.Contains("nErrorFlag") ? bllBase.Int32(row["nErrorFlag"]) : 0,
                    cNseseries = BLLConverter.GetString(row, "cNseseries"),
                    cNseSymbol = BLLConverter.GetString(row, "cSecurity"),
                    cBsecode = BLLConverter.GetString(row, "cProc_Bsecode"),
                    cIsincode = BLLConverter.GetString(row, "cProc_isincode"),
                };
                // A new record is built for each call and nothing is cached, so callers may change
                // the returned object freely.
                return cSCRIP;
            }
        }
    }
}
