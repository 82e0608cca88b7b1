/*
 * Turns DataTable rows from the data layer into model lists for the dashboard's grids, message
 * logs, image lists and NBFC control sheets, and packs the miscellaneous dashboard data into one
 * compressed result. Most helpers map named columns through BLLConverter, one model object per
 * row, and handle empty tables in different ways: some return null, others an empty list.
 * GetBalance and getNetBalance keep a running total between calls and reset it when the key they
 * are given changes. GetBalance keeps its total per instance and getNetBalance keeps it in static
 * state. getMiscDetails is the only method here that fetches data: it calls the DAL, converts each
 * table with these helpers, serializes every list and compresses the set.
 */
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System;
using System.Windows.Forms;
using System.Linq;

namespace BLL
{
    public partial class bllDashBoard : BllDisposable
    {
        /// <summary>
        /// Builds one grid row per DataRow for a financial-year breakdown. A table with no rows
        /// gives null, not an empty list, so callers must check for null. A null table throws when
        /// Rows is read.
        /// </summary>
        private List<Model.modGridDataSource> ToGridData(System.Data.DataTable vDataTable)
        {
            List<Model.modGridDataSource> ModGridBalanceBreakup = null;
            if (vDataTable.Rows.Count == 0) return null;

            ModGridBalanceBreakup = (from DataRow dr in vDataTable.Rows
                                     select new Model.modGridDataSource()
                                     {
                                         // vFinYear fills both SLNO and OrderByColumn, so sorting
                                         // by OrderByColumn orders rows by financial year.
                                         // vInstalAmt and vIntOverDueAmt go through decimal.Parse
                                         // on their string form, so an empty or non-numeric cell
                                         // throws a FormatException instead of being converted by
                                         // Dbl_N.
                                         SLNO = BLLConverter.GetInt32(dr, "vFinYear"),
                                         Description = BLLConverter.GetString(dr, "mFinYear"),
                                         InsType = BLLConverter.GetString(dr, "vInsType"),
                                         InsAmount = BLLConverter.Dbl_N(decimal.Parse(dr["vInstalAmt"].ToString())),
                                         TranDate = BLLConverter.StrToDate(BLLConverter.GetString(dr, "vTranDate")),
                                         Narration = BLLConverter.GetString(dr, "vNarration1"),
                                         OverDue = BLLConverter.Dbl_N(decimal.Parse(dr["vIntOverDueAmt"].ToString())),
                                         Debit = BLLConverter.Dbl_N(dr["vCrAmt"]),
                                         CustId = BLLConverter.GetString(dr, "vPartyName"),
                                         CustName = BLLConverter.GetString(dr, "vParty2"),
                                         Credit = BLLConverter.Dbl_N(dr["vDrAmt"]),
                                         Balance = BLLConverter.Dbl_N(dr["vNetAmt"]),
                                         OrderByColumn = BLLConverter.GetInt32(dr, "vFinYear"),
                                     }).ToList();
            return ModGridBalanceBreakup;
        }

