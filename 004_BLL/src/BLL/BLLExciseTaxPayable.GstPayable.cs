/*
 * Turns a DataTable of GST payable figures into a single Model.GSTPayableSC for the partial
 * BLLExciseTaxPayable class. Its one method projects rows with LINQ and reads each column by name.
 * The transaction date goes through bllBase.DateTime and the core amounts and percentages through
 * bllBase.Double. The long run of per-charge apply amounts goes through BLLConverter.GetDouble,
 * and a few optional columns are read only after checking that the table has them. No state is
 * kept between calls, and the table passed in is the only input.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System;

using System.Linq;
using System.Data;
using DAL;
using Model;
namespace BLL
{
    public partial class BLLExciseTaxPayable:DosPrinting
    {
        /// <summary>
        /// Returns the model built from the first row of dtGSTpayable, and any further rows are
        /// ignored. Columns read with row[...] must exist in the table, because the DataRow string
        /// indexer throws ArgumentException for an unknown column name. A result set that lacks one
        /// of them therefore fails here instead of giving zero. Only cGstPayablestate, nClgIncome,
        /// nSlgIncome, nIlgIncome and nUlgIncome may be absent; they fall back to an empty string
        /// or 0. DataColumnCollection name lookups fall back to a case-insensitive match, so mixed
        /// casing such as nInclCGST beside NINCLSTAMP still resolves as long as no two columns
        /// differ only by case.
        /// </summary>
        public Model.GSTPayableSC getGSTPayable( DataTable dtGSTpayable)
        {
          // Select is deferred, so FirstOrDefault pulls just one row through the initializer. With
          // rows A, B and C, only A is converted, and B and C are never read. On a table with no
          // rows the lambda never runs and the result is the default value of GSTPayableSC, so
          // callers need to handle that case before reading fields. The Columns.Contains checks
          // inside the lambda test the table's schema rather than the row, so an optional column
          // is either present for every row or for none.
          Model.GSTPayableSC modelGSTPayable =  dtGSTpayable.AsEnumerable().Select(row => new Model.GSTPayableSC
            {
                DTRANSACTIONDATE = bllBase.DateTime(row["DTRANSACTIONDATE"]),
                NBROKERAGE = bllBase.Double(row["NBROKERAGE"]),
                NINCLCGST = bllBase.Double(row["nInclCGST"]),
                NINCLSGST = bllBase.Double(row["nInclSGST"]),
                NINCLIGST = bllBase.Double(row["nInclIGST"]),
                NINCLUGST = bllBase.Double(row["nInclUGST"]),
                NINCLSTAMP = bllBase.Double(row["NINCLSTAMP"]),
                NINCLOTHER = bllBase.Double(row["nInclOther"]),
                NINCLSTT = bllBase.Double(row["NINCLSTT"]),
                NNETBROK = bllBase.Double(row["NNETBROK"]),
                NEXCLBROKERAGE = bllBase.Double(row["NEXCLBROKERAGE"]),
                NPROFEE = bllBase.Double(row["nProFee"]),
                NOTHERINCOME = bllBase.Double(row["nProFee"]),
                NGSTAPPLICABLE = bllBase.Double(row["NGSTAPPLICABLE"]),
                NOTHERCHARGES = bllBase.Double(row["NOTHERCHARGES"]),
                NCGSTPERCENT = bllBase.Double(row["nCGSTPercent"]),
                NSGSTPERCENT = bllBase.Double(row["nSGSTPercent"]),
                NIGSTPERCENT = bllBase.Double(row["nIGSTPercent"]),
                NUGSTPERCENT = bllBase.Double(row["nUGSTPercent"]),
                NCGSTPAYABLE = bllBase.Double(row["nCGSTPayable"]),
                NSGSTPAYABLE = bllBase.Double(row["nSGSTPayable"]),
                NIGSTPAYABLE = bllBase.Double(row["nIGSTPayable"]),
                NUGSTPAYABLE = bllBase.Double(row["nUGSTPayable"]),
                NCHGCGSTPAYABLE = bllBase.Double(row["nChgCGSTPayable"]),
                NCHGSGSTPAYABLE = bllBase.Double(row["nChgSGSTPayable"]),
                NCHGIGSTPAYABLE = bllBase.Double(row["nChgIGSTPayable"]),
                NCHGUGSTPAYABLE = bllBase.Double(row["nChgUGSTPayable"]),
                NTOTALCGSTAMOUNT = bllBase.Double(row["nTotalCGSTAmount"]),
                NTOTALSGSTAMOUNT = bllBase.Double(row["nTotalSGSTAmount"]),
                NTOTALIGSTAMOUNT = bllBase.Double(row["nTotalIGSTAmount"]),
                NTOTALUGSTAMOUNT = bllBase.Double(row["nTotalUGSTAmount"]),
                NCGSTDIFF = bllBase.Double(row["nCGSTDiff"]),
                NSGSTDIFF = bllBase.Double(row["nSGSTDiff"]),
                NIGSTDIFF = bllBase.Double(row["nIGSTDiff"]),
                NUGSTDIFF = bllBase.Double(row["nUGSTDiff"]),
                NSTAXONOTHERS = bllBase.Double(row["nSTAXonOthers"]),
                cGstPayablestate = dtGSTpayable.Columns.Contains("cGstPayablestate") ? bllBase.String(row[("cGstPayablestate")],true) : "",
                NCGSTAPPLICABLE = bllBase.Double(row["NCGSTAPPLICABLE"]),
                NSGSTAPPLICABLE = bllBase.Double(row["NSGSTAPPLICABLE"]),
                NIGSTAPPLICABLE = bllBase.Double(row["NIGSTAPPLICABLE"]),
                NUGSTAPPLICABLE = bllBase.Double(row["NUGSTAPPLICABLE"]),
                NCGSTINCOME = dtGSTpayable.Columns.Contains("nClgIncome")? bllBase.Double(row["nClgIncome"]):0,
                NSGSTINCOME = dtGSTpayable.Columns.Contains("nSlgIncome")? bllBase.Double(row["nSlgIncome"]):0,
                NIGSTINCOME = dtGSTpayable.Columns.Contains("nIlgIncome")? bllBase.Double(row["nIlgIncome"]):0,
                NUGSTINCOME = dtGSTpayable.Columns.Contains("nUlgIncome")?bllBase.Double(row["nUlgIncome"]):0,


                NTURNGSTAPPLY = BLLConverter.GetDouble(row, "nTurnGSTApply"),
                NOTHERGSTAPPLY = BLLConverter.GetDouble(row, "nOtherGSTApply"),
                NBROKGSTAPPLY = BLLConverter.GetDouble(row, "nBrokGSTApply"),
                NBROKGSTAPPLY1 = BLLConverter.GetDouble(row, "nBrokGSTApply1"),
                NBROKGSTAPPLY2 = BLLConverter.GetDouble(row, "nBrokGSTApply2"),
                NDELTOGSTAPPLY = BLLConverter.GetDouble(row, "nDelToGSTApply"),
                NDELTO1GSTAPPLY = BLLConverter.GetDouble(row, "nDelTo1GSTApply"),
                NCASHTURNSALEGSTAPPLY = BLLConverter.GetDouble(row, "nCashTurnSaleGSTApply"),
                NFUTTURNGSTAPPLY = BLLConverter.GetDouble(row, "nFutTurnGSTApply"),
                NOPTTURNGSTAPPLY = BLLConverter.GetDouble(row, "nOptTurnGSTApply"),
                NSTTTRDFUTUREGSTAPPLY = BLLConverter.GetDouble(row, "nSttTrdFutureGSTApply"),
                NSTTEXERCISEDGSTAPPLY = BLLConverter.GetDouble(row, "nSttExercisedGSTApply"),
                NSTTEXERPREMGSTAPPLY = BLLConverter.GetDouble(row, "nsttExerpremGSTApply"),
                NCASHJOBBTURNGSTAPPLY = BLLConverter.GetDouble(row, "nCashJobbTurnGSTApply"),
                NDERTURNPRICEPLUSGSTAPPLY = BLLConverter.GetDouble(row, "nDerTurnPricePlusGSTApply"),
                NFUTTURNSELLGSTAPPLY = BLLConverter.GetDouble(row, "nFutTurnSellGSTApply"),
                NOPTIONSELLPRICEPLUSGSTAPPLY = BLLConverter.GetDouble(row, "nOptionSellPricePlusGSTApply"),
                NSTTTRADINGCASHGSTAPPLY = BLLConverter.GetDouble(row, "nSttTradingCashGSTApply"),
                NSTTTRADINGCASHEQGSTAPPLY = BLLConverter.GetDouble(row, "nSttTradingCashEqGSTApply"),
                NSTTTRDINGDERSEGGSTAPPLY = BLLConverter.GetDouble(row, "nSttTrdingDerSegGSTApply"),
                NDEMATCHGPURGSTAPPLY = BLLConverter.GetDouble(row, "nDematChgPurGSTApply"),
                NCASHTURNOVERGSTAPPLY = BLLConverter.GetDouble(row, "nCashTurnoverGstApply"),
                NCASHJOBTURNOVERGSTAPPLY = BLLConverter.GetDouble(row, "nCashJobTurnoverGstApply"),
                NOPTIONTURNPRICEGSTAPPLY = BLLConverter.GetDouble(row, "nOptionTurnPriceGstApply"),
                NCESSTAXAPPLYGSTAPPLY = BLLConverter.GetDouble(row, "nCessTaxapplyGstApply"),
                NCASHTURNBUYGSTAPPLY = BLLConverter.GetDouble(row, "nCashTurnBuyGstApply"),
                NDEMATCHGSALEGSTAPPLY = BLLConverter.GetDouble(row, "nDematChgSaleGstApply"),
                NDERTURNOVERPREGSTAPPLY = BLLConverter.GetDouble(row, "nDerTurnoverPreGstApply"),
                NOPTIONBUYTURNPRPLUSGSTAPPLY = BLLConverter.GetDouble(row, "nOptionBuyTurnPrPlusGstApply"),
                NOPTIONSALETURNPRICEGSTAPPLY = BLLConverter.GetDouble(row, "nOptionSaleTurnPriceGstApply"),
                NOPTIONTURNPREMIUMGSTAPPLY = BLLConverter.GetDouble(row, "nOptionTurnPremiumGstApply"),
                NSTTTRADINGOPTIONGSTAPPLY = BLLConverter.GetDouble(row, "nSttTradingOptionGstApply"),
                NOPTIONBUYTURNPRICEGSTAPPLY = BLLConverter.GetDouble(row, "nOptionBuyTurnPriceGstApply"),
                NOPTIONBUYTURNPREMIUMGSTAPPLY = BLLConverter.GetDouble(row, "nOptionBuyTurnPremiumGstApply"),
                NFUTURNOVERBUYGSTAPPLY = BLLConverter.GetDouble(row,"nFutTurnoverBuyGstApply"),
                NOPTIONTURNSALEPREGSTAPPLY = BLLConverter.GetDouble(row, "nOptionTurnSalePreGstApply"),
                NDELFROMGSTAPPLY = BLLConverter.GetDouble(row, "nDelFromGSTApply"),
                NDELFROM1GSTAPPLY = BLLConverter.GetDouble(row, "nDelFrom1GSTApply"),
                NSTTDELIVERYCASHGSTAPPLY = BLLConverter.GetDouble(row, "nSttDeliveryCashGSTApply"),
                NFLATCHARGESGSTAPPLY = BLLConverter.GetDouble(row, "nFlateChargesGstApply"),
                NSMSCHARGESGSTAPPLY = BLLConverter.GetDouble(row, "nSmsChargesGstApply"),
                NKKCESSGSTAPPLY = BLLConverter.GetDouble(row, "nkkcessGSTApply"),
                NCASHJOBBTURN2GSTAPPLY = BLLConverter.GetDouble(row, "nCashJobbTurn2GSTApply"),
                NDEMATCHGSALE1GSTAPPLY = BLLConverter.GetDouble(row, "nDematChgSale1GstApply"),
                NFUTURETURNOVER1GSTAPPLY = BLLConverter.GetDouble(row, "nFutureTurnOver1GstApply"),
                NOPTIONTURNPRICEPLUSGSTAPPLY = BLLConverter.GetDouble(row, "nOptionTurnPricePlusGstApply"),
                NOPTIONTURNPREMIUM2GSTAPPLY = BLLConverter.GetDouble(row, "nOptionTurnPremium2GstApply"),
                NDERTURNPREMIUM2GSTAPPLY = BLLConverter.GetDouble(row, "nDerTurnPremium2GstApply"),
                NDERTURNPRICEPLUS2GSTAPPLY = BLLConverter.GetDouble(row, "nDerTurnPricePlus2GstApply"),
                NACTIVETURNOVERGSTAPPLY = BLLConverter.GetDouble(row, "nActiveTurnoverGstApply"),
                NPASSIVETURNOVERGSTAPPLY = BLLConverter.GetDouble(row, "nPassiveTurnoverGstApply"),
                NVATCHARGESGSTAPPLY = BLLConverter.GetDouble(row, "nVatChargesGstApply"),
                NCNFCHARGEGSTAPPLY = BLLConverter.GetDouble(row, "nCnfChargeGstApply"),
                NORDERCHARGGSTAPPLY = BLLConverter.GetDouble(row, "nOrderChargGstApply"),
                NRMSFEEGSTAPPLY = BLLConverter.GetDouble(row, "nrmsfeeGstApply"),
                NCOMMODITYSTAMPGSTAPPLY = BLLConverter.GetDouble(row, "nCommodityStampGstApply"),
                NCASHJOBBTURN3GSTAPPLY = BLLConverter.GetDouble(row,"nCashJobbTurn3GstApply"),
                NFUTTURN3GSTAPPLY = BLLConverter.GetDouble(row, "nFutTurn3GstApply"),
                NOPTIONTURNPREMIUMGSTAPPLY2 = BLLConverter.GetDouble(row, "nOptionTurnPremium2GstApply"),
                NDELIVERYFROM2GSTAPPLY = BLLConverter.GetDouble(row, "nDeliveryFrom2GstApply"),
                NDELIVERY2GSTAPPLY = BLLConverter.GetDouble(row, "nDelivery2GstApply"),
                NCASHTURNOVER2GSTAPPLY = BLLConverter.GetDouble(row, "nCashTurnOver2GstApply"),
                NDELFROM3GSTAPPLY = BLLConverter.GetDouble(row, "nDelFrom3GstApply"),
                NDELTO3GSTAPPLY = BLLConverter.GetDouble(row,"nDelTo3GstApply"),
                NOPTIONTURNPREMIUM4GSTAPPLY = BLLConverter.GetDouble(row, "nOptionTurnPremium4GstApply"),
                NAGREEFUTTURNGSTAPPLY = BLLConverter.GetDouble(row, "nAgreeFutTurnGstApply"),
                NNONAGREETURNGSTAPPLY = BLLConverter.GetDouble(row, "nNonAgreeTurnGstApply"),
                NPROCESSINGFEEGSTAPPLY = BLLConverter.GetDouble(row, "nprocessingfeeGstApply"),
                NPHYSICALPRINTGSTAPPLY = BLLConverter.GetDouble(row, "nphysicalprintGstApply"),
                NEXTRDCHARGEGSTAPPLY = BLLConverter.GetDouble(row, "nextrDChargegstApply"),
                NCLEARINGCHARGEGSTAPPLY = BLLConverter.GetDouble(row, "nclearingchargegstApply")


        }).FirstOrDefault();
            // The projected value is returned as is. Nothing here sorts the rows, so which row
            // counts as first depends on the order of the rows already held in the DataTable.
            return modelGSTPayable;
        }
    }
}
