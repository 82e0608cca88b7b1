/*
 * Converts single DataRow objects from margin-money query results into model objects, with one
 * mapper method per model shape. Each method gets its column names from StringTable by numeric id
 * and passes the values to conversion helpers. Some values go through BLLConverter.GetString and
 * GetDouble, which take the row and the name. Others are first read through the row's name indexer
 * and then passed to bllBase.String, Double or DateTime. The mappers hold no state and do not call
 * one another, so they can run in any order, and each call returns a new object. Several mappers
 * look up client, branch and hierarchy columns with the same ids, so each result set they read
 * must expose those same column names.
 */
using System.Data;
using Reports;

namespace BLL
{
    public partial class bllMarginMoney : BllDisposable
    {
        private sealed partial class MarginRowMappers
        {
            /// <summary>
            /// Builds a cuspaGlbBrk from twelve string columns and six numeric columns, all read
            /// through BLLConverter with the row and the looked-up name. Its ids for the client,
            /// branch and hierarchy properties differ from the ids the POAStock, FinBal and
            /// collateral mappers share. A change to those shared ids therefore does not reach this
            /// mapper.
            /// </summary>
            internal Model.cuspaGlbBrk MapGlobalBrokerRow(DataRow row) => new Model.cuspaGlbBrk()
            {
                cClientcode = BLLConverter.GetString(row, StringTable.Get(103447)),
                cClientname = BLLConverter.GetString(row, StringTable.Get(203136)),
                cBranchcode = BLLConverter.GetString(row, StringTable.Get(131593)),
                cFamilycode = BLLConverter.GetString(row, StringTable.Get(205729)),
                cSubcode = BLLConverter.GetString(row, StringTable.Get(1079050)),
                cTerminalcode = BLLConverter.GetString(row, StringTable.Get(1112304)),
                cSubfamily = BLLConverter.GetString(row, StringTable.Get(796510)),
                cDealercode = BLLConverter.GetString(row, StringTable.Get(796620)),
                cTeamleader = BLLConverter.GetString(row, StringTable.Get(796597)),
                cIntroducercode = BLLConverter.GetString(row, StringTable.Get(796566)),
                cScripcode = BLLConverter.GetString(row, StringTable.Get(202699)),
                cScripname = BLLConverter.GetString(row, StringTable.Get(796489)),
                nCusarecord = BLLConverter.GetDouble(row, StringTable.Get(1435901)),
                nBenfactor = BLLConverter.GetDouble(row, StringTable.Get(1424664)),
                nMarketrate = BLLConverter.GetDouble(row, StringTable.Get(211013)),
                nOpenqty = BLLConverter.GetDouble(row, StringTable.Get(1435924)),
                nQuantity = BLLConverter.GetDouble(row, StringTable.Get(211417)),
                nPledgevalue = BLLConverter.GetDouble(row, StringTable.Get(1203354))
            };

            /// <summary>
            /// Fills the full POA view of POAStock: fourteen string columns and fifteen numeric
            /// columns, all through BLLConverter. Values such as POAVALUE, FREEPOAVALUE,
            /// NTOTALVALUE and NNETFIG are copied from their own columns. They are not computed
            /// here from quantity, rate or factor. Any change to how they are derived belongs to
            /// whatever produced the row, not to this method.
            /// </summary>
            internal Model.POAStock MapPoaStockRow(DataRow row) => new Model.POAStock()
            {
                CCLIENTCODE = BLLConverter.GetString(row, StringTable.Get(31232)),
                CBRANCHCODE = BLLConverter.GetString(row, StringTable.Get(107871)),
                CFAMILYCODE = BLLConverter.GetString(row, StringTable.Get(193469)),
                CSUBCODE = BLLConverter.GetString(row, StringTable.Get(480464)),
                CTERMINALCODE = BLLConverter.GetString(row, StringTable.Get(205875)),
                CSUBFAMILY = BLLConverter.GetString(row, StringTable.Get(193492)),
                CDEALERCODE = BLLConverter.GetString(row, StringTable.Get(193145)),
                CTEAMLEADER = BLLConverter.GetString(row, StringTable.Get(193513)),
                CINTRODUCERCODE = BLLConverter.GetString(row, StringTable.Get(193536)),
                CENABLEEXCHANGEMARGINRULES = BLLConverter.GetString(row, StringTable.Get(1421174)),
                CCLIENTNAME = BLLConverter.GetString(row, StringTable.Get(31255)),
                CSCRIPCODE = BLLConverter.GetString(row, StringTable.Get(204161)),
                CSCRIPNAME = BLLConverter.GetString(row, StringTable.Get(204140)),
                CISINCODE = BLLConverter.GetString(row, StringTable.Get(204532)),
                NPOAQTY = BLLConverter.GetDouble(row, StringTable.Get(1102571)),
                NMARKETRATE = BLLConverter.GetDouble(row, StringTable.Get(290186)),
                NVALFACTOR = BLLConverter.GetDouble(row, StringTable.Get(290209)),
                POAVALUE = BLLConverter.GetDouble(row, StringTable.Get(1435941)),
                NFREEPOAQTY = BLLConverter.GetDouble(row, StringTable.Get(1396841)),
                FREEPOAVALUE = BLLConverter.GetDouble(row, StringTable.Get(1435958)),
                NTOTALVALUE = BLLConverter.GetDouble(row, StringTable.Get(484151)),
                NTMIN1COLL = BLLConverter.GetDouble(row, StringTable.Get(1435983)),
                NTMIN2COLL = BLLConverter.GetDouble(row, StringTable.Get(1436004)),
                NPEAKMARGIN = BLLConverter.GetDouble(row, StringTable.Get(291062)),
                NMINCREDIT = BLLConverter.GetDouble(row, StringTable.Get(1435845)),
                NSEBIMTFPOSITION = BLLConverter.GetDouble(row, StringTable.Get(1436025)),
                NSEBIMFFINANCE = BLLConverter.GetDouble(row, StringTable.Get(1436058)),
                NSEBIMTFSTOCK = BLLConverter.GetDouble(row, StringTable.Get(1385169)),
                NNETFIG = BLLConverter.GetDouble(row, StringTable.Get(1436087))
            };

