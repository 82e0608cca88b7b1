/*
 * Turns DataRow values into the objects that dashboard grids and combo boxes bind to. Each builder
 * creates one modGridDataSource or modFillComboBox, reading every column by a name taken from
 * StringTable.Get and converting it through BLLConverter or a direct DataRow read. The same
 * generic slots (CSTRING_n, NINT_n, NDOUBLE_n, DDATE_n) hold different columns depending on which
 * builder filled them, so a consumer must know the builder to read a slot. CreateMasterGridRow
 * sits on bllDashBoard itself and also computes a balance text through GetBalance. The other
 * builders are instance methods of the nested DelegateCache and are reached through its static
 * Instance; their signatures match the static Func fields declared beside them.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Model;
using DAL;
using Reports;

namespace BLL
{
    public partial class bllDashBoard : BllDisposable
    {
        /// <summary>
        /// Builds the main grid row. The column named by key 877634 is read once for the comparison
        /// and again for the value: when it equals StringTable.Get(877675) the slot gets
        /// StringTable.Get(8730) instead, otherwise it keeps the column's own text. CSTRING_32
        /// comes from GetBalance, which gets the same two double columns that fill NDOUBLE_0 and
        /// NDOUBLE_1 plus the column behind CSTRING_0. They are read again from the row because an
        /// object initializer cannot refer to the properties it is setting, so changing one of
        /// those keys means changing it in both places.
        /// </summary>
        modGridDataSource CreateMasterGridRow(DataRow row) 
            => new modGridDataSource { 
                NINT_0 = BLLConverter.GetInt32(row, StringTable.Get(871450)), 
                CSTRING_0 = BLLConverter.GetString(row, StringTable.Get(871427)), 
                CSTRING_1 = BLLConverter.GetString(row, StringTable.Get(31255)), 
                CSTRING_2 = BLLConverter.GetString(row, StringTable.Get(306172)), 
                CSTRING_3 = BLLConverter.GetString(row, StringTable.Get(193469)), 
                CSTRING_4 = BLLConverter.GetString(row, StringTable.Get(719050)), 
                CSTRING_5 = BLLConverter.GetString(row, StringTable.Get(107871)), 
                CSTRING_6 = BLLConverter.GetString(row, StringTable.Get(278026)), 
                CSTRING_7 = BLLConverter.GetString(row, StringTable.Get(278076)), 
                CSTRING_8 = BLLConverter.GetString(row, StringTable.Get(278107)), 
                CSTRING_9 = BLLConverter.GetString(row, StringTable.Get(877231)), 
                CSTRING_10 = BLLConverter.GetString(row, StringTable.Get(877260)), 
                CSTRING_11 = BLLConverter.GetString(row, StringTable.Get(877299)), 
                CSTRING_12 = BLLConverter.GetString(row, StringTable.Get(877344)), 
                CSTRING_13 = BLLConverter.GetString(row, StringTable.Get(876825)), 
                CSTRING_14 = BLLConverter.GetString(row, StringTable.Get(877379)), 
                CSTRING_15 = BLLConverter.GetString(row, StringTable.Get(877406)), 
                CSTRING_16 = BLLConverter.GetString(row, StringTable.Get(876615)), 
                CSTRING_17 = BLLConverter.GetString(row, StringTable.Get(877433)), 
                CSTRING_18 = BLLConverter.GetString(row, StringTable.Get(876681)), 
                CSTRING_19 = BLLConverter.GetString(row, StringTable.Get(877028)), 
                CSTRING_20 = BLLConverter.GetString(row, StringTable.Get(876790)), 
                CSTRING_21 = BLLConverter.GetString(row, StringTable.Get(776129)), 
                CSTRING_22 = BLLConverter.GetString(row, StringTable.Get(877470)), 
                CSTRING_23 = BLLConverter.GetString(row, StringTable.Get(877501)), 
                CSTRING_24 = BLLConverter.GetString(row, StringTable.Get(876852)), 
                CSTRING_25 = BLLConverter.GetString(row, StringTable.Get(877534)), 
                CSTRING_26 = BLLConverter.GetString(row, StringTable.Get(877559)), 
                NINT_1 = BLLConverter.GetInt32(row, StringTable.Get(877584)), 
                DDATE_0 = BLLConverter.GetDateTime(row, StringTable.Get(877609)), 
                CSTRING_27 = BLLConverter.GetString(row, StringTable.Get(877634)) == StringTable.Get(877675)? StringTable.Get(8730): BLLConverter.GetString(row, StringTable.Get(877634)), 
                CSTRING_28 = BLLConverter.GetString(row, StringTable.Get(131321)), 
                CSTRING_29 = BLLConverter.GetString(row, StringTable.Get(877680)), 
                CSTRING_30 = BLLConverter.GetString(row, StringTable.Get(877707)), 
                NDOUBLE_0 = BLLConverter.GetDouble(row, StringTable.Get(877740)), 
                NDOUBLE_1 = BLLConverter.GetDouble(row, StringTable.Get(877771)), 
                CSTRING_31 = BLLConverter.GetString(row, StringTable.Get(877804)), 
                DDATE_1 = BLLConverter.GetDateTime(row, StringTable.Get(877829)), 
                NINT_2 = BLLConverter.GetInt32(row, StringTable.Get(492961)), 
                NDOUBLE_2 = BLLConverter.GetDouble(row, StringTable.Get(877840)), 
                CSTRING_32 = GetBalance(
                    BLLConverter.GetDouble(row, StringTable.Get(877740)), 
                    BLLConverter.GetDouble(row, StringTable.Get(877771)), 
                    BLLConverter.GetString(row, StringTable.Get(871427))) 
            };

        [Serializable]
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Its signature matches CreateComboItem, a row-to-combo-item mapper.
            /// </summary>
            public static Func<DataRow, modFillComboBox> ComboItemMapper;
            /// <summary>
            /// The DataRow-to-modGridDataSource fields here and below share one signature, so any
            /// of the grid builders in this class fits any of them.
            /// </summary>
            public static Func<DataRow, modGridDataSource> GridRowMapper;
            public static Func<DataRow, modGridDataSource> GridRowMapperTwo;
            /// <summary>
            /// Its signature matches GetGridRowText, which reads a string out of an already-built
            /// grid item rather than a DataRow.
            /// </summary>
            public static Func<modGridDataSource, string> GridRowText;
            /// <summary>
            /// Its signature fits both GetRowText and GetRowNameText.
            /// </summary>
            public static Func<DataRow, string> RowText;
            /// <summary>
            /// Its signature matches GetRowInt.
            /// </summary>
            public static Func<DataRow, int> RowInt;
            public static Func<DataRow, string> RowTextTwo;
            public static Func<DataRow, modGridDataSource> GridRowMapperThree;
            public static Func<DataRow, modGridDataSource> GridRowMapperFour;
            public static Func<DataRow, modGridDataSource> GridRowMapperFive;
            public static Func<DataRow, modGridDataSource> GridRowMapperSix;
            public static Func<DataRow, modGridDataSource> GridRowMapperSeven;
            public static Func<DataRow, modGridDataSource> GridRowMapperEight;
            public static Func<DataRow, modGridDataSource> GridRowMapperNine;
            public static Func<DataRow, modGridDataSource> GridRowMapperTen;
            public static Func<modGridDataSource, string> GridRowTextTwo;
            public static Func<DataRow, modGridDataSource> GridRowMapperEleven;
            public static Func<DataRow, modMiscEmailLog> EmailLogMapper;
            public static Func<DataRow, modMiscSMSLog> SmsLogMapper;
            public static Func<DataRow, ModNBFCControlSheetSC> ControlSheetMapper;
            /// <summary>
            /// These predicates take a modDashBoardImages and return bool, so they suit LINQ
            /// Where-style filtering of image lists.
            /// </summary>
            public static Func<modDashBoardImages, bool> DashBoardImageFilter;
            public static Func<modDashBoardImages, bool> DashBoardImageFilterTwo;
            public static Func<modDashBoardImages, bool> DashBoardImageFilterThree;
            /// <summary>
            /// The MISCDetails, log, client and IVR mapper fields below each turn a DataRow into
            /// one specific model type.
            /// </summary>
            public static Func<DataRow, MISCDetails> MiscDetailsMapper;
            public static Func<DataRow, MISCDetails> MiscDetailsMapperTwo;
            public static Func<DataRow, MISCDetails> MiscDetailsMapperThree;
            public static Func<DataRow, MISCDetails> MiscDetailsMapperFour;
            public static Func<DataRow, modDailyHitView> DailyHitMapper;
            public static Func<DataRow, modDashCliExtra> ClientExtraMapper;
            public static Func<DataRow, modDashCliSeg> ClientSegmentMapper;
            public static Func<DataRow, modDashClibrok> ClientBrokerMapper;
            public static Func<DataRow, lstCliConsBrok> ClientConsBrokerMapper;
            public static Func<DataRow, lstCliBrokBook> ClientBrokerBookMapper;
            public static Func<DataRow, lstCliScripBrok> ClientScripBrokerMapper;
            public static Func<DataRow, modDashclDp> DepositoryMapper;
            public static Func<DataRow, modDashClBnk> ClientBankMapper;
            public static Func<DataRow, modDashfatca> FatcaMapper;
            public static Func<DataRow, modDashIvr> IvrMapper;
            public static Func<DataRow, modDashIvr> IvrMapperTwo;
            /// <summary>
            /// The methods below are instance methods, so they are reached through this one shared
            /// object. Being static readonly, it is created during type initialization and cannot
            /// be replaced afterwards.
            /// </summary>
            public static readonly DelegateCache Instance = new DelegateCache();

            /// <summary>
            /// Display and value both come from the same column, so the combo item shows exactly
            /// the text it hands back as its selected value.
            /// </summary>
            internal modFillComboBox CreateComboItem(DataRow row)
                => new modFillComboBox {
                    StringDisplayMember = BLLConverter.GetString(row, StringTable.Get(1071294)),
                    StringValueMember = BLLConverter.GetString(row, StringTable.Get(1071294))
                };

            /// <summary>
            /// Sets only DDATE_0. Every other property keeps whatever default modGridDataSource
            /// gives it.
            /// </summary>
            internal modGridDataSource CreateDateGridRow(DataRow row)
                => new modGridDataSource {
                    DDATE_0 = BLLConverter.GetDateTime(row, StringTable.Get(871708))
                };

            /// <summary>
            /// Key 871427 goes into CSTRING_2 here, while CreateMasterGridRow puts the same column
            /// into CSTRING_0. Each grid layout therefore needs its own slot mapping.
            /// </summary>
            internal modGridDataSource CreateAmountGridRow(DataRow row)
                => new modGridDataSource {
                    CSTRING_0 = BLLConverter.GetString(row, StringTable.Get(204532)),
                    CSTRING_1 = BLLConverter.GetString(row, StringTable.Get(876939)),
                    NDOUBLE_0 = BLLConverter.GetDouble(row, StringTable.Get(876969)),
                    NDOUBLE_1 = BLLConverter.GetDouble(row, StringTable.Get(876976)),
                    NDOUBLE_2 = BLLConverter.GetDouble(row, StringTable.Get(876985)),
                    CSTRING_2 = BLLConverter.GetString(row, StringTable.Get(871427)),
                    CSTRING_28 = BLLConverter.GetString(row, StringTable.Get(876948)),
                    CSTRING_29 = BLLConverter.GetString(row, StringTable.Get(1446713))
                };

            /// <summary>
            /// Returns CSTRING_1. For items built by CreateAmountGridRow, that slot was filled from
            /// the column keyed 876939, the same column GetRowNameText reads straight from a row.
            /// </summary>
            internal string GetGridRowText(modGridDataSource item) => item.CSTRING_1;

            /// <summary>
            /// Reads the column with DataRow.Field&lt;string&gt; rather than BLLConverter. A DBNull
            /// value comes back as null, and a non-string column throws InvalidCastException
            /// instead of being converted.
            /// </summary>
            internal string GetRowText(DataRow row) => row.Field<string>(StringTable.Get(871427));

            /// <summary>
            /// Convert.ToInt32 on the raw cell throws InvalidCastException for DBNull and parses
            /// string cells. Fractional numeric cells are rounded to the nearest even integer, so
            /// 2.5 gives 2 and 3.5 gives 4.
            /// </summary>
            internal int GetRowInt(DataRow row) => Convert.ToInt32(row[StringTable.Get(876908)]);

            /// <summary>
            /// Same direct Field&lt;string&gt; read as GetRowText, on key 876939. DBNull gives null
            /// and a non-string column throws.
            /// </summary>
            internal string GetRowNameText(DataRow row) => row.Field<string>(StringTable.Get(876939));

            /// <summary>
            /// Key 1193794 is copied into both CSTRING_30 and CSTRING_6. Key 871450 lands in NINT_2
            /// here, but in NINT_0 in CreateMasterGridRow and CreateStatementGridRow.
            /// </summary>
            internal modGridDataSource CreateDetailGridRow(DataRow row)
                => new modGridDataSource {
                    NINT_0 = BLLConverter.GetInt32(row, StringTable.Get(1446762)),
                    CSTRING_28 = BLLConverter.GetString(row, StringTable.Get(204532)),
                    CSTRING_29 = BLLConverter.GetString(row, StringTable.Get(287357)),
                    DDATE_0 = BLLConverter.GetDateTime(row, StringTable.Get(317026)),
                    NINT_1 = BLLConverter.GetInt32(row, StringTable.Get(1193751)),
                    CSTRING_30 = BLLConverter.GetString(row, StringTable.Get(1193794)),
                    NDOUBLE_0 = BLLConverter.GetDouble(row, StringTable.Get(1446795)),
                    NDOUBLE_1 = BLLConverter.GetDouble(row, StringTable.Get(1446818)),
                    NDOUBLE_2 = BLLConverter.GetDouble(row, StringTable.Get(10432)),
                    CSTRING_4 = BLLConverter.GetString(row, StringTable.Get(871427)),
                    CSTRING_6 = BLLConverter.GetString(row, StringTable.Get(1193794)),
                    NINT_2 = BLLConverter.GetInt32(row, StringTable.Get(871450)),
                    NINT_3 = BLLConverter.GetInt32(row, StringTable.Get(1446841)),
                    CSTRING_33 = BLLConverter.GetString(row, StringTable.Get(1446848))
                };

            /// <summary>
            /// Fills the low-numbered slots of each type in order. Key 871450 goes to NINT_0,
            /// matching CreateMasterGridRow's placement of that column.
            /// </summary>
            internal modGridDataSource CreateStatementGridRow(DataRow row)
                => new modGridDataSource {
                    CSTRING_0 = BLLConverter.GetString(row, StringTable.Get(539552)),
                    CSTRING_1 = BLLConverter.GetString(row, StringTable.Get(539577)),
                    DDATE_0 = BLLConverter.GetDateTime(row, StringTable.Get(1446889)),
                    CSTRING_2 = BLLConverter.GetString(row, StringTable.Get(1446900)),
                    CSTRING_3 = BLLConverter.GetString(row, StringTable.Get(1446929)),
                    NDOUBLE_0 = BLLConverter.GetDouble(row, StringTable.Get(912848)),
                    NDOUBLE_1 = BLLConverter.GetDouble(row, StringTable.Get(912810)),
                    NDOUBLE_2 = BLLConverter.GetDouble(row, StringTable.Get(507616)),
                    CSTRING_4 = BLLConverter.GetString(row, StringTable.Get(1446950)),
                    CSTRING_5 = BLLConverter.GetString(row, StringTable.Get(1446961)),
                    NINT_0 = BLLConverter.GetInt32(row, StringTable.Get(871450)),
                    NINT_1 = BLLConverter.GetInt32(row, StringTable.Get(1139458))
                };

            /// <summary>
            /// Fills scattered slots rather than sequential ones. Key 10432 goes to NDOUBLE_0 here
            /// but to NDOUBLE_2 in CreateDetailGridRow, and key 204532 goes to CSTRING_9 instead of
            /// CSTRING_0 or CSTRING_28.
            /// </summary>
            internal modGridDataSource CreateSummaryGridRow(DataRow row)
                => new modGridDataSource {
                    CSTRING_16 = BLLConverter.GetString(row, StringTable.Get(1428223)),
                    DDATE_1 = BLLConverter.GetDateTime(row, StringTable.Get(1446980)),
                    NDOUBLE_0 = BLLConverter.GetDouble(row, StringTable.Get(10432)),
                    CSTRING_3 = BLLConverter.GetString(row, StringTable.Get(1039321)),
                    CSTRING_5 = BLLConverter.GetString(row, StringTable.Get(1447005)),
                    CSTRING_9 = BLLConverter.GetString(row, StringTable.Get(204532)),
                    CSTRING_13 = BLLConverter.GetString(row, StringTable.Get(1447052)),
                    DDATE_0 = BLLConverter.GetDateTime(row, StringTable.Get(288910))
                };

            /// <summary>
            /// NINT_6 is the key 1447090 column minus the key 875601 column, both read again rather
            /// than taken from NINT_4 and NINT_5. For example, 10 and 4 give NINT_6 = 6, and the
            /// result goes negative whenever the second value is larger. NINT_1 is not set here.
            /// </summary>
            internal modGridDataSource CreateBalanceGridRow(DataRow row)
                => new modGridDataSource {
                    DDATE_0 = BLLConverter.GetDateTime(row, StringTable.Get(1447071)),
                    NINT_0 = BLLConverter.GetInt32(row, StringTable.Get(911232)),
                    NINT_2 = BLLConverter.GetInt32(row, StringTable.Get(911255)),
                    NINT_3 = BLLConverter.GetInt32(row, StringTable.Get(1037234)),
                    NINT_4 = BLLConverter.GetInt32(row, StringTable.Get(1447090)),
                    CSTRING_0 = BLLConverter.GetString(row, StringTable.Get(1447119)),
                    NINT_5 = BLLConverter.GetInt32(row, StringTable.Get(875601)),
                    NINT_6 = BLLConverter.GetInt32(row, StringTable.Get(1447090)) - BLLConverter.GetInt32(row, StringTable.Get(875601))
                };
        }
    }
}
