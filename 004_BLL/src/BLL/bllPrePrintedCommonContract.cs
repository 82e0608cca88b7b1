/*
 * Reads pre-printed contract layout settings and the exchange and branch lookups for the current
 * user, turns them into model lists, and produces text contract print files from them. The lookup
 * methods fetch tables through the DAL, map their rows with the static Fill methods and pack two
 * result lists into one clsZipFile through Compressor. The setup converters build a single
 * settings object by reading column 5 of each row at a fixed row position, so the row order of the
 * setup table decides which value lands in which property. The print methods load the setup, retry
 * with branch "ALL" when nothing is found, drive a Ledger printer that writes a text file, and zip
 * that file through ServerZip. Every DAL and printer object is built from CurrUserObj, which the
 * constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using System.CodeDom;
using System.Drawing.Printing;

namespace BLL
{
    /// <summary>
    /// Stateless apart from the current user: each call opens its own DAL or printer object, so an
    /// instance can serve repeated calls as long as CurrUserObj stays set.
    /// </summary>
    public class bllPrePrintedCommonContract : BllDisposable
    {
        /// <summary>
        /// Backing store for CurrUserObj; it is handed to each DAL and Ledger constructor in this
        /// class.
        /// </summary>
        private Model.modUser _CurrUser;
        /// <summary>
        /// Stores the user so that the instance methods can pass it on; a null user is stored as
        /// given and is not checked here.
        /// </summary>
        public bllPrePrintedCommonContract(Model.modUser currUser)
        {
            CurrUserObj = currUser;
        }

        /// <summary>
        /// Plain get/set over _CurrUser; reassigning it changes the user seen by every later call
        /// on this instance.
        /// </summary>
        public Model.modUser CurrUserObj
        {
            get
            {
                return _CurrUser;
            }
            set
            {
                _CurrUser = value;
            }
        }

        /// <summary>
        /// Returns the exchange list and the branch list packed together, exchange data first and
        /// branch data second, in one compressed container.
        /// </summary>
        public Model.clsZipFile  getExchangeBranchCode()
        {
            DataSet dsGetExchange = null;
            // tnMode and tnBranchSr are passed unchanged to GetExchangeDetails, which decides what
            // they select.
            int tnMode = 2;
            int tnBranchSr = 0;
            

            dsGetExchange = (new DAL.dalLDClassLibrary(CurrUserObj)).GetExchangeDetails(tnBranchSr, tnMode);
            DataTable DtGetExchMaster = new DataTable();

            // Setting Sort on the DefaultView does not reorder Rows; only the ToTable copy on the
            // next line carries the rows in Exch_Code order, so the exchange list is built sorted
            // by code.
            dsGetExchange.Tables[0].DefaultView.Sort = "Exch_Code";
            DtGetExchMaster = dsGetExchange.Tables[0].DefaultView.ToTable();

            // Each exchange row becomes one object carrying only cExchCode; other fields keep
            // their defaults.
            List<Model.PrePrintedCommonContractSC> FillgetExchangeData = BLL.bllPrePrintedCommonContract.FillgetExchangemaster(DtGetExchMaster);

            DataTable DtGetBranch = new DataTable();
            // The same GetBranchMaster arguments are used in getBranchCode, so both methods read
            // the same branch table.
            DtGetBranch = (new DAL.dalLDClassLibrary(CurrUserObj)).GetBranchMaster(1, 0, "", "", "", "ALL");
            // Branch columns that are absent from the returned table become empty strings instead
            // of failing.
            List<Model.PrePrintedCommonContractSC> FillgetBranchData = BLL.bllPrePrintedCommonContract.FillGetBranchMasterSC(DtGetBranch);

            List<Model.ListContainer> listZip = new List<Model.ListContainer>();
            // Each list is serialized by ExeByte and the two results are added in this order; a
            // consumer that unpacks the container by position relies on exchange data coming
            // before branch data.
            listZip = Compressor.AddCollection(Compressor.ExeByte(FillgetExchangeData),
                                                        Compressor.ExeByte(FillgetBranchData));


            return Compressor.Execute(listZip, true);

        }


        /// <summary>
        /// Maps one branch table twice, into the NCDEX model and the MCX model, with the same six
        /// branch fields each, and returns both lists packed in that order.
        /// </summary>
        public Model.clsZipFile getBranchCode()
        {
            DataTable DtGetBranch = new DataTable();
            DtGetBranch = (new DAL.dalLDClassLibrary(CurrUserObj)).GetBranchMaster(1, 0, "", "", "", "ALL");
            // The table is read again from the start for the second list, so both lists hold the
            // same rows in the same order.
            List<Model.PrePrintedCommonContractNCDEXSC> FillgetBranchDataNSDX = BLL.bllPrePrintedCommonContract.FillGetBranchMasterNSDXSC(DtGetBranch);

            List<Model.PrePrintedCommonContractMCXSC> FillgetBranchDataMCX = BLL.bllPrePrintedCommonContract.FillGetBranchMasterMCXSC(DtGetBranch);

            List<Model.ListContainer> listZip = new List<Model.ListContainer>();
            listZip = Compressor.AddCollection(Compressor.ExeByte(FillgetBranchDataNSDX), 
                                                                                  Compressor.ExeByte(FillgetBranchDataMCX));

            return Compressor.Execute(listZip, true);
        }

        /// <summary>
        /// Loads the setup rows for the given exchange and branch and converts them with the
        /// converter matching the exchange value; the match is exact and case-sensitive, so "nsdx"
        /// or null goes to the general converter. An empty table yields a zero-element list, and
        /// unlike the print methods there is no retry with branch "ALL".
        /// </summary>
        public Model.clsZipFile getContractSetup(string tcExchCode, string tcBranchCode)
        {
            DataTable dtGetContractSetUp = new DataTable();
            dtGetContractSetUp = new DAL.DalPrePrintedCommonContract(CurrUserObj).getCommonContractSetup(tcExchCode, tcBranchCode);

            if (tcExchCode == "NSDX")
                return Compressor.Execute(_dtSetupContractToNCDEXSCList(dtGetContractSetUp), true);
            else if ( tcExchCode == "MCX")
                return Compressor.Execute(_dtSetupContractToMCXSCList(dtGetContractSetUp), true);
            else
                return Compressor.Execute(_dtSetupContractToList(dtGetContractSetUp), true);
        }

        /// <summary>
        /// Writes the common contract as a text file and returns it zipped. The setup is looked up
        /// for the exchange and branch first, then for branch "ALL"; the license value on the user
        /// picks one of three Ledger printers, all of which get the same setup copy, contract list,
        /// dataset, copies and GST flag.
        /// </summary>
        public Model.clsZipFile getContractDosPrint(string tcExchCode, string tcBranchCode , List<Model.MainReport.CpmmonContractEntity> listCommonContract ,
        DataSet dataSet , string ReportType , int tnCopies = 0 ,int tnGSTContract =0)
        {
            DataTable dtGetContractSetUp = new DataTable();
            dtGetContractSetUp = new DAL.DalPrePrintedCommonContract(CurrUserObj).getCommonContractSetup(tcExchCode, tcBranchCode);

            // Retry rule: when the lookup returns no rows and the branch is not already "ALL", the
            // setup is reloaded with an empty exchange and branch "ALL". Example: ("X", "B01")
            // with no rows is reloaded as ("", "ALL"); ("X", "ALL") with no rows is not retried.
            if (dtGetContractSetUp == null || dtGetContractSetUp.Rows.Count == 0)
                if (tcBranchCode != "ALL")
                    dtGetContractSetUp = new DAL.DalPrePrintedCommonContract(CurrUserObj).getCommonContractSetup("", "ALL"); //if exchange wise not found then thake ALL branch wise.

            // Any row count above zero is enough to print here; the printers read their rows by
            // position themselves.
            if (dtGetContractSetUp.Rows.Count > 0)
            {
                // The license string is compared exactly, so a different case or extra spaces fall
                // through to the later branches.
                if (CurrUserObj.lcLicVal == "FENREVEL")
                {
                    var printer = new CommonContractDosLorvoliaPrint.Ledger(CurrUserObj);
                    // Image and PDF report types are rewritten to text, because these printers
                    // produce a .txt file. The replacement works on substrings: "PDF" becomes
                    // "TEXT" and "PDFJPG" becomes "TEXTTEXT"; any other value passes unchanged.
                    printer.tcReportselect = ReportType.Replace("PDF", "TEXT").Replace("JPG", "TEXT");
                    printer.tnTotcopies = tnCopies;
                    // The output path is fixed before PrintBody runs, because the same property is
                    // read afterwards to find the file to zip.
                    printer.tcOutputfile = string.Format("{0:ddmmyy_hhmm_ss}.txt", bllBase.getFileName());
                    // DefaultView.ToTable hands the printer a copy of the setup rows, so the
                    // printer works on its own table and not on the one loaded here.
                    printer.PrintBody(dtGetContractSetUp.DefaultView.ToTable(), listCommonContract ,dataSet , tnGSTContract);
                    // Zipping comes after PrintBody, so the archive holds the file as written by
                    // this call.
                    return ServerZip.fnZipData(printer.tcOutputfile);
                }
                else if (CurrUserObj.lcLicVal == "BelrorelPrint" || CurrUserObj.lcLicVal == "FenriBex" || CurrUserObj.lcLicVal == "BriroRel" || CurrUserObj.lcLicVal == "TALREREX" || CurrUserObj.lcLicVal == "ElsaTix")
                {
                    // Row 72, column 5 is the same cell that the general converter maps to
                    // nGrossRateForeignCurrency; here any value above zero switches the printer to
                    // left alignment. Example: 73 rows with "1" in that cell give "YES"; 72 rows
                    // or a value of 0 give "NO".
                    string leftAlignment = "NO";
                    // The row-count test guards the index, so a shorter setup simply keeps "NO"; a
                    // cell that Convert.ToInt16 cannot convert throws instead.
                    if (dtGetContractSetUp.Rows.Count > 72 && Convert.ToInt16(dtGetContractSetUp.Rows[72][5]) > 0)
                        leftAlignment = "YES";

                    // This printer takes the alignment flag as a constructor argument; the other
                    // two printers take only the user.
                    var printer = new CommonContractDosBelrorelPrint.Ledger(CurrUserObj, leftAlignment);
                    printer.tcReportselect = ReportType.Replace("PDF", "TEXT").Replace("JPG", "TEXT");
                    printer.tnTotcopies = tnCopies;
                    printer.tcOutputfile = string.Format("{0:ddmmyy_hhmm_ss}.txt", bllBase.getFileName());
                    printer.PrintBody(dtGetContractSetUp.DefaultView.ToTable(), listCommonContract , dataSet ,tnGSTContract);
                    return ServerZip.fnZipData(printer.tcOutputfile);
                }
                else
                {
                    // Used for every license value not matched above.
                    var printer = new CommonContractDosPrint.Ledger(CurrUserObj);
                    printer.tcReportselect = ReportType.Replace("PDF", "TEXT").Replace("JPG", "TEXT");
                    printer.tnTotcopies = tnCopies;
                    printer.tcOutputfile = string.Format("{0:ddmmyy_hhmm_ss}.txt", bllBase.getFileName());
                    printer.PrintBody(dtGetContractSetUp.DefaultView.ToTable(), listCommonContract , dataSet ,tnGSTContract);
                    return ServerZip.fnZipData(printer.tcOutputfile);
                }

            }
            else
                throw new Exception("Prerequisite : Prepered Set-Up not found.");
        }

        /// <summary>
        /// Prints the NSDX contract: the setup is always loaded for exchange "NSDX", and the retry
        /// keeps "NSDX" with branch "ALL" instead of clearing the exchange as getContractDosPrint
        /// does. The report type is forced to "TEXT", and PrintBody gets only the setup copy and
        /// the dataset.
        /// </summary>
        public Model.clsZipFile getContractNCDXDOSPrint(string tcExchCode, string tcBranchCode, DataSet dataSet, string ReportType, int tnCopies = 0)
        {
            DataTable dtGetContractSetUp = new DataTable();
            dtGetContractSetUp = new DAL.DalPrePrintedCommonContract(CurrUserObj).getCommonContractSetup("NSDX", tcBranchCode);

            if (dtGetContractSetUp == null || dtGetContractSetUp.Rows.Count == 0)
                if (tcBranchCode != "ALL")
                    dtGetContractSetUp = new DAL.DalPrePrintedCommonContract(CurrUserObj).getCommonContractSetup("NSDX", "ALL"); //if exchange wise not found then thake ALL branch wise.

            // At least one row is needed; otherwise the same prerequisite exception as the common
            // print is thrown.
            if (dtGetContractSetUp.Rows.Count > 0)
            {
                // Ledger from the NCDX printer namespace; it is fed the setup rows in view order,
                // like the other printers.
                var printer = new CommonContractNCDX.Ledger(CurrUserObj);
                printer.tcReportselect = "TEXT";
                printer.tnTotcopies = tnCopies;
                // The file name comes from bllBase.getFileName, and the same path is later given
                // to fnZipData.
                printer.tcOutputfile = string.Format("{0:ddmmyy_hhmm_ss}.txt", bllBase.getFileName());
                printer.PrintBody(dtGetContractSetUp.DefaultView.ToTable(), dataSet);
                return ServerZip.fnZipData(printer.tcOutputfile);
            }
            else
                throw new Exception("Prerequisite : Prepered Set-Up not found.");
        }

        /// <summary>
        /// Same flow as getContractNCDXDOSPrint but bound to exchange "MCX": load for "MCX" and the
        /// given branch, retry with "MCX" and "ALL", print text with the MCX Ledger, then zip the
        /// output file.
        /// </summary>
        public Model.clsZipFile getContractMCXDOSPrint(string tcExchCode, string tcBranchCode, DataSet dataSet, string ReportType, int tnCopies = 0)
        {
            DataTable dtGetContractSetUp = new DataTable();
            dtGetContractSetUp = new DAL.DalPrePrintedCommonContract(CurrUserObj).getCommonContractSetup("MCX", tcBranchCode);

            if (dtGetContractSetUp == null || dtGetContractSetUp.Rows.Count == 0)
                if (tcBranchCode != "ALL")
                    dtGetContractSetUp = new DAL.DalPrePrintedCommonContract(CurrUserObj).getCommonContractSetup("MCX", "ALL"); //if exchange wise not found then thake ALL branch wise.

            // With rows present the MCX printer always runs; there is no license-based choice of
            // printer for this exchange.
            if (dtGetContractSetUp.Rows.Count > 0)
            {
                var printer = new CommonContractDosPrintMCX.Ledger(CurrUserObj);
                printer.tcReportselect = "TEXT";
                printer.tnTotcopies = tnCopies;
                // A new file name is taken on every call, so each call zips its own output file.
                printer.tcOutputfile = string.Format("{0:ddmmyy_hhmm_ss}.txt", bllBase.getFileName());
                printer.PrintBody(dtGetContractSetUp.DefaultView.ToTable(), dataSet);
                return ServerZip.fnZipData(printer.tcOutputfile);
            }
            else
                throw new Exception("Prerequisite : Prepered Set-Up not found.");
        }

        /// <summary>
        /// Passes the three setup lists and the merge flag straight to the DAL and returns its
        /// result string unchanged; nothing is validated here.
        /// </summary>
        public string SaveContractSetup(List<Model.PrePrintedCommonContractSC> lst, List<Model.PrePrintedCommonContractSC> lstExch,
                         List<Model.PrePrintedCommonContractSC> lstBranch, bool isMergeContractSetting)
        {
            return new DAL.DalPrePrintedCommonContract(CurrUserObj).SaveCommonContractSetup(lst, lstExch, lstBranch, isMergeContractSetting);
        }

        /// <summary>
        /// NSDX counterpart of SaveContractSetup, with the same pass-through behaviour.
        /// </summary>
        public string SaveContractNSDXSetup(List<Model.PrePrintedCommonContractNCDEXSC> lst, List<Model.PrePrintedCommonContractNCDEXSC> lstExch,
                        List<Model.PrePrintedCommonContractNCDEXSC> lstBranch, bool isMergeContractSetting)
        {
            return new DAL.DalPrePrintedCommonContract(CurrUserObj).SaveCommonContractNSDXSetup(lst, lstExch, lstBranch, isMergeContractSetting);
        }

        /// <summary>
        /// MCX counterpart of SaveContractSetup, with the same pass-through behaviour.
        /// </summary>
        public string SaveContractMCXSetup(List<Model.PrePrintedCommonContractMCXSC> lst, List<Model.PrePrintedCommonContractMCXSC> lstExch,
                 List<Model.PrePrintedCommonContractMCXSC> lstBranch, bool isMergeContractSetting)
        {
            return new DAL.DalPrePrintedCommonContract(CurrUserObj).SaveCommonContractMCXSetup(lst, lstExch, lstBranch, isMergeContractSetting);
        }

        #region  get  Methods
        /// <summary>
        /// Converts the general setup table into a list of zero or one settings object. Row i,
        /// column 5 feeds one property, so a non-empty table needs at least 73 rows (0 to 72) in
        /// this order; fewer rows make the indexing throw. Numeric settings go through
        /// bllBase.Int32 and flag settings through bllBase.String.
        /// </summary>
        List<Model.PrePrintedCommonContractSC> _dtSetupContractToList(DataTable dtOtherChar)
        {
            List<Model.PrePrintedCommonContractSC> lst = new List<Model.PrePrintedCommonContractSC>();


            // An empty table returns an empty list instead of failing on Rows[0].
            if (dtOtherChar.Rows.Count > 0)
            {
                lst.Add(new Model.PrePrintedCommonContractSC
                {
                    nLengthOfContract = bllBase.Int32(dtOtherChar.Rows[0][5]),
                    nColOrdNo = bllBase.Int32(dtOtherChar.Rows[1][5]),
                    nColNoOrdTime = bllBase.Int32(dtOtherChar.Rows[2][5]),
                    nColNoTradeNo = bllBase.Int32(dtOtherChar.Rows[3][5]),
                    nColNoTradeTime = bllBase.Int32(dtOtherChar.Rows[4][5]),
                    nColNoQuantity = bllBase.Int32(dtOtherChar.Rows[5][5]),

                    nColNoSecurity = bllBase.Int32(dtOtherChar.Rows[6][5]),
                    nColNoPurchaseRate = bllBase.Int32(dtOtherChar.Rows[7][5]),
                    nColNoBrokerage = bllBase.Int32(dtOtherChar.Rows[8][5]),
                    nColNoRatzalriFenage = bllBase.Int32(dtOtherChar.Rows[9][5]),
                    nColNoAmountMarket = bllBase.Int32(dtOtherChar.Rows[10][5]),

                    nColNoClosingRate = bllBase.Int32(dtOtherChar.Rows[11][5]),
                    nColNoNetTotal = bllBase.Int32(dtOtherChar.Rows[12][5]),
                    nColNoBuySell = bllBase.Int32(dtOtherChar.Rows[13][5]),
                    nNoOfLines = bllBase.Int32(dtOtherChar.Rows[14][5]),
                    nFiller1 = bllBase.Int32(dtOtherChar.Rows[15][5]),

                    nFiller2 = bllBase.Int32(dtOtherChar.Rows[16][5]),
                    nTopLinesLeft = bllBase.Int32(dtOtherChar.Rows[17][5]),
                    nLinesAfterBillHeader = bllBase.Int32(dtOtherChar.Rows[18][5]),
                    nPageBreakLineNo = bllBase.Int32(dtOtherChar.Rows[19][5]),
                    nPositionofContractNo = bllBase.Int32(dtOtherChar.Rows[20][5]),

                    nPositionofContractDt = bllBase.Int32(dtOtherChar.Rows[21][5]),
                    nPositionofSettlementNo = bllBase.Int32(dtOtherChar.Rows[22][5]),
                    nPositionofSettlementPeriod = bllBase.Int32(dtOtherChar.Rows[23][5]),
                    nColNoOfContractNo = bllBase.Int32(dtOtherChar.Rows[24][5]),
                    nColNoOfContractDt = bllBase.Int32(dtOtherChar.Rows[25][5]),

                    nColNoOfSettlementNo = bllBase.Int32(dtOtherChar.Rows[26][5]),
                    nColNoOfSettlementPeriod = bllBase.Int32(dtOtherChar.Rows[27][5]),
                    nLinesLeftYesNo = bllBase.Int32(dtOtherChar.Rows[28][5]),
                    nSepServiceTaxCol = bllBase.Int32(dtOtherChar.Rows[29][5]),
                    cConsentNotePrinted = bllBase.String(dtOtherChar.Rows[30][5]),

                    nLinesConsentNote = bllBase.Int32(dtOtherChar.Rows[31][5]),
                    nColNoMessersBeginAt = bllBase.Int32(dtOtherChar.Rows[32][5]),
                    nColNoAddressBeginAt = bllBase.Int32(dtOtherChar.Rows[33][5]),
                    cPrintEntireOrdNo = bllBase.String(dtOtherChar.Rows[34][5]),
                    cPrintEntireTradeNo = bllBase.String(dtOtherChar.Rows[35][5]),

                    cPrintAvgRateEndEveryScrip = bllBase.String(dtOtherChar.Rows[36][5]),
                    cDoubleSidedContract = bllBase.String(dtOtherChar.Rows[37][5]),
                    cPrintDPDetailsOnContract = bllBase.String(dtOtherChar.Rows[38][5]),
                    cPrintBFDetailsContract = bllBase.String(dtOtherChar.Rows[39][5]),
                    cPrintClientNameCondense = bllBase.String(dtOtherChar.Rows[40][5]),

                    cPrintNoDelStatusContract = bllBase.String(dtOtherChar.Rows[41][5]),
                    cConsentNoteHorizontalManner = bllBase.String(dtOtherChar.Rows[42][5]),
                    cPrintFirmsAddTopContract = bllBase.String(dtOtherChar.Rows[43][5]),
                    cPrintContractplusBillHeader = bllBase.String(dtOtherChar.Rows[44][5]),
                    cSpecifyPrintNetTotalsConsentNote = bllBase.String(dtOtherChar.Rows[45][5]),

                    cSpecifyDPDetailsPrintSideways = bllBase.String(dtOtherChar.Rows[46][5]),
                    cSpecifyPayInAndPayout = bllBase.String(dtOtherChar.Rows[47][5]),
                    cSpecifySideBoxPrintDates = bllBase.String(dtOtherChar.Rows[48][5]),
                    nSpecifyColNoAddPrinted = bllBase.Int32(dtOtherChar.Rows[49][5]),
                    cSpecifyTerminalCodePrinted = bllBase.String(dtOtherChar.Rows[50][5]),

                    cSpecifyBrokTurnTotalPrinted = bllBase.String(dtOtherChar.Rows[51][5]),
                    cSpecifyTaxPrintedContract = bllBase.String(dtOtherChar.Rows[52][5]),
                    cSpecifyVallanPrintedDepository = bllBase.String(dtOtherChar.Rows[53][5]),
                    cSpecifyComputerStationaryPrint = bllBase.String(dtOtherChar.Rows[54][5]),
                    cSpecifyExtraLeviesPrinted = bllBase.String(dtOtherChar.Rows[55][5]),

                    nSpecifyExtraLeviesLineLeftPrint = bllBase.Int32(dtOtherChar.Rows[56][5]),
                    nLengthScripPurSide = bllBase.Int32(dtOtherChar.Rows[57][5]),
                    nLengthScripSalesSide = bllBase.Int32(dtOtherChar.Rows[58][5]),
                    cPrintCrDrAmountCol = bllBase.String(dtOtherChar.Rows[59][5]),
                    cPrintSTTAnnexPartContract = bllBase.String(dtOtherChar.Rows[60][5]),

                    cPrintImpInfoBold = bllBase.String(dtOtherChar.Rows[61][5]),
                    cPrintNetAmtDelItem = bllBase.String(dtOtherChar.Rows[62][5]),

                    nBuySellProblem = bllBase.Int32(dtOtherChar.Rows[63][5]),
                    nBrokPerShareColumn = bllBase.Int32(dtOtherChar.Rows[64][5]),

                    cTelNumbersContract = bllBase.String(dtOtherChar.Rows[65][5]),

                    cPrintClientCodeInspite = bllBase.String(dtOtherChar.Rows[66][5]),
                    cPrintExtraInformInstClients = bllBase.String(dtOtherChar.Rows[67][5]),
                    cPrintOrdAnnexConsContract = bllBase.String(dtOtherChar.Rows[68][5]),
                    nSpecifyColClientCodeConsentNote = bllBase.Int32(dtOtherChar.Rows[69][5]),
                    nSpecifyColDateConsentNote = bllBase.Int32(dtOtherChar.Rows[70][5]),
                    cCalBrokasPerMethod = bllBase.String(dtOtherChar.Rows[71][5]),
                    nGrossRateForeignCurrency = bllBase.Int32(dtOtherChar.Rows[72][5]),
                });
            }


            return lst;
        }

        /// <summary>
        /// Converts the NSDX setup table into zero or one settings object by reading column 5 of
        /// rows 0 to 44, so a non-empty table needs at least 45 rows. Its row layout differs from
        /// the general one from row 2 onward: row 2 is the trade number here but the order time
        /// there.
        /// </summary>
        List<Model.PrePrintedCommonContractNCDEXSC> _dtSetupContractToNCDEXSCList(DataTable dtOtherChar)
        {
            List<Model.PrePrintedCommonContractNCDEXSC> lst = new List<Model.PrePrintedCommonContractNCDEXSC>();


            // Only the presence of rows is tested, so any non-empty table is read as far as row
            // 44.
            if (dtOtherChar.Rows.Count > 0)
            {
                lst.Add(new Model.PrePrintedCommonContractNCDEXSC
                {
                    nLengthOfContract = bllBase.Int32(dtOtherChar.Rows[0][5]),
                    nColOrdNo = bllBase.Int32(dtOtherChar.Rows[1][5]),
                    nColNoTradeNo = bllBase.Int32(dtOtherChar.Rows[2][5]),
                    nColNoTradeTime = bllBase.Int32(dtOtherChar.Rows[3][5]),
                    nColNoBuyQuantity = bllBase.Int32(dtOtherChar.Rows[4][5]),

                    nColNoPurchaseRate = bllBase.Int32(dtOtherChar.Rows[5][5]),
                    nColNoPurchValue = bllBase.Int32(dtOtherChar.Rows[6][5]),
                    nColNoBuyBrokerage = bllBase.Int32(dtOtherChar.Rows[7][5]),
                    nColNoAmount = bllBase.Int32(dtOtherChar.Rows[8][5]),
                    nColNoSellQuantity = bllBase.Int32(dtOtherChar.Rows[9][5]),

                    nColNoOfSecurity = bllBase.Int32(dtOtherChar.Rows[10][5]),
                    nColNoSaleRate = bllBase.Int32(dtOtherChar.Rows[11][5]),
                    nColNoBuySell = bllBase.Int32(dtOtherChar.Rows[12][5]),
                    nColNoSaleBrok = bllBase.Int32(dtOtherChar.Rows[13][5]),
                    nColNoSaleAmt = bllBase.Int32(dtOtherChar.Rows[14][5]),

                    nTopLinesLeft = bllBase.Int32(dtOtherChar.Rows[15][5]),
                    nLinesAfterBillHeader = bllBase.Int32(dtOtherChar.Rows[16][5]),
                    nPageBreakLineNo = bllBase.Int32(dtOtherChar.Rows[17][5]),
                    nPositionofContractNo = bllBase.Int32(dtOtherChar.Rows[18][5]),
                    nPositionofContractDt = bllBase.Int32(dtOtherChar.Rows[19][5]),

                    nColNoofContractNo = bllBase.Int32(dtOtherChar.Rows[20][5]),
                    nColNoofContractDt = bllBase.Int32(dtOtherChar.Rows[21][5]),
                    nLinesLeftYesNo = bllBase.Int32(dtOtherChar.Rows[22][5]),
                    nSepServiceTaxCol = bllBase.Int32(dtOtherChar.Rows[23][5]),
                    cConsentNotePrinted = bllBase.String(dtOtherChar.Rows[24][5]),

                    nLinesConsentNote = bllBase.Int32(dtOtherChar.Rows[25][5]),
                    nColNoMessersBeginAt = bllBase.Int32(dtOtherChar.Rows[26][5]),
                    nColNoAddressBeginAt = bllBase.Int32(dtOtherChar.Rows[27][5]),
                    cPrintEntireOrdNo = bllBase.String(dtOtherChar.Rows[28][5]),
                    cPrintEntireTradeNo = bllBase.String(dtOtherChar.Rows[29][5]),

                    cPrintBFDetailsContract = bllBase.String(dtOtherChar.Rows[30][5]),
                    cPrintClientNameCondense = bllBase.String(dtOtherChar.Rows[31][5]),
                    cConsentNoteHorizontalManner = bllBase.String(dtOtherChar.Rows[32][5]),
                    cPrintNetRateInsteadServiceTax = bllBase.String(dtOtherChar.Rows[33][5]),
                    cPrintFullAmtinBrokCol = bllBase.String(dtOtherChar.Rows[34][5]),

                    cPlusMinusColRightSide = bllBase.String(dtOtherChar.Rows[35][5]),
                    cPrintTerminalCodeContract = bllBase.String(dtOtherChar.Rows[36][5]),
                    cSpecifyBrokTurnPrinted = bllBase.String(dtOtherChar.Rows[37][5]),
                    cSpecifyTaxShouldbePrinted = bllBase.String(dtOtherChar.Rows[38][5]),
                    cPrintFirmAddressonTop = bllBase.String(dtOtherChar.Rows[39][5]),

                    nSpecifyColNoAddPrinted = bllBase.Int32(dtOtherChar.Rows[40][5]),
                    cSpecifyDoubleSidedContract = bllBase.String(dtOtherChar.Rows[41][5]),
                    nColumnNoKindSecurity = bllBase.Int32(dtOtherChar.Rows[42][5]),
                    cSpecifyCompGenStatPrinted = bllBase.String(dtOtherChar.Rows[43][5]),
                    nColumnNoofSTT = bllBase.Int32(dtOtherChar.Rows[44][5])

                });

            }


            return lst;
        }

        /// <summary>
        /// Converts the MCX setup table into zero or one settings object; its row-to-property
        /// layout for rows 0 to 44 matches the NSDX converter one for one, so a change to the row
        /// order of either setup would have to be made in both.
        /// </summary>
        List<Model.PrePrintedCommonContractMCXSC> _dtSetupContractToMCXSCList(DataTable dtOtherChar)
        {
            List<Model.PrePrintedCommonContractMCXSC> lst = new List<Model.PrePrintedCommonContractMCXSC>();


            // An empty table returns an empty list.
            if (dtOtherChar.Rows.Count > 0)
            {
                lst.Add(new Model.PrePrintedCommonContractMCXSC
                {
                    nLengthOfContract = bllBase.Int32(dtOtherChar.Rows[0][5]),
                    nColOrdNo = bllBase.Int32(dtOtherChar.Rows[1][5]),
                    nColNoTradeNo = bllBase.Int32(dtOtherChar.Rows[2][5]),
                    nColNoTradeTime = bllBase.Int32(dtOtherChar.Rows[3][5]),
                    nColNoBuyQuantity = bllBase.Int32(dtOtherChar.Rows[4][5]),

                    nColNoPurchaseRate = bllBase.Int32(dtOtherChar.Rows[5][5]),
                    nColNoPurchValue = bllBase.Int32(dtOtherChar.Rows[6][5]),
                    nColNoBuyBrokerage = bllBase.Int32(dtOtherChar.Rows[7][5]),
                    nColNoAmount = bllBase.Int32(dtOtherChar.Rows[8][5]),
                    nColNoSellQuantity = bllBase.Int32(dtOtherChar.Rows[9][5]),

                    nColNoOfSecurity = bllBase.Int32(dtOtherChar.Rows[10][5]),
                    nColNoSaleRate = bllBase.Int32(dtOtherChar.Rows[11][5]),
                    nColNoBuySell = bllBase.Int32(dtOtherChar.Rows[12][5]),
                    nColNoSaleBrok = bllBase.Int32(dtOtherChar.Rows[13][5]),
                    nColNoSaleAmt = bllBase.Int32(dtOtherChar.Rows[14][5]),

                    nTopLinesLeft = bllBase.Int32(dtOtherChar.Rows[15][5]),
                    nLinesAfterBillHeader = bllBase.Int32(dtOtherChar.Rows[16][5]),
                    nPageBreakLineNo = bllBase.Int32(dtOtherChar.Rows[17][5]),
                    nPositionofContractNo = bllBase.Int32(dtOtherChar.Rows[18][5]),
                    nPositionofContractDt = bllBase.Int32(dtOtherChar.Rows[19][5]),

                    nColNoofContractNo = bllBase.Int32(dtOtherChar.Rows[20][5]),
                    nColNoofContractDt = bllBase.Int32(dtOtherChar.Rows[21][5]),
                    nLinesLeftYesNo = bllBase.Int32(dtOtherChar.Rows[22][5]),
                    nSepServiceTaxCol = bllBase.Int32(dtOtherChar.Rows[23][5]),
                    cConsentNotePrinted = bllBase.String(dtOtherChar.Rows[24][5]),

                    nLinesConsentNote = bllBase.Int32(dtOtherChar.Rows[25][5]),
                    nColNoMessersBeginAt = bllBase.Int32(dtOtherChar.Rows[26][5]),
                    nColNoAddressBeginAt = bllBase.Int32(dtOtherChar.Rows[27][5]),
                    cPrintEntireOrdNo = bllBase.String(dtOtherChar.Rows[28][5]),
                    cPrintEntireTradeNo = bllBase.String(dtOtherChar.Rows[29][5]),

                    cPrintBFDetailsContract = bllBase.String(dtOtherChar.Rows[30][5]),
                    cPrintClientNameCondense = bllBase.String(dtOtherChar.Rows[31][5]),
                    cConsentNoteHorizontalManner = bllBase.String(dtOtherChar.Rows[32][5]),
                    cPrintNetRateInsteadServiceTax = bllBase.String(dtOtherChar.Rows[33][5]),
                    cPrintFullAmtinBrokCol = bllBase.String(dtOtherChar.Rows[34][5]),

                    cPlusMinusColRightSide = bllBase.String(dtOtherChar.Rows[35][5]),
                    cPrintTerminalCodeContract = bllBase.String(dtOtherChar.Rows[36][5]),
                    cSpecifyBrokTurnPrinted = bllBase.String(dtOtherChar.Rows[37][5]),
                    cSpecifyTaxShouldbePrinted = bllBase.String(dtOtherChar.Rows[38][5]),
                    cPrintFirmAddressonTop = bllBase.String(dtOtherChar.Rows[39][5]),

                    nSpecifyColNoAddPrinted = bllBase.Int32(dtOtherChar.Rows[40][5]),
                    cSpecifyDoubleSidedContract = bllBase.String(dtOtherChar.Rows[41][5]),
                    nColumnNoKindSecurity = bllBase.Int32(dtOtherChar.Rows[42][5]),
                    cSpecifyCompGenStatPrinted = bllBase.String(dtOtherChar.Rows[43][5]),
                    nColumnNoofSTT= bllBase.Int32(dtOtherChar.Rows[44][5])

                });

            }


            return lst;
        }
        #endregion get Methods

        #region Fill Methods
        /// <summary>
        /// Builds one object per row, in row order, holding only the exchange code. DataTable
        /// column lookup by name ignores case when names are unique, so "exch_code" matches the
        /// Exch_Code column used for sorting; a table without that column throws.
        /// </summary>
        public static List<Model.PrePrintedCommonContractSC> FillgetExchangemaster(DataTable vDataTable)
        {
            List<Model.PrePrintedCommonContractSC> vList = null;
            try
            {
                // The lambda runs for every row during ToList, so the list is complete when
                // returned; zero rows give an empty list.
                vList = vDataTable.Rows.Cast<DataRow>().Select(vDataRow =>
                    new Model.PrePrintedCommonContractSC()
                    {
                        cExchCode = bllBase.String(vDataRow["exch_code"]),
                    }).ToList();
            }
            finally
            {
            };

            return vList;
        }

        /// <summary>
        /// Maps each branch row to an object with six text fields. Each column is tested with
        /// Columns.Contains first, so a table that has only branch_cd and Branch_name still maps,
        /// with the four cro and czo fields set to "".
        /// </summary>
        public static List<Model.PrePrintedCommonContractSC> FillGetBranchMasterSC(DataTable vDataTable)
        {
            List<Model.PrePrintedCommonContractSC> vList = null;
            try
            {
                // Columns.Contains is checked against the table for every row; the result is the
                // same for all rows of one table.
                vList = vDataTable.Rows.Cast<DataRow>().Select(vDataRow =>
                    new Model.PrePrintedCommonContractSC()
                    {
                        BRANCHCODE = vDataTable.Columns.Contains("branch_cd") ? bllBase.String(vDataRow["branch_cd"]) : "",
                        BRANCHNAME = vDataTable.Columns.Contains("Branch_name") ? bllBase.String(vDataRow["Branch_name"]) : "",
                        CROCODE = vDataTable.Columns.Contains("cro_code") ? bllBase.String(vDataRow["cro_code"]) : "",
                        CRONAME = vDataTable.Columns.Contains("cro_Name") ? bllBase.String(vDataRow["cro_Name"]) : "",
                        CZOCODE = vDataTable.Columns.Contains("czo_code") ? bllBase.String(vDataRow["czo_code"]) : "",
                        CZONAME = vDataTable.Columns.Contains("czo_name") ? bllBase.String(vDataRow["czo_name"]) : "",
                    }).ToList();
            }
            finally
            {
            };

            return vList;
        }

        /// <summary>
        /// Same mapping as FillGetBranchMasterSC into the NCDEX model: six text fields, each set to
        /// "" when its column is absent.
        /// </summary>
        public static List<Model.PrePrintedCommonContractNCDEXSC> FillGetBranchMasterNSDXSC(DataTable vDataTable)
        {
            List<Model.PrePrintedCommonContractNCDEXSC> vList = null;
            try
            {
                vList = vDataTable.Rows.Cast<DataRow>().Select(vDataRow =>
                    new Model.PrePrintedCommonContractNCDEXSC()
                    {
                        BRANCHCODE = vDataTable.Columns.Contains("branch_cd") ? bllBase.String(vDataRow["branch_cd"]) : "",
                        BRANCHNAME = vDataTable.Columns.Contains("Branch_name") ? bllBase.String(vDataRow["Branch_name"]) : "",
                        CROCODE = vDataTable.Columns.Contains("cro_code") ? bllBase.String(vDataRow["cro_code"]) : "",
                        CRONAME = vDataTable.Columns.Contains("cro_Name") ? bllBase.String(vDataRow["cro_Name"]) : "",
                        CZOCODE = vDataTable.Columns.Contains("czo_code") ? bllBase.String(vDataRow["czo_code"]) : "",
                        CZONAME = vDataTable.Columns.Contains("czo_name") ? bllBase.String(vDataRow["czo_name"]) : "",

                    }).ToList();
            }
            finally
            {
            };

            return vList;
        }

        /// <summary>
        /// Same mapping as FillGetBranchMasterSC into the MCX model: six text fields, each set to
        /// "" when its column is absent.
        /// </summary>
        public static List<Model.PrePrintedCommonContractMCXSC> FillGetBranchMasterMCXSC(DataTable vDataTable)
        {
            List<Model.PrePrintedCommonContractMCXSC> vList = null;
            try
            {
                vList = vDataTable.Rows.Cast<DataRow>().Select(vDataRow =>
                    new Model.PrePrintedCommonContractMCXSC()
                    {
                        BRANCHCODE = vDataTable.Columns.Contains("branch_cd") ? bllBase.String(vDataRow["branch_cd"]) : "",
                        BRANCHNAME = vDataTable.Columns.Contains("Branch_name") ? bllBase.String(vDataRow["Branch_name"]) : "",
                        CROCODE = vDataTable.Columns.Contains("cro_code") ? bllBase.String(vDataRow["cro_code"]) : "",
                        CRONAME = vDataTable.Columns.Contains("cro_Name") ? bllBase.String(vDataRow["cro_Name"]) : "",
                        CZOCODE = vDataTable.Columns.Contains("czo_code") ? bllBase.String(vDataRow["czo_code"]) : "",
                        CZONAME = vDataTable.Columns.Contains("czo_name") ? bllBase.String(vDataRow["czo_name"]) : "",
                    }).ToList();
            }
            finally
            {
            };

            return vList;
        }
        #endregion Fill Methods

    }
}
