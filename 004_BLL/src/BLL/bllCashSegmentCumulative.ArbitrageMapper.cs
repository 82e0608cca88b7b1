/*
 * Turns one row of a cash and derivative segment table into a Model.getArbitrageCashDerivative
 * record, with cash (NCASH…) and derivative (NFO…) figures side by side in the same record.
 * ArbitrageRowBinder keeps the table schema in SegmentTable, and MapCashDerivative checks every
 * column name against that schema before reading the row. SegmentTable must therefore be assigned
 * before the first call, and each row passed in must carry every column that SegmentTable lists.
 * Columns absent from the schema get a default: 0 for numbers, an empty string for text and
 * DateTime.Now for dates.
 */
using System;
using System.Data;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        private sealed partial class ArbitrageRowBinder
        {
            /// <summary>
            /// The schema consulted for every field; only its Columns collection is used, never its
            /// rows. The check runs against this table and not against the row's own table. A row
            /// from a table missing a column that SegmentTable has therefore reaches the row
            /// indexer and throws ArgumentException. If SegmentTable is null, the first Columns
            /// access throws a NullReferenceException before any field is set. The class keeps this
            /// reference between calls, so one assignment serves every row mapped afterwards.
            /// </summary>
            public System.Data.DataTable SegmentTable;
            /// <summary>
            /// Every property follows the same two-step pattern: test the name in
            /// SegmentTable.Columns, then convert c[name] with bllBase.Double, bllBase.String(…,
            /// true) or a date helper. When the name is absent, the field takes a fixed default
            /// instead. For example, with NCASHNETQTY present and NFONETQTY absent, NCASHNETQTY
            /// gets the converted cell and NFONETQTY gets 0. No field is computed from another: net
            /// quantities, averages, profit and loss, NOVERALLPROLOSS and NFINALQTY are copied as
            /// the table supplies them. DLASTUPDATEDATE1 reads the DLASTUPDATEDATE column, so both
            /// update dates always come from one source. A new field needs its own check-and-read
            /// pair here.
            /// </summary>
            internal Model.getArbitrageCashDerivative MapCashDerivative(DataRow c)
            {
                // Text columns end in `?? ""`, so when the column exists but the conversion gives
                // null, the field still holds an empty string. Text fields are never null, whether
                // the column is missing or its value is empty. The date fallbacks call
                // DateTime.Now separately for each field and each row, so records built at
                // different moments carry slightly different times. A missing date therefore never
                // produces a null or the minimum date. EXPIRYDATE is read through
                // GetNullableDateTime with the row and the column name, while the last-update
                // dates go through bllBase.DateTime. Their handling of database nulls depends on
                // those two helpers, so each date can treat an empty value differently.
                return new Model.getArbitrageCashDerivative
                {
                    CCLIENTCODE = SegmentTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(c["CCLIENTCODE"], true) ?? "" : "",
                    CSCRIPCODE = SegmentTable.Columns.Contains("CSCRIPCODE") ? bllBase.String(c["CSCRIPCODE"], true) ?? "" : "",
                    NSTRIKEPRICE = SegmentTable.Columns.Contains("NSTRIKEPRICE") ? bllBase.Double(c["NSTRIKEPRICE"]) : 0,
                    OPTIONTYPE = SegmentTable.Columns.Contains("OPTIONTYPE") ? bllBase.String(c["OPTIONTYPE"], true) ?? "" : "",
                    CSCRIPNAME = SegmentTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(c["CSCRIPNAME"], true) ?? "" : "",
                    EXPIRYDATE = SegmentTable.Columns.Contains("EXPIRYDATE") ? BLL.BLLConverter.GetNullableDateTime(c, "EXPIRYDATE") : DateTime.Now,
                    NCASHPURCHQTY = SegmentTable.Columns.Contains("NCASHPURCHQTY") ? bllBase.Double(c["NCASHPURCHQTY"]) : 0,
                    NCASHPURCHVALUE = SegmentTable.Columns.Contains("NCASHPURCHVALUE") ? bllBase.Double(c["NCASHPURCHVALUE"]) : 0,
                    NCASHSALESQTY = SegmentTable.Columns.Contains("NCASHSALESQTY") ? bllBase.Double(c["NCASHSALESQTY"]) : 0,
                    NCASHSALESVALUE = SegmentTable.Columns.Contains("NCASHSALESVALUE") ? bllBase.Double(c["NCASHSALESVALUE"]) : 0,
                    NCASHNETQTY = SegmentTable.Columns.Contains("NCASHNETQTY") ? bllBase.Double(c["NCASHNETQTY"]) : 0,
                    NCASHNETVALUE = SegmentTable.Columns.Contains("NCASHNETVALUE") ? bllBase.Double(c["NCASHNETVALUE"]) : 0,
                    NCASHPURCHAVERAGE = SegmentTable.Columns.Contains("NCASHPURCHAVERAGE") ? bllBase.Double(c["NCASHPURCHAVERAGE"]) : 0,
                    NCASHSALESAVERAGE = SegmentTable.Columns.Contains("NCASHSALESAVERAGE") ? bllBase.Double(c["NCASHSALESAVERAGE"]) : 0,
                    NCASHNETAVERAGE = SegmentTable.Columns.Contains("NCASHNETAVERAGE") ? bllBase.Double(c["NCASHNETAVERAGE"]) : 0,
                    NCASHCLOSINGMARKET = SegmentTable.Columns.Contains("NCASHCLOSINGMARKET") ? bllBase.Double(c["NCASHCLOSINGMARKET"]) : 0,
                    NCASHPRVCLOSINGPRICE = SegmentTable.Columns.Contains("NCASHPRVCLOSINGPRICE") ? bllBase.Double(c["NCASHPRVCLOSINGPRICE"]) : 0,
                    NCASHPRVHIGHPRICE = SegmentTable.Columns.Contains("NCASHPRVHIGHPRICE") ? bllBase.Double(c["NCASHPRVHIGHPRICE"]) : 0,
                    NCASHLOWPRICE = SegmentTable.Columns.Contains("NCASHLOWPRICE") ? bllBase.Double(c["NCASHLOWPRICE"]) : 0,
                    NCASHOPENPRICE = SegmentTable.Columns.Contains("NCASHOPENPRICE") ? bllBase.Double(c["NCASHOPENPRICE"]) : 0,
                    NCASHLOWERLIMIT = SegmentTable.Columns.Contains("NCASHLOWERLIMIT") ? bllBase.Double(c["NCASHLOWERLIMIT"]) : 0,
                    NCASHUPPERLIMIT = SegmentTable.Columns.Contains("NCASHUPPERLIMIT") ? bllBase.Double(c["NCASHUPPERLIMIT"]) : 0,

                    NCASHNOOFTRADES = SegmentTable.Columns.Contains("NCASHNOOFTRADES") ? bllBase.Double(c["NCASHNOOFTRADES"]) : 0,
                    NCASHVOLTRADEDTODAY = SegmentTable.Columns.Contains("NCASHVOLTRADEDTODAY") ? bllBase.Double(c["NCASHVOLTRADEDTODAY"]) : 0,
                    NCASHVOLQTY = SegmentTable.Columns.Contains("NCASHVOLQTY") ? bllBase.Double(c["NCASHVOLQTY"]) : 0,
                    DLASTUPDATEDATE = SegmentTable.Columns.Contains("DLASTUPDATEDATE") ? bllBase.DateTime(c["DLASTUPDATEDATE"]) : DateTime.Now,
                    NCASH52WEEKLOW = SegmentTable.Columns.Contains("NCASH52WEEKLOW") ? bllBase.Double(c["NCASH52WEEKLOW"]) : 0,
                    NCASH52WEEKHIGH = SegmentTable.Columns.Contains("NCASH52WEEKHIGH") ? bllBase.Double(c["NCASH52WEEKHIGH"]) : 0,
                    NCASHMARKETVALUE = SegmentTable.Columns.Contains("NCASHMARKETVALUE") ? bllBase.Double(c["NCASHMARKETVALUE"]) : 0,
                    NCASHPROLOSS = SegmentTable.Columns.Contains("NCASHPROLOSS") ? bllBase.Double(c["NCASHPROLOSS"]) : 0,
                    COPERATION = SegmentTable.Columns.Contains("COPERATION") ? bllBase.String(c["COPERATION"], true) ?? "" : "",

                    CINSTRUTYP = SegmentTable.Columns.Contains("CINSTRUTYP") ? bllBase.String(c["CINSTRUTYP"], true) ?? "" : "",
                    NBASEUNIT = SegmentTable.Columns.Contains("NBASEUNIT") ? bllBase.Double(c["NBASEUNIT"]) : 0,
                    CUNITOFMEASUREMENT = SegmentTable.Columns.Contains("CUNITOFMEASUREMENT") ? bllBase.String(c["CUNITOFMEASUREMENT"], true) ?? "" : "",
                    CUNITOFTRADING = SegmentTable.Columns.Contains("CUNITOFTRADING") ? bllBase.String(c["CUNITOFTRADING"], true) ?? "" : "",
                    NTRADEABLELOT = SegmentTable.Columns.Contains("NTRADEABLELOT") ? bllBase.Double(c["NTRADEABLELOT"]) : 0,
                    NPRICENUMERATOR = SegmentTable.Columns.Contains("NPRICENUMERATOR") ? bllBase.Double(c["NPRICENUMERATOR"]) : 0,
                    NPRICEDENOMINATOR = SegmentTable.Columns.Contains("NPRICEDENOMINATOR") ? bllBase.Double(c["NPRICEDENOMINATOR"]) : 0,
                    NGENERALNUMERATOR = SegmentTable.Columns.Contains("NGENERALNUMERATOR") ? bllBase.Double(c["NGENERALNUMERATOR"]) : 0,
                    NGENERALDENOMINATOR = SegmentTable.Columns.Contains("NGENERALDENOMINATOR") ? bllBase.Double(c["NGENERALDENOMINATOR"]) : 0,

                    NFOPURCHQTY = SegmentTable.Columns.Contains("NFOPURCHQTY") ? bllBase.Double(c["NFOPURCHQTY"]) : 0,
                    NFOPURCHVALUE = SegmentTable.Columns.Contains("NFOPURCHVALUE") ? bllBase.Double(c["NFOPURCHVALUE"]) : 0,
                    NFOSALESQTY = SegmentTable.Columns.Contains("NFOSALESQTY") ? bllBase.Double(c["NFOSALESQTY"]) : 0,
                    NFOSALESVALUE = SegmentTable.Columns.Contains("NFOSALESVALUE") ? bllBase.Double(c["NFOSALESVALUE"]) : 0,
                    NFONETQTY = SegmentTable.Columns.Contains("NFONETQTY") ? bllBase.Double(c["NFONETQTY"]) : 0,
                    NFONETVALUE = SegmentTable.Columns.Contains("NFONETVALUE") ? bllBase.Double(c["NFONETVALUE"]) : 0,
                    NFOPURCHAVERAGE = SegmentTable.Columns.Contains("NFOPURCHAVERAGE") ? bllBase.Double(c["NFOPURCHAVERAGE"]) : 0,
                    NFOSALESAVERAGE = SegmentTable.Columns.Contains("NFOSALESAVERAGE") ? bllBase.Double(c["NFOSALESAVERAGE"]) : 0,
                    NFONETAVERAGE = SegmentTable.Columns.Contains("NFONETAVERAGE") ? bllBase.Double(c["NFONETAVERAGE"]) : 0,
                    NFOCLOSINGMARKET = SegmentTable.Columns.Contains("NFOCLOSINGMARKET") ? bllBase.Double(c["NFOCLOSINGMARKET"]) : 0,
                    NFOPRVCLOSINGPRICE = SegmentTable.Columns.Contains("NFOPRVCLOSINGPRICE") ? bllBase.Double(c["NFOPRVCLOSINGPRICE"]) : 0,
                    NFOPRVHIGHPRICE = SegmentTable.Columns.Contains("NFOPRVHIGHPRICE") ? bllBase.Double(c["NFOPRVHIGHPRICE"]) : 0,
                    NFOLOWPRICE = SegmentTable.Columns.Contains("NFOLOWPRICE") ? bllBase.Double(c["NFOLOWPRICE"]) : 0,
                    NFOOPENPRICE = SegmentTable.Columns.Contains("NFOOPENPRICE") ? bllBase.Double(c["NFOOPENPRICE"]) : 0,
                    NFOLOWERLIMIT = SegmentTable.Columns.Contains("NFOLOWERLIMIT") ? bllBase.Double(c["NFOLOWERLIMIT"]) : 0,
                    NFOUPPERLIMIT = SegmentTable.Columns.Contains("NFOUPPERLIMIT") ? bllBase.Double(c["NFOUPPERLIMIT"]) : 0,
                    NFONOOFTRADES = SegmentTable.Columns.Contains("NFONOOFTRADES") ? bllBase.Double(c["NFONOOFTRADES"]) : 0,
                    NFOVOLTRADEDTODAY = SegmentTable.Columns.Contains("NFOVOLTRADEDTODAY") ? bllBase.Double(c["NFOVOLTRADEDTODAY"]) : 0,
                    NFOVOLQTY = SegmentTable.Columns.Contains("NFOVOLQTY") ? bllBase.Double(c["NFOVOLQTY"]) : 0,
                    DLASTUPDATEDATE1 = SegmentTable.Columns.Contains("DLASTUPDATEDATE") ? bllBase.DateTime(c["DLASTUPDATEDATE"]) : DateTime.Now,
                    NFO52WEEKLOW = SegmentTable.Columns.Contains("NFO52WEEKLOW") ? bllBase.Double(c["NFO52WEEKLOW"]) : 0,
                    NFO52WEEKHIGH = SegmentTable.Columns.Contains("NFO52WEEKHIGH") ? bllBase.Double(c["NFO52WEEKHIGH"]) : 0,
                    NFOMARKETVALUE = SegmentTable.Columns.Contains("NFOMARKETVALUE") ? bllBase.Double(c["NFOMARKETVALUE"]) : 0,
                    NFOPROLOSS = SegmentTable.Columns.Contains("NFOPROLOSS") ? bllBase.Double(c["NFOPROLOSS"]) : 0,
                    NOVERALLPROLOSS = SegmentTable.Columns.Contains("NOVERALLPROLOSS") ? bllBase.Double(c["NOVERALLPROLOSS"]) : 0,
                    NFINALQTY = SegmentTable.Columns.Contains("NFINALQTY") ? bllBase.Double(c["NFINALQTY"]) : 0,
                };
            }
        }
    }

}
