/*
 * Turns rows from ADO.NET DataTable result sets into new model objects for the bill summary
 * business logic, with one mapping method per result-set shape. Each method reads fixed column
 * names from the given DataRow, converts each value with a helper, and returns a fresh object
 * built with an object initializer. Most values go through the bllBase converters, which use the
 * row's name indexer. The rest go through BLLConverter, which is given the row and the column
 * name. The methods share no state, so they can be called in any order, and each call builds a new
 * object.
 */
using System;
using System.Data;

namespace BLL
{
    public partial class bllBillSummary : BllDisposable
    {
        private sealed partial class RowMapper
        {
            /// <summary>
            /// Maps a position row with buy, sell and transfer quantities to SEBIMTFPosOthTrns. The
            /// row must carry every column read through the indexer, since DataRow throws
            /// ArgumentException when a named column is not in its table.
            /// </summary>
            internal Model.SEBIMTFPosOthTrns MapPosOthTrns(DataRow row)
            {
                // The first twelve properties go through bllBase.String, Int32 or Double with the
                // row indexer. The last three go through BLLConverter with the row and column name
                // instead, so changing which helper reads a column can change how a missing column
                // or a null value is handled.
                return new Model.SEBIMTFPosOthTrns
                {
                    cClientcode = bllBase.String(row["cClientcode"], true),
                    cClientname = bllBase.String(row["cClientname"], true),
                    cBranchcode = bllBase.String(row["cBranchcode"], true),
                    cScripcode = bllBase.String(row["cScripcode"], true),
                    cScripname = bllBase.String(row["cScripname"], true),
                    cExchcode = bllBase.String(row["cExchcode"], true),
                    cBooktypecode = bllBase.String(row["cBooktypecode"], true),
                    cBooktype = bllBase.String(row["cBooktype"], true),
                    nSettlement = bllBase.Int32(row["nSettlement"]),
                    nBuyquantity = bllBase.Double(row["nBuyquantity"]),
                    nSellquantity = bllBase.Double(row["nSellquantity"]),
                    nBuyTransfer = bllBase.Double(row["nBuyTransfer"]),
                    nSellTransfer = bllBase.Double(row["nSellTransfer"]),
                    nBseSqoffexchange = BLL.BLLConverter.GetDouble(row, "nBseSqoffexchange"),
                    nNseSqoffexchange = BLL.BLLConverter.GetDouble(row, "nNseSqoffexchange"),
                    cClientmarginaccount = BLL.BLLConverter.GetString(row, "cClientmarginaccount")
                };
            }

            /// <summary>
            /// Builds the short form of SEBIMTFSqPosUpd from only eight columns: client, scrip,
            /// quantity, exchange, market rate and final rate. Any property not set here keeps
            /// whatever value the model gives it by default.
            /// </summary>
            internal Model.SEBIMTFSqPosUpd MapSqPosUpdFinal(DataRow row)
            {
                // Every value is read through BLLConverter. FINAL_RAT1 is filled from the column
                // "Final_Rate", not from a column with the same name as the property.
                return new Model.SEBIMTFSqPosUpd
                {
                    CCLIENTCODE = BLL.BLLConverter.GetString(row, "CCLIENTCODE"),
                    CCLIENTNAME = BLL.BLLConverter.GetString(row, "CCLIENTNAME"),
                    CSCRIPCODE = BLL.BLLConverter.GetString(row, "CSCRIPCODE"),
                    CSCRIPNAME = BLL.BLLConverter.GetString(row, "CSCRIPNAME"),
                    NQUANTITY = BLL.BLLConverter.GetDouble(row, "nQuantity"),
                    CEXCHCODE = BLL.BLLConverter.GetString(row, "CEXCHCODE"),
                    NMARKET = BLL.BLLConverter.GetDouble(row, "nMarket"),
                    FINAL_RAT1 = BLL.BLLConverter.GetDouble(row, "Final_Rate")
                };
            }

            /// <summary>
            /// Fills the same SEBIMTFSqPosUpd type as MapSqPosUpdFinal, but from a much wider row
            /// with transaction, clearing and quantity columns. Both row shapes therefore end up as
            /// the same model type, differing only in which properties are set.
            /// </summary>
            internal Model.SEBIMTFSqPosUpd MapSqPosUpdDetail(DataRow row)
            {
                // All reads go through the row indexer with bllBase converters, so each of these
                // columns must exist in the source table. For example, the value in "nFirsqQty"
                // goes through bllBase.Double and is stored in NFIRSQQTY. DTOFTRAN is the only
                // date in this row and goes through bllBase.DateTime.
                return new Model.SEBIMTFSqPosUpd
                {
                    NTRANSACTION = bllBase.Double(row["nTransaction"]),
                    NSUBTRANS = bllBase.Double(row["nSubTrans"]),
                    CSCRIPCODE = bllBase.String(row["CSCRIPCODE"], true),
                    CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(row["CCLIENTNAME"], true),
                    CSCRIPNAME = bllBase.String(row["CSCRIPNAME"], true),
                    CEXCHCODE = bllBase.String(row["CEXCHCODE"], true),
                    NVALLAN = bllBase.Double(row["nValLan"]),
                    CBOOKTYPECODE = bllBase.String(row["cBooktypecode"], true),
                    CBOOKTYPE = bllBase.String(row["cBooktype"], true),
                    NMARKET = bllBase.Double(row["nMarket"]),
                    FINAL_RAT1 = bllBase.Double(row["Final_Rate"]),
                    STERMINAL = bllBase.String(row["sTerminal"], true),
                    CPARENTBROKER = bllBase.String(row["cParentBroker"], true),
                    CBRANCHCODE = bllBase.String(row["cBranchCode"], true),
                    NBROKPERCONTRACT = bllBase.Double(row["nBrokPerContract"]),
                    CCLEAREXCHCODE = bllBase.String(row["cClearExchCode"], true),
                    CCLEARBOOKTYPECODE = bllBase.String(row["cClearBookTypeCode"], true),
                    NCLEARVALLAN = bllBase.Double(row["nClearValLan"]),
                    DTOFTRAN = bllBase.DateTime(row["dtOfTran"]),
                    NINSTMARK = bllBase.Double(row["nInstMark"]),
                    NTOTQUANTITY = bllBase.Double(row["nTotQuantity"]),
                    NRUNQUANTITY = bllBase.Double(row["nRunQuantity"]),
                    NQUANTITY = bllBase.Double(row["nQuantity"]),
                    NNETQUANTITY = bllBase.Double(row["nNetQuantity"]),
                    NFIRNETQUANTITY = bllBase.Double(row["nFirNetQuantity"]),
                    NSECNETQUANTITY = bllBase.Double(row["nSecNetQuantity"]),
                    NFIRSQQTY = bllBase.Double(row["nFirsqQty"]),
                    NSECSQQTY = bllBase.Double(row["nSecsqQty"])
                };
            }

