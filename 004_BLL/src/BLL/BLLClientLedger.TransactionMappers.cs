/*
 * Turns DataRow results into the ledger's model objects and answers simple yes/no questions about
 * a client ledger or a single row. Every column name comes from Reports.StringTable.Get with a
 * numeric key rather than a literal, so editing the table changes which column each property
 * reads. Transaction rows go through BLLConverter's typed getters, which take the row and the
 * name. All other rows are indexed directly and converted by the String, Double, Int32, Int64 and
 * DateTime helpers on bllBase, and DataRow's string indexer throws ArgumentException when no
 * column has that name. The methods keep no state of their own, and each mapper returns a new
 * object per call, so they can be called in any order.
 */
using Model;
using System;
using System.Data;
using BLL.Common;

namespace BLL
{
    public partial class BLLClientLedger : BllDisposable
    {
        private sealed partial class RowMapper
        {
            /// <summary>
            /// Builds one financial transaction from a row by passing the row and each looked-up
            /// name to a BLLConverter getter, not by indexing the row. Debit, credit and
            /// running-total amounts are taken as doubles with no rounding, unlike the payout
            /// mapper below. The product-code key is the same one ToBenTransfer reads.
            /// </summary>
            internal Model.PDFqfoFin ToFinTransaction(System.Data.DataRow row) => new Model.PDFqfoFin()
            {
                RowId = BLLConverter.GetInt32(row, Reports.StringTable.Get(900183)),
                DTOFTRAN = BLLConverter.GetDateTime(row, Reports.StringTable.Get(492765)),
                VOUCHER = BLLConverter.GetString(row, Reports.StringTable.Get(483655)),
                CLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(257042)),
                DAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(483640)),
                CAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(492833)),
                NDRRUNNING = BLLConverter.GetDouble(row, Reports.StringTable.Get(1139416)),
                NCRRUNNING = BLLConverter.GetDouble(row, Reports.StringTable.Get(1139437)),
                DESCRIPT = BLLConverter.GetString(row, Reports.StringTable.Get(492867)),
                EXCHANGE = BLLConverter.GetString(row, Reports.StringTable.Get(193059)),
                BOOKTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(489271)),
                VALLAN = BLLConverter.GetInt32(row, Reports.StringTable.Get(477292)),
                SPECIAL = BLLConverter.GetString(row, Reports.StringTable.Get(492901)),
                CHEQUE = BLLConverter.GetString(row, Reports.StringTable.Get(492931)),
                BANKCODE = BLLConverter.GetString(row, Reports.StringTable.Get(492944)),
                BANKRECO = BLLConverter.GetString(row, Reports.StringTable.Get(492980)),
                OOWNCODE = BLLConverter.GetString(row, Reports.StringTable.Get(132611)),
                CTERMCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193189)),
                NPRODUCTCODE = BLLConverter.GetInt32(row, Reports.StringTable.Get(483689)),
                CVOUCHERTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(1348476)),
                NDESCRIPTTYPE = BLLConverter.GetInt32(row, Reports.StringTable.Get(748251)),
                ADDRESS1 = BLLConverter.GetString(row, Reports.StringTable.Get(303471)),
                ADDRESS2 = BLLConverter.GetString(row, Reports.StringTable.Get(303540)),
                ADDRESS3 = BLLConverter.GetString(row, Reports.StringTable.Get(303557)),
                CSTATE = BLLConverter.GetString(row, Reports.StringTable.Get(303512)),
                CITY = BLLConverter.GetString(row, Reports.StringTable.Get(303488)),
                PINCODE = BLLConverter.GetInt32(row, Reports.StringTable.Get(303497)),
                COUNTRY = BLLConverter.GetString(row, Reports.StringTable.Get(303525))
            };
            /// <summary>
            /// Quantity, market rate and value are rounded to 2 places and the valuation factor to
            /// 4. Math.Round's default midpoint rule rounds to even, so 2.125 becomes 2.12.
            /// NRELEASEVALUE is not read from its own column: it is the rounded market rate times
            /// the rounded quantity, and the product is not rounded again. For example, a market
            /// rate of 12.346 becomes 12.35, a quantity of 3 stays 3, and the release value is
            /// 37.05, give or take double precision.
            /// </summary>
            internal Model.PayoutDetails ToPayoutDetails(System.Data.DataRow row) => new Model.PayoutDetails()
            {
                ClientCode = bllBase.String(row[Reports.StringTable.Get(31232)], true),
                CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true),
                CISINCODE = bllBase.String(row[Reports.StringTable.Get(204532)], true),
                NQUANTITY = System.Math.Round(bllBase.Double(row[Reports.StringTable.Get(10432)]), 2),
                NMARKET = System.Math.Round(bllBase.Double(row[Reports.StringTable.Get(10237)]), 2),
                NVALFACTOR = System.Math.Round(bllBase.Double(row[Reports.StringTable.Get(290209)]), 4),
                NVALUE = System.Math.Round(bllBase.Double(row[Reports.StringTable.Get(1035522)]), 2),
                NRELEASEVALUE = System.Math.Round(bllBase.Double(row[Reports.StringTable.Get(10237)]), 2) * System.Math.Round(bllBase.Double(row[Reports.StringTable.Get(10432)]), 2)
            };
            /// <summary>
            /// Uses case-sensitive ordinal string equality, so a null or differently cased CACTIVE
            /// gives false. The value compared against is the same one ToBenTransfer writes to
            /// NILLIQUID in its default branch.
            /// </summary>
            internal bool IsActive(Model.ClientLedger ledger) => ledger.CACTIVE == Reports.StringTable.Get(14870);
            /// <summary>
            /// Only a strictly positive amount counts, so zero and negative amounts both give
            /// false.
            /// </summary>
            internal bool HasFundSettlement(Model.ClientLedger ledger) => ledger.NFUNDSETTLE > 0;
            internal bool HasSecuritySettlement(Model.ClientLedger ledger) => ledger.NSECSETTLE > 0;
            /// <summary>
            /// Returns the raw amount with no sign check, so negative amounts pass through
            /// unchanged.
            /// </summary>
            internal double GetFundSettlement(Model.ClientLedger ledger) => ledger.NFUNDSETTLE;
            internal double GetSecuritySettlement(Model.ClientLedger ledger) => ledger.NSECSETTLE;
            /// <summary>
            /// Needs both amounts to be exactly zero. A ledger with a fund amount of -5 and a
            /// security amount of 0 is therefore neither fully settled nor counted by
            /// HasFundSettlement.
            /// </summary>
            internal bool IsFullySettled(Model.ClientLedger ledger) => ledger.NFUNDSETTLE == 0 && ledger.NSECSETTLE == 0;
            /// <summary>
            /// Reads the same column that ToClientPayMode stores as cErrormessage, so a row whose
            /// text there is only whitespace counts as having no value.
            /// </summary>
            internal bool HasValue(System.Data.DataRow row) => !string.IsNullOrWhiteSpace(bllBase.String(row[Reports.StringTable.Get(806882)], true));
            /// <summary>
            /// The client-code key here is shared with the payout, turnover, interest and net-stock
            /// mappers. Every field is converted as a string, and none is checked for being empty.
            /// </summary>
            internal Model.ClientPayMode ToClientPayMode(System.Data.DataRow row) => new Model.ClientPayMode()
            {
                cClientcode = bllBase.String(row[Reports.StringTable.Get(31232)], true),
                cBankcode = bllBase.String(row[Reports.StringTable.Get(131321)], true),
                cClibankacctno = bllBase.String(row[Reports.StringTable.Get(1348501)], true),
                cModeofTransfer = bllBase.String(row[Reports.StringTable.Get(1096270)], true),
                cIfsccode = bllBase.String(row[Reports.StringTable.Get(467215)], true),
                cErrormessage = bllBase.String(row[Reports.StringTable.Get(806882)], true)
            };
            /// <summary>
            /// Reads the book-type column twice and returns true when it exactly matches either of
            /// two string-table values. Any other text, including an empty string, gives false.
            /// </summary>
            internal bool IsSpecialBookType(System.Data.DataRow row) => bllBase.String(row[Reports.StringTable.Get(193076)], true) == Reports.StringTable.Get(109945) || bllBase.String(row[Reports.StringTable.Get(193076)], true) == Reports.StringTable.Get(30429);
            /// <summary>
            /// Sets only CODE, and every other property of the new object keeps its default.
            /// </summary>
            internal Model.getExchangemaster ToExchangeMaster(System.Data.DataRow row) => new Model.getExchangemaster()
            {
                CODE = bllBase.String(row[Reports.StringTable.Get(198022)], true)
            };
            /// <summary>
            /// Mixes numeric widths: rates, quantities and factor values become doubles, while the
            /// demat numbers, stock-pickup market and release values, the to-deliver quantity and
            /// the margin quantity become Int64, and the product code becomes Int32. NILLIQUID is
            /// not copied from the row. When its column exactly matches one string-table value, it
            /// gets a second value. Any other content, empty included, gives the value that
            /// IsActive tests for.
            /// </summary>
            internal Model.BenTransfer ToBenTransfer(System.Data.DataRow row) => new Model.BenTransfer()
            {
                CBRANCHCODE = bllBase.String(row[Reports.StringTable.Get(107871)], true),
                CCLIENTNAME = bllBase.String(row[Reports.StringTable.Get(31255)], true),
                CDEALERCODE = bllBase.String(row[Reports.StringTable.Get(193145)], true),
                CFAMILYCODE = bllBase.String(row[Reports.StringTable.Get(193469)], true),
                CINTERNETTRADINGCLIENT = bllBase.String(row[Reports.StringTable.Get(1146250)], true),
                CINTRODUCERCODE = bllBase.String(row[Reports.StringTable.Get(193536)], true),
                CLASCLIENT = bllBase.String(row[Reports.StringTable.Get(228185)], true),
                CLIENTOCODE = bllBase.String(row[Reports.StringTable.Get(502110)], true),
                COMPCODE = bllBase.String(row[Reports.StringTable.Get(256575)], true),
                CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true),
                CSUBCODE = bllBase.String(row[Reports.StringTable.Get(480464)], true),
                CTEAMLEADERCODE = bllBase.String(row[Reports.StringTable.Get(716643)], true),
                DPCODE = bllBase.String(row[Reports.StringTable.Get(290696)], true),
                DPID = bllBase.String(row[Reports.StringTable.Get(290709)], true),
                NFACTORVALUE = bllBase.Double(row[Reports.StringTable.Get(687479)]),
                NILLIQUID = bllBase.String(row[Reports.StringTable.Get(1348530)], true) == Reports.StringTable.Get(9230) ? Reports.StringTable.Get(32440) : Reports.StringTable.Get(14870),
                NMARKETRATE = bllBase.Double(row[Reports.StringTable.Get(290186)]),
                NMARKETVALUE = bllBase.Double(row[Reports.StringTable.Get(10252)]),
                NSTOCKPICKUP = bllBase.Double(row[Reports.StringTable.Get(687407)]),
                NTOTALFACTORVALUE = bllBase.Double(row[Reports.StringTable.Get(1348549)]),
                NVALFACTOR = bllBase.Double(row[Reports.StringTable.Get(290209)]),
                QUANTITY = bllBase.Double(row[Reports.StringTable.Get(687390)]),
                CGIVENTODPCODE = bllBase.String(row[Reports.StringTable.Get(1203404)], true),
                CGIVENTOID = bllBase.String(row[Reports.StringTable.Get(1348584)], true),
                NDEMATGIVSUBNUMBER = bllBase.Int64(row[Reports.StringTable.Get(1119899)]),
                NDEMATMAINNUMBER = bllBase.Int64(row[Reports.StringTable.Get(796427)]),
                NDEMATRECSUBNUMBER = bllBase.Int64(row[Reports.StringTable.Get(1119862)]),
                NPRODUCTCODE = bllBase.Int32(row[Reports.StringTable.Get(483689)]),
                CGIVENTODEPOSITORY = bllBase.String(row[Reports.StringTable.Get(1348605)], true),
                CPICKUPDEPOSITORY = bllBase.String(row[Reports.StringTable.Get(1348642)], true),
                CISINCODE = bllBase.String(row[Reports.StringTable.Get(204532)], true),
                CMARGINACCOUNT = bllBase.String(row[Reports.StringTable.Get(967988)], true),
                NSTOCKPICKUPMARKETVALUE = bllBase.Int64(row[Reports.StringTable.Get(687432)]),
                NSTOCKPICKUPRELEASEVALUE = bllBase.Int64(row[Reports.StringTable.Get(687504)]),
                NTODEL = bllBase.Int64(row[Reports.StringTable.Get(1348677)]),
                NMARGINQTY = bllBase.Int64(row[Reports.StringTable.Get(291975)]),
                cPowerofAttorney = bllBase.String(row[Reports.StringTable.Get(516553)], true),
                NPLEDGEQTY = bllBase.Double(row[Reports.StringTable.Get(1095318)])
            };
            /// <summary>
            /// Several fields read the same keys that ToBenTransfer reads: the depository code and
            /// ID, quantity, market rate and value, valuation factor, factor value and stock
            /// pickup. The script name comes from a different key than ToBenTransfer's CSCRIPNAME.
            /// The client code comes from the key that ToBenTransfer stores as CLIENTOCODE.
            /// </summary>
            internal Model.ClientBreakUpDetails ToClientBreakUp(System.Data.DataRow row) => new Model.ClientBreakUpDetails()
            {
                CCLIENTCODE = bllBase.String(row[Reports.StringTable.Get(502110)], true),
                COMPCODE = bllBase.String(row[Reports.StringTable.Get(256575)], true),
                SCRIPNAME = bllBase.String(row[Reports.StringTable.Get(687371)], true),
                DPCODE = bllBase.String(row[Reports.StringTable.Get(290696)], true),
                DPID = bllBase.String(row[Reports.StringTable.Get(290709)], true),
                QUANTITY = bllBase.Double(row[Reports.StringTable.Get(687390)]),
                NMARKETRATE = bllBase.Double(row[Reports.StringTable.Get(290186)]),
                NMARKETVALUE = bllBase.Double(row[Reports.StringTable.Get(10252)]),
                NVALFACTOR = bllBase.Double(row[Reports.StringTable.Get(290209)]),
                NFACTORVALUE = bllBase.Double(row[Reports.StringTable.Get(687479)]),
                NSTOCKPICKUP = bllBase.Double(row[Reports.StringTable.Get(687407)])
            };
            /// <summary>
            /// The settlement number is converted to Int32 and the transaction date through
            /// bllBase.DateTime. The total turnover is copied as a double without rounding or
            /// summing.
            /// </summary>
            internal Model.Turnover ToTurnover(System.Data.DataRow row) => new Model.Turnover()
            {
                CCLIENTCODE = bllBase.String(row[Reports.StringTable.Get(31232)], true),
                CEXCHCODE = bllBase.String(row[Reports.StringTable.Get(204031)], true),
                CBOOKTYPE = bllBase.String(row[Reports.StringTable.Get(204071)], true),
                NSETTLEMENT = bllBase.Int32(row[Reports.StringTable.Get(286157)]),
                DDTOFTRAN = bllBase.DateTime(row[Reports.StringTable.Get(287338)]),
                CSCRIPCODE = bllBase.String(row[Reports.StringTable.Get(204161)], true),
                CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true),
                NTOTALTURNOVER = bllBase.Double(row[Reports.StringTable.Get(525226)])
            };
            /// <summary>
            /// The debit, credit and net interest amounts are each read from their own column, and
            /// none is derived here. So NINTEREST is not checked against the other two, and the
            /// number of days is kept as a double.
            /// </summary>
            internal Model.Interest ToInterest(System.Data.DataRow row) => new Model.Interest()
            {
                CCLIENTCODE = bllBase.String(row[Reports.StringTable.Get(31232)], true),
                DTRANDATE = bllBase.DateTime(row[Reports.StringTable.Get(525091)]),
                NLEDBALANCE = bllBase.Double(row[Reports.StringTable.Get(478407)]),
                NNOOFDAYS = bllBase.Double(row[Reports.StringTable.Get(1015366)]),
                NDEBITINTEREST = bllBase.Double(row[Reports.StringTable.Get(1348690)]),
                NCREDITINTEREST = bllBase.Double(row[Reports.StringTable.Get(1045913)]),
                NINTEREST = bllBase.Double(row[Reports.StringTable.Get(1037194)])
            };
            /// <summary>
            /// The net stock amount is read from its own column, not computed from the before and
            /// pay-in amounts read beside it. The market-rate key matches the one in ToBenTransfer
            /// and ToClientBreakUp.
            /// </summary>
            internal Model.Netstock ToNetStock(System.Data.DataRow row) => new Model.Netstock()
            {
                CCLIENTCODE = bllBase.String(row[Reports.StringTable.Get(31232)], true),
                CSCRIPCODE = bllBase.String(row[Reports.StringTable.Get(204161)], true),
                CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true),
                NSECURITYVALUE = bllBase.Double(row[Reports.StringTable.Get(228351)]),
                NSECBEFORE = bllBase.Double(row[Reports.StringTable.Get(228687)]),
                NSTOCKPAYIN = bllBase.Double(row[Reports.StringTable.Get(228536)]),
                NNETSTOCKS = bllBase.Double(row[Reports.StringTable.Get(1155317)]),
                NMARKETRATE = bllBase.Double(row[Reports.StringTable.Get(290186)])
            };
        }
    }
}
