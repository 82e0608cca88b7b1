/*
 * Turns report DataTable rows into typed model objects, one object per DataRow. Each column name
 * is fetched at call time from Reports.StringTable by a numeric key, so a mapper and the query
 * that fills its table must agree on those keys. MarginRowMappers maps DelCr, BTST, early pay-in,
 * BentoPool and demat rows without any instance state. MtmReportRowMapper carries a ReportName
 * that it copies onto every row it maps, so that field has to be set before mapping starts. Text
 * columns become strings, and amounts, rates and quantities become doubles.
 */
using DAL;
using Model;
using System;

namespace BLL
{
    public partial class bllMarginMoney : BllDisposable
    {  
        private sealed partial class MarginRowMappers
        {
            /// <summary>
            /// Reads every value through BLLConverter.GetString and GetDouble rather than the row
            /// indexer, so how a missing or DBNull column is handled is up to the converter. The
            /// owner-code key 132611 is the same one MapDematRow uses. The total and additional
            /// margin keys 965768 and 1151694 reappear in MapMtmReportRow, so changing the string
            /// table entry behind one of them changes both mappers.
            /// </summary>
            internal T1DelCr MapDelCrRow(System.Data.DataRow row)
            {
                // The initializer runs the lookups in the listed order and yields a T1DelCr only
                // if all of them complete; an exception from any call leaves no partly filled
                // object behind.
                return new T1DelCr
                {
                    OOWNCODE = BLLConverter.GetString(row, Reports.StringTable.Get(132611)),
                    CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                    COMPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(256575)),
                    CSCRIPNAME = BLLConverter.GetString(row, Reports.StringTable.Get(204140)),
                    CISINCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204532)),
                    NQUANTITY = BLLConverter.GetDouble(row, Reports.StringTable.Get(10432)),
                    NEARLYPAYINQTY = BLLConverter.GetDouble(row, Reports.StringTable.Get(1120966)),
                    NTOTALMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(965768)),
                    DEMVALUE = BLLConverter.GetDouble(row, Reports.StringTable.Get(965601)),
                    NNETQUANTITY = BLLConverter.GetDouble(row, Reports.StringTable.Get(306623)),
                    NADDIMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436506)),
                    NADDITIONALMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1151694)),
                    NVOLUME = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436529)),
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                    CSCRIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204161))
                };
            }

            /// <summary>
            /// Uses the same twelve keys as MapEarlyPayInRow, in the same order, for the client
            /// code, name, hierarchy codes and scrip columns. A change to one of those keys should
            /// be mirrored there so the two reports keep matching columns.
            /// </summary>
            internal MargBTST MapBtstRow(System.Data.DataRow row)
            {
                // NPROFITLOSS is read from its own column and is not worked out from the buy and
                // sell values, so this mapper does no arithmetic. Any change to how profit or loss
                // is derived belongs to whatever fills the table.
                return new MargBTST
                {
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                    CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                    CBRANCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(107871)),
                    CFAMILYCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193469)),
                    CSUBCODE = BLLConverter.GetString(row, Reports.StringTable.Get(480464)),
                    CTERMINALCODE = BLLConverter.GetString(row, Reports.StringTable.Get(205875)),
                    CSUBFAMILY = BLLConverter.GetString(row, Reports.StringTable.Get(193492)),
                    CDEALERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(row, Reports.StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193536)),
                    CSCRIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204161)),
                    CSCRIPNAME = BLLConverter.GetString(row, Reports.StringTable.Get(204140)),
                    NBUYQTY = BLLConverter.GetDouble(row, Reports.StringTable.Get(10451)),
                    NSELLQTY = BLLConverter.GetDouble(row, Reports.StringTable.Get(10516)),
                    NTDAYBUYVALUE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436544)),
                    NTDAYSELLVALUE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1376851)),
                    NPROFITLOSS = BLLConverter.GetDouble(row, Reports.StringTable.Get(1209525))
                };
            }

            /// <summary>
            /// Adds an exchange code ahead of the shared client and scrip keys. The settlement
            /// number is read with GetDouble like the amounts, so it lands in a double field.
            /// </summary>
            internal MarEarlyPayIn MapEarlyPayInRow(System.Data.DataRow row)
            {
                // NAMOUNT comes from its own column rather than being computed as NQUANTITY times
                // NAVGRATE, so all three values stay exactly as the source row gives them.
                return new MarEarlyPayIn
                {
                    CEXCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204031)),
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                    CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                    CBRANCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(107871)),
                    CFAMILYCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193469)),
                    CSUBCODE = BLLConverter.GetString(row, Reports.StringTable.Get(480464)),
                    CTERMINALCODE = BLLConverter.GetString(row, Reports.StringTable.Get(205875)),
                    CSUBFAMILY = BLLConverter.GetString(row, Reports.StringTable.Get(193492)),
                    CDEALERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(row, Reports.StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193536)),
                    CSCRIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204161)),
                    CSCRIPNAME = BLLConverter.GetString(row, Reports.StringTable.Get(204140)),
                    CISINCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204532)),
                    NSETTLEMENTNO = BLLConverter.GetDouble(row, Reports.StringTable.Get(1133378)),
                    NQUANTITY = BLLConverter.GetDouble(row, Reports.StringTable.Get(10432)),
                    NAVGRATE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436571)),
                    NAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(149039))
                };
            }

            /// <summary>
            /// Unlike the BLLConverter-based mappers, this reads each value through the DataRow
            /// string indexer, which throws ArgumentException when the table has no column with
            /// that name. All seventeen keyed columns must therefore be present. The raw values
            /// then go through bllBase.String, with true passed for every text field, or through
            /// bllBase.Double.
            /// </summary>
            internal BentoPool MapBentoPoolRow(System.Data.DataRow row)
            {
                // The client code comes from key 502110, not from the 132611 owner-code key that
                // MapDematRow and MapDelCrRow use. NDEMVALUE is read directly and is not derived
                // from the quantity, market rate and valuation factor.
                return new BentoPool
                {
                    CLIENTOCODE = bllBase.String(row[Reports.StringTable.Get(502110)], true),
                    CCLIENTNAME = bllBase.String(row[Reports.StringTable.Get(31255)], true),
                    CBRANCHCODE = bllBase.String(row[Reports.StringTable.Get(107871)], true),
                    CFAMILYCODE = bllBase.String(row[Reports.StringTable.Get(193469)], true),
                    CSUBCODE = bllBase.String(row[Reports.StringTable.Get(480464)], true),
                    CTERMINALCODE = bllBase.String(row[Reports.StringTable.Get(205875)], true),
                    CSUBFAMILY = bllBase.String(row[Reports.StringTable.Get(193492)], true),
                    CDEALERCODE = bllBase.String(row[Reports.StringTable.Get(193145)], true),
                    CTEAMLEADER = bllBase.String(row[Reports.StringTable.Get(193513)], true),
                    CINTRODUCERCODE = bllBase.String(row[Reports.StringTable.Get(193536)], true),
                    CSCRIPCODE = bllBase.String(row[Reports.StringTable.Get(204161)], true),
                    CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true),
                    CISINCODE = bllBase.String(row[Reports.StringTable.Get(204532)], true),
                    NQUANTITY = bllBase.Double(row[Reports.StringTable.Get(10432)]),
                    NMARKETRATE = bllBase.Double(row[Reports.StringTable.Get(290186)]),
                    NVALFACTOR = bllBase.Double(row[Reports.StringTable.Get(290209)]),
                    NDEMVALUE = bllBase.Double(row[Reports.StringTable.Get(1436588)])
                };
            }

            /// <summary>
            /// Uses the same indexer approach as MapBentoPoolRow, so all seventeen named columns
            /// must exist or the lookup throws. The hierarchy keys and the market-rate and
            /// valuation-factor keys (290186, 290209) are the same as that mapper's. This mapper
            /// differs in its owner-code key, in reading NCOLLQTY instead of NQUANTITY, and in
            /// reading BENVALUE.
            /// </summary>
            internal Demat MapDematRow(System.Data.DataRow row)
            {
                // BENVALUE is taken as stored rather than calculated from NCOLLQTY, NMARKETRATE
                // and NVALFACTOR, and the scrip columns are listed before the hierarchy codes.
                return new Demat
                {
                    OOWNCODE = bllBase.String(row[Reports.StringTable.Get(132611)], true),
                    CCLIENTNAME = bllBase.String(row[Reports.StringTable.Get(31255)], true),
                    CSCRIPCODE = bllBase.String(row[Reports.StringTable.Get(204161)], true),
                    CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true),
                    CISINCODE = bllBase.String(row[Reports.StringTable.Get(204532)], true),
                    CBRANCHCODE = bllBase.String(row[Reports.StringTable.Get(107871)], true),
                    CFAMILYCODE = bllBase.String(row[Reports.StringTable.Get(193469)], true),
                    CSUBCODE = bllBase.String(row[Reports.StringTable.Get(480464)], true),
                    CTERMINALCODE = bllBase.String(row[Reports.StringTable.Get(205875)], true),
                    CSUBFAMILY = bllBase.String(row[Reports.StringTable.Get(193492)], true),
                    CDEALERCODE = bllBase.String(row[Reports.StringTable.Get(193145)], true),
                    CTEAMLEADER = bllBase.String(row[Reports.StringTable.Get(193513)], true),
                    CINTRODUCERCODE = bllBase.String(row[Reports.StringTable.Get(193536)], true),
                    NCOLLQTY = bllBase.Double(row[Reports.StringTable.Get(1436431)]),
                    NMARKETRATE = bllBase.Double(row[Reports.StringTable.Get(290186)]),
                    NVALFACTOR = bllBase.Double(row[Reports.StringTable.Get(290209)]),
                    BENVALUE = bllBase.Double(row[Reports.StringTable.Get(1154028)])
                };
            }
        }

        /// <summary>
        /// Unlike MarginRowMappers, keeps per-instance state: one instance maps the rows of a
        /// single named report.
        /// </summary>
        private sealed class MtmReportRowMapper
        {
            /// <summary>
            /// Starts as null, so rows mapped before it is assigned get a null TableName. Each row
            /// picks up the value current at mapping time. For example, if it is set to a name and
            /// three rows are mapped, all three carry that name; if it is changed between the
            /// second and third row, only the third carries the new name.
            /// </summary>
            public string ReportName;

            /// <summary>
            /// Reads four text columns and twenty-nine amounts and computes no totals itself. The
            /// client code uses key 852579, not the 31232 key the margin mappers use.
            /// Similar-looking pairs such as NMARCOLECT and NMARCOLLECT, NOTHCOLLECT and NOTHCOLL,
            /// NINITIALMARGIN and NINITMARG, NTOTALMARGIN and NTOTMARGIN, and NOTHERMARGIN and
            /// NOTHMARGIN each have their own key, so they are separate columns and must not be
            /// merged.
            /// </summary>
            internal Mtmreport MapMtmReportRow(System.Data.DataRow row)
            {
                // TableName is taken from ReportName and not from any column, so every row from
                // one mapping pass shares the same report name.
                return new Mtmreport
                {
                    TableName = ReportName,
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(852579)),
                    CCLICODE = BLLConverter.GetString(row, Reports.StringTable.Get(482067)),
                    CTERMCODE = BLLConverter.GetString(row, Reports.StringTable.Get(466646)),
                    CCLINAME = BLLConverter.GetString(row, Reports.StringTable.Get(1436607)),
                    NSPANMAR = BLLConverter.GetDouble(row, Reports.StringTable.Get(1421303)),
                    NBUYPREM = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436624)),
                    NEXPVALUE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436641)),
                    NMTMLOSS = BLLConverter.GetDouble(row, Reports.StringTable.Get(1151729)),
                    NDELIVERYMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1396887)),
                    NPEAKMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(291062)),
                    NMARCOLECT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436660)),
                    NOTHCOLLECT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436681)),
                    NPEAKCOLLECT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436704)),
                    NMARGINSHORTAGE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436729)),
                    NPEAKSHORTAGE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436760)),
                    NOTHERSHORT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436787)),
                    NUPFRONTSHORT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436810)),
                    NINITIALMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(965793)),
                    NMTMMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436837)),
                    NOTHERMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436858)),
                    NIMCOLL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436883)),
                    NEXCESSFUNDS = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436898)),
                    NMTMCOLL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436923)),
                    NADDITIONALMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1151694)),
                    NTOTALMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(965768)),
                    NINITMARG = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436940)),
                    NMTMVALUE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1174607)),
                    NOTHMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436959)),
                    NTOTMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1436980)),
                    NOTHCOLL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1437001)),
                    NMARCOLLECT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1437018)),
                    NMINIMUMMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1151665)),
                    NTOTALMINMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1428265))
                };
            }
        }

        private sealed partial class MtmReportMapper
        {
            /// <summary>
            /// Holds a DataTable on the mapper instance; nothing here assigns it, so it stays null
            /// until it is set.
            /// </summary>
            public System.Data.DataTable ReportTable;
        }
    }
}