        /// <summary>
        /// Maps ledger rows into an ageing grid. It returns null for a null table as well as for an
        /// empty one, so the list created above is never returned when there are no rows.
        /// </summary>
        private List<Model.modGridDataSource> BuildGridData(System.Data.DataTable vDataTable)
        {
            List<Model.modGridDataSource> ModGrid = new List<Model.modGridDataSource>();
            if (vDataTable == null || vDataTable.Rows.Count == 0) return null;

            ModGrid = (from DataRow dr in vDataTable.Rows
                       select new Model.modGridDataSource()
                       {
                           // Balance holds the current-year balance, and DataVal1 to DataVal9 hold
                           // the buckets from up to one year through above eight years, in that
                           // order. Keep this order in step with whatever displays the columns.
                           CLMN1 = BLLConverter.GetString(dr, "vBOID"),
                           Description = BLLConverter.GetString(dr, "vNarration"),

                           Debit = BLLConverter.Dbl_N(dr["vDebitAmt"]),
                           Credit = BLLConverter.Dbl_N(dr["vCreditAmt"]),
                           Balance = BLLConverter.Dbl_N(dr["vDuringCurrYearBalance"]),
                           DataVal1 = BLLConverter.Dbl_N(dr["vUpto1YrBalance"]),
                           DataVal2 = BLLConverter.Dbl_N(dr["vAbove1YrBalance"]),
                           DataVal3 = BLLConverter.Dbl_N(dr["vAbove2YrBalance"]),
                           DataVal4 = BLLConverter.Dbl_N(dr["vAbove3YrBalance"]),
                           DataVal5 = BLLConverter.Dbl_N(dr["vAbove4YrBalance"]),
                           DataVal6 = BLLConverter.Dbl_N(dr["vAbove5YrBalance"]),
                           DataVal7 = BLLConverter.Dbl_N(dr["vAbove6YrBalance"]),
                           DataVal8 = BLLConverter.Dbl_N(dr["vAbove7YrBalance"]),
                           DataVal9 = BLLConverter.Dbl_N(dr["vAbove8YrBalance"]),
                       }).ToList();
            return ModGrid;
        }

        /// <summary>
        /// Builds each row through CreateMasterGridRow instead of an inline mapping. As with
        /// ToGridData, an empty table gives null.
        /// </summary>
        private List<Model.modGridDataSource> ToGridDataSource(System.Data.DataTable vDataTable)
        {
            List<Model.modGridDataSource> ModGridBalanceBreakup = null;
            if (vDataTable.Rows.Count == 0) return null;

            ModGridBalanceBreakup = (from DataRow dr in vDataTable.Rows
                                     select CreateMasterGridRow(dr)).ToList();
            return ModGridBalanceBreakup;
        }

        /// <summary>
        /// Keeps a running balance across calls for the same BOID. Rows must be passed in display
        /// order and grouped by BOID, because a new BOID clears the total. A debit is subtracted
        /// and a credit is added. If both are non-zero, only the debit counts.
        /// </summary>
        public string GetBalance(double Debit, double Credit, string BOID)
        {
            ResetBalanceIfKeyChanged(BOID);
            if (Debit != 0) { balance -= Debit; }
            else if (Credit != 0) { balance += Credit; }
            // Worked trace: a debit of 100 moves balance from 0 to -100 and gives "100 Cr". A
            // following credit of 250 gives 150 and "150 Dr". Only a total of exactly zero yields
            // the bare "0" that the next line turns into an empty string.
            string stringBalance = Math.Abs(balance) + (balance > 0 ? " Dr" : balance < 0 ? " Cr" : string.Empty);
            return stringBalance == "0" ? string.Empty : stringBalance;
        }

        /// <summary>
        /// Clears the shared balance and records the new key whenever the BOID differs from the
        /// last one seen. This is what separates one account's running total from the next.
        /// </summary>
        private void ResetBalanceIfKeyChanged(string BOID)
        {
            if (currentBoid != BOID)
            {
                balance = 0.0;
                currentBoid = BOID;
            }
        }

        /// <summary>
        /// Static running balance keyed by NewName. netBalance and defaultLabel are static, so
        /// every caller in the process shares one total. Calls for different purposes that
        /// interleave will reset each other's totals.
        /// </summary>
        public static double? getNetBalance(double debit, double credit, string NewName, string vPRINTZERO)
        {
            if (NewName != defaultLabel)
            {
                netBalance = 0.0;
                defaultLabel = NewName;
            }
            // If debit is zero the credit is added, even when the credit is also zero. A debit
            // always takes precedence over the credit.
            if (debit != 0) { netBalance -= debit; } else { netBalance += credit; }
            // A non-zero total is rounded to three decimals, so 12.34567 is returned as 12.346. A
            // zero total gives 0.0 only when vPRINTZERO is exactly "Allow", and null otherwise, so
            // the cell shows as blank.
            if (netBalance != 0.0) { return Math.Round(netBalance, 3); }
            else
            {
                if (vPRINTZERO == "Allow") return 0.0;
                else return null;
            }
        }