            /// <summary>
            /// Fills a different subset of POAStock than MapPoaStockRow. It sets client and scrip
            /// identity, rate and factor, plus the credit-quantity and stock-value columns. The
            /// hierarchy and POA quantity properties are left unassigned and keep whatever value
            /// POAStock starts with. Client, scrip, rate and factor values are read through the
            /// row[name] indexer, which throws ArgumentException if the row's table lacks that
            /// column. The ISIN and credit columns go through BLLConverter, which receives the row
            /// and name instead.
            /// </summary>
            internal Model.POAStock MapPoaStockRowWithDefaults(DataRow row) => new Model.POAStock()
            {
                CCLIENTCODE = bllBase.String(row[StringTable.Get(31232)], true),
                CCLIENTNAME = bllBase.String(row[StringTable.Get(31255)], true),
                CSCRIPCODE = bllBase.String(row[StringTable.Get(204161)], true),
                CSCRIPNAME = bllBase.String(row[StringTable.Get(204140)], true),
                CISINCODE = BLLConverter.GetString(row, StringTable.Get(204532)),
                NMARKETRATE = bllBase.Double(row[StringTable.Get(290186)]),
                NVALFACTOR = bllBase.Double(row[StringTable.Get(290209)]),
                NPRECREDITQTY = BLLConverter.GetDouble(row, StringTable.Get(1436102)),
                NEPCREDITQTY = BLLConverter.GetDouble(row, StringTable.Get(1436129)),
                NPRESTOCKVALUE = BLLConverter.GetDouble(row, StringTable.Get(1436154)),
                NEARLYDEDUCT = BLLConverter.GetDouble(row, StringTable.Get(1436183)),
                NCREDITQTY = BLLConverter.GetDouble(row, StringTable.Get(516961)),
                NSTOCKVALUE = BLLConverter.GetDouble(row, StringTable.Get(1019882))
            };

            /// <summary>
            /// Every one of the twenty-one values is read through the row[name] indexer. If any of
            /// those columns is missing from the row's table, the call throws before a FinBal is
            /// returned. Each amount is copied from its own column and nothing is summed here.
            /// NNETFIGURE is therefore whatever its column holds, not a total of the other amount
            /// fields.
            /// </summary>
            internal Model.FinBal MapFinBalRow(DataRow row) => new Model.FinBal()
            {
                CCLIENTCODE = bllBase.String(row[StringTable.Get(31232)], true),
                CBRANCHCODE = bllBase.String(row[StringTable.Get(107871)], true),
                CFAMILYCODE = bllBase.String(row[StringTable.Get(193469)], true),
                CSUBCODE = bllBase.String(row[StringTable.Get(480464)], true),
                CTERMINALCODE = bllBase.String(row[StringTable.Get(205875)], true),
                CSUBFAMILY = bllBase.String(row[StringTable.Get(193492)], true),
                CDEALERCODE = bllBase.String(row[StringTable.Get(193145)], true),
                CTEAMLEADER = bllBase.String(row[StringTable.Get(193513)], true),
                CINTRODUCERCODE = bllBase.String(row[StringTable.Get(193536)], true),
                CCLIENTNAME = bllBase.String(row[StringTable.Get(31255)], true),
                NNETFIGURE = bllBase.Double(row[StringTable.Get(973858)]),
                NCRAMOUNT = bllBase.Double(row[StringTable.Get(1094951)]),
                NBSEAMOUNT = bllBase.Double(row[StringTable.Get(1436208)]),
                NBSEFAMOUNT = bllBase.Double(row[StringTable.Get(1436229)]),
                NNSEAMOUNT = bllBase.Double(row[StringTable.Get(1436252)]),
                NNSEFOAMOUNT = bllBase.Double(row[StringTable.Get(1436273)]),
                NNSECURAMOUNT = bllBase.Double(row[StringTable.Get(1436298)]),
                NMCXCAPAMOUNT = bllBase.Double(row[StringTable.Get(1436325)]),
                NMCXCURAMOUNT = bllBase.Double(row[StringTable.Get(1436352)]),
                NBSECURAMOUNT = bllBase.Double(row[StringTable.Get(1436379)]),
                NOTHERAMOUNT = bllBase.Double(row[StringTable.Get(1436406)])
            };

