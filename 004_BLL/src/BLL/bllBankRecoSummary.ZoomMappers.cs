/*
 * Turns rows of query results into model objects for the bank-reconciliation summary and its zoom
 * views. MapBankrecoSummary reads columns by position, and the SkipBalances setting picks one of
 * two column layouts. The nested RowMappers class reads columns by name instead: each name comes
 * from Reports.StringTable by a numeric key, and each value is converted through BLLConverter
 * helpers. Its static Func fields and its single shared Instance let callers anywhere inside
 * bllBankRecoSummary use these mappers as delegates. DtFiledname is a plain holder of four string
 * values.
 */
using Model;
using System;
using System.Data;



namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        /// <summary>
        /// Reads columns by position, not by name, so the query's column order must match the
        /// layout chosen by SkipBalances. When SkipBalances is set, only columns 0 to 4 are read.
        /// Otherwise columns up to 9 are read, and a shorter row makes the DataRow indexer throw
        /// IndexOutOfRangeException.
        /// </summary>
        private BankrecoSummarySC MapBankrecoSummary(DataRow DR)
        {
            // With SkipBalances true, a row of account, code, type, 500.0 and "X" gives
            // NSATTOTALBALANCE 500, Status "X" and zero for the Monday to Friday balances. With it
            // false, columns 3 to 8 fill the six day balances and column 9 fills Status. A DBNull
            // string column becomes an empty string through Convert.ToString.
            BankrecoSummarySC BankrecoSummarySC = new BankrecoSummarySC
            {
                CACNUMBER = Convert.ToString(DR[0]),
                CIFSCCODE = Convert.ToString(DR[1]),
                CBANKACCOUNTTYPE = Convert.ToString(DR[2]),
                NMONTOTALBALANCE = SkipBalances ? 0 : BLLConverter.GetDoubleId(DR, 3),
                NTUETOTALBALANCE = SkipBalances ? 0 : BLLConverter.GetDoubleId(DR, 4),
                NWEDTOTALBALANCE = SkipBalances ? 0 : BLLConverter.GetDoubleId(DR, 5),
                NTHUTOTALBALANCE = SkipBalances ? 0 : BLLConverter.GetDoubleId(DR, 6),
                NFRITOTALBALANCE = SkipBalances ? 0 : BLLConverter.GetDoubleId(DR, 7),
                NSATTOTALBALANCE = SkipBalances ? BLLConverter.GetDoubleId(DR, 3) : BLLConverter.GetDoubleId(DR, 8),
                Status = SkipBalances ? Convert.ToString(DR[4]) : Convert.ToString(DR[9]),
                CBANKNAME = "DCB Bank Ltd "
            };

            return BankrecoSummarySC;
        }

        /// <summary>
        /// Every value here, Amt included, is kept as a string, so any numeric parsing or
        /// formatting is left to the code that fills or reads it.
        /// </summary>
        public class DtFiledname
        {
            public string SrNo { get; set; }
            public string Particuler { get; set; }
            public string Remarks { get; set; }
            public string Amt { get; set; }
        }

        [Serializable]
        private sealed partial class RowMappers
        {
            /// <summary>
            /// These delegate fields are static, so one value is shared by every bllBankRecoSummary
            /// instance and thread. Each holds null until it is assigned. The class is a private
            /// nested type, so only code inside bllBankRecoSummary, in any of its partial files,
            /// can reach them.
            /// </summary>
            public static Func<DataRow, string> SelectRowStringA;
            public static Func<DataRow, ModCollExpZoom> SelectCollExpZoom;
            public static Func<DataRow, ModFundsRetainedZoom> SelectFundsRetainedZoom;
            public static Func<DataRow, modSLBMRollover> SelectSlbmRollover;
            public static Func<DataRow, ModSegAlloc> SelectSegAlloc;
            public static Func<DataRow, ModSegCollExport> SelectSegCollExport;
            public static Func<DataRow, SaveRetained> SelectSaveRetained;
            public static Func<DataRow, DayBrokSummarySC> SelectDayBrokSummary;
            /// <summary>
            /// Unlike the other fields, this delegate takes an already mapped BankrecoSummarySC
            /// rather than a DataRow, and it returns an int.
            /// </summary>
            public static Func<BankrecoSummarySC, int> SelectBankrecoCount;
            public static Func<DataRow, mobbranchunlock> SelectMobBranchUnlock;
            public static Func<DataRow, modBrloccodemap> SelectBrLocCodeMap;
            public static Func<DataRow, string> SelectRowStringB;
            public static Func<DataRow, string> SelectRowStringC;
            public static Func<DataRow, bool> SelectRowFlag;
            public static Func<DataRow, string> SelectRowStringD;
            public static Func<DataRow, string> SelectRowStringE;
            public static Func<DataRow, string> SelectRowStringF;
            public static Func<DataRow, bool> SelectRowFlagB;
            public static Func<DataRow, string> SelectRowStringG;
            public static Func<DataRow, string> SelectRowStringH;
            public static Func<DataRow, CommonSegregationallocation> SelectSegAllocA;
            public static Func<DataRow, CommonSegregationallocation> SelectSegAllocB;
            public static Func<DataRow, CommonSegregationallocation> SelectSegAllocC;
            public static Func<DataRow, CommonSegregationallocation> SelectSegAllocD;
            public static Func<DataRow, CommonSegregationallocation> SelectSegAllocE;
            public static Func<DataRow, CommonSegregationallocation> SelectSegAllocF;
            public static Func<DataRow, CommonSegregationallocation> SelectSegAllocG;
            public static Func<DataRow, CommSegAllDash> SelectSegAllDash;
            public static Func<DataRow, CommonSegregationallocation> SelectSegAllocH;
            public static Func<DataRow, CommonSegregationallocation> SelectSegAllocI;
            public static Func<DataRow, modSumledbrkup> SelectSumLedBrkup;
            public static Func<DataRow, modEnhancedcr> SelectEnhancedCr;
            public static Func<DataRow, modKSdatamigrate> SelectKsDataMigrate;

            /// <summary>
            /// The mapping methods below are instance methods, so callers reach them through this
            /// single shared object. Because their signatures match, a method group such as
            /// Instance.MapCollExpZoom can be stored in the corresponding Func field.
            /// </summary>
            public static readonly RowMappers Instance = new RowMappers();

            /// <summary>
            /// Uses a direct cast rather than a BLLConverter helper. A DBNull or non-string value
            /// makes the cast throw InvalidCastException, and a column name the row's table lacks
            /// makes the indexer throw ArgumentException.
            /// </summary>
            internal string ReadCode(DataRow DR)
            {
                return (string)DR[Reports.StringTable.Get(65798)];
            }

            /// <summary>
            /// Looks each column up by name, so the column order of the result set does not matter.
            /// The table must still hold every looked-up name, and any null handling is left to
            /// BLLConverter. The name keys are resolved again on every call, which means once per
            /// row mapped.
            /// </summary>
            internal ModCollExpZoom MapCollExpZoom(DataRow DR)
            {
                return new ModCollExpZoom
                {
                    CCLIENTCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(31232)),
                    FIBSACCT = BLLConverter.GetString(DR, Reports.StringTable.Get(107743)),
                    BRCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(198031)),
                    CTERMCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(193189)),
                    CSUBFAMILY = BLLConverter.GetString(DR, Reports.StringTable.Get(193492)),
                    CDEALERCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(DR, Reports.StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(193536)),
                    CRELATIONSHIPCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(193567)),
                    CCMCCCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(1168392)),
                    CSCRIPCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(204161)),
                    SCRIPNAME = BLLConverter.GetString(DR, Reports.StringTable.Get(687371)),
                    NCASHAPPROVEDSCRIP = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168411)),
                    NAPPROVED = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168448)),
                    NMARKETRATE = BLLConverter.GetDouble(DR, Reports.StringTable.Get(290186)),
                    NVALFACTOR = BLLConverter.GetDouble(DR, Reports.StringTable.Get(290209)),
                    NTOTALQTY = BLLConverter.GetDouble(DR, Reports.StringTable.Get(770245)),
                    NSTOCKCOLL = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168467)),
                    CSEGMENT = BLLConverter.GetString(DR, Reports.StringTable.Get(306270)),
                    NSTOCKWITHCM = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168488)),
                    CCLIENTNAME = BLLConverter.GetString(DR, Reports.StringTable.Get(31255)),
                    CFAMILYCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(193469)),
                    CBRANCHCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(107871)),
                    NQUANTITY = BLLConverter.GetDouble(DR, Reports.StringTable.Get(10432)),
                    NPOOLVALUE = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168513))
                };
            }

            /// <summary>
            /// Shares the same name keys with MapCollExpZoom for the client, hierarchy, scrip, rate
            /// and approved-value fields (31232, 193469, 204161, 1168411 and others), so one column
            /// naming serves both views. It does not read the fields CSEGMENT, FIBSACCT, BRCODE,
            /// CCMCCCODE, NQUANTITY, NSTOCKWITHCM or NPOOLVALUE. Those fields keep their default
            /// values when set by MapCollExpZoom would otherwise fill them. Instead it reads a
            /// further run of keys from 1168534 to 1168952 for its extra collateral amounts.
            /// </summary>
            internal ModFundsRetainedZoom MapFundsRetainedZoom(DataRow DR)
            {
                return new ModFundsRetainedZoom
                {
                    CCLIENTCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(31232)),
                    CCLIENTNAME = BLLConverter.GetString(DR, Reports.StringTable.Get(31255)),
                    CFAMILYCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(193469)),
                    CBRANCHCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(107871)),
                    CTERMCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(193189)),
                    CDEALERCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(DR, Reports.StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(193536)),
                    CRELATIONSHIPCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(193567)),
                    CSUBFAMILY = BLLConverter.GetString(DR, Reports.StringTable.Get(193492)),
                    CSCRIPCODE = BLLConverter.GetString(DR, Reports.StringTable.Get(204161)),
                    SCRIPNAME = BLLConverter.GetString(DR, Reports.StringTable.Get(687371)),
                    NMARKETRATE = BLLConverter.GetDouble(DR, Reports.StringTable.Get(290186)),
                    NVALFACTOR = BLLConverter.GetDouble(DR, Reports.StringTable.Get(290209)),
                    NCASHAPPROVEDSCRIP = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168411)),
                    NAPPROVED = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168448)),
                    NTOTALQTY = BLLConverter.GetDouble(DR, Reports.StringTable.Get(770245)),
                    NSTOCKCOLL = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168467)),
                    NAPRSTOCKCASHCOLL = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168534)),
                    NAPRSTOCKNONCASHCOLL = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168569)),
                    NUNAPRSTOCKCOLL = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168610)),
                    NREPLEDGETOTALQTY = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168641)),
                    NREPLEDGESTOCKCOLL = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168676)),
                    NREPLEDGEAPRSTOCKCASHCOLL = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168713)),
                    NREPLEDGEAPRSTOCKNONCASHCOLL = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168764)),
                    NREPLEDGEUNAPRSTOCKCOLL = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168821)),
                    NAPRSTOCKCASHCOLLTM = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168868)),
                    NAPRSTOCKNONCASHCOLLTM = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168907)),
                    NUNAPRSTOCKCOLLTM = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1168952))
                };
            }

            /// <summary>
            /// Uses a name-key set of its own, even for fields that look like those above: the
            /// client name comes from key 203136 rather than 31255. Its input result set is
            /// therefore expected to carry its own column names. Vallan is read through GetInt64,
            /// while the quantity fields are read as doubles.
            /// </summary>
            internal modSLBMRollover MapSlbmRollover(DataRow DR)
            {
                return new modSLBMRollover
                {
                    oowncode = BLLConverter.GetString(DR, Reports.StringTable.Get(108968)),
                    cClientname = BLLConverter.GetString(DR, Reports.StringTable.Get(203136)),
                    cScripname = BLLConverter.GetString(DR, Reports.StringTable.Get(796489)),
                    cIsincode = BLLConverter.GetString(DR, Reports.StringTable.Get(256556)),
                    cTermCode = BLLConverter.GetString(DR, Reports.StringTable.Get(1168987)),
                    cFamily = BLLConverter.GetString(DR, Reports.StringTable.Get(1079035)),
                    cBranchcode = BLLConverter.GetString(DR, Reports.StringTable.Get(131593)),
                    cSubFamily = BLLConverter.GetString(DR, Reports.StringTable.Get(1080603)),
                    cDealercode = BLLConverter.GetString(DR, Reports.StringTable.Get(796620)),
                    cTeamleader = BLLConverter.GetString(DR, Reports.StringTable.Get(796597)),
                    cIntroducercode = BLLConverter.GetString(DR, Reports.StringTable.Get(796566)),
                    cRelationshipcode = BLLConverter.GetString(DR, Reports.StringTable.Get(796531)),
                    compcode = BLLConverter.GetString(DR, Reports.StringTable.Get(1169006)),
                    exchcode = BLLConverter.GetString(DR, Reports.StringTable.Get(1121327)),
                    Vallan = BLLConverter.GetInt64(DR, Reports.StringTable.Get(304270)),
                    nQuantity = BLLConverter.GetDouble(DR, Reports.StringTable.Get(211417)),
                    nRollOverqty = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1169023)),
                    nRecallQty = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1169048)),
                    nMaxRecallqty = BLLConverter.GetDouble(DR, Reports.StringTable.Get(1169069)),
                    cClientdpid = BLLConverter.GetString(DR, Reports.StringTable.Get(859915)),
                    cClientdpcode = BLLConverter.GetString(DR, Reports.StringTable.Get(859938)),
                    cLendborrowseries = BLLConverter.GetString(DR, Reports.StringTable.Get(1169096)),
                    cdepository = BLLConverter.GetString(DR, Reports.StringTable.Get(1169131))
                };
            }
        }
    }
}