        /// <summary>
        /// Totals instalment counts from four columns. "Demanded" sums OnDueInst, OnNextdueInst,
        /// AfterDueInst and OD. "Collection" subtracts that same sum from OverAllINST. Any other
        /// label gives 0.
        /// </summary>
        private int GetColumnTotal(DataRow dr, string StrValue)
        {
            int TotalCount = 0;
            // Example: with OnDueInst 2, OnNextdueInst 1, AfterDueInst 0 and OD 1, "Demanded"
            // gives 4. With OverAllINST 10, "Collection" gives 10 - 4 = 6.
            if (StrValue == "Demanded")
                TotalCount = BLLConverter.GetInt32(dr, "OnDueInst") + BLLConverter.GetInt32(dr, "OnNextdueInst") +
                   BLLConverter.GetInt32(dr, "AfterDueInst") + BLLConverter.GetInt32(dr, "OD");
            else if (StrValue == "Collection")
                TotalCount = BLLConverter.GetInt32(dr, "OverAllINST") -
                   (BLLConverter.GetInt32(dr, "OnDueInst") + BLLConverter.GetInt32(dr, "OnNextdueInst") +
                    BLLConverter.GetInt32(dr, "AfterDueInst") + BLLConverter.GetInt32(dr, "OD"));
            return TotalCount;
        }

        /// <summary>
        /// Maps e-mail register rows to log entries. Unlike the grid helpers, an empty table
        /// returns an empty list, not null, so the result can be serialized directly. A null table
        /// throws on Rows.
        /// </summary>
        private List<Model.modMiscEmailLog> ToEmailLogs(DataTable vDataTable)
        {
            List<Model.modMiscEmailLog> _Modmiscemaillog = new List<Model.modMiscEmailLog>();
            if (vDataTable.Rows.Count == 0) return _Modmiscemaillog;

            _Modmiscemaillog = (from DataRow dr in vDataTable.Rows
                                select new Model.modMiscEmailLog
                                {
                                    // SrNo fills both SrNo and SrNo1, so the two fields always
                                    // hold the same number.
                                    SrNo = BLLConverter.Int_N(dr["SrNo"]),
                                    MobileSMSDetails = BLLConverter.GetString(dr, "MobileSMSDetails"),
                                    Mobileno = BLLConverter.GetString(dr, "Mobileno"),
                                    SendDate = BLLConverter.GetString(dr, "SendDate"),
                                    DocType = BLLConverter.GetString(dr, "DocType"),
                                    SrNo1 = BLLConverter.Int_N(dr["SrNo"]),
                                }).ToList();
            return (_Modmiscemaillog.ToList());
        }

        /// <summary>
        /// Same mapping as ToEmailLogs but into the SMS log model. An empty table also returns an
        /// empty list here, and SrNo again fills both serial fields.
        /// </summary>
        private List<Model.modMiscSMSLog> ToSmsLogs(DataTable vDataTable)
        {
            List<Model.modMiscSMSLog> _Modmiscsmslog = new List<Model.modMiscSMSLog>();
            if (vDataTable.Rows.Count == 0) return _Modmiscsmslog;

            _Modmiscsmslog = (from DataRow dr in vDataTable.Rows
                              select new Model.modMiscSMSLog
                              {
                                  SrNo = BLLConverter.Int_N(dr["SrNo"]),
                                  MobileSMSDetails = BLLConverter.GetString(dr, "MobileSMSDetails"),
                                  Mobileno = BLLConverter.GetString(dr, "Mobileno"),
                                  SendDate = BLLConverter.GetString(dr, "SendDate"),
                                  DocType = BLLConverter.GetString(dr, "DocType"),
                                  SrNo1 = BLLConverter.Int_N(dr["SrNo"]),
                              }).ToList();
            return (_Modmiscsmslog.ToList());
        }