            /// <summary>
            /// The client key goes into OOWNCODE from id 132611, not from the 31232 id that the POA
            /// and FinBal mappers use for CCLIENTCODE. Both collateral mappers read the key from
            /// that same column. All seventeen values use the indexer form, so every column must be
            /// present. NCOLLATERALVALUE is read directly, not computed from NCOLLQTY, NMARKETRATE
            /// and NHAIRCUT, so the three inputs and the value only agree if the source row makes
            /// them agree.
            /// </summary>
            internal Model.CollateralII MapCollateralIIRow(DataRow row) => new Model.CollateralII()
            {
                OOWNCODE = bllBase.String(row[StringTable.Get(132611)], true),
                CCLIENTNAME = bllBase.String(row[StringTable.Get(31255)], true),
                CSCRIPCODE = bllBase.String(row[StringTable.Get(204161)], true),
                CSCRIPNAME = bllBase.String(row[StringTable.Get(204140)], true),
                CISINCODE = bllBase.String(row[StringTable.Get(204532)], true),
                CBRANCHCODE = bllBase.String(row[StringTable.Get(107871)], true),
                CFAMILYCODE = bllBase.String(row[StringTable.Get(193469)], true),
                CSUBCODE = bllBase.String(row[StringTable.Get(480464)], true),
                CTERMINALCODE = bllBase.String(row[StringTable.Get(205875)], true),
                CSUBFAMILY = bllBase.String(row[StringTable.Get(193492)], true),
                CDEALERCODE = bllBase.String(row[StringTable.Get(193145)], true),
                CTEAMLEADER = bllBase.String(row[StringTable.Get(193513)], true),
                CINTRODUCERCODE = bllBase.String(row[StringTable.Get(193536)], true),
                NCOLLQTY = bllBase.Double(row[StringTable.Get(1436431)]),
                NMARKETRATE = bllBase.Double(row[StringTable.Get(290186)]),
                NHAIRCUT = bllBase.Double(row[StringTable.Get(914484)]),
                NCOLLATERALVALUE = bllBase.Double(row[StringTable.Get(1436448)])
            };

            /// <summary>
            /// This is the only mapper that reads dates: DCOLRECDATE, DINSTDATE and DEXPIRYDATE
            /// each pass through bllBase.DateTime on the indexer value. Unlike CollateralII, it
            /// reads no scrip or ISIN columns, so a Collateral row describes an instrument rather
            /// than a security holding. It shares the OOWNCODE and hierarchy ids with
            /// MapCollateralIIRow. All twenty columns must be present in the row's table, or the
            /// indexer throws.
            /// </summary>
            internal Model.Collateral MapCollateralRow(DataRow row) => new Model.Collateral()
            {
                OOWNCODE = bllBase.String(row[StringTable.Get(132611)], true),
                CCLIENTNAME = bllBase.String(row[StringTable.Get(31255)], true),
                CBRANCHCODE = bllBase.String(row[StringTable.Get(107871)], true),
                CFAMILYCODE = bllBase.String(row[StringTable.Get(193469)], true),
                CSUBCODE = bllBase.String(row[StringTable.Get(480464)], true),
                CTERMINALCODE = bllBase.String(row[StringTable.Get(205875)], true),
                CSUBFAMILY = bllBase.String(row[StringTable.Get(193492)], true),
                CDEALERCODE = bllBase.String(row[StringTable.Get(193145)], true),
                CTEAMLEADER = bllBase.String(row[StringTable.Get(193513)], true),
                CINTRODUCERCODE = bllBase.String(row[StringTable.Get(193536)], true),
                DCOLRECDATE = bllBase.DateTime(row[StringTable.Get(1100265)]),
                CINSTRUMENTTYPE = bllBase.String(row[StringTable.Get(1100288)], true),
                CCASHEQUIVAL = bllBase.String(row[StringTable.Get(1436481)], true),
                CINSTNUMBER = bllBase.String(row[StringTable.Get(1100344)], true),
                DINSTDATE = bllBase.DateTime(row[StringTable.Get(1100367)]),
                NCOLLVALUE = bllBase.Double(row[StringTable.Get(1100386)]),
                DEXPIRYDATE = bllBase.DateTime(row[StringTable.Get(292538)]),
                CISSUEBANK = bllBase.String(row[StringTable.Get(1100407)], true),
                NESTVALUE = bllBase.Double(row[StringTable.Get(290904)]),
                CCOLLATERALREMARKS = bllBase.String(row[StringTable.Get(1175633)], true)
            };
        }
    }
}
