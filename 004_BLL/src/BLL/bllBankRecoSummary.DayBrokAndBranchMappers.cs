/*
 * Turns rows of a DataTable into the model objects the enclosing bllBankRecoSummary works with,
 * and offers small one-row readers and tests whose shape suits projection or filter delegates.
 * RowMappers keeps no fields, so calls share no state and can run in any order. Each mapper makes
 * a new object per call and fills it field by field through BLLConverter. MapDayBrokSummary,
 * MapBranchUnlock and MapBrlocCodeMap name their columns with literal strings, while the other
 * members get column names from StringTable.Get by numeric id. Because RowMappers is private and
 * nested, only bllBankRecoSummary can reach it.
 */
using Model;
using Reports;
using System.Data;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        private sealed partial class RowMappers
        {
            /// <summary>
            /// Builds one day-wise exchange summary from a row that must carry all fourteen named
            /// columns. The client and trade counts come back as doubles like the volume and
            /// brokerage amounts, so callers get fractional types even for counts.
            /// </summary>
            internal DayBrokSummarySC MapDayBrokSummary(DataRow row)
            {
                // A fresh object per row, so items mapped from different rows never share an
                // instance.
                DayBrokSummarySC item = new DayBrokSummarySC();

                // Only the date and the exchange code are read as non-numeric; every other column
                // below goes through GetDouble.
                item.DSAUDADATE = BLLConverter.GetDateTime(row, "DSAUDADATE");
                item.CEXCHCODE = BLLConverter.GetString(row, "CEXCHCODE");
                item.NNOOFCLIENTS = BLLConverter.GetDouble(row, "NNOOFCLIENTS");
                item.NNOOFTRADES = BLLConverter.GetDouble(row, "NNOOFTRADES");
                item.NCASHTOTALVOL = BLLConverter.GetDouble(row, "NCASHTOTALVOL");
                item.NCASHBROKERAGE = BLLConverter.GetDouble(row, "NCASHBROKERAGE");
                item.NFUTTURNVOL = BLLConverter.GetDouble(row, "NFUTTURNVOL");
                item.NFUTBROKERAGE = BLLConverter.GetDouble(row, "NFUTBROKERAGE");
                item.NOPTTURNVOL = BLLConverter.GetDouble(row, "NOPTTURNVOL");
                item.NOPTEXTURNVOL = BLLConverter.GetDouble(row, "NOPTEXTURNVOL");
                item.NOPTASTURNVOL = BLLConverter.GetDouble(row, "NOPTASTURNVOL");
                item.NOPTBROKERAGE = BLLConverter.GetDouble(row, "NOPTBROKERAGE");
                item.NTOTALVOL = BLLConverter.GetDouble(row, "NTOTALVOL");
                item.NTOTALBROKERAGE = BLLConverter.GetDouble(row, "NTOTALBROKERAGE");
                return item;
            }

            /// <summary>
            /// Returns the NSRNO property unchanged. Its signature fits a key selector, such as one
            /// for sorting or grouping summary rows by that number.
            /// </summary>
            internal int GetNsrNo(BankrecoSummarySC x)
            {
                return x.NSRNO;
            }

            /// <summary>
            /// Reads only the client code column. Any other columns in the row are ignored, so the
            /// resulting object carries nothing else taken from the row.
            /// </summary>
            internal mobbranchunlock MapBranchUnlock(DataRow item)
            {
                mobbranchunlock ad = new mobbranchunlock();
                ad.cClientcode = BLLConverter.GetString(item, "cClientcode");
                return ad;
            }

            /// <summary>
            /// Copies six string columns into a branch and location mapping object. Each column
            /// name must match the row's schema, spelling included, for BLLConverter to read it.
            /// </summary>
            internal modBrloccodemap MapBrlocCodeMap(DataRow item)
            {
                modBrloccodemap aditem = new modBrloccodemap();

                aditem.cClientcode = BLLConverter.GetString(item, "cClientcode");
                aditem.cClientname = BLLConverter.GetString(item, "cClientname");
                aditem.cLbrcode = BLLConverter.GetString(item, "cLbrcode");
                aditem.cLdlocationcode = BLLConverter.GetString(item, "cLdlocationcode");
                aditem.cKslocationcode = BLLConverter.GetString(item, "cKslocationcode");
                aditem.cKSbranchcode = BLLConverter.GetString(item, "cKSbranchcode");

                return aditem;
            }

            /// <summary>
            /// Field&lt;string&gt; gives null when the cell holds DBNull, so callers should expect
            /// null rather than an exception for a missing value.
            /// </summary>
            internal string ReadStringFieldA(DataRow row)
            {
                return row.Field<string>(StringTable.Get(468443));
            }

            /// <summary>
            /// Reads the same StringTable column as ReadStringFieldA, so both return the same value
            /// for a given row.
            /// </summary>
            internal string ReadStringFieldB(DataRow row)
            {
                return row.Field<string>(StringTable.Get(468443));
            }

            /// <summary>
            /// Field&lt;double&gt; throws InvalidCastException when the cell is DBNull, so the row
            /// must hold a number here. Zero and negative values give false; for example 12.5 gives
            /// true, and both 0 and -3 give false.
            /// </summary>
            internal bool HasPositiveValue(DataRow row)
            {
                return row.Field<double>(StringTable.Get(1171032)) > 0d;
            }

            /// <summary>
            /// Casts the cell straight to string, so a DBNull or non-string cell throws
            /// InvalidCastException instead of returning null.
            /// </summary>
            internal string GetRowKeyA(DataRow row)
            {
                return (string)row[StringTable.Get(65798)];
            }

            /// <summary>
            /// Same column and cast as GetRowKeyA, so it returns an identical value for the same
            /// row.
            /// </summary>
            internal string GetRowKeyB(DataRow row)
            {
                return (string)row[StringTable.Get(65798)];
            }

            /// <summary>
            /// Same column and cast as GetRowKeyA, with the same exception on DBNull.
            /// </summary>
            internal string GetRowKeyC(DataRow row)
            {
                return (string)row[StringTable.Get(65798)];
            }

            /// <summary>
            /// True when the column value does not contain the second StringTable text. The test is
            /// case-sensitive and ordinal, so a match needs the exact casing. A DBNull cell yields
            /// null from Field&lt;string&gt;, and calling Contains on it throws
            /// NullReferenceException.
            /// </summary>
            internal bool LacksMarker(DataRow row)
            {
                return !row.Field<string>(StringTable.Get(65798)).Contains(StringTable.Get(1171053));
            }

            /// <summary>
            /// Same column and cast as GetRowKeyA.
            /// </summary>
            internal string GetRowKeyD(DataRow row)
            {
                return (string)row[StringTable.Get(65798)];
            }

            /// <summary>
            /// Same column and cast as GetRowKeyA; DBNull throws here too.
            /// </summary>
            internal string GetRowKeyE(DataRow row)
            {
                return (string)row[StringTable.Get(65798)];
            }

            /// <summary>
            /// Builds one segregation and collateral allocation record from a wide row of client,
            /// identity, balance and collateral columns. Each column name comes from a StringTable
            /// id, so a changed table entry changes which column a property reads.
            /// </summary>
            internal CommonSegregationallocation MapSegregationAllocation(DataRow row)
            {
                // The initializer sets every property from the row through BLLConverter, with one
                // exception: NAPRCOMMPLACEDWITHCC is always 0, whatever the row contains. Text
                // fields, CDATE among them, stay strings and are not parsed, while amounts are
                // read as doubles.
                return new CommonSegregationallocation()
                {
                    CCMCCCODE = BLLConverter.GetString(row, StringTable.Get(1168392)),
                    CCLIENTCODE = BLLConverter.GetString(row, StringTable.Get(31232)),
                    CDATE = BLLConverter.GetString(row, StringTable.Get(468051)),
                    CCMPANNO = BLLConverter.GetString(row, StringTable.Get(1076080)),
                    CTMPANNO = BLLConverter.GetString(row, StringTable.Get(1076063)),
                    CPCODE = BLLConverter.GetString(row, StringTable.Get(468077)),
                    CPPAN = BLLConverter.GetString(row, StringTable.Get(1169333)),
                    PANGIR = BLLConverter.GetString(row, StringTable.Get(290674)),
                    CLIENTTYPE = BLLConverter.GetString(row, StringTable.Get(468321)),
                    CSEGMENT = BLLConverter.GetString(row, StringTable.Get(306270)),
                    CTERMCODE = BLLConverter.GetString(row, StringTable.Get(193189)),
                    NLEDBALANCE = BLLConverter.GetDouble(row, StringTable.Get(478407)),
                    NCLEARBALANCE = BLLConverter.GetDouble(row, StringTable.Get(141531)),
                    NPEAKCLEARCREDIT = BLLConverter.GetDouble(row, StringTable.Get(507967)),
                    CLIENTBG = BLLConverter.GetString(row, StringTable.Get(1169344)),
                    CLIENTFD = BLLConverter.GetString(row, StringTable.Get(1169361)),
                    NAPRSTOCKCASHCOLL = BLLConverter.GetDouble(row, StringTable.Get(1168534)),
                    NAPRSTOCKNONCASHCOLL = BLLConverter.GetDouble(row, StringTable.Get(1168569)),
                    NUNAPRSTOCKCOLL = BLLConverter.GetDouble(row, StringTable.Get(1168610)),
                    NAPRCOMMODITY = BLLConverter.GetDouble(row, StringTable.Get(1169378)),
                    NOTHERCOLL = BLLConverter.GetDouble(row, StringTable.Get(1169405)),
                    NEPIAMOUNT = BLLConverter.GetDouble(row, StringTable.Get(508133)),
                    NPOOLVALUE = BLLConverter.GetDouble(row, StringTable.Get(1168513)),
                    NCASHRETAINTM = BLLConverter.GetDouble(row, StringTable.Get(1169426)),
                    NBGRETAINTM = BLLConverter.GetDouble(row, StringTable.Get(1169453)),
                    NFDRRETAINTM = BLLConverter.GetDouble(row, StringTable.Get(1169476)),
                    NAPRSTOCKCASHCOLLTM = BLLConverter.GetDouble(row, StringTable.Get(1168868)),
                    NAPRSTOCKNONCASHCOLLTM = BLLConverter.GetDouble(row, StringTable.Get(1168907)),
                    NUNAPRSTOCKCOLLTM = BLLConverter.GetDouble(row, StringTable.Get(1168952)),
                    NAPRCOMMOTM = BLLConverter.GetDouble(row, StringTable.Get(1169501)),
                    NOTHCOLLTM = BLLConverter.GetDouble(row, StringTable.Get(1169524)),
                    NCASHWITHCM = BLLConverter.GetDouble(row, StringTable.Get(1169545)),
                    NBGWITHCM = BLLConverter.GetDouble(row, StringTable.Get(1169568)),
                    NFRDWITHCM = BLLConverter.GetDouble(row, StringTable.Get(1169587)),
                    NAPRSTOCKCASHCM = BLLConverter.GetDouble(row, StringTable.Get(1169608)),
                    NAPRSTOCKNONCASHCM = BLLConverter.GetDouble(row, StringTable.Get(1169639)),
                    NUNAPRWITHCM = BLLConverter.GetDouble(row, StringTable.Get(1169676)),
                    NVALUEAPPCOMMCM = BLLConverter.GetDouble(row, StringTable.Get(1169701)),
                    NOTHWITHCM = BLLConverter.GetDouble(row, StringTable.Get(1169732)),
                    NCASHRETAINCM = BLLConverter.GetDouble(row, StringTable.Get(1169753)),
                    NBGRETAINCM = BLLConverter.GetDouble(row, StringTable.Get(1171062)),
                    NFDRRETAINCM = BLLConverter.GetDouble(row, StringTable.Get(1171085)),
                    NAPRSTOCKCASHCOLLCM = BLLConverter.GetDouble(row, StringTable.Get(1169844)),
                    NAPRSTOCKNONCASHCOLLCM = BLLConverter.GetDouble(row, StringTable.Get(1169883)),
                    NUNAPRSTOCKCOLLCM = BLLConverter.GetDouble(row, StringTable.Get(1169928)),
                    NVALUECOMMRETAINCM = BLLConverter.GetDouble(row, StringTable.Get(1169963)),
                    NOTHCOLLRETAINCM = BLLConverter.GetDouble(row, StringTable.Get(1170000)),
                    NCASHPLACEDWITHCC = BLLConverter.GetDouble(row, StringTable.Get(1171110)),
                    NBGWITHCC = BLLConverter.GetDouble(row, StringTable.Get(1170068)),
                    NFDRWITHCC = BLLConverter.GetDouble(row, StringTable.Get(1170087)),
                    NAPRSTOCKCASHCOLLCC = BLLConverter.GetDouble(row, StringTable.Get(1170108)),
                    NAPRSTOCKNONCASHCC = BLLConverter.GetDouble(row, StringTable.Get(1170147)),
                    NAPRCOMMPLACEDWITHCC = 0d,
                    CCLIENTNAME = BLLConverter.GetString(row, StringTable.Get(31255)),
                    CFAMILYCODE = BLLConverter.GetString(row, StringTable.Get(193469)),
                    CBRANCHCODE = BLLConverter.GetString(row, StringTable.Get(107871)),
                    CTERMINALCODE = BLLConverter.GetString(row, StringTable.Get(205875)),
                    CDEALERCODE = BLLConverter.GetString(row, StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(row, StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(row, StringTable.Get(193536)),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, StringTable.Get(193567)),
                    CSUBFAMILY = BLLConverter.GetString(row, StringTable.Get(193492)),
                    CMTFFG = BLLConverter.GetString(row, StringTable.Get(507954)),
                    NUNCLEARCHQ = BLLConverter.GetDouble(row, StringTable.Get(508177)),
                    NGOVTCLIENT = BLLConverter.GetDouble(row, StringTable.Get(1171143)),
                    NGOVTTM = BLLConverter.GetDouble(row, StringTable.Get(1171166)),
                    NGOVTCM = BLLConverter.GetDouble(row, StringTable.Get(1171181)),
                    NGOVTRETCM = BLLConverter.GetDouble(row, StringTable.Get(1171196)),
                    NGOVTCC = BLLConverter.GetDouble(row, StringTable.Get(1171217)),
                    NBGFUNDEDCM = BLLConverter.GetDouble(row, StringTable.Get(1171232)),
                    NBGNONFUNDEDCM = BLLConverter.GetDouble(row, StringTable.Get(1171255)),
                    NBGFUNDEDCC = BLLConverter.GetDouble(row, StringTable.Get(1171284)),
                    NBGNONFUNDEDCC = BLLConverter.GetDouble(row, StringTable.Get(1171307)),
                    NSETTLEAMT = BLLConverter.GetDouble(row, StringTable.Get(228601)),
                    CUNSETTLED = BLLConverter.GetString(row, StringTable.Get(1171336)),
                    NMTFCASHCOLL = BLLConverter.GetDouble(row, StringTable.Get(508221))
                };
            }
        }
    }
}
