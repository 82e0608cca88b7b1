/*
 * Loads and saves pre-printed bill layout settings in two variants: one built on
 * PrePrintedBillSetupSC (selected by "BBill") and a cash variant built on
 * PrePrintedBillSetupCashSC (selected by "CBill"). The lookup methods read exchange details and
 * the branch master through dalLDClassLibrary, drop one exchange code, map the rows into SC lists
 * and pack them into a compressed clsZipFile with Compressor. getBillSetup reads stored settings
 * through dalPrePrintedBillSetup and maps a table, read by row position, into a single settings
 * object; the save methods forward their lists to the same DAL class. Each call builds a fresh DAL
 * object from the current user, which is the only state the methods share.
 */
using System;
using System.Data;
using System.Collections.Generic;
using DAL;
using Model;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Business-layer wrapper for the pre-printed bill setup screens; it holds no data between
    /// calls apart from the user it was built with.
    /// </summary>
    public class bllPrePrintedBillSetup : BllDisposable
    {
        /// <summary>
        /// User passed to every DAL constructor in this class; it is set once by the constructor
        /// and is not checked for null here.
        /// </summary>
        private modUser _currUserObj;
        public modUser CurrUserObj { get { return _currUserObj; } set { _currUserObj = value; } }

        public bllPrePrintedBillSetup(modUser currUser)
        {
            CurrUserObj = currUser;
        }

        /// <summary>
        /// Returns two lists packed into one zip: every branch from the branch master, then the
        /// exchange codes sorted and with bllBase.gcNseExchCode removed. The arguments (0, 2) are
        /// the same values that getBranchCodeCash names nSegmentHelpReqd and nExchType.
        /// </summary>
        public clsZipFile getBranchCode()
        {
            DataSet objDataset2;
            objDataset2 = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);

            DataTable dtblExch = new DataTable();
            // The filter hides rows whose exchange code equals gcNseExchCode. Setting it on
            // DefaultView changes only the view, and the dataset is local, so nothing outside this
            // method sees it.
            objDataset2.Tables[0].DefaultView.RowFilter = "cExchangeCode <> '" + bllBase.gcNseExchCode + "'";
            objDataset2.Tables[0].DefaultView.Sort = "cExchangeCode";
            // ToTable copies only the rows the view shows, in its sort order, so the exchange list
            // reaches the client already sorted by cExchangeCode.
            dtblExch = objDataset2.Tables[0].DefaultView.ToTable();
            List<PrePrintedBillSetupSC> objList = FillgetExchangemaster(dtblExch);

            DataTable dtblBranch = new DataTable();

            dtblBranch = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, "", "", "", "");
            List<PrePrintedBillSetupSC> objBranchMasterSCList = FillGetBranchMasterSC(dtblBranch);

            List<ListContainer> ListContainerColl = new List<ListContainer>();

            // Containers are packed branch list first, then exchange list; anything that reads
            // them back by position depends on this order.
            ListContainerColl = Compressor.AddCollection(new[]
            {
                Compressor.ExeByte(objBranchMasterSCList, ""),
                Compressor.ExeByte(objList, "")
            });

            return Compressor.Execute(ListContainerColl, true, false);
        }
        /// <summary>
        /// Cash counterpart of getBranchCode: same DAL calls and packing order, but it removes
        /// bllBase.gcNseCashCode instead and maps rows into PrePrintedBillSetupCashSC.
        /// </summary>
        public clsZipFile getBranchCodeCash()
        {
            DataSet objDataset = null;
            int nExchType = 2;
            int nSegmentHelpReqd = 0;

            // Exchange details use the same argument values (0, 2) as getBranchCode; only the
            // excluded code and the target type differ.
            objDataset = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(nSegmentHelpReqd, nExchType);

            DataTable dtblExch = new DataTable();

            objDataset.Tables[0].DefaultView.RowFilter = "cExchangeCode <> '" + bllBase.gcNseCashCode + "'";
            objDataset.Tables[0].DefaultView.Sort = "cExchangeCode";
            dtblExch = objDataset.Tables[0].DefaultView.ToTable();
            List<PrePrintedBillSetupCashSC> objList = FillgetExchangemasterCash(dtblExch);

            DataTable dtblBranch = new DataTable();

            dtblBranch = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, "", "", "", "");
            List<PrePrintedBillSetupCashSC> objBranchMasterSCCashList = FillGetBranchMasterCashSC(dtblBranch);

            List<ListContainer> ListContainerColl = new List<ListContainer>();

            ListContainerColl = Compressor.AddCollection(new[]
            {
                Compressor.ExeByte(objBranchMasterSCCashList, ""),
                Compressor.ExeByte(objList, "")
            });

            return Compressor.Execute(ListContainerColl, true, false);
        }

        /// <summary>
        /// Reads the stored setup for one exchange and branch, then maps it with the mapper that
        /// matches OptType. The database read runs before OptType is checked, so an unknown OptType
        /// still costs a query and then returns null.
        /// </summary>
        public clsZipFile getBillSetup(string tcExchCode, string tcBranchCode, string OptType)
        {
            DataTable dtblBillSetup = new DataTable();
            dtblBillSetup = new dalPrePrintedBillSetup(CurrUserObj).getBillSetup(tcExchCode, tcBranchCode);
            // String == is an exact, case-sensitive match: "bbill" or a null OptType falls through
            // to the null return.
            if (OptType == "BBill")
                return Compressor.Execute(FillGetBillSetup(dtblBillSetup), true, false);
            else if (OptType == "CBill")
                return Compressor.Execute(FillGetBillSetupCash(dtblBillSetup), true, false);
            else
                return null;
        }

        /// <summary>
        /// Forwards all three lists and the global flag to the DAL unchanged and returns its result
        /// string as is; this layer does no validation.
        /// </summary>
        public string SaveBillSetup(List<PrePrintedBillSetupSC> lst, List<PrePrintedBillSetupSC> lstExch, List<PrePrintedBillSetupSC> lstBranch, bool isGlobalSetting)
        {
            return new dalPrePrintedBillSetup(CurrUserObj).SaveBillSetup(lst, lstExch, lstBranch, isGlobalSetting);
        }

        /// <summary>
        /// Cash version of SaveBillSetup; it forwards the cash SC lists in the same way.
        /// </summary>
        public string SaveBillSetupCash(List<PrePrintedBillSetupCashSC> lst, List<PrePrintedBillSetupCashSC> lstExch, List<PrePrintedBillSetupCashSC> lstBranch, bool isGlobalSetting)
        {
            return new dalPrePrintedBillSetup(CurrUserObj).SaveBillSetupCash(lst, lstExch, lstBranch, isGlobalSetting);
        }


        /// <summary>
        /// Builds one PrePrintedBillSetupSC per row with only CExchangeCode set. An empty table
        /// gives an empty list, not null. The finally block is empty, so any exception, such as a
        /// missing cExchangeCode column, reaches the caller.
        /// </summary>
        public static List<PrePrintedBillSetupSC> FillgetExchangemaster(DataTable vDataTable)
        {
            List<PrePrintedBillSetupSC> objList = null;
            try
            {
                objList = (from DataRow objRow in vDataTable.Rows

                           select new PrePrintedBillSetupSC()
                           {
                               CExchangeCode = bllBase.String(objRow["cExchangeCode"], true)
                           }).ToList();
            }
            finally
            {
            }
            // Null is never returned in practice: either ToList produced a list or an exception
            // has already left the method.
            return objList;
        }

        /// <summary>
        /// Same mapping as FillgetExchangemaster, but it builds PrePrintedBillSetupCashSC objects
        /// for the cash screen.
        /// </summary>
        public static List<PrePrintedBillSetupCashSC> FillgetExchangemasterCash(DataTable vDataTable)
        {
            List<PrePrintedBillSetupCashSC> objList = null;
            try
            {
                objList = (from DataRow objRow in vDataTable.Rows

                           select new PrePrintedBillSetupCashSC()
                           {
                               CExchangeCode = bllBase.String(objRow["cExchangeCode"], true)
                           }).ToList();
            }
            finally
            {
            }
            return objList;
        }

        /// <summary>
        /// The setup table is read by position: row i, column index 5, holds setting i. For
        /// example, Rows[3][5] becomes nColoftheCreditQty. A non-empty table must have at least 41
        /// rows (0 to 40) and six columns, or indexing throws; extra rows are ignored. An empty
        /// table yields an empty list, not null.
        /// </summary>
        private List<PrePrintedBillSetupSC> FillGetBillSetup(DataTable dtblBillSetup)
        {
            List<PrePrintedBillSetupSC> objList = new List<PrePrintedBillSetupSC>();

            // Only the empty case is guarded; a table with, say, 10 rows passes this check and
            // then fails at Rows[10].
            if (dtblBillSetup.Rows.Count > 0)
            {
                // Rows 24, 27 to 33, 35, 36 and 38 are read as strings and the rest as integers.
                // Reordering rows in the stored data silently shifts values into the wrong
                // properties, because the mapping uses only position.
                objList.Add(new PrePrintedBillSetupSC()
                {
                    nLengthOfContract = bllBase.Int32(dtblBillSetup.Rows[0][5]),
                    nColoftheBillDt = bllBase.Int32(dtblBillSetup.Rows[1][5]),
                    nColoftheCreditCol = bllBase.Int32(dtblBillSetup.Rows[2][5]),
                    nColoftheCreditQty = bllBase.Int32(dtblBillSetup.Rows[3][5]),
                    nColoftheCreditRate = bllBase.Int32(dtblBillSetup.Rows[4][5]),
                    nLenoftheScrip = bllBase.Int32(dtblBillSetup.Rows[5][5]),
                    nColPosofScrip = bllBase.Int32(dtblBillSetup.Rows[6][5]),
                    nColofMultiplier = bllBase.Int32(dtblBillSetup.Rows[7][5]),
                    nColoftheOptType = bllBase.Int32(dtblBillSetup.Rows[8][5]),
                    nColoftheStrikePrice = bllBase.Int32(dtblBillSetup.Rows[9][5]),
                    nColoftheExpiryDt = bllBase.Int32(dtblBillSetup.Rows[10][5]),
                    nColoftheDebitAmt = bllBase.Int32(dtblBillSetup.Rows[11][5]),
                    nColOfDebitQty = bllBase.Int32(dtblBillSetup.Rows[12][5]),
                    nColOfDebitRate = bllBase.Int32(dtblBillSetup.Rows[13][5]),
                    nColOfBeginCredit = bllBase.Int32(dtblBillSetup.Rows[14][5]),
                    nColOfBeginDebit = bllBase.Int32(dtblBillSetup.Rows[15][5]),
                    nhowmanytimesrepeated = bllBase.Int32(dtblBillSetup.Rows[16][5]),
                    ntoplinestobeleft = bllBase.Int32(dtblBillSetup.Rows[17][5]),
                    nposofthebillnumber = bllBase.Int32(dtblBillSetup.Rows[18][5]),
                    nposofthebilldate = bllBase.Int32(dtblBillSetup.Rows[19][5]),
                    ncolofthebillnumber = bllBase.Int32(dtblBillSetup.Rows[20][5]),
                    ncolofthebilldate = bllBase.Int32(dtblBillSetup.Rows[21][5]),
                    npagebreakatlinenumber = bllBase.Int32(dtblBillSetup.Rows[22][5]),
                    nlinesleftafterbillheader = bllBase.Int32(dtblBillSetup.Rows[23][5]),
                    clinesbetnumberdate = bllBase.String(dtblBillSetup.Rows[24][5], true),
                    ncolnoofmessbeginat = bllBase.Int32(dtblBillSetup.Rows[25][5]),
                    ncolnoofaddressbeginat = bllBase.Int32(dtblBillSetup.Rows[26][5]),
                    ccharstringtobeused = bllBase.String(dtblBillSetup.Rows[27][5], true),
                    crefnametobeprinted = bllBase.String(dtblBillSetup.Rows[28][5], true),
                    cscripwisetottoappear = bllBase.String(dtblBillSetup.Rows[29][5], true),
                    cprintexchtopbillnumber = bllBase.String(dtblBillSetup.Rows[30][5], true),
                    cprintcompanynametopbill = bllBase.String(dtblBillSetup.Rows[31][5], true),
                    cprintvbdetailsinbill = bllBase.String(dtblBillSetup.Rows[32][5], true),
                    cconsentbillnotprinted = bllBase.String(dtblBillSetup.Rows[33][5], true),
                    nlinestobeleftconsentnote = bllBase.Int32(dtblBillSetup.Rows[34][5]),
                    cprintpayinoutdateonbill = bllBase.String(dtblBillSetup.Rows[35][5], true),
                    ctxtprintdtinfullbill = bllBase.String(dtblBillSetup.Rows[36][5], true),
                    ncolofmarketrate = bllBase.Int32(dtblBillSetup.Rows[37][5]),
                    cprintconsentnotehorizontal = bllBase.String(dtblBillSetup.Rows[38][5], true),
                    nspecifycolnoclientcode = bllBase.Int32(dtblBillSetup.Rows[39][5]),
                    nspecifycolnodateonconsent = bllBase.Int32(dtblBillSetup.Rows[40][5])
                });
            }

            return objList;
        }

        /// <summary>
        /// Positional mapper for the cash layout: it reads rows 0 to 56 from column index 5, so a
        /// non-empty table needs at least 57 rows. Its row order differs from the non-cash layout,
        /// so the same row index means different settings in the two mappers.
        /// </summary>
        private List<PrePrintedBillSetupCashSC> FillGetBillSetupCash(DataTable dtblBillSetup)
        {
            List<PrePrintedBillSetupCashSC> objList = new List<PrePrintedBillSetupCashSC>();

            if (dtblBillSetup.Rows.Count > 0)
            {
                // Here row 41, nLinesbetweenNumberDate, is read as an integer, while the non-cash
                // mapper reads its lines-between-number-and-date setting from row 24 as a string.
                // Strings come from rows 44 to 50 and 52 to 56.
                objList.Add(new PrePrintedBillSetupCashSC()
                {
                    nLenghtoftheBill = bllBase.Int32(dtblBillSetup.Rows[0][5]),
                    nPosofCrAmtCol = bllBase.Int32(dtblBillSetup.Rows[1][5]),
                    nPosofCrQtyCol = bllBase.Int32(dtblBillSetup.Rows[2][5]),
                    nPosofCrRateCol = bllBase.Int32(dtblBillSetup.Rows[3][5]),
                    nPosofCrDateCol = bllBase.Int32(dtblBillSetup.Rows[4][5]),
                    nPosofCrMktRateCol = bllBase.Int32(dtblBillSetup.Rows[5][5]),
                    nPosofCrBrokRateCol = bllBase.Int32(dtblBillSetup.Rows[6][5]),
                    nColof1stPos = bllBase.Int32(dtblBillSetup.Rows[7][5]),
                    nColof2ndPos = bllBase.Int32(dtblBillSetup.Rows[8][5]),
                    nColof3rdPos = bllBase.Int32(dtblBillSetup.Rows[9][5]),
                    nColof4thPos = bllBase.Int32(dtblBillSetup.Rows[10][5]),
                    nColof5thPos = bllBase.Int32(dtblBillSetup.Rows[11][5]),
                    nColOf6thPos = bllBase.Int32(dtblBillSetup.Rows[12][5]),
                    nLengthofScrip = bllBase.Int32(dtblBillSetup.Rows[13][5]),
                    nColPosofScrip = bllBase.Int32(dtblBillSetup.Rows[14][5]),
                    nPosofDrAmtCol = bllBase.Int32(dtblBillSetup.Rows[15][5]),
                    nPosofDrQtyCol = bllBase.Int32(dtblBillSetup.Rows[16][5]),
                    nPosofDrRateCol = bllBase.Int32(dtblBillSetup.Rows[17][5]),
                    nPosofDrDateCol = bllBase.Int32(dtblBillSetup.Rows[18][5]),
                    nPosofDrMktRateCol = bllBase.Int32(dtblBillSetup.Rows[19][5]),
                    nPosofDrBrokRateCol = bllBase.Int32(dtblBillSetup.Rows[20][5]),
                    nColof1stPosDr = bllBase.Int32(dtblBillSetup.Rows[21][5]),
                    nColof2ndPosDr = bllBase.Int32(dtblBillSetup.Rows[22][5]),
                    nColof3rdPosDr = bllBase.Int32(dtblBillSetup.Rows[23][5]),
                    nColof4thPosDr = bllBase.Int32(dtblBillSetup.Rows[24][5]),
                    nColof5thPosDr = bllBase.Int32(dtblBillSetup.Rows[25][5]),
                    nColof6thPosDr = bllBase.Int32(dtblBillSetup.Rows[26][5]),
                    nColofBeginatCredit = bllBase.Int32(dtblBillSetup.Rows[27][5]),
                    nColofBeginatDebit = bllBase.Int32(dtblBillSetup.Rows[28][5]),
                    nHowManyTimestobeRepeated = bllBase.Int32(dtblBillSetup.Rows[29][5]),
                    nTopHowManyLinestobeLeft = bllBase.Int32(dtblBillSetup.Rows[30][5]),
                    nPosoftheBillNumber = bllBase.Int32(dtblBillSetup.Rows[31][5]),
                    nPosoftheBillDate = bllBase.Int32(dtblBillSetup.Rows[32][5]),
                    nPosoftheStartDate = bllBase.Int32(dtblBillSetup.Rows[33][5]),
                    nPosoftheEndDate = bllBase.Int32(dtblBillSetup.Rows[34][5]),
                    nColoftheBillNumber = bllBase.Int32(dtblBillSetup.Rows[35][5]),
                    nColoftheBillDate = bllBase.Int32(dtblBillSetup.Rows[36][5]),
                    nColoftheStartDate = bllBase.Int32(dtblBillSetup.Rows[37][5]),
                    nColoftheEndDate = bllBase.Int32(dtblBillSetup.Rows[38][5]),
                    nPageBreakatLineNumber = bllBase.Int32(dtblBillSetup.Rows[39][5]),
                    nLinestobeLeftafterBillHeader = bllBase.Int32(dtblBillSetup.Rows[40][5]),
                    nLinesbetweenNumberDate = bllBase.Int32(dtblBillSetup.Rows[41][5]),
                    nColNoofMesserstoBeginAt = bllBase.Int32(dtblBillSetup.Rows[42][5]),
                    nColNoofAddresstoBeginAt = bllBase.Int32(dtblBillSetup.Rows[43][5]),
                    cCharacterStringsUsed = bllBase.String(dtblBillSetup.Rows[44][5], true),
                    cReferenceNametoPrinted = bllBase.String(dtblBillSetup.Rows[45][5], true),
                    cScripwiseTotalstoAppear = bllBase.String(dtblBillSetup.Rows[46][5], true),
                    cPrintExchonTopBillNumber = bllBase.String(dtblBillSetup.Rows[47][5], true),
                    cPrintCompanyNameTopofBill = bllBase.String(dtblBillSetup.Rows[48][5], true),
                    cPrintVBDetails = bllBase.String(dtblBillSetup.Rows[49][5], true),
                    cConsentBillNotetoPrinted = bllBase.String(dtblBillSetup.Rows[50][5], true),
                    nLinestobeLeftforConsentNote = bllBase.Int32(dtblBillSetup.Rows[51][5]),
                    cPrintPayinPayoutDateonBill = bllBase.String(dtblBillSetup.Rows[52][5], true),
                    cPrintDateinFullinBill = bllBase.String(dtblBillSetup.Rows[53][5], true),
                    cPrintFullTotalsinConsolidatedBill = bllBase.String(dtblBillSetup.Rows[54][5], true),
                    cPrintContractNoinsteadBillNumber = bllBase.String(dtblBillSetup.Rows[55][5], true),
                    cPrintCompGeneratedStationerySign = bllBase.String(dtblBillSetup.Rows[56][5], true),
                });
            }

            return objList;
        }

        /// <summary>
        /// Maps each branch-master row to a PrePrintedBillSetupSC. A property is filled only when
        /// its source column exists, otherwise it gets "", so a table lacking some columns still
        /// maps without error.
        /// </summary>
        public static List<PrePrintedBillSetupSC> FillGetBranchMasterSC(DataTable vDataTable)
        {
            List<PrePrintedBillSetupSC> objList = null;
            try
            {
                objList = (from DataRow objRow in vDataTable.Rows

                           select new PrePrintedBillSetupSC()
                           {
                               // Column existence is checked again for every row, although the
                               // table's shape is fixed. Sources are paired as follows: SBNAME to
                               // BRANCHNAME, BBROKERCODE to CROCODE, CBNAME to CRONAME,
                               // BRANZONECODE to CZOCODE and PZONENAME to CZONAME.
                               BRANCHCODE = vDataTable.Columns.Contains(fld.BRANCHCODE) ? bllBase.String(objRow[fld.BRANCHCODE], true) : "",
                               BRANCHNAME = vDataTable.Columns.Contains(fld.SBNAME) ? bllBase.String(objRow[fld.SBNAME], true) : "",
                               CROCODE = vDataTable.Columns.Contains(fld.BBROKERCODE) ? bllBase.String(objRow[fld.BBROKERCODE], true) : "",
                               CRONAME = vDataTable.Columns.Contains(fld.CBNAME) ? bllBase.String(objRow[fld.CBNAME], true) : "",
                               CZOCODE = vDataTable.Columns.Contains(fld.BRANZONECODE) ? bllBase.String(objRow[fld.BRANZONECODE], true) : "",
                               CZONAME = vDataTable.Columns.Contains(fld.PZONENAME) ? bllBase.String(objRow[fld.PZONENAME], true) : ""
                           }).ToList();
            }
            finally
            {
            }
            return objList;
        }

        /// <summary>
        /// Same column-guarded branch mapping as FillGetBranchMasterSC, but it builds
        /// PrePrintedBillSetupCashSC objects. The two must be kept in step if a column is added.
        /// </summary>
        public static List<PrePrintedBillSetupCashSC> FillGetBranchMasterCashSC(DataTable vDataTable)
        {
            List<PrePrintedBillSetupCashSC> objList = null;
            try
            {
                objList = (from DataRow objRow in vDataTable.Rows

                           select new PrePrintedBillSetupCashSC()
                           {
                               // A missing column gives "" rather than null, so consumers of these
                               // lists can compare codes without null checks.
                               BRANCHCODE = vDataTable.Columns.Contains(fld.BRANCHCODE) ? bllBase.String(objRow[fld.BRANCHCODE], true) : "",
                               BRANCHNAME = vDataTable.Columns.Contains(fld.SBNAME) ? bllBase.String(objRow[fld.SBNAME], true) : "",
                               CROCODE = vDataTable.Columns.Contains(fld.BBROKERCODE) ? bllBase.String(objRow[fld.BBROKERCODE], true) : "",
                               CRONAME = vDataTable.Columns.Contains(fld.CBNAME) ? bllBase.String(objRow[fld.CBNAME], true) : "",
                               CZOCODE = vDataTable.Columns.Contains(fld.BRANZONECODE) ? bllBase.String(objRow[fld.BRANZONECODE], true) : "",
                               CZONAME = vDataTable.Columns.Contains(fld.PZONENAME) ? bllBase.String(objRow[fld.PZONENAME], true) : ""
                           }).ToList();
            }
            finally
            {
            }
            return objList;
        }
    }
}