            /// <summary>
            /// Maps one row of a square-off split result set to SEBIMTFSqPosSplit. The row has
            /// transaction keys, buy and sell, square-off totals and clearing details.
            /// </summary>
            internal Model.SEBIMTFSqPosSplit MapSqPosSplit(DataRow row)
            {
                // The source columns mix naming styles, for example "cClientcode" next to
                // "CCLIENTNAME". "cBranchcode" and "CBRANCHCODE1" fill two separate properties,
                // CBRANCHCODE and CBRANCHCODE1. NPRODUCTCODE and NCLEARVALLAN are read as Int32,
                // while the other numeric columns are read as Double.
                return new Model.SEBIMTFSqPosSplit
                {
                    CCLIENTCODE = bllBase.String(row["cClientcode"], true),
                    CSCRIPCODE = bllBase.String(row["cScripcode"], true),
                    NTRANSACTION = bllBase.Double(row["nTransaction"]),
                    NSUBTRANSACTION = bllBase.Double(row["nSubTransaction"]),
                    NPRODUCTCODE = bllBase.Int32(row["nProductCode"]),
                    CBRANCHCODE = bllBase.String(row["cBranchcode"], true),
                    CEXCHCODE = bllBase.String(row["cExchcode"], true),
                    CBOOKTYPECODE = bllBase.String(row["cBooktypecode"], true),
                    NVALLAN = bllBase.Double(row["nVallan"]),
                    DDTOFTRAN = bllBase.DateTime(row["dDtOfTran"]),
                    NQUANTITY = bllBase.Double(row["nQuantity"]),
                    CBUYSELL = bllBase.String(row["cBuySell"], true),
                    NMARKETRATE = bllBase.Double(row["nMarketRate"]),
                    NFINALRATE = bllBase.Double(row["nFinalRate"]),
                    CTERMINALNUMBER = bllBase.String(row["cTerminalNumber"], true),
                    CSAUDATYPE = bllBase.String(row["cSaudaType"], true),
                    CSPECIALIND = bllBase.String(row["cSpecialInd"], true),
                    NBROKPERCONTRACT = bllBase.Double(row["nBrokPerContract"]),
                    CCLEAREXCHCODE = bllBase.String(row["cClearExchCode"], true),
                    CCLEARBOOKTYPECODE = bllBase.String(row["cClearBookTypeCode"], true),
                    NCLEARVALLAN = bllBase.Int32(row["nClearVallan"]),
                    NCLIENTSCRIPTOTAL = bllBase.Double(row["nClientScripTotal"]),
                    NCLIENTSCRIPSUMTOTAL = bllBase.Double(row["nClientScripSumTotal"]),
                    NSELLTRANSFER = bllBase.Double(row["nSellTransfer"]),
                    NBUYTRANSFER = bllBase.Double(row["nBuyTransfer"]),
                    NSQOFFTOTAL = bllBase.Double(row["nSqOffTotal"]),
                    CSQOFFEXCHANGE = bllBase.String(row["cSqOffExchange"], true),
                    NSELLSQUAREOFF = bllBase.Double(row["nSellSquareOff"]),
                    NBUYSQUAREOFF = bllBase.Double(row["nBuySquareOff"]),
                    NCLIENTSCRIPSQTOTAL = bllBase.Double(row["nClientScripSqTotal"]),
                    NCLIENTSCRIPSQSUMTOTAL = bllBase.Double(row["nClientScripSqSumTotal"]),
                    NSELLSQSQUAREOFF = bllBase.Double(row["nSellSqSquareOff"]),
                    CCLIENTNAME = bllBase.String(row["CCLIENTNAME"], true),
                    CBRANCHCODE1 = bllBase.String(row["CBRANCHCODE1"], true),
                    CSCRIPNAME = bllBase.String(row["CSCRIPNAME"], true),
                    CBOOKTYPE = bllBase.String(row["CBOOKTYPE"], true),
                    CCLEARBOOKTYPE = bllBase.String(row["CCLEARBOOKTYPE"], true)
                };
            }
        }
    }
}