        /// <summary>
        /// Maps image rows and keeps only those for the given client whose own firm list contains
        /// their firm type. Errors during mapping are written to the log under
        /// "FillShowDashBoardImages" before they reach the caller.
        /// </summary>
        private List<Model.modDashBoardImages> GetDashBoardImagesWithErrorLog(DataTable vDataTable, string tcFirmFilter, string tcClient)
        {
            List<Model.modDashBoardImages> _ModDashBoardImages = null;
            try
            {
                if (vDataTable != null && vDataTable.Rows.Count > 0)
                {
                    _ModDashBoardImages = (from DataRow dr in vDataTable.Rows
                                           select new Model.modDashBoardImages()
                                           {
                                               tcFirmFilter = BLLConverter.GetString(dr, "mFIRMNAME"),
                                               tcClient = BLLConverter.GetString(dr, "tcClient"),

                                               ImageUploadType = BLLConverter.GetString(dr, "ImageUploadType"),
                                               ApplicationName = BLLConverter.GetString(dr, "ApplicationName"),

                                               DailyDocID = BLLConverter.Int_N(dr["DailyDocID"]),
                                               DailyDate = BLLConverter.StrToDate(BLLConverter.GetString(dr, "DailyDate")),
                                               DocumentType = BLLConverter.GetString(dr, "DocumentType"),
                                               Remarks = BLLConverter.GetString(dr, "Remarks"),
                                               CustomerID = BLLConverter.GetString(dr, "CustomerID"),
                                               InstrumentID = BLLConverter.GetString(dr, "InstrumentID"),
                                               TargetPath = BLLConverter.GetString(dr, "TargetPath"),

                                               FirmType = BLLConverter.GetString(dr, "FIRMTYPE"),

                                               _2FileNameOrApdID = BLLConverter.GetString(dr, "mFileName"),
                                           }).ToList();
                }
            }
            catch (Exception ex)
            {
                // The log call runs first, then a new Exception carrying only the message is
                // thrown. The caller gets a plain Exception without the original exception type or
                // stack trace.
                bllBase.WriteLog("FillShowDashBoardImages", ex.Message, "LOG", true, true);
                throw new Exception(ex.Message);
            }
            // A null or empty table gives null. A table whose rows are all filtered out gives an
            // empty list, so callers can tell these two cases apart.
            if (_ModDashBoardImages == null) return _ModDashBoardImages;

            // The firm test splits the row's mFIRMNAME value on commas with no trimming. With
            // "A,B", FIRMTYPE "B" is kept, but with "A, B" the piece is " B", so "B" is dropped.
            // The client match is an exact, case-sensitive string comparison.
            return (_ModDashBoardImages.Where(x => x.tcClient == tcClient && x.tcFirmFilter.Split(',').Contains(x.FirmType)).ToList());
        }

        /// <summary>
        /// Same mapping and filtering as GetDashBoardImagesWithErrorLog, but without the try/catch.
        /// Mapping errors reach the caller as they are and nothing is logged.
        /// </summary>
        private List<Model.modDashBoardImages> GetVisibleDashBoardImages(DataTable vDataTable, string tcFirmFilter, string tcClient)
        {
            List<Model.modDashBoardImages> _ModDashBoardImages = null;
            if (vDataTable != null && vDataTable.Rows.Count > 0)
            {
                _ModDashBoardImages = (from DataRow dr in vDataTable.Rows
                                       select new Model.modDashBoardImages()
                                       {
                                           tcFirmFilter = BLLConverter.GetString(dr, "mFIRMNAME"),
                                           tcClient = BLLConverter.GetString(dr, "tcClient"),

                                           ImageUploadType = BLLConverter.GetString(dr, "ImageUploadType"),
                                           ApplicationName = BLLConverter.GetString(dr, "ApplicationName"),

                                           DailyDocID = BLLConverter.Int_N(dr["DailyDocID"]),
                                           DailyDate = BLLConverter.StrToDate(BLLConverter.GetString(dr, "DailyDate")),
                                           DocumentType = BLLConverter.GetString(dr, "DocumentType"),
                                           Remarks = BLLConverter.GetString(dr, "Remarks"),
                                           CustomerID = BLLConverter.GetString(dr, "CustomerID"),
                                           InstrumentID = BLLConverter.GetString(dr, "InstrumentID"),
                                           TargetPath = BLLConverter.GetString(dr, "TargetPath"),

                                           FirmType = BLLConverter.GetString(dr, "FIRMTYPE"),
                                           _2FileNameOrApdID = BLLConverter.GetString(dr, "mFileName"),
                                       }).ToList();
            }
            // Null for a missing or empty table, and an empty list when the client and firm filter
            // removes every row.
            if (_ModDashBoardImages == null) return _ModDashBoardImages;

            return (_ModDashBoardImages.Where(x => x.tcClient == tcClient && x.tcFirmFilter.Split(',').Contains(x.FirmType)).ToList());
        }

