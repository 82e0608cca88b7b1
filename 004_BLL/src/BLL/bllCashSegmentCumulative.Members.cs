using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    // The two helpers that pieces .13 to .17 call, taken out of bllCashSegmentCumulative.6.cs
    // (which waits on DAL.dalCashSegmentCumulative), so one copy of each is built; and the
    // state of .14's mapper.
    public partial class bllCashSegmentCumulative
    {
        // The file, under the download folder, getCashPlustTransDetails_Api logs its parameters to,
        // which no piece declares: not in the source, written for this build, named after the member.
        private const string DownloadPath = "DownloadPath.txt";

        /// <summary>
        /// Returns minuend minus subtrahend, or 0.00 when either column is missing.
        /// </summary>
        private double GetColumnDifference(DataRow row, DataTable table, string minuendColumn, string subtrahendColumn)
        {
            if (table.Columns.Contains(subtrahendColumn) && table.Columns.Contains(minuendColumn))
                return bllBase.Double((row[minuendColumn])) - bllBase.Double((row[subtrahendColumn]));
            else
                return 0.00;
        }

        /// <summary>
        /// The value is rounded by formatting it with n and the digit count and then parsing it
        /// back. For example, 1234.567 with 2 digits gives "1,234.57" and then 1234.57. The parse
        /// must accept the group separator of the current culture.
        /// </summary>
        public static double FormatNumber(double value, int Digit)
        {
            return bllBase.Double(value.ToString("n" + Digit));
        }

        // The state the row mapper of bllCashSegmentCumulative.14.cs reads, which no piece
        // declares: the table its rows come from and the screen whose helpers it calls, as
        // CashSegmentInclContext (bllCashSegmentCumulative.13.cs) holds them.
        private sealed partial class CashSegmentContext
        {
            public bllCashSegmentCumulative Owner;
            public System.Data.DataTable Table;
        }

        // FillTransactionCashSegment of bllCashSegmentCumulative.7.cs and SwapColumnNames of
        // BLLCashSegmentCumulative.3.cs, copied unchanged: both pieces stay out, and .4 and .5 call
        // these members. When a piece comes in, its copy here goes.
        public List<CashTransactionSegSC> FillTransactionCashSegment(DataTable loDataTable)
        {
            // Stays null when no table is passed, so callers get null rather than an empty list in
            // that case.
            List<CashTransactionSegSC> lnDataReturn = null;
            try
            {

                // A table with zero rows gives an empty list, and no column is read at all, so
                // even a table with no columns passes.
                if (loDataTable != null)
                {
                    // The whole result is built in one pass and materialised by ToList, so a
                    // single bad row throws and no partial list is returned.
                    lnDataReturn = (from lnrow in loDataTable.Rows.Cast<DataRow>()
                                    select new CashTransactionSegSC
                                    {
                                        // The DataRow column names must match the query output
                                        // exactly, including their spelling, because lookups are
                                        // by name.
                                        TrdExchageCode = Convert.ToString(lnrow["TrdExchageCode"]),
                                        BooktypeCode = Convert.ToString(lnrow["BooktypeCode"]),
                                        TrdSettno = Convert.ToInt64(lnrow["TrdSettno"]),
                                        TrdLedpg = Convert.ToInt64(lnrow["TrdLedpg"]),
                                        TrdTrnos = Convert.ToInt64(lnrow["TrdTrnos"]),
                                        TrdDOS = Convert.ToInt64(lnrow["TrdDOS"]),
                                        TrdCptyacc = Convert.ToString(lnrow["TrdCptyacc"]),
                                        TrdOwnacc = Convert.ToString(lnrow["TrdOwnacc"]),
                                        TrdAcctype = Convert.ToString(lnrow["TrdAcctype"]),
                                        TrdGroupcode = Convert.ToString(lnrow["TrdGroupcode"]),
                                        TrdTrnamt = Convert.ToDouble(lnrow["TrdTrnamt"]),
                                        NetPrem = Convert.ToDouble(lnrow["NetPrem"]),
                                        TrdFirmnumber = Convert.ToString(lnrow["TrdFirmnumber"]),
                                        TrdFirmname = Convert.ToString(lnrow["TrdFirmname"]),
                                        TrdGroupname = Convert.ToString(lnrow["TrdGroupname"]),
                                        TrdDocnumber = Convert.ToString(lnrow["TrdDocnumber"]),
                                        TrdClient = Convert.ToString(lnrow["TrdClient"]),
                                        TrdInam = Convert.ToDouble(lnrow["TrdInam"]),
                                        TrdBroker = Convert.ToDouble(lnrow["TrdBroker"]),
                                        TrdExchange = Convert.ToDouble(lnrow["TrdExchange"]),
                                        TrdSebi = Convert.ToDouble(lnrow["TrdSebi"]),
                                        TrdClearing = Convert.ToDouble(lnrow["TrdClearing"]),
                                        TrdStamp = Convert.ToDouble(lnrow["TrdStamp"]),
                                        TrdStax = Convert.ToDouble(lnrow["TrdStax"]),
                                        TrdSobroker = Convert.ToDouble(lnrow["TrdSobroker"]),
                                        TrdSoexch = Convert.ToDouble(lnrow["TrdSoexch"]),
                                        TrdSosebi = Convert.ToDouble(lnrow["TrdSosebi"]),
                                        TrdSoclear = Convert.ToDouble(lnrow["TrdSoclear"]),
                                        TrdSostamp = Convert.ToDouble(lnrow["TrdSostamp"]),
                                        TrdSostax = Convert.ToDouble(lnrow["TrdSostax"]),
                                        TrdSttin = Convert.ToDouble(lnrow["TrdSttin"]),
                                        TrdSttout = Convert.ToDouble(lnrow["TrdSttout"]),
                                        TrdMain = Convert.ToDouble(lnrow["TrdMain"]),
                                        TrdThair = Convert.ToDouble(lnrow["TrdThair"]),
                                        TrdServ = Convert.ToDouble(lnrow["TrdServ"]),
                                        TrdExser = Convert.ToDouble(lnrow["TrdExser"]),
                                        TrdStatema = Convert.ToDouble(lnrow["TrdStatema"]),
                                        TrdOthrate = Convert.ToDouble(lnrow["TrdOthrate"]),
                                        TrdOthamt = Convert.ToDouble(lnrow["TrdOthamt"]),
                                        TrdNetrate = Convert.ToDouble(lnrow["TrdNetrate"]),
                                        TrdAdjperc = Convert.ToDouble(lnrow["TrdAdjperc"]),
                                        TrdAdjadvam = Convert.ToDouble(lnrow["TrdAdjadvam"]),
                                        TrdMainamt = Convert.ToDouble(lnrow["TrdMainamt"]),
                                        TrdThairamt = Convert.ToDouble(lnrow["TrdThairamt"]),
                                        TrdStaema = Convert.ToDouble(lnrow["TrdStaema"]),
                                        TrdServamt = Convert.ToDouble(lnrow["TrdServamt"]),
                                        TrdExseramt = Convert.ToDouble(lnrow["TrdExseramt"]),
                                        TrdCovamt = Convert.ToDouble(lnrow["TrdCovamt"]),
                                        TrdComth = Convert.ToDouble(lnrow["TrdComth"]),
                                        TrdComthamt = Convert.ToDouble(lnrow["TrdComthamt"]),
                                        TrdTolonamt = Convert.ToDouble(lnrow["TrdTolonamt"]),
                                        TrdProfcess = Convert.ToDouble(lnrow["TrdProfcess"]),
                                        TrdLongamt = Convert.ToDouble(lnrow["TrdLongamt"]),
                                        TrdDepperc = Convert.ToDouble(lnrow["TrdDepperc"]),
                                        TrdDepamt = Convert.ToDouble(lnrow["TrdDepamt"]),
                                        TrdShortprofamt = Convert.ToDouble(lnrow["TrdShortprofamt"]),
                                        TrdLongprofamt = Convert.ToDouble(lnrow["TrdLongprofamt"]),
                                        TrdInvamt = Convert.ToDouble(lnrow["TrdInvamt"]),
                                        CurrNetrate = Convert.ToDouble(lnrow["CurrNetrate"]),
                                        NetrateBag = Convert.ToDouble(lnrow["NetrateBag"]),
                                        NetrateBalam = Convert.ToDouble(lnrow["NetrateBalam"]),
                                        NetrateSegment = Convert.ToDouble(lnrow["NetrateSegment"]),
                                        TrdOppamt = Convert.ToDouble(lnrow["TrdOppamt"]),
                                        Balam = Convert.ToDouble(lnrow["Balam"]),
                                        Trdnarra = Convert.ToString(lnrow["Trdnarra"]),
                                        Trddesc = Convert.ToString(lnrow["Trddesc"]),
                                        TrdRefdoc = Convert.ToString(lnrow["TrdRefdoc"]),
                                        TrdPamt = Convert.ToDouble(lnrow["TrdPamt"]),
                                        TrdMdate = Convert.IsDBNull(lnrow["TrdMdate"]) ? default(DateTime?) : Convert.ToDateTime(lnrow["TrdMdate"]),
                                        TrdDdate = Convert.IsDBNull(lnrow["TrdDdate"]) ? default(DateTime?) : Convert.ToDateTime(lnrow["TrdDdate"]),
                                        TrdInvdate = Convert.IsDBNull(lnrow["TrdInvdate"]) ? default(DateTime?) : Convert.ToDateTime(lnrow["TrdInvdate"]),
                                        TrdStax1 = Convert.ToDouble(lnrow["TrdStax1"]),
                                        TrdStax2 = Convert.ToDouble(lnrow["TrdStax2"]),
                                        TrdStampdty = Convert.ToDouble(lnrow["TrdStampdty"]),
                                        TrdServamt1 = Convert.ToDouble(lnrow["TrdServamt1"]),
                                        TrdNBbamt = Convert.ToDouble(lnrow["TrdNBbamt"]),
                                        TrdNBamt = Convert.ToDouble(lnrow["TrdNBamt"]),
                                        TrdBbamt = Convert.ToDouble(lnrow["TrdBbamt"]),
                                        TrdMamt = Convert.ToDouble(lnrow["TrdMamt"]),
                                        TrdForex = Convert.ToDouble(lnrow["TrdForex"]),
                                        TrdCurramt = Convert.ToDouble(lnrow["TrdCurramt"]),
                                        TrdPdcno = Convert.ToString(lnrow["TrdPdcno"]),
                                        TrdTrnflg = Convert.ToString(lnrow["TrdTrnflg"]),
                                        TrdProduct = Convert.ToString(lnrow["TrdProduct"]),
                                        TrdDrCr = Convert.ToString(lnrow["TrdDrCr"]),
                                        TrdDrcrdesc = Convert.ToString(lnrow["TrdDrcrdesc"]),
                                        TrdArbcode = Convert.ToString(lnrow["TrdArbcode"]),
                                        TrdTrTplus = Convert.ToDouble(lnrow["TrdTrTplus"]),
                                        TrdClientGroup = Convert.ToString(lnrow["TrdClientGroup"]),
                                        TrdGroupingbal = Convert.ToDouble(lnrow["TrdGroupingbal"]),
                                        TrdExchageSegment = Convert.ToString(lnrow["TrdExchageSegment"]),
                                        TrdDptId = Convert.ToString(lnrow["TrdDptId"]),
                                        TrdBillnetNetrate = Convert.ToDouble(lnrow["TrdBillnetNetrate"]),
                                        TrdOthratenew = Convert.ToDouble(lnrow["TrdOthratenew"]),
                                        TrdOthamtNew = Convert.ToDouble(lnrow["TrdOthamtNew"]),
                                        TrdLegalamt = Convert.ToDouble(lnrow["TrdLegalamt"]),
                                        TrdLedgerbalswap = Convert.ToDouble(lnrow["TrdLedgerbalswap"]),
                                        TrdChequeDate = Convert.IsDBNull(lnrow["TrdChequeDate"]) ? default(DateTime?) : Convert.ToDateTime(lnrow["TrdChequeDate"]),
                                        TrdBank = Convert.ToString(lnrow["TrdBank"]),
                                        TrdBranch = Convert.ToString(lnrow["TrdBranch"])
                                    }).ToList<CashTransactionSegSC>();
                }
                // Returns null only when the input table was null.
                return lnDataReturn;
            }
            finally
            {

            }
        }

        private void SwapColumnNames(ref DataTable dtinput)
        {
            // Order matters. When both tot_cgst and tot_igst exist, tot_cgst must be renamed away
            // first. Otherwise renaming tot_igst to tot_cgst would clash with a column name the
            // table already holds.
            if (dtinput.Columns.Contains("tot_cgst") && dtinput.Columns.Contains("tot_igst"))
                dtinput.Columns["tot_cgst"].ColumnName = "tot_igst_active";
            // Same check for the second pair. If both tot_sgst and tot_gst are present, tot_sgst
            // is moved aside first so that tot_gst can take the name tot_sgst below.
            if (dtinput.Columns.Contains("tot_sgst") && dtinput.Columns.Contains("tot_gst"))
                dtinput.Columns["tot_sgst"].ColumnName = "tot_gst_active";
            // After the step above, tot_igst ends up under the name tot_cgst. When only tot_igst
            // exists, it is simply renamed.
            if (dtinput.Columns.Contains("tot_igst"))
                dtinput.Columns["tot_igst"].ColumnName = "tot_cgst";
            if (dtinput.Columns.Contains("tot_gst"))
                dtinput.Columns["tot_gst"].ColumnName = "tot_sgst";
        }
    }
}
