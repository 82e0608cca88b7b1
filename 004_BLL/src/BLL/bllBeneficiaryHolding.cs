/*
 * Builds beneficiary holding, stock ageing, master-list and instruction payloads for one user.
 * Each public method asks a data-access class (dalLDClassLibrary, dalBeneficiaryHolding or
 * dalISINMaster) for a DataTable or DataSet, maps the rows into model lists and hands the lists to
 * Compressor or ServerZip, returning the resulting clsZipFile. Several results bundle more than
 * one list: each list is serialized with Compressor.ExeByte and the parts are joined with
 * Compressor.AddCollection, so the caller must read them back in the same positional order. The
 * user given to the constructor is passed to every data-access and report object created, so it is
 * needed before any method runs. Text reports go through DOS print classes that write a named
 * output file, which is then zipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using DAL;
using Model;
using System.Security.Cryptography;

namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        /// <summary>
        /// Backing field for CurrentUser; the attribute hides it from the debugger's variable
        /// windows, so inspect CurrentUser instead.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser currentUserValue;
        /// <summary>
        /// Static, so one DataSet is shared by every instance and every user rather than held per
        /// request.
        /// </summary>
        public static System.Data.DataSet DataPreview;
        /// <summary>
        /// Set once in the constructor from the web config and not changed afterwards by the code
        /// here.
        /// </summary>
        bool compactOutput = false;
        List<clsZipFile> zipFiles = new List<clsZipFile>();

        string statusMessage = string.Empty;

        public bllBeneficiaryHolding(Model.modUser vCurrentUser)
        {
            CurrentUser = vCurrentUser;

            // Only the exact string "true" turns this on; "True", an empty value or anything else
            // leaves it false.
            compactOutput = bllBase.WebConfigVal(CurrentUser, enumWebCongifKeys.IsDematEnvision.ToString()) == "true" ? true : false;
        }

        #region Common Properties
        public Model.modUser CurrentUser
        {
            get { return currentUserValue; }
            set { currentUserValue = value; }
        }
        #endregion
        #region Events
        /// <summary>
        /// Signature for progress callbacks that receive a status text.
        /// </summary>
        public delegate void FileUploadStatus(string statusMessage);
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private FileUploadStatus fileUploadProgressHandler;
        /// <summary>
        /// Custom accessors keep concurrent subscribe and unsubscribe calls from losing each
        /// other's handlers. Each pass builds a new delegate from a snapshot and stores it only if
        /// the field still holds that snapshot; otherwise the pass repeats with the newer value.
        /// </summary>
        public event FileUploadStatus FileUploadProgress
        {
            add
            {
                FileUploadStatus FileUploadProgressEvent_ = this.fileUploadProgressHandler;
                FileUploadStatus FileUploadProgressEvent__;
                do
                {
                    FileUploadProgressEvent__ = FileUploadProgressEvent_;
                    // Combining with a null snapshot yields just the new handler, so the first
                    // subscriber needs no special case.
                    FileUploadStatus value2 = (FileUploadStatus)Delegate.Combine(FileUploadProgressEvent__, value);
                    // CompareExchange returns the value that was in the field; if it differs from
                    // the snapshot, another thread changed it in between and the loop retries.
                    FileUploadProgressEvent_ = System.Threading.Interlocked.CompareExchange(ref this.fileUploadProgressHandler, value2, FileUploadProgressEvent__);
                }
                while (FileUploadProgressEvent_ != FileUploadProgressEvent__);
            }
            remove
            {
                bllBeneficiaryHolding.FileUploadStatus FileUploadProgressEvent_ = this.fileUploadProgressHandler;
                bllBeneficiaryHolding.FileUploadStatus FileUploadProgressEvent__;
                do
                {
                    FileUploadProgressEvent__ = FileUploadProgressEvent_;
                    // Delegate.Remove takes off the last matching handler; removing one that is
                    // not subscribed leaves the list unchanged, and removing the only handler
                    // leaves null.
                    bllBeneficiaryHolding.FileUploadStatus value2 = (bllBeneficiaryHolding.FileUploadStatus)Delegate.Remove(FileUploadProgressEvent__, value);
                    FileUploadProgressEvent_ = System.Threading.Interlocked.CompareExchange<bllBeneficiaryHolding.FileUploadStatus>(ref this.fileUploadProgressHandler, value2, FileUploadProgressEvent__);
                }
                while (FileUploadProgressEvent_ != FileUploadProgressEvent__);
            }
        }
        #endregion

        /// <summary>
        /// The two getbenid options read the firm's WebSiteConfig rows, and every other option
        /// reads the beneficiary master. Both tables go through the same mapper and are returned as
        /// a GetBenMaster list.
        /// </summary>
        public clsZipFile getBenid(string tcOption)
        {
            System.Data.DataTable dtloaddata = new System.Data.DataTable();

            if (tcOption == enumOptioName.getbenid_heading || tcOption == enumOptioName.getbenid)
            {
                // Prepends the database server's current date as SysDate and appends the user's
                // firm number. For example, firm 5 with the heading option gives "... where
                // FirmNumber = 5 and WebSiteFlag= 'T' ".
                string tcpriamrykey = "Select getdate() SysDate,* from WebSiteConfig where FirmNumber = " + CurrentUser.FirmNumber + "";

                if (tcOption == enumOptioName.getbenid_heading)
                    tcpriamrykey = tcpriamrykey + " and WebSiteFlag= 'T' ";

                dtloaddata = new dalLDClassLibrary(CurrentUser).LD_DataTable(tcpriamrykey, true);
            }
            else
            {
                dtloaddata = new dalLDClassLibrary(CurrentUser).getBenMaster(1);
            }

            List<GetBenMaster> objclist = ToBenMasterList(dtloaddata);
            return Compressor.Execute<List<GetBenMaster>>(objclist);
        }

        private static List<GetBenMaster> ToBenMasterList(System.Data.DataTable benMasterTable)
        {
            // The beneficiary master's mapper converts each row in table order, so the returned
            // list keeps the query's ordering.
            return bllCommon.FillGetBenMasterSC(benMasterTable);
        }

        /// <summary>
        /// Returns branch, zonal and region lists in that fixed order. Data is loaded only when the
        /// criteria is empty or "All". For any other criteria all three slots hold empty lists, and
        /// the same container shape is still returned.
        /// </summary>
        public clsZipFile GetMasterDetails(string selectionCriteria, string vOptionName = "")
        {
            System.Data.DataTable dtDetails = null;

            int exchangeEditable = 1;
            int leitemno = 0;

            List<GetBranchMaster> vDataList_Branch = new List<GetBranchMaster>();
            List<GetZonalMaster> vDataList_Zonal = new List<GetZonalMaster>();
            List<modZonalMaster> vlistzonalmaster = new List<modZonalMaster>();
            List<modZonalMaster> listzonalmaster = new List<modZonalMaster>();
            List<GetRegionMaster> vDataList_Region = new List<GetRegionMaster>();
            List<ListContainer> listcontainer = new List<ListContainer>();
            

            if (selectionCriteria == "" || selectionCriteria == "All")
            {
                dtDetails = new dalLDClassLibrary(CurrentUser).GetBranchMaster(exchangeEditable, leitemno, "", "", "", "All");


                vDataList_Branch = bllCommon.FillGetBranchMasterSC(dtDetails);

                // dtDetails is reused, so the zonal table must be mapped before the region query
                // below overwrites the variable.
                dtDetails = new dalLDClassLibrary(CurrentUser).GetZonalMaster(exchangeEditable, leitemno, "", "", "");

                vDataList_Zonal = bllCommon.FillGetZonalMasterSC(dtDetails);

                // The four demat and holding options need the zonal rows as modZonalMaster built
                // by FillZonalMaster4Demat rather than the GetZonalMaster list.
                if (vOptionName == enumBLLMethods.GetMasterDetailsDemat.ToString() || vOptionName == enumBLLMethods.GetMasterDetailsBrowDemat.ToString() ||
                    vOptionName == enumBLLMethods.GetMasterDetailsForHolding.ToString() || vOptionName == enumBLLMethods.GetMasterDetailsDematNSDL.ToString())

                    listzonalmaster = FillZonalMaster4Demat(dtDetails);


                if (vOptionName == enumBLLMethods.GetMasterDetailsForISR.ToString())

                    vlistzonalmaster = ToZonalMasterList(dtDetails);


                // Unlike the branch and zonal queries, the region query passes 2 as its first
                // argument instead of exchangeEditable.
                dtDetails = new dalLDClassLibrary(CurrentUser).GetRegionmaster(2, leitemno, "", "", "");

                vDataList_Region = bllCommon.FillGetRegionMasterSC(dtDetails);
            }

            // The second slot's element type depends on the option name: modZonalMaster for the
            // demat, holding and ISR options, and GetZonalMaster otherwise. The caller must
            // deserialize that slot with the type matching the option it sent.
            if (vOptionName == enumBLLMethods.GetMasterDetailsDemat.ToString() || vOptionName == enumBLLMethods.GetMasterDetailsBrowDemat.ToString() ||
                vOptionName == enumBLLMethods.GetMasterDetailsForHolding.ToString() || vOptionName == enumBLLMethods.GetMasterDetailsDematNSDL.ToString())

                listcontainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<GetBranchMaster>>(vDataList_Branch), Compressor.ExeByte<List<modZonalMaster>>(listzonalmaster), Compressor.ExeByte<List<GetRegionMaster>>(vDataList_Region) });


            else if (vOptionName == enumBLLMethods.GetMasterDetailsForISR.ToString())

                listcontainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<GetBranchMaster>>(vDataList_Branch), Compressor.ExeByte<List<modZonalMaster>>(vlistzonalmaster), Compressor.ExeByte<List<GetRegionMaster>>(vDataList_Region) });

            else

                listcontainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<GetBranchMaster>>(vDataList_Branch), Compressor.ExeByte<List<GetZonalMaster>>(vDataList_Zonal), Compressor.ExeByte<List<GetRegionMaster>>(vDataList_Region) });


            return Compressor.Execute<List<ListContainer>>(listcontainer);
        }

        /// <summary>
        /// Gives the mapper the table and then reads rows back through the mapper's own reference,
        /// producing one modZonalMaster per row in row order.
        /// </summary>
        private static List<modZonalMaster> ToZonalMasterList(System.Data.DataTable zonalTable)
        {
            ZonalMasterRowMapper mapper = new ZonalMasterRowMapper();
            mapper.ZonalTable = zonalTable;

            return mapper.ZonalTable.Rows.Cast<System.Data.DataRow>().Select(r => mapper.ToZonalMaster(r)).ToList();
        }

        /// <summary>
        /// The two getBenholding options pass tcopt on to the data layer's extended overload, and
        /// any other option uses the overload without it. The mapped rows are cut into 50,000-item
        /// chunks and serialized before being wrapped.
        /// </summary>
        public clsZipFile getBenHolding(Int32 tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, Int32 tnEntirebranch, string tcBranchfilter, Int32 tnEntireregion, string tcRegionfilter, Int32 tnEntirezone, string tcZonefilter, DateTime tdMarketdate, string tcopt)
        {
            System.Data.DataTable dtDetails = new System.Data.DataTable();

            if (tcopt == enumOptioName.getBenholding || tcopt == enumOptioName.getBenholding_Web)
                dtDetails = new DAL.dalBeneficiaryHolding(CurrentUser).GetBeneficiaryholding(tnEntireexchange, tcExchange, tdTransactiondate, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate, tcopt);
            else
                dtDetails = new DAL.dalBeneficiaryHolding(CurrentUser).GetBeneficiaryholding(tnEntireexchange, tcExchange, tdTransactiondate, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate);

            List<BeneficiaryholdingSC> vdataList = ToBeneficiaryHoldingList(dtDetails);

            List<List<BeneficiaryholdingSC>> chunks = Compressor.SplitIntoChunks<BeneficiaryholdingSC>(vdataList, 50000);
            List<clsZipFile> chunkFiles = Compressor.SerializeLargeData<List<BeneficiaryholdingSC>>(ref chunks);

            // The list of clsZipFile built from the chunks is itself wrapped by Execute, so the
            // caller must unpack the outer file and then each inner one.
            return Compressor.Execute<List<clsZipFile>>(chunkFiles);
        }

        /// <summary>
        /// Maps each holding row through BeneficiaryHoldingRowMapper, which reads from the table
        /// assigned to it.
        /// </summary>
        private static List<BeneficiaryholdingSC> ToBeneficiaryHoldingList(System.Data.DataTable holdingTable)
        {
            BeneficiaryHoldingRowMapper mapper = new BeneficiaryHoldingRowMapper();
            mapper.Table = holdingTable;

            return mapper.Table.Rows.Cast<System.Data.DataRow>().Select(r => mapper.ToBeneficiaryHolding(r)).ToList();
        }

        /// <summary>
        /// Always uses the overload without an option name, prints the rows with the ledger report
        /// class and zips the text file it produces. The exchange flag and branch code on the
        /// report are fixed to 0 and empty, whatever the inputs; the filters take effect only
        /// through the query.
        /// </summary>
        public clsZipFile getBenholdingDosfile(Int32 tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType, string tcBendpcodefilter, Int32 tnEntirebranch, string tcBranchfilter, Int32 tnEntireregion, string tcRegionfilter, Int32 tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            DataTable dtDetails = null;

            dtDetails = new DAL.dalBeneficiaryHolding(CurrentUser).GetBeneficiaryholding(tnEntireexchange, tcExchange, tdTransactiondate, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate);

            BLL.DosReports.dosBeneficiaryholding.Ledger objDosPrint = new BLL.DosReports.dosBeneficiaryholding.Ledger(CurrentUser);
            objDosPrint.tcReportselect = p_OutputType;
            // GetFileName drops any directory part and the extension is always appended, so
            // "reports\hold" becomes "hold.TXT" and "hold.txt" becomes "hold.txt.TXT".
            objDosPrint.tcOutputfile = System.IO.Path.GetFileName(tcFileName) + ".TXT";
            objDosPrint.tnTotcopies = tnCopies;
            objDosPrint.tnEntireexchange = 0;
            objDosPrint.tcBranchcode = string.Empty;
            objDosPrint.tcBendpcode = tcBendpcodefilter;
            objDosPrint.tcExchangecode = tcExchange;
            objDosPrint.gcFinancialyear = CurrentUser.FinancialYear;
            objDosPrint.gcFirmname = CurrentUser.CompanyName;
            objDosPrint.dtUptoDate = tdTransactiondate;
            objDosPrint.PrintBody(dtDetails);

            // The zipper receives the same bare file name that PrintBody was given as its output
            // file.
            return ServerZip.fnZipData(objDosPrint.tcOutputfile);
        }

        /// <summary>
        /// Only the first table of the exchange DataSet is used; the arguments 0 and 2 are passed
        /// straight to the data layer.
        /// </summary>
        public clsZipFile GetExchange()
        {
            dalLDClassLibrary objdalLDClassLibrary = new dalLDClassLibrary(CurrentUser);
            DataSet dtDetails = objdalLDClassLibrary.GetExchangeDetails(0, 2);
            List<ExchwithFirm> vdataList = FillExch(dtDetails.Tables[0]);
            return Compressor.Execute<List<ExchwithFirm>>(vdataList);
        }

        /// <summary>
        /// Maps Exc_Code, Firm_Number and Firm_Name per row. A DBNull firm number makes
        /// Convert.ToInt64 throw, while null codes or names become empty strings.
        /// </summary>
        public static List<ExchwithFirm> FillExch(System.Data.DataTable vDataTable)
        {
            List<ExchwithFirm> vDataList = null;

            try
            {
                vDataList = vDataTable.Rows.Cast<System.Data.DataRow>().Select(r => new ExchwithFirm()
                {
                    Exchcode = Convert.ToString(r["Exc_Code"]),
                    Firmnumber = Convert.ToInt64(r["Firm_Number"]),
                    Firmname = Convert.ToString(r["Firm_Name"])
                }).ToList();
            }
            finally
            {

            }
            return vDataList;

        }

        /// <summary>
        /// The filter is split on "#~#". With more than one part, only the first part is queried
        /// and the result goes out as an XML file. For example, "B1#~#X" queries "B1" and takes the
        /// XML path, while "B1" alone takes the mapped-list path. A null filter throws at Split.
        /// </summary>
        public clsZipFile getStockAgeing(Int32 tnEntireexchange, string tcExchange, DateTime tdHoldingdate, string tcBeneficiaryfilter, Int32 tnEntirebranch, string tcBranchfilter, Int32 tnEntireregion, string tcRegionfilter, Int32 tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            string[] tsbeneficiaryfilter = tcBeneficiaryfilter.Split(new String[] { "#~#" }, StringSplitOptions.None);
            string tstempbeneficiaryfilter = tcBeneficiaryfilter;
            if (tsbeneficiaryfilter != null && tsbeneficiaryfilter.Length > 1)
                tstempbeneficiaryfilter = tsbeneficiaryfilter[0];

            System.Data.DataTable dtDetails = new DAL.dalBeneficiaryHolding(this.CurrentUser).getStockAgeing(tnEntireexchange, tcExchange, tdHoldingdate, tstempbeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate);


            if (tsbeneficiaryfilter != null && tsbeneficiaryfilter.Length > 1)
            {
                string fileReport = "";

                // A fresh GUID names the XML file, so concurrent calls write to different files.
                fileReport = System.Guid.NewGuid().ToString();
                // DefaultView.ToTable copies the rows as the default view presents them before
                // they are written.
                XmlFileWriter.DataTableToXml(dtDetails.DefaultView.ToTable(), fileReport,true);
                return ServerZip.fnZipData(fileReport);
            }
            else
            {
            // This path goes through FillAgeing, so rows whose left quantity is not positive are
            // dropped here but kept in the XML path above.
            List<BeneficiaryholdingSC> vdataList = FillAgeing(dtDetails);
            return Compressor.Execute<List<BeneficiaryholdingSC>>(vdataList);
            }
        }

        /// <summary>
        /// Only the clients-list option runs a query: IsClientOrCompany chooses between the client
        /// list and the ISIN company list, and both are mapped to SearchCompany. For any other
        /// option the list stays null and is still serialized as the single slot of the container.
        /// </summary>
        public clsZipFile GetStockAgeingRangeUDS(int tnAngleselection, string tcMainstring, string tcSubstring, string tcOrdercriteria, bool IsClientOrCompany, string tcOptionName)
        {
            try
            {
                System.Data.DataTable dtDetails = new System.Data.DataTable();
                List<ListContainer> listcontainer = new List<ListContainer>();
                List<SearchCompany> objclistCompany = null;

                if (tcOptionName == enumOptioName.GetStockAgeingClientsList)
                {
                    // The list starts at serial number 0 with an empty order string.
                    int StartSrNo = 0;
                    string tcOrderString = string.Empty;

                    if (IsClientOrCompany)
                        dtDetails = new dalLDClassLibrary(CurrentUser).getClientlisttable(tnAngleselection, StartSrNo, tcOrderString, tcOrdercriteria,
                            tcMainstring, tcSubstring, "All", "");

                    else
                        dtDetails = new dalISINMaster(CurrentUser).getcompanylisttable(tnAngleselection, StartSrNo, tcOrderString, tcOrdercriteria,
                            tcMainstring, tcSubstring);

                    objclistCompany = ToSearchCompanyList(dtDetails);
                }
                listcontainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<SearchCompany>>(objclistCompany)});
                
                return Compressor.Execute<List<ListContainer>>(listcontainer);
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// Builds one SearchCompany per row through a mapper that holds the table, keeping row
        /// order.
        /// </summary>
        private List<SearchCompany> ToSearchCompanyList(System.Data.DataTable companyTable)
        {
            SearchCompanyRowMapper mapper = new SearchCompanyRowMapper();
            mapper.Table = companyTable;

            return mapper.Table.Rows.Cast<System.Data.DataRow>().Select(r => mapper.ToSearchCompany(r)).ToList();
        }

        /// <summary>
        /// Reads columns by their report captions, such as "H-Stk Qty" and "Age Days". It keeps
        /// only rows whose "H-Stk Lef" value is above zero, so zero and negative balances are
        /// dropped.
        /// </summary>
        public static List<BeneficiaryholdingSC> FillAgeing(System.Data.DataTable vDataTable)
        {
            List<BeneficiaryholdingSC> vDataList = null;

            try
            {
                // Every row is converted before the Where filter runs, so a DBNull in a decimal,
                // date, boolean or integer column throws even for a row that would be filtered
                // out. Null string columns become empty strings.
                vDataList = vDataTable.Rows.Cast<System.Data.DataRow>().Select(r => new BeneficiaryholdingSC()
                {
                    Idx = Convert.ToInt64(r["Idx"]),
                    Userid = Convert.ToString(r["Userid"]),
                    Hstkqty = Convert.ToDecimal(r["H-Stk Qty"]),
                    Credit_Debit = Convert.ToString(r["Credit_Debit"]),
                    Hstklef = Convert.ToDecimal(r["H-Stk Lef"]),
                    Trncd = Convert.ToString(r["Trn Cd"]),
                    Ttype = Convert.ToString(r["T Type"]),
                    Userbr = Convert.ToString(r["User Br"]),
                    Tr = Convert.ToString(r["T.R."]),
                    Flog = Convert.ToBoolean(r["Flog"]),
                    Flog1 = Convert.ToBoolean(r["Flog1"]),
                    Exctype = Convert.ToString(r["Exc Type"]),
                    Txdate = Convert.ToString(r["Tx Date"]),
                    Scripcode = Convert.ToString(r["Script Code"]),
                    Segmentflag = Convert.ToString(r["Segment Flag"]),
                    Pbkno = Convert.ToString(r["Pbk No"]),
                    Bendpid = Convert.ToString(r["BenDPId"]),
                    BenId = Convert.ToString(r["Ben Id"]),
                    BenName = Convert.ToString(r["Ben Name"]),
                    PanNo1 = Convert.ToString(r["PAN1"]),
                    Bw = Convert.ToString(r["BW"]),
                    Txndate = Convert.ToDateTime(r["TXN Date"]),
                    Asondate = Convert.ToDateTime(r["AS ON Date"]),
                    Agedays = Convert.ToInt64(r["Age Days"]),
                    AccountGroup = Convert.ToString(r["Account Group"]),
                    AgeCategory = Convert.ToString(r["Age Category"]),
                    Total = Convert.ToDecimal(r["Total"]),
                    Totalrange = Convert.ToDecimal(r["Total Range"]),
                    GripCode = Convert.ToInt64(r["Grip Code"]),
                    Address1 = Convert.ToString(r["ADDRESS1"]),
                    Address2 = Convert.ToString(r["ADDRESS2"]),
                    Address3 = Convert.ToString(r["ADDRESS3"]),
                    City = Convert.ToString(r["CITY"]),
                    State = Convert.ToString(r["STATE"]),
                    Country = Convert.ToString(r["COUNTRY"]),
                    Pin = Convert.ToString(r["PIN"]),
                    DPid = Convert.ToString(r["DP_ID"]),
                    Branchcode = Convert.ToString(r["Branch_Code"]),
                    PanNo2 = Convert.ToString(r["PAN2"]),
                    Phone1 = Convert.ToString(r["PHONE1"]),
                    Email = Convert.ToString(r["EMAIL"])
                }).Where(r=>r.Hstklef > 0).ToList();

            }
            finally
            {

            }
            return vDataList;

        }

        /// <summary>
        /// Unlike getStockAgeing, this passes the whole filter to the query without splitting it on
        /// "#~#". It then applies FillAgeing's positive-balance filter and prints the result with
        /// the demat ageing report.
        /// </summary>
        public clsZipFile getStockAgeingDosfile(Int32 tnEntireexchange, string tcExchange, DateTime tdHoldingdate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType, string tcBendpcodefilter, bool RunDate, bool RunTime, Int32 tnEntirebranch, string tcBranchfilter, Int32 tnEntireregion, string tcRegionfilter, Int32 tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            System.Data.DataTable dtDetails = new DAL.dalBeneficiaryHolding(CurrentUser).getStockAgeing(tnEntireexchange, tcExchange, tdHoldingdate, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate);

            List<BeneficiaryholdingSC> vdataList = FillAgeing(dtDetails);

            BLL.DosReports.dosDematAgeing objDosPrint = new BLL.DosReports.dosDematAgeing();
            objDosPrint.tcReportselect = p_OutputType;
            objDosPrint.tcOutputfile = System.IO.Path.GetFileName(tcFileName) + ".TXT";
            objDosPrint.tnTotcopies = tnCopies;
            objDosPrint.tnEntireexchange = 0;
            objDosPrint.dtUptoDate = tdHoldingdate;
            objDosPrint.gcFinancialyear = CurrentUser.FinancialYear;
            objDosPrint.gcFirmname = CurrentUser.CompanyName;
            // When an "entire" flag is 1, the header prints "1" in place of that filter's text.
            // For example, tnEntirebranch 1 gives "Branch: 1", and tnEntirebranch 0 with "B01"
            // gives "Branch: B01".
            objDosPrint.tcSpecialmessage = "Shares Range : "
                + (tnEntireexchange == 1 ? "1" : tcExchange)
                + " Branch: "
                + (tnEntirebranch == 1 ? "1" : tcBranchfilter)
                + " Region:   "
                + (tnEntireregion == 1 ? "1" : tcRegionfilter)
                + " Zone:       " + (tnEntirezone == 1 ? "1" : tcZonefilter);
            // The last argument is always "All", and the company name and financial year are
            // passed again alongside the properties set above.
            objDosPrint.PrintBody(vdataList, this.CurrentUser.CompanyName, RunDate, RunTime, this.CurrentUser.FinancialYear, tcBendpcodefilter, "All");

            return ServerZip.fnZipData(objDosPrint.tcOutputfile);
        }

        /// <summary>
        /// Fetches the instruction DataSet, saves all of it as an XML file whose unique name is
        /// returned through tcXMLFileName, and then builds a four-slot container. The slots hold
        /// beneficiaries, slip books, client addresses and beneficiary master, always in that
        /// order. Slots an option does not fill stay empty lists, and an unrecognised option still
        /// writes the XML.
        /// </summary>
        public clsZipFile GetPoaToNbfcInstruction(String tcDpid, String tcDepository, DateTime tdExecutiondate, int tnEntireserialno, Int64 tnStartserial, Int64 tnEndserial, String tcTransfertype, String tcInstructiontype, String tcExchangecode, bool tlInterdepository, String tcOperation, string OptionType, int tnReinitialize, out string tcXMLFileName)
        {
            tcXMLFileName = string.Empty;
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objDataSet = new DAL.dalBeneficiaryHolding(CurrentUser).GetPoaToNbfcInstruction(tcDpid, tcDepository, tdExecutiondate, tnEntireserialno, tnStartserial, tnEndserial, tcTransfertype, tcInstructiontype, tcExchangecode, tlInterdepository, tcOperation, OptionType, tnReinitialize);

            // The GUID in the name keeps concurrent calls from overwriting each other's file in
            // the shared download folder.
            tcXMLFileName = "POASlipBook" + Guid.NewGuid().ToString() + ".XML";
            // WriteSchema stores the schema with the data, so the file can be read back into a
            // DataSet with its tables and column types.
            objDataSet.WriteXml(bllBase.getDownloadPath("", false) + tcXMLFileName, XmlWriteMode.WriteSchema);

            List<ListContainer> listcontainer = new List<ListContainer>();

            List<getPOAtoNBFCBeneficiary> vDataList_getPOAtoNBFCBeneficiary = new List<getPOAtoNBFCBeneficiary>();
            List<getPOASlipBook> vDataList_getPOASlipBook = new List<getPOASlipBook>();
            List<ModBentoClientSC> vDataList_clientadd = new List<ModBentoClientSC>();
            List<GetBenMaster> vDataList_getbenid = new List<GetBenMaster>();

            // The comparison is case-sensitive, so "poa" matches neither branch; a null OptionType
            // throws here.
            if (OptionType.Equals("POA"))
            {
                vDataList_getPOAtoNBFCBeneficiary = FillGetPOAtoNBFCBeneficiary(objDataSet.Tables[0]);

                // For POA, table 1 holds slip books and fills the second slot.
                vDataList_getPOASlipBook = fillGetPOASlipBook(objDataSet.Tables[1]);
            }
            else if (OptionType.Equals("BENCLIENT") || OptionType.Equals("BENCLIENTWEB"))
            {
                // For the client options, tables 0, 1 and 2 fill the first, third and fourth
                // slots, and the slip-book slot stays empty.
                vDataList_getPOAtoNBFCBeneficiary = FillGetPOAtoNBFCBeneficiary(objDataSet.Tables[0]);

                vDataList_clientadd = FillClientAdd(objDataSet.Tables[1]);

                // Table 2 goes through the same beneficiary-master mapper that getBenid uses.
                vDataList_getbenid = ToBenMasterList(objDataSet.Tables[2]);
            }


            // All four lists are serialized even when empty, so the caller can always read four
            // slots in fixed positions.
            listcontainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<getPOAtoNBFCBeneficiary>>(vDataList_getPOAtoNBFCBeneficiary),
            Compressor.ExeByte<List<getPOASlipBook>>(vDataList_getPOASlipBook) , Compressor.ExeByte<List<ModBentoClientSC>>(vDataList_clientadd), Compressor.ExeByte<List<GetBenMaster>>(vDataList_getbenid)});


            return Compressor.Execute<List<ListContainer>>(listcontainer);
        }
    }
}