        /// <summary>
        /// Lighter variant that maps only the four fields needed for filtering and the file name.
        /// Every other image field keeps its default value.
        /// </summary>
        private List<Model.modDashBoardImages> GetDashBoardImages(DataTable vDataTable, string tcFirmFilter, string tcClient)
        {
            List<Model.modDashBoardImages> _ModDashBoardImages = null;
            if (vDataTable != null && vDataTable.Rows.Count > 0)
            {
                _ModDashBoardImages = (from DataRow dr in vDataTable.Rows
                                       select new Model.modDashBoardImages()
                                       {
                                           tcFirmFilter = BLLConverter.GetString(dr, "mFIRMNAME"),
                                           tcClient = BLLConverter.GetString(dr, "tcClient"),
                                           FirmType = BLLConverter.GetString(dr, "FIRMTYPE"),
                                           _2FileNameOrApdID = BLLConverter.GetString(dr, "mFileName"),
                                       }).ToList();
            }
            // Null when there are no rows. Otherwise the same exact client match and comma-split
            // firm test as the variants above.
            if (_ModDashBoardImages == null) return _ModDashBoardImages;

            return (_ModDashBoardImages.Where(x => x.tcClient == tcClient && x.tcFirmFilter.Split(',').Contains(x.FirmType)).ToList());
        }
        /// <summary>
        /// Maps demand rows into grid rows and stamps every row with the caller's vTranType in
        /// CLMN1, so one table can be tagged by its transaction type. An empty table gives null.
        /// </summary>
        private List<Model.modGridDataSource> GetGridDataByCode(DataTable vDataTable, string vTranType)
        {
            List<Model.modGridDataSource> ModGridBalanceBreakup = null;
            if (vDataTable.Rows.Count == 0) return null;

            ModGridBalanceBreakup = (from DataRow dr in vDataTable.Rows
                                     select new Model.modGridDataSource()
                                     {
                                         // Balance is worked out per row rather than read from the
                                         // table: RefAmount minus Adjamt, so 500 demanded with 200
                                         // adjusted gives 300. Each row's balance stands alone and
                                         // is not a running total.
                                         CLMN1 = vTranType,
                                         SLNO = BLLConverter.GetInt32(dr, "InsNo"),
                                         Description = BLLConverter.GetString(dr, "DemandRef"),
                                         TranDate = BLLConverter.StrToDate(BLLConverter.GetString(dr, "TranDate")),
                                         Debit = BLLConverter.Dbl_N(dr["RefAmount"]),
                                         Credit = BLLConverter.Dbl_N(dr["Adjamt"]),
                                         Balance = Convert.ToDouble(BLLConverter.Dbl_N(dr["RefAmount"]) - BLLConverter.Dbl_N(dr["Adjamt"])),
                                         Narration = BLLConverter.Str(dr, "Narration"),
                                     }).ToList();
            return ModGridBalanceBreakup;
        }

