using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        /// <summary>
        /// Builds one getDealerTurn per row, carrying the contract date, the member, branch, region
        /// and zone codes and names, the client and scrip codes, and the turnover. It is the only
        /// filler here that returns getDealerTurn. FillDealerwiseTurnOver further down differs in
        /// the letter case of its name, returns getTurnOver and reads String3 instead.
        /// </summary>
        public static List<getDealerTurn> FillDealerWiseTOver(DataTable loDataTable)
        {
            // Starts empty so the method always has a value to return, but the ToList result
            // replaces it wholesale, so a table with zero rows yields a new empty list rather than
            // this one.
            List<getDealerTurn> lsDataTable = new List<getDealerTurn>();
            // The try has no catch and an empty finally, so a missing column, a DBNull in a
            // numeric column or a null table propagates straight to the caller and no partial list
            // is returned.
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getDealerTurn
                {
                    ContractDate = Int32.Parse(dr["ContractDate"].ToString()),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    ClientCode = dr["ClientCode"].ToString(),
                    ScripCode = dr["ScripCode"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            // Reached only when every row converted, and the list order matches loDataTable.Rows.
            return lsDataTable;
        }
        /// <summary>
        /// Client-level rows with the full member, branch, region and zone hierarchy. SegmentCode
        /// is read from a column named Segment, whereas FillSegmentwiseTurnOver and
        /// FillSegmentwiseDetails read SegmentCode. A query feeding this method must therefore
        /// expose the Segment name, or the DataRow indexer throws ArgumentException.
        /// </summary>
        public static List<getTurnOver> FillClientwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                // TurnOver is the only numeric field here, so NSECMTRNOR is the only column whose
                // content can fail to convert; the text columns accept any value, including
                // DBNull.
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    SegmentCode = dr["Segment"].ToString(),
                    ClientCode = dr["ClientCode"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Same hierarchy fields as FillClientwiseTurnOver but without client and segment codes.
        /// Those properties are left as getTurnOver initialises them.
        /// </summary>
        public static List<getTurnOver> FillBranchwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Rounds value to two decimal places by formatting it with the "0.00" pattern and passing
        /// the text to bllBase.Double. For example, 3.14159 becomes "3.14" and 2.5 becomes "2.50".
        /// The format uses the current culture, so the text carries that culture's decimal
        /// separator.
        /// </summary>
        public static double Format4Number(double value, int Digit)
        {
            return bllBase.Double(value.ToString("0.00"));
        }

        /// <summary>
        /// Minimal projection of only scrip code and turnover, so the source table needs just
        /// ScripCode and NSECMTRNOR; any other columns are ignored.
        /// </summary>
        public static List<getTurnOver> FillScripwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                // ScripCode is read first, so a table without that column throws ArgumentException
                // from the indexer before the turnover is looked at.
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    ScripCode = dr["ScripCode"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Scrip code plus the member, branch, region and zone hierarchy and the turnover; no
        /// client code is read.
        /// </summary>
        public static List<getTurnOver> FillTerminalTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    ScripCode = dr["ScripCode"].ToString(),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Keys each row by ClientFamilyGrp1 alongside the hierarchy. FillFamilyBiFurcationTurnOver
        /// reads the same columns into ClientBiFurcationSC.
        /// </summary>
        public static List<getTurnOver> FillFamilywiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    ClientFamilyGrp1 = dr["ClientFamilyGrp1"].ToString(),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Same shape as FillFamilywiseTurnOver, but the grouping value comes from the
        /// ClientFamilyGrp8 column into the ClientFamilyGrp8 property.
        /// </summary>
        public static List<getTurnOver> FillTeamleaderTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    ClientFamilyGrp8 = dr["ClientFamilyGrp8"].ToString(),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// The grouping value is the String2 column, copied as text into String2.
        /// FillSubGroupBiFurcationTurnOver reads the same column into ClientBiFurcationSC.
        /// </summary>
        public static List<getTurnOver> FillIntroducerWiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    String2 = dr["String2"].ToString(),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// The grouping value is String3, and the result is getTurnOver. It is distinct from
        /// FillDealerWiseTOver, which returns getDealerTurn with client, scrip and date fields.
        /// </summary>
        public static List<getTurnOver> FillDealerwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    String3 = dr["String3"].ToString(),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }
        /// <summary>
        /// Hierarchy plus SegmentCode, read here from a column actually named SegmentCode.
        /// </summary>
        public static List<getTurnOver> FillSegmentwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    SegmentCode = dr["SegmentCode"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Client-and-segment pairs with their turnover and no hierarchy columns, so the source
        /// needs only ClientCode, SegmentCode and NSECMTRNOR.
        /// </summary>
        public static List<getTurnOver> FillSegmentwiseDetails(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    ClientCode = dr["ClientCode"].ToString(),
                    SegmentCode = dr["SegmentCode"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// One entry per row with only ContractDate and TurnOver. Both are parsed, so a DBNull in
        /// either column throws FormatException.
        /// </summary>
        public static List<getTurnOver> FillFirmDatewiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                // Rows are neither grouped nor summed here, so two rows with the same ContractDate
                // stay as two separate entries.
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    ContractDate = Int32.Parse(dr["ContractDate"].ToString()),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Like FillDealerWiseTOver without the scrip code, but built into getTurnOver and given a
        /// running row number.
        /// </summary>
        public static List<getTurnOver> FillDateClientwiseTurnOver(DataTable loDataTable)
        {
            // The projection lambda captures this and advances it once per row as ToList
            // enumerates, so NoOfRow follows table order: three rows get 0, 1 and 2. Being a
            // local, it restarts at 0 on every call.
            int count = 0;
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                // Initialiser assignments run in written order, so a bad NSECMTRNOR throws before
                // ContractDate is read. NoOfRow = count++ stores the value before the increment,
                // which is why numbering starts at 0 rather than 1.
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                    ContractDate = Int32.Parse(dr["ContractDate"].ToString()),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    ClientCode = dr["ClientCode"].ToString(),
                    NoOfRow = count++,
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Carries several segment totals per row instead of a single turnover: NSEFOTO from
        /// UCXCSFOTotal, NSECDTO from UCXCSCDTotal, CD_TOTAL_OI and FO_TOTAL_PREMIUM from
        /// same-named columns, and NSEEQ from EQNSECMTRNOR. TurnOver itself is not set.
        /// </summary>
        public static List<getTurnOver> FillZonalSegmentwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                // All five numeric columns must be present and numeric on every row; a single
                // DBNull among them aborts the whole conversion with FormatException.
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    NSEFOTO = Convert.ToDouble(dr["UCXCSFOTotal"].ToString()),
                    NSECDTO = Convert.ToDouble(dr["UCXCSCDTotal"].ToString()),
                    CD_TOTAL_OI = Convert.ToDouble(dr["CD_TOTAL_OI"].ToString()),
                    FO_TOTAL_PREMIUM = Convert.ToDouble(dr["FO_TOTAL_PREMIUM"].ToString()),
                    NSEEQ = Convert.ToDouble(dr["EQNSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Same five segment totals as FillZonalSegmentwiseTurnOver, plus an extra String1 grouping
        /// column.
        /// </summary>
        public static List<getTurnOver> FillFamilySegmentwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                // String1 is copied as text, so a DBNull there becomes empty text instead of
                // failing, unlike the five totals.
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    String1 = dr["String1"].ToString(),
                    NSEFOTO = Convert.ToDouble(dr["UCXCSFOTotal"].ToString()),
                    NSECDTO = Convert.ToDouble(dr["UCXCSCDTotal"].ToString()),
                    CD_TOTAL_OI = Convert.ToDouble(dr["CD_TOTAL_OI"].ToString()),
                    FO_TOTAL_PREMIUM = Convert.ToDouble(dr["FO_TOTAL_PREMIUM"].ToString()),
                    NSEEQ = Convert.ToDouble(dr["EQNSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Maps exactly the same columns as FillZonalSegmentwiseTurnOver and FillZonewiseTurnOver.
        /// The three are separate methods, so editing one mapping does not change the others.
        /// </summary>
        public static List<getTurnOver> FillBranchSegmentwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    NSEFOTO = Convert.ToDouble(dr["UCXCSFOTotal"].ToString()),
                    NSECDTO = Convert.ToDouble(dr["UCXCSCDTotal"].ToString()),
                    CD_TOTAL_OI = Convert.ToDouble(dr["CD_TOTAL_OI"].ToString()),
                    FO_TOTAL_PREMIUM = Convert.ToDouble(dr["FO_TOTAL_PREMIUM"].ToString()),
                    NSEEQ = Convert.ToDouble(dr["EQNSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Omits the branch code and name that the zone and branch variants read, so the source
        /// table need not contain branch columns. The branch properties are left as getTurnOver
        /// initialises them.
        /// </summary>
        public static List<getTurnOver> FillRegionwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    NSEFOTO = Convert.ToDouble(dr["UCXCSFOTotal"].ToString()),
                    NSECDTO = Convert.ToDouble(dr["UCXCSCDTotal"].ToString()),
                    CD_TOTAL_OI = Convert.ToDouble(dr["CD_TOTAL_OI"].ToString()),
                    FO_TOTAL_PREMIUM = Convert.ToDouble(dr["FO_TOTAL_PREMIUM"].ToString()),
                    NSEEQ = Convert.ToDouble(dr["EQNSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Maps the full hierarchy, branch columns included, alongside the five segment totals, so
        /// the source table must contain BranchCode and BranchName.
        /// </summary>
        public static List<getTurnOver> FillZonewiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    NSEFOTO = Convert.ToDouble(dr["UCXCSFOTotal"].ToString()),
                    NSECDTO = Convert.ToDouble(dr["UCXCSCDTotal"].ToString()),
                    CD_TOTAL_OI = Convert.ToDouble(dr["CD_TOTAL_OI"].ToString()),
                    FO_TOTAL_PREMIUM = Convert.ToDouble(dr["FO_TOTAL_PREMIUM"].ToString()),
                    NSEEQ = Convert.ToDouble(dr["EQNSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Client-level row with seven numeric figures: TurnOver from NSECMTRNOR, FutTurn from
        /// NSEFUTNOR, CallTurn from CAONOR, PutTurn from PTONOR, NSECD from UCXNSFUT, BSEEQ from
        /// EQBSECMTRNOR and MCXEQ from MCXFUTNOR. No ScripCode column is read.
        /// </summary>
        public static List<getTurnOver> FillClientScripwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                // The seven numeric conversions come before the hierarchy text in the initialiser,
                // so a row with bad numeric text throws before any hierarchy column of that row is
                // touched.
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    ClientCode = dr["ClientCode"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                    FutTurn = Convert.ToDouble(dr["NSEFUTNOR"].ToString()),
                    CallTurn = Convert.ToDouble(dr["CAONOR"].ToString()),
                    PutTurn = Convert.ToDouble(dr["PTONOR"].ToString()),
                    NSECD = Convert.ToDouble(dr["UCXNSFUT"].ToString()),
                    BSEEQ = Convert.ToDouble(dr["EQBSECMTRNOR"].ToString()),
                    MCXEQ = Convert.ToDouble(dr["MCXFUTNOR"].ToString()),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }
        /// <summary>
        /// Same columns as FillTerminalTurnOver, but built into ClientBiFurcationSC. The four
        /// BiFurcation fillers differ only in their grouping column: ScripCode, ClientFamilyGrp1,
        /// String2 and ClientCode.
        /// </summary>
        public static List<ClientBiFurcationSC> FillScripBiFurcationTurnOver(DataTable loDataTable)
        {
            List<ClientBiFurcationSC> lsDataTable = new List<ClientBiFurcationSC>();
            try
            {
                // TurnOver and the hierarchy fields here are ClientBiFurcationSC members; any of
                // its other members keep whatever that type initialises them to.
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new ClientBiFurcationSC
                {
                    ScripCode = dr["ScripCode"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Groups by ClientFamilyGrp1, matching the columns of FillFamilywiseTurnOver.
        /// </summary>
        public static List<ClientBiFurcationSC> FillFamilyBiFurcationTurnOver(DataTable loDataTable)
        {
            List<ClientBiFurcationSC> lsDataTable = new List<ClientBiFurcationSC>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new ClientBiFurcationSC
                {
                    ClientFamilyGrp1 = dr["ClientFamilyGrp1"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Groups by String2, the same column FillIntroducerWiseTurnOver reads.
        /// </summary>
        public static List<ClientBiFurcationSC> FillSubGroupBiFurcationTurnOver(DataTable loDataTable)
        {
            List<ClientBiFurcationSC> lsDataTable = new List<ClientBiFurcationSC>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new ClientBiFurcationSC
                {
                    String2 = dr["String2"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Groups by ClientCode; FillClearingmemberTurnOver uses this mapping plus Cmbpcode.
        /// </summary>
        public static List<ClientBiFurcationSC> FillClientBiFurcationTurnOver(DataTable loDataTable)
        {
            List<ClientBiFurcationSC> lsDataTable = new List<ClientBiFurcationSC>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new ClientBiFurcationSC
                {
                    ClientCode = dr["ClientCode"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }
        /// <summary>
        /// The narrowest of the segment-total fillers: only region and zone codes and names plus
        /// the five totals, with no member or branch columns.
        /// </summary>
        public static List<getTurnOver> FillRegionSegmentwiseTurnOver(DataTable loDataTable)
        {
            List<getTurnOver> lsDataTable = new List<getTurnOver>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new getTurnOver
                {
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                    NSEFOTO = Convert.ToDouble(dr["UCXCSFOTotal"].ToString()),
                    NSECDTO = Convert.ToDouble(dr["UCXCSCDTotal"].ToString()),
                    CD_TOTAL_OI = Convert.ToDouble(dr["CD_TOTAL_OI"].ToString()),
                    FO_TOTAL_PREMIUM = Convert.ToDouble(dr["FO_TOTAL_PREMIUM"].ToString()),
                    NSEEQ = Convert.ToDouble(dr["EQNSECMTRNOR"].ToString()),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }

        /// <summary>
        /// Same as FillClientBiFurcationTurnOver, plus the Cmbpcode column copied as text.
        /// Duplicate client codes are not merged, so each row becomes its own entry.
        /// </summary>
        public static List<ClientBiFurcationSC> FillClearingmemberTurnOver(DataTable loDataTable)
        {
            List<ClientBiFurcationSC> lsDataTable = new List<ClientBiFurcationSC>();
            try
            {
                lsDataTable = loDataTable.Rows.Cast<DataRow>().Select(dr => new ClientBiFurcationSC
                {
                    ClientCode = dr["ClientCode"].ToString(),
                    Cmbpcode = dr["Cmbpcode"].ToString(),
                    TurnOver = Convert.ToDouble(dr["NSECMTRNOR"].ToString()),
                    TradingMemberCode = dr["TradingMemberCode"].ToString(),
                    TradingMemberName = dr["TradingMemberName"].ToString(),
                    BranchCode = dr["BranchCode"].ToString(),
                    BranchName = dr["BranchName"].ToString(),
                    RegionCode = dr["RegionCode"].ToString(),
                    RegionName = dr["RegionName"].ToString(),
                    ZoneCode = dr["ZoneCode"].ToString(),
                    ZoneName = dr["ZoneName"].ToString(),
                }).ToList();
            }
            finally
            {
            }
            return lsDataTable;
        }
    }
}
