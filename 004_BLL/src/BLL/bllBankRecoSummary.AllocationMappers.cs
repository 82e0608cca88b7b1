/*
 * Turns data rows into CommonSegregationallocation objects, with one mapper for each allocation
 * view: full, cash, margin, today and pref. Each mapper builds one new object in a single object
 * initializer. It resolves every column name at call time through Reports.StringTable.Get with a
 * numeric id, then reads the cell through BLLConverter.GetString or GetDouble. The mappers keep no
 * fields and share no state, so they can be called in any order and on any row. All five fill the
 * client code, the client name and the same eight hierarchy codes from the same ids, and they
 * differ only in which amount columns they read.
 */
using System.Text;
using Model;
using System.Data;


namespace BLL
{
    public partial class bllBankRecoSummary:BllDisposable 
    {
        private sealed partial class RowMappers
        {
            /// <summary>
            /// Reads the widest column set of the five mappers. It covers balances, the collateral
            /// amounts, NPREF and NMAXPREF, margin and the three fund requirement figures, the
            /// retained amounts, NFDRAMT, NBGAMT, the re-pledge and CUSA amounts, and nPeakmargin.
            /// Properties it does not set, such as NCLCASHAMOUNT or NTODAYSRECEIPT, keep whatever
            /// values a new CommonSegregationallocation holds by default. So a consumer cannot tell
            /// an unread field from a real zero or empty value.
            /// </summary>
            internal CommonSegregationallocation MapFullAllocation(DataRow row)
            {
                // Cells are read one after another while the initializer runs. If any conversion
                // throws, the half-filled object is never returned or stored anywhere, so the
                // caller sees either a complete mapping or an exception.
                return new CommonSegregationallocation()
                {
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                    NLEDBALANCE = BLLConverter.GetDouble(row, Reports.StringTable.Get(478407)),
                    NCLEARBALANCE = BLLConverter.GetDouble(row, Reports.StringTable.Get(141531)),
                    NFUNDAVAILABLE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171357)),
                    NPEAKCLEARCREDIT = BLLConverter.GetDouble(row, Reports.StringTable.Get(507967)),
                    NAPRSTOCKCASHCOLL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1168534)),
                    NAPRSTOCKNONCASHCOLL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1168569)),
                    NUNAPRSTOCKCOLL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1168610)),
                    NEPIAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(508133)),
                    CCMCCCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1168392)),
                    CSEGMENT = BLLConverter.GetString(row, Reports.StringTable.Get(306270)),
                    NPREF = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171386)),
                    NMAXPREF = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171397)),
                    NEODMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171414)),
                    NUTILIZED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171435)),
                    NFUNDREQ = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171456)),
                    NRUNFUNDREQ = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171473)),
                    NSUMFUNDREQ = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171496)),
                    NCLEARBALRETAINED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171519)),
                    NLEDBALRETAINED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171554)),
                    NPEAKCREDITRETAINED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171585)),
                    NAPRSTOCKCASHRETAINED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171624)),
                    NAPRSTOCKNONCASHRETAINED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171667)),
                    NUNAPRSTOCKCOLLRETAINED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171716)),
                    CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                    CFAMILYCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193469)),
                    CBRANCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(107871)),
                    CTERMINALCODE = BLLConverter.GetString(row, Reports.StringTable.Get(205875)),
                    CDEALERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(row, Reports.StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193536)),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193567)),
                    CSUBFAMILY = BLLConverter.GetString(row, Reports.StringTable.Get(193492)),
                    NFDRAMT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1111212)),
                    NBGAMT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171763)),
                    NREPLEDGECASHSTK = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171776)),
                    NREPLEDGENONCASHSTK = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171809)),
                    NFRDRETAINED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171848)),
                    NBGRETAINED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171873)),
                    NCUSAAMT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171896)),
                    NCUSASTKRETAINED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171913)),
                    nPeakmargin = BLLConverter.GetDouble(row, Reports.StringTable.Get(1148455))
                };
            }

            /// <summary>
            /// Maps the cash view. It adds NCLCASHAMOUNT, CINSTRUMENTTYPE, NCLTOTFUNDREQ,
            /// nStkrelvalue, the deposit and running deposit totals, and NFINALFUND, and it skips
            /// the collateral and retained amounts. It is the only mapper that sets both Ctermcode
            /// and CTERMINALCODE, and it reads them from two different lookup ids. Code reading the
            /// terminal from a cash-mapped object must pick the property that matches the column it
            /// expects.
            /// </summary>
            internal CommonSegregationallocation MapCashAllocation(DataRow row)
            {
                // NLEDBALANCE, NCLEARBALANCE, NFUNDAVAILABLE, NPEAKCLEARCREDIT, NEODMARGIN and
                // NFUNDREQ use the same ids as in MapFullAllocation. Changing the string table
                // entry behind one of those ids therefore changes what both mappers read.
                return new CommonSegregationallocation()
                {
                    CCMCCCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1168392)),
                    CSEGMENT = BLLConverter.GetString(row, Reports.StringTable.Get(306270)),
                    NCLCASHAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171946)),
                    CINSTRUMENTTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(1100288)),
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                    Ctermcode = BLLConverter.GetString(row, Reports.StringTable.Get(1171973)),
                    NLEDBALANCE = BLLConverter.GetDouble(row, Reports.StringTable.Get(478407)),
                    NCLEARBALANCE = BLLConverter.GetDouble(row, Reports.StringTable.Get(141531)),
                    NFUNDAVAILABLE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171357)),
                    NPEAKCLEARCREDIT = BLLConverter.GetDouble(row, Reports.StringTable.Get(507967)),
                    NEODMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171414)),
                    NFUNDREQ = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171456)),
                    NCLTOTFUNDREQ = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171992)),
                    nStkrelvalue = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172019)),
                    NDEPOSITASPERMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172044)),
                    NRUNDEPOSITMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172083)),
                    NDEPOSTINADDITIONAL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172118)),
                    NRUNTOTALDEPOSIT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172157)),
                    NFINALFUND = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172190)),
                    CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                    CFAMILYCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193469)),
                    CBRANCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(107871)),
                    CTERMINALCODE = BLLConverter.GetString(row, Reports.StringTable.Get(205875)),
                    CDEALERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(row, Reports.StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193536)),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193567)),
                    CSUBFAMILY = BLLConverter.GetString(row, Reports.StringTable.Get(193492))
                };
            }

            /// <summary>
            /// Maps the margin view, which carries no balance columns. NUTILIZED comes from id
            /// 1172211 here but from 1171435 in MapFullAllocation, so the same property holds a
            /// different source column depending on which mapper built the object. This mapper also
            /// fills nPeakmargin, NMTFCASHCOLL and EPIFUND, and it shares NCLTOTFUNDREQ and
            /// nStkrelvalue with the cash mapper.
            /// </summary>
            internal CommonSegregationallocation MapMarginAllocation(DataRow row)
            {
                // The ids for NEODMARGIN, NFUNDREQ and nPeakmargin match MapFullAllocation.
                // NCLTOTFUNDREQ and nStkrelvalue use the same ids as MapCashAllocation, so these
                // rows must expose those same column names for the shared properties to be read.
                return new CommonSegregationallocation()
                {
                    CCMCCCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1168392)),
                    CSEGMENT = BLLConverter.GetString(row, Reports.StringTable.Get(306270)),
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                    NEODMARGIN = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171414)),
                    NUTILIZED = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172211)),
                    NFUNDREQ = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171456)),
                    NCLTOTFUNDREQ = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171992)),
                    nStkrelvalue = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172019)),
                    CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                    CFAMILYCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193469)),
                    CBRANCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(107871)),
                    CTERMINALCODE = BLLConverter.GetString(row, Reports.StringTable.Get(205875)),
                    CDEALERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(row, Reports.StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193536)),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193567)),
                    CSUBFAMILY = BLLConverter.GetString(row, Reports.StringTable.Get(193492)),
                    nPeakmargin = BLLConverter.GetDouble(row, Reports.StringTable.Get(1148455)),
                    NMTFCASHCOLL = BLLConverter.GetDouble(row, Reports.StringTable.Get(508221)),
                    EPIFUND = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172230))
                };
            }

            /// <summary>
            /// Maps the today view. Besides the four balance figures it reads NTODAYSRECEIPT,
            /// NTODAYSPAYMENT, NTODAYEPI and NMTFCASHCOLLATERAL. It is the only mapper that sets
            /// neither CCMCCCODE nor CSEGMENT, so objects built here keep those at their defaults.
            /// Grouping or filtering by segment on today-mapped objects therefore sees the default
            /// for every row. NMTFCASHCOLLATERAL is a separate property from the NMTFCASHCOLL set
            /// by MapMarginAllocation, and it is read from a different id.
            /// </summary>
            internal CommonSegregationallocation MapTodayAllocation(DataRow row)
            {
                // The ids for the client code, the four balances and the hierarchy codes are the
                // same ones MapFullAllocation uses, so a row shaped for the full view also
                // supplies these columns.
                return new CommonSegregationallocation()
                {
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                    NLEDBALANCE = BLLConverter.GetDouble(row, Reports.StringTable.Get(478407)),
                    NCLEARBALANCE = BLLConverter.GetDouble(row, Reports.StringTable.Get(141531)),
                    NFUNDAVAILABLE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171357)),
                    NPEAKCLEARCREDIT = BLLConverter.GetDouble(row, Reports.StringTable.Get(507967)),
                    CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                    CFAMILYCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193469)),
                    CBRANCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(107871)),
                    CTERMINALCODE = BLLConverter.GetString(row, Reports.StringTable.Get(205875)),
                    CDEALERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(row, Reports.StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193536)),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193567)),
                    CSUBFAMILY = BLLConverter.GetString(row, Reports.StringTable.Get(193492)),
                    NTODAYSRECEIPT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172247)),
                    NTODAYSPAYMENT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172274)),
                    NTODAYEPI = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171032)),
                    NMTFCASHCOLLATERAL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1172301))
                };
            }

            /// <summary>
            /// Maps the pref view, the narrowest of the five. It reads only the client code,
            /// CCMCCCODE, CSEGMENT, NPREF and NMAXPREF, plus the client name and the hierarchy
            /// codes common to every mapper. All balance, margin and fund figures on its result
            /// stay at their defaults.
            /// </summary>
            internal CommonSegregationallocation MapPrefAllocation(DataRow row)
            {
                // NPREF and NMAXPREF use the same ids as in MapFullAllocation. A pref-mapped
                // object and a fully mapped object built from the same row therefore agree on
                // those two values.
                return new CommonSegregationallocation()
                {
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                    CCMCCCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1168392)),
                    NPREF = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171386)),
                    NMAXPREF = BLLConverter.GetDouble(row, Reports.StringTable.Get(1171397)),
                    CSEGMENT = BLLConverter.GetString(row, Reports.StringTable.Get(306270)),
                    CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                    CFAMILYCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193469)),
                    CBRANCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(107871)),
                    CTERMINALCODE = BLLConverter.GetString(row, Reports.StringTable.Get(205875)),
                    CDEALERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(row, Reports.StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193536)),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193567)),
                    CSUBFAMILY = BLLConverter.GetString(row, Reports.StringTable.Get(193492))
                };
            }
        }
    }
}