        /// <summary>
        /// Static mapping of NBFC control-sheet rows. There is no empty check: an empty table gives
        /// an empty list and a null table throws. vNetbalance is never assigned after its default,
        /// so NBFCLedgerBal and COMPGLLedgerBal are null on every row.
        /// </summary>
        public static List<Model.ModNBFCControlSheetSC> FillNBFCControlSC_2(DataTable vDataTable)
        {
            List<Model.ModNBFCControlSheetSC> _NBFCControlSheetSC = null;
            double? vNetbalance = default(double?);
            try
            {
                _NBFCControlSheetSC = (from DataRow dr in vDataTable.Rows
                                       select new Model.ModNBFCControlSheetSC()
                                       {
                                           DocType = BLLConverter.GetString(dr, "NBFCRecType"),
                                           DocumentNo = BLLConverter.GetString(dr, "NBFCDocNo"),
                                           DocumentDate = BLLConverter.StrToDate(BLLConverter.GetString(dr, "NbfcDocDate")),
                                           Debit = BLLConverter.GetDouble(dr, "Debit"),
                                           Credit = BLLConverter.GetDouble(dr, "Credit"),
                                           NbfcGlLedgerRefno = BLLConverter.GetInt32(dr, "NbfcGlLedgerRefno"),
                                           NBFCLedgerBal = vNetbalance,
                                           COMPGLDebit = BLLConverter.Int_N(dr["COMPGLDebit"]),
                                           COMPGLCredit = BLLConverter.Int_N(dr["COMPGLCredit"]),
                                           COMPGLLedgerBal = vNetbalance,
                                           Different = BLLConverter.GetString(dr, "Different"),
                                           DiffAmount = BLLConverter.GetString(dr, "DiffAmount"),
                                           COMPGLRefNo = BLLConverter.GetString(dr, "COMPGLRefNo"),
                                           RefRecType = BLLConverter.GetString(dr, "RefRecType"),
                                           RefNo = BLLConverter.GetString(dr, "RefNo"),
                                           Reocvcongl = BLLConverter.GetString(dr, "Reocvcongl"),
                                           DiffType = BLLConverter.GetString(dr, "DiffType"),
                                       }).ToList();
            }
            finally
            {
            }
            return _NBFCControlSheetSC;
        }

        /// <summary>
        /// Static mapping like FillNBFCControlSC_2, but the ledger balances are read from the
        /// NBFCLedgerBal and COMPGLLedgerBal columns instead of being left null. An empty table
        /// gives an empty list.
        /// </summary>
        public static List<Model.ModNBFCControlSheetSC> FillNBFCControlSC_1(DataTable vDataTable)
        {
            List<Model.ModNBFCControlSheetSC> _NBFCControlSheetSC = null;
            try
            {
                _NBFCControlSheetSC = (from DataRow dr in vDataTable.Rows
                                       select new Model.ModNBFCControlSheetSC()
                                       {
                                           // Only the text before the first '|' is kept for
                                           // DocType and DocumentNo. "INV|2" becomes "INV", and a
                                           // value with no '|' is kept whole.
                                           DocType = BLLConverter.GetString(dr, "NBFCRecType").Split('|')[0],
                                           DocumentNo = BLLConverter.GetString(dr, "NBFCDocNo").Split('|')[0],
                                           DocumentDate = BLLConverter.StrToDate(BLLConverter.GetString(dr, "NbfcDocDate")),
                                           Debit = BLLConverter.GetDouble(dr, "Debit"),
                                           Credit = BLLConverter.GetDouble(dr, "Credit"),
                                           Reocvcongl = BLLConverter.GetString(dr, "Reocvcongl"),
                                           NbfcGlLedgerRefno = BLLConverter.GetInt32(dr, "NbfcGlLedgerRefno"),
                                           NBFCLedgerBal = BLLConverter.GetDouble(dr, "NBFCLedgerBal"),
                                           COMPGLDebit = BLLConverter.Int_N(dr["COMPGLDebit"]),
                                           COMPGLCredit = BLLConverter.Int_N(dr["COMPGLCredit"]),
                                           COMPGLLedgerBal = BLLConverter.GetDouble(dr, "COMPGLLedgerBal"),
                                           Different = BLLConverter.GetString(dr, "Different"),
                                           DiffAmount = BLLConverter.GetString(dr, "DiffAmount"),
                                           COMPGLRefNo = BLLConverter.GetString(dr, "COMPGLRefNo"),
                                           RefRecType = BLLConverter.GetString(dr, "RefRecType"),
                                           RefNo = BLLConverter.GetString(dr, "RefNo"),
                                           DiffType=BLLConverter.GetString(dr, "DiffType"),
                                       }).ToList();
            }
            finally
            {
            }
            return _NBFCControlSheetSC;
        }

        /// <summary>
        /// Maps ledger notes and BOIDs, returning null for an empty table. The rows are ordered by
        /// Description with the default string comparer, which is culture-sensitive, so the order
        /// can differ from an ordinal sort.
        /// </summary>
        private List<Model.modGridDataSource> ToSortedGridData(DataTable vDataTable)
        {
            List<Model.modGridDataSource> ModGridBalanceBreakup = null;
            if (vDataTable.Rows.Count == 0) return null;

            ModGridBalanceBreakup = (from DataRow dr in vDataTable.Rows
                                     select new Model.modGridDataSource()
                                     {
                                         Description = BLLConverter.GetString(dr, "vLedgerNotes"),
                                         BOID = BLLConverter.GetString(dr, "vBOID"),
                                     }).OrderBy(e => e.Description).ToList();
            return (ModGridBalanceBreakup.OrderBy(e => e.Description).ToList());
        }

        /// <summary>
        /// Gathers every data set for the miscellaneous dashboard through the DAL, converts each
        /// one to a model list, serializes the lists and returns them compressed. Each DAL call
        /// builds its own dalDashBoard or dalAuditDailyHit with the current user object.
        /// </summary>
        public Model.clsZipFile getMiscDetails(string tcClientCode, Model.MISCDetails MISCDataContext)
        {
            string vcharts = string.Empty;
            DataSet vreturnDataset = new DataSet();
            List<Model.ListContainer> _b_list = new List<Model.ListContainer>();
            DataTable dt = new DataTable();
            DataTable dt2 = new DataTable();
            DataTable dt3 = new DataTable();

            List<Model.MISCDetails> EmailMiscDetail = new List<Model.MISCDetails>();
            List<Model.MISCDetails> _b_Miscdetailnewsd = new List<Model.MISCDetails>();
            List<Model.MISCDetails> _b_MiscDetail = new List<Model.MISCDetails>();
            List<Model.MISCDetails> _b_Miscdetailnewmonth = new List<Model.MISCDetails>();
            List<Model.MISCDetails> _b_Miscdetailnew = new List<Model.MISCDetails>();

            List<Model.modMiscSMSLog> _Modmiscsmslog = new List<Model.modMiscSMSLog>();
            List<Model.modMiscEmailLog> _Modmiscemaillog = new List<Model.modMiscEmailLog>();

            List<Model.modDailyHitView> _Modmiscdaylihit = new List<Model.modDailyHitView>();
            List<Model.modDailyHitView> _Modmiscdaylihit2 = new List<Model.modDailyHitView>();

            dt = new DAL.dalDashBoard(CurrUserObj).getMiscDetails(tcClientCode);
            dt2 = new DAL.dalDashBoard(CurrUserObj).getMiscIncome(tcClientCode, MISCDataContext.DFinStdate, MISCDataContext.DFinEnddate, MISCDataContext.tcFirmFilter);
            // The ledger breakup query returns a DataSet. Only its tables 0 and 2 are used below,
            // so it must contain at least three tables or the indexer throws.
            vreturnDataset = new DAL.dalDashBoard(CurrUserObj).getLedgerBraekup(tcClientCode, MISCDataContext.DFinStdate, MISCDataContext.DFinEnddate, MISCDataContext.tcFirmFilter);
            dt3 = new DAL.dalDashBoard(CurrUserObj).getMiscTranProfitloss(MISCDataContext);

            DataTable smsRegistersms = new DAL.dalDashBoard(CurrUserObj).getSmsRegister(MISCDataContext.DFinStdate, MISCDataContext.DFinEnddate, tcClientCode);
            // The SMS and e-mail registers are fetched for the same client and date range. Only
            // the e-mail query also takes the firm filter.
            DataTable smsRegisteremail = new DAL.dalDashBoard(CurrUserObj).getEmailRegister(1, MISCDataContext.DFinStdate, MISCDataContext.DFinEnddate, tcClientCode, MISCDataContext.tcFirmFilter);

            // One parameter object serves both daily-hit queries: all operators, the whole menu,
            // and the financial-year date range for this client.
            Model.modDailyHitParam _ParamAuditClose = new Model.modDailyHitParam();
            _ParamAuditClose.tnEntireoperator = 0;
            _ParamAuditClose.tnEntiremenu = 1;
            _ParamAuditClose.tcMenuoption = "";
            _ParamAuditClose.tcFiredfrom = "WA";
            _ParamAuditClose.tdDailstarthitdate = MISCDataContext.DFinStdate;
            _ParamAuditClose.tdDailendhitdate = MISCDataContext.DFinEnddate;
            _ParamAuditClose.tcOperatorname = tcClientCode;

            DataSet dsDailyhit = new DAL.dalAuditDailyHit(CurrUserObj).getDailhit(_ParamAuditClose);

            // A null result or a DataSet with no tables leaves the daily-hit list empty, so the
            // package still has an entry in this position.
            if (dsDailyhit != null && dsDailyhit.Tables.Count > 0)
                _Modmiscdaylihit = ToDailyHitViews(dsDailyhit.Tables[0]);
            // The same parameter object is changed in place to the second source, "AJ", and
            // queried again. Every other field stays as it was for the "WA" query.
            _ParamAuditClose.tcFiredfrom = "AJ";
            DataSet dsDailyhit2 = new DAL.dalAuditDailyHit(CurrUserObj).getDailhit(_ParamAuditClose);

            if (dsDailyhit2 != null && dsDailyhit2.Tables.Count > 0)
                _Modmiscdaylihit2 = ToDailyHitViews(dsDailyhit2.Tables[0]);

            // Each table is converted with a section label. The second daily-hit list and the two
            // log lists come from the earlier queries, and the SMS and e-mail helpers return empty
            // lists rather than null when the registers have no rows.
            _b_Miscdetailnew = LoadMiscDetails(dt, "");
            _b_Miscdetailnewsd = LoadMiscDetails(dt2, "Cashing_IncomeAndExpenses");
            _b_MiscDetail = LoadMiscDetails(vreturnDataset.Tables[0], "Cashing_DetailsOfCashingNotpresented");
            _b_Miscdetailnewmonth = LoadMiscDetails(vreturnDataset.Tables[2], "Sheet21");
            EmailMiscDetail = LoadMiscDetails(dt3, "Per_native");
            _Modmiscsmslog = ToSmsLogs(smsRegistersms);
            _Modmiscemaillog = ToEmailLogs(smsRegisteremail);

            // Each list is serialized to bytes and gathered in a fixed order: the four detail
            // lists, the profit-and-loss details, the SMS log, the e-mail log and the two
            // daily-hit lists. The array order fixes each list's position in the collection, so
            // reordering it moves where each list appears.
            _b_list = Compressor.AddCollection(new byte[][]
            {
                                Compressor.ExeByte(_b_Miscdetailnew),Compressor.ExeByte(_b_Miscdetailnewsd),

                                Compressor.ExeByte(_b_MiscDetail),Compressor.ExeByte(_b_Miscdetailnewmonth),Compressor.ExeByte(EmailMiscDetail),

                               Compressor.ExeByte(_Modmiscsmslog),Compressor.ExeByte(_Modmiscemaillog),
                               Compressor.ExeByte(_Modmiscdaylihit),Compressor.ExeByte(_Modmiscdaylihit2),
            });

            // The gathered byte collections are compressed into a single clsZipFile for the
            // caller.
            return Compressor.Execute(_b_list);
        }
    }

}
