/*
 * Fetches early pay-in rows through the data layer, maps them into EarlyPayinSC or
 * DepositoryDetails lists, and returns them compressed as clsZipFile objects. It also builds early
 * pay-in report and text files from a caller-supplied list and zips them. Exports go the other
 * way: a compressed, serialized list file is read back, turned into a DataTable, written as
 * schema-bearing XML and handed to the data layer, and the file paths it returns are zipped. The
 * user object given to the constructor supplies each DAL call and the company details printed into
 * reports. Every caller-supplied file name passes through DownloadFilePath, which keeps it inside
 * the download folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Serialization;

namespace BLL
{
    /// <summary>
    /// Instances hold per-user state and export results, so one instance should serve one user's
    /// workflow.
    /// </summary>
    public class bllEarlyPayIn : BllDisposable
    {
        /// <summary>
        /// Backing field for currUserobj; every DAL object in this class is built from it.
        /// </summary>
        private Model.modUser _currUserobj;

        /// <summary>
        /// Static, so every instance and every user shares this one DataSet.
        /// </summary>
        public static DataSet DataPreview;
        /// <summary>
        /// Collects the PATH values returned by exports. Nothing in this class clears it, so each
        /// ExportEarlyPayin call on the same instance adds to the paths already held.
        /// </summary>
        private List<string> listPreview = new List<string>();
        /// <summary>
        /// Each export that returns rows appends one zip, and the whole list is returned, so
        /// earlier zips come back again on later calls.
        /// </summary>
        private List<Model.clsZipFile> ZipFiles = new List<clsZipFile>();

        /// <summary>
        /// The user is stored before any other method runs, because every data call and the company
        /// details read from it.
        /// </summary>
        public bllEarlyPayIn(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }

        public Model.modUser currUserobj
        {
            set { _currUserobj = value; }
            get { return _currUserobj; }
        }
        /// <summary>
        /// Passes every filter straight to the data layer and maps only the first table of the
        /// result. tnOptionselected picks the mapping: 0 uses the notional layout and any other
        /// value uses the actual-delivery layout. The mapped list is compressed for the caller.
        /// </summary>
        public clsZipFile GetEarlypayIn(int tnLastserialno, string tcDpid, string tcDepository,
            int tnOptionselected, string tcExchangecode, DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial, long tnEndserial, string tcCashsettlementfilter, string tcExcashsettlementfilter,
                        string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, string tcDematsettlementfilter, bool tlPrincipaltoearlypayin, DateTime tdTransactiondate)
        {
            List<EarlyPayinSC> lstEarlyPayin = new List<EarlyPayinSC>();
            DataSet result = new DataSet();
            result = new DAL.dalEarlyPayIn(currUserobj).GetEarlyPayIn(tnLastserialno, tcDpid, tcDepository,
            tnOptionselected, tcExchangecode, tdExecutiondate, tnEntireserialno, tnStartserial, tnEndserial, tcCashsettlementfilter, tcExcashsettlementfilter,
             tcOperation, tnReinitialize, tnClubisin, tcOrderby, tcDematsettlementfilter, tlPrincipaltoearlypayin, tdTransactiondate);
            // The raw DataSet is saved as XML under a generated name before mapping, so the file
            // exists even if mapping then throws.
            XmlFileWriter.DataSetToXml(result, "C:/LORVOVANAngularApp/TEMP/Earlypayin_" + bllBase.getFileName());
            // For example, 0 goes to FillNotional, while 1, 2 or -1 all go to FillActualDel.
            if (tnOptionselected == 0)
            {
                lstEarlyPayin = FillNotional(result.Tables[0]);
            }
            else
            {
                lstEarlyPayin = FillActualDel(result.Tables[0]);
            }

            return Compressor.Execute(lstEarlyPayin);
        }

        /// <summary>
        /// Builds one EarlyPayinSC per row, in row order. Fields read with the row indexer need
        /// their column to be present, because DataRow's string indexer throws ArgumentException
        /// for an unknown column name. An empty table gives an empty list.
        /// </summary>
        public List<EarlyPayinSC> FillActualDel(DataTable vDataTable)
        {
            List<EarlyPayinSC> EarlyPayinList = new List<EarlyPayinSC>();

            EarlyPayinList = vDataTable.Rows.Cast<DataRow>().Select(data => new EarlyPayinSC()
            {
                TRANSACTION = bllBase.String(data["TRANSACTION"]),
                SUBTRANS = bllBase.String(data["SUBTRANS"]),
                cOthercmbpid = BLLConverter.GetString(data, "cOthercmbpid"),
                CEXCHCODE = bllBase.String(data["CEXCHCODE"]),
                CDPCODE = bllBase.String(data["CDPCODE"]),
                CPREFIX = bllBase.String(data["CPREFIX"]),
                DPID = bllBase.String(data["DPID"]),
                CBOOKTYPE = bllBase.String(data["CBOOKTYPE"]),
                CMARKETTYPE = bllBase.String(data["CMARKETTYPE"]),
                CSCRIPCODE = bllBase.String(data["CSCRIPCODE"]),
                GIVQTY = bllBase.Int64(data["GIVQTY"]),
                SERIAL = bllBase.String(data["SERIAL"]),
                ISINCODE = bllBase.String(data["ISINCODE"]),
                NSPLITQTY = bllBase.Int32(data["NSPLITQTY"]),
                GIVDEPOSITORY = bllBase.String(data["GIVDEPOSITORY"]),
                SHORTSCRIP = bllBase.String(data["SHORTSCRIP"]),
                CLIENTNAME = bllBase.String(data["CLIENTNAME"]),
                CMAINMEMBER = bllBase.String(data["CMAINMEMBER"]),
                CPOOLACCOUNT = bllBase.String(data["CPOOLACCOUNT"]),
                CCMPOOLACCTID = bllBase.String(data["CCMPOOLACCTID"]),
                CSTKCODE = bllBase.String(data["CSTKCODE"]),
                CMEMBERSHIPCODE = bllBase.String(data["CMEMBERSHIPCODE"]),
                CALLOCCODE = bllBase.String(data["CALLOCCODE"]),
                CBOOKTYPECODE = bllBase.String(data["CBOOKTYPECODE"]),
                NVALLAN = bllBase.Int32(data["NVALLAN"]),
                COPERATION = bllBase.String(data["COPERATION"]),
                CCDSLBOOKTYPECODE = bllBase.String(data["CCDSLBOOKTYPECODE"]),
                CNSDLBOOKTYPECODE = bllBase.String(data["CNSDLBOOKTYPECODE"]),
                CNSDLCLEARINGID = bllBase.String(data["CNSDLCLEARINGID"]),
                NTOTENTRIES = BLLConverter.GetDouble(data, "NTOTENTRIES"),
                CSYMBOL = BLLConverter.GetString(data, "CSYMBOL"),
                CSERIES = BLLConverter.GetString(data, "CSERIES"),
                CEXCHANGEID = BLLConverter.GetString(data, "CEXCHANGEID"),
                CCLEARINGCODE = BLLConverter.GetString(data, "CCLEARINGCODE"),
                CDPMARKETTYPE = BLLConverter.GetString(data, "CDPMARKETTYPE"),
                CCDSLCLEARINGMEMBERID = BLLConverter.GetString(data, "CCDSLCLEARINGMEMBERID"),
                CMEMBERCODE = BLLConverter.GetString(data, "CMEMBERCODE"),
                CCDSLPRINCIPAL = BLLConverter.GetString(data, "CCDSLPRINCIPAL"),
                CEARLYPAYINNO = BLLConverter.GetString(data, "CEARLYPAYINNO"),
                cTermcode = BLLConverter.GetString(data, "cTermcode"),
                cCdslclearingmemberid = BLLConverter.GetString(data, "cCdslclearingmemberid"),
                cMembershipcode = BLLConverter.GetString(data, "cMembershipcode")
            }).ToList();

            return EarlyPayinList;
        }
        /// <summary>
        /// Maps notional rows. NCLINETQTY fills NCLINETQTY, NACTUALQTY and NSPLITQTY alike. For a
        /// row with 300, all three are 300, so the actual-to-split ratio used later in
        /// getEarlypayinDosFile is 1 and the row is written once. CPOOLACCOUNT comes from the
        /// CCDSLPRINCIPAL column, not from CPOOLACCOUNT.
        /// </summary>
        public List<EarlyPayinSC> FillNotional(DataTable vDataTable)
        {
            List<EarlyPayinSC> EarlyPayinList = new List<EarlyPayinSC>();

            EarlyPayinList = vDataTable.Rows.Cast<DataRow>().Select(data => new EarlyPayinSC()
            {
                CSCRIPCODE = bllBase.String(data["CSCRIPCODE"]),
                SHORTSCRIP = bllBase.String(data["SHORTSCRIP"]),
                NCLINETQTY = bllBase.Int32(data["NCLINETQTY"]),
                cOthercmbpid = BLLConverter.GetString(data, "cOthercmbpid"),
                cTermcode = BLLConverter.GetString(data, "cTermcode"),
                cCdslclearingmemberid = BLLConverter.GetString(data, "cCdslclearingmemberid"),
                cMembershipcode = BLLConverter.GetString(data, "cMembershipcode"),
                CEXCHANGEID = BLLConverter.GetString(data, "CEXCHANGEID"),
                GIVQTY = bllBase.Int64(data["GIVQTY"]),
                CEXCHCODE = bllBase.String(data["CEXCHCODE"]),
                CBOOKTYPE = bllBase.String(data["CBOOKTYPE"]),
                CBOOKTYPECODE = bllBase.String(data["CBOOKTYPECODE"]),
                NVALLAN = bllBase.Int32(data["NVALLAN"]),
                DDTOFTRAN = bllBase.DateTime(data["DDTOFTRAN"]),
                NACTUALQTY = bllBase.Int32(data["NCLINETQTY"]),
                NSPLITQTY = bllBase.Int32(data["NCLINETQTY"]),
                CCMPOOLACCTID = bllBase.String(data["CCMPOOLACCTID"]),
                CPOOLACCOUNT = bllBase.String(data["CCDSLPRINCIPAL"]),
                CMARKETTYPE = bllBase.String(data["CMARKETTYPE"]),
                SERIAL = bllBase.String(data["SERIAL"]),
                CPREFIX = bllBase.String(data["CPREFIX"]),
                ISINCODE = bllBase.String(data["ISINCODE"]),
                COPERATION = bllBase.String(data["COPERATION"]),
                CCDSLBOOKTYPECODE = bllBase.String(data["CCDSLBOOKTYPECODE"]),
                CNSDLBOOKTYPECODE = bllBase.String(data["CNSDLBOOKTYPECODE"]),
                CNSDLCLEARINGID = bllBase.String(data["CNSDLCLEARINGID"])

            }).ToList();

            return EarlyPayinList;
        }

        /// <summary>
        /// Depositories come from the beneficiary-to-pool data class, not dalEarlyPayIn. They are
        /// mapped and then compressed.
        /// </summary>
        public clsZipFile GetDpName()
        {
            DataTable dtDepz = new DAL.dalBenificiaryToPool(currUserobj).getDepositoryForDelPos();
            List<DepositoryDetails> DpLST = GetDepositories(dtDepz);

            return Compressor.Execute(DpLST);
        }
        /// <summary>
        /// Maps each depository row to DepositoryDetails. Any failure, such as a missing column,
        /// reaches the caller as an exception, and no partial list is returned.
        /// </summary>
        private List<DepositoryDetails> GetDepositories(DataTable vDataTable)
        {
            List<DepositoryDetails> DepositoryList = null;

            try
            {
                DepositoryList = vDataTable.Rows.Cast<DataRow>().Select(data => new DepositoryDetails()
                {
                    CDPCODE = bllBase.String(data["CDPCODE"]),
                    DEPOSITORYNAME = bllBase.String(data["DEPOSITORYNAME"]),
                    DEPOSITORY = bllBase.String(data["DEPOSITORY"]),
                    ADDRESS1 = bllBase.String(data["ADDRESS1"]),
                    ADDRESS2 = bllBase.String(data["ADDRESS2"]),
                    ADDRESS3 = bllBase.String(data["ADDRESS3"]),
                    CITY = bllBase.String(data["CITY"]),
                    STATE = bllBase.String(data["STATE"]),
                    PINCODE = bllBase.String(data["PINCODE"])
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return DepositoryList;
        }

        /// <summary>
        /// Writes the early pay-in output files and returns them zipped. lstEarlypayin must hold at
        /// least one item, and that item's CFILENAME must be non-null, because the output name
        /// comes from it. Address must be non-null. When tnActualDeliveries is 1, a report file and
        /// a text file are written and zipped together, and lstNotional comes back empty. Any other
        /// value expands each item by its actual-to-split quantity ratio, writes one text file, and
        /// returns the expanded list through lstNotional.
        /// </summary>
        public clsZipFile getEarlypayinDosFile(string DpName, string tcAction, string Address, string DpId, string MarketType, string Vallan, DateTime Executiondate, string SerialNo, int tnNoOfCopies, int lnExtraBlankLine, string tcFilenName, List<EarlyPayinSC> lstEarlypayin, int tnActualDeliveries, out List<EarlyPayinSC> lstNotional)
        {
            try
            {
                string outputfile = string.Empty;
                string outputfile1 = string.Empty;
                // The out parameter must be assigned on every path, so it is set first and stays
                // empty in the actual-deliveries branch.
                lstNotional = new List<EarlyPayinSC>();
                // tcFilenName is checked against the download folder and read before any output is
                // produced. A name outside the folder stops the method here.
                byte[] by = Compressor.ConvertFileToByteArr(DownloadFilePath(tcFilenName));
                string downloadpath = "";
                dosEarlyPayIn cls = new dosEarlyPayIn();
                cls.tcReportselect = tcAction;
                cls.tnTotcopies = tnNoOfCopies;
                string[] AddressStr = Address.Split('#');
                // Only the first item's CFILENAME names the output, and an empty list throws at
                // this index.
                string fileName = lstEarlypayin[0].CFILENAME.ToString();
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    // Called only for its check. A name such as "..\\x" resolves outside the
                    // download folder and raises ArgumentException.
                    DownloadFilePath(fileName);
                }
                if (tnActualDeliveries == 1)
                {
                    // The "Notional" action writes fileName plus ".eds", and any other action
                    // writes a fixed name.
                    cls.tcOutputfile = tcAction == "Notional" ? fileName + ".eds" : "Earlypayin.eds";
                    // FileExt is the generated name that later labels the zip.
                    cls.FileExt = bllBase.getFileName();
                    cls.PrintBody(lstEarlypayin, downloadpath, DpId, Executiondate, "", currUserobj.FinancialYear, currUserobj.CompanyName, Convert.ToBoolean(lnExtraBlankLine), Address, DpName, tnActualDeliveries);
                    // The full path is captured now because tcOutputfile is reassigned for the
                    // text file below.
                    outputfile = bllBase.getDownloadPath("", false) + cls.tcOutputfile;
                    string Address1 = this.currUserobj.CompanyAddress1;
                    string Address2 = "";
                    string Address3 = "";
                    // A comma-free second address line is used whole. For "Area,City,State",
                    // Address2 becomes "Area, City" and Address3 becomes "State". Any fourth part
                    // onward is dropped.
                    if (!this.currUserobj.CompanyAddress2.Contains(","))
                        Address2 = this.currUserobj.CompanyAddress2;
                    else
                    {
                        string[] addressStr = this.currUserobj.CompanyAddress2.Split(',');
                        Address2 = addressStr[0] + ", " + addressStr[1];
                        Address3 = addressStr.Length > 2 ? addressStr[2] : "";
                    }
                    // Date and time come from the server's local clock and are formatted in the
                    // current culture.
                    string date = DateTime.Now.ToShortDateString();
                    string time = DateTime.Now.ToShortTimeString();
                    string CMpname = this.currUserobj.CompanyName;
                    cls.tcOutputfile = tcAction == "Notional" ? fileName + ".txt" : "Earlypayin.txt";
                    cls.PrintBody1(lstEarlypayin, date, time, CMpname, Address, Address1, Address2, Address3);
                    outputfile1 = bllBase.getDownloadPath("", false) + cls.tcOutputfile;

                    // The report file and the text file go into one zip.
                    return Compressor.createZip("Earlypayin " + cls.FileExt, new string[] { outputfile, outputfile1 });
                }
                else
                {
                    // counter lives outside the loop. An item with NSPLITQTY 0 reuses the previous
                    // item's count, and the first such item uses 1.
                    int counter = 1;
                    foreach (var item in lstEarlypayin)
                    {
                        // Integer division sets the count: 500 over 100 gives 5 entries, 250 over
                        // 100 gives 2, and 50 over 100 gives 0, which drops the item.
                        if (item.NSPLITQTY != 0)
                            counter = Convert.ToInt32(item.NACTUALQTY) / Convert.ToInt32(item.NSPLITQTY);

                        for (int i = 0; i < counter; i++)
                        {
                            lstNotional.Add(item);
                        }
                    }
                    // The expanded list replaces the input for printing, and the caller gets it
                    // back through lstNotional.
                    lstEarlypayin = lstNotional;
                    // Falls back to a generated name when the first item's CFILENAME is blank.
                    cls.tcOutputfile = (string.IsNullOrWhiteSpace(fileName) ? bllBase.getFileName() : fileName) + ".txt";
                    cls.PrintBody(lstEarlypayin, downloadpath, DpId, Executiondate, "", currUserobj.FinancialYear, currUserobj.CompanyName, Convert.ToBoolean(lnExtraBlankLine), Address, DpName, tnActualDeliveries);

                    return ServerZip.fnZipData(cls.tcOutputfile);
                }
            }
            catch (Exception ex)
            {
                // The error is logged with its stack trace and then rethrown to the caller.
                bllBase.WriteLog("getEarlypayinDosFile", ex.Message + " " + ex.StackTrace, "Error", true, true);
                throw ex;
            }
        }

        /// <summary>
        /// Guards file names against leaving the download folder. The root is the fully resolved
        /// download folder, or the current directory when none is set. A trailing separator is
        /// added so "C:\\dl" does not also match "C:\\dl2\\x". The resolved folder plus fileName
        /// must start with that root, compared ignoring case, or ArgumentException is thrown. The
        /// method returns the unresolved concatenation, not the resolved path.
        /// </summary>
        private static string DownloadFilePath(string fileName)
        {
            string folder = bllBase.getDownloadPath("", false);
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(folder + fileName);
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("File name is outside the download folder.", "fileName");
            return folder + fileName;
        }

        /// <summary>
        /// Validates the name, then returns the file's path in the download folder.
        /// </summary>
        public string GetNotionalfile(string filename)
        {
            DownloadFilePath(filename);
            // A copy is made only when the uppercased download path contains that segment and the
            // file already exists. Otherwise nothing is copied.
            if (bllBase.getDownloadPath("", false).ToUpper().Contains("DDPI/DOWNLOAD") && File.Exists(bllBase.getDownloadPath("", false) + filename))
            {
                // The destination is the uppercased download path with that segment swapped for a
                // temp folder, and an existing file there is overwritten.
                File.Copy(bllBase.getDownloadPath("", false) + filename, bllBase.getDownloadPath("", false).ToUpper().Replace("DDPI/DOWNLOAD", "/LORVOVANAngularApp/TEMP") + filename, true);
            }
            return bllBase.getDownloadPath("", false) + filename;
        }

        /// <summary>
        /// Maps slip-book rows through fillSlipBook and compresses the result.
        /// </summary>
        public clsZipFile GetLastSlipNo()
        {
            List<getSlipBookMaster> getSlipMaster = null;

            DataTable dtPin = new DataTable();
            getSlipMaster = fillSlipBook(dtPin);

            return Compressor.Execute(getSlipMaster);
        }

        /// <summary>
        /// Maps slip-book rows. ICPREFIX is read from the CPREFIX column, and every listed column
        /// must be present. Zero rows give an empty list.
        /// </summary>
        public static List<getSlipBookMaster> fillSlipBook(DataTable vDataTable)
        {
            List<getSlipBookMaster> getSlipBook = null;
            try
            {
                getSlipBook = vDataTable.Rows.Cast<DataRow>().Select(data => new getSlipBookMaster()
                {
                    CBOOKTYPE = bllBase.String(data["CBOOKTYPE"]),
                    CEXCHCODE = bllBase.String(data["CEXCHCODE"]),
                    CSLIPBOOK = bllBase.String(data["CSLIPBOOK"]),
                    NSTARTSLIPNUMBER = bllBase.Int64(data["NSTARTSLIPNUMBER"]),
                    NENDSLIPNUMBER = bllBase.Int64(data["NENDSLIPNUMBER"]),
                    NENTRIESALLOWED = bllBase.Int64(data["NENTRIESALLOWED"]),
                    NUSED = bllBase.Int64(data["NUSED"]),
                    NTOTALPAGES = bllBase.Int64(data["NTOTALPAGES"]),
                    RECORDUPDATE = bllBase.String(data["RECORDUPDATE"]),
                    ICPREFIX = bllBase.String(data["CPREFIX"]),

                }).ToList();
            }
            finally
            {
            }
            return getSlipBook;
        }
        /// <summary>
        /// Export path. The named file is validated, read, decompressed and deserialized into an
        /// EarlyPayinSC list. That list becomes a DataTable, is written as XML and goes to the data
        /// layer with all the export options. Each PATH value returned is collected and zipped into
        /// ZipFiles.
        /// </summary>
        public List<Model.clsZipFile> ExportEarlyPayin(string tcXmlFile, string tcDpCode, int tnSpeedeformat, int tnActualpayin,
             int tnDirectexport, DateTime tdExecutiondate, int tnNsdledpm, string tcDepository, int tnTransnet,
             DateTime tdPreviousexecutiondate, bool tlPrincipaltoearlypayin, string tcTransfercriteria, int tnPrefixformat,
             string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer, int tnEasiformat, int tnDailyscripmaster, DateTime tdTransactiondate, int tnSLBMrevpaying,
             string tcDematsettlementfilter, string tcExchange, string Operation)
        {
            DataTable Dt2 = new DataTable();
            string ImportPath = string.Empty;

            // The file holds compressed serialized data, so the uncompress step must come before
            // Deserialize.
            byte[] xmFile2 = Compressor.ConvertFileToByteArr(DownloadFilePath(tcXmlFile));

            byte[] FileData2 = Compressor.getUncompressByteArray(xmFile2);

            // The `as` cast gives null when the payload is not a List of EarlyPayinSC.
            var List = Server.Deserialize(FileData2) as List<Model.EarlyPayinSC>;

            Dt2 = XmlFileWriter.ListToDataTable<Model.EarlyPayinSC>(List);
            // The table name is written into the XML.
            Dt2.TableName = "EarlyPayin";
            // A new GUID per call keeps concurrent or repeated exports from overwriting each
            // other's XML.
            string guidFileName = bllBase.getDownloadPath("", false) + "\\EarlyPayinToXml" + Guid.NewGuid().ToString();
            // WriteSchema stores column types with the data, so a reader can rebuild the table
            // with its types.
            Dt2.WriteXml(guidFileName, XmlWriteMode.WriteSchema);

            string updatedEarlyPayinPath = bllBase.getDownloadPath("", false);
            DataTable _dt = new DAL.dalEarlyPayIn(currUserobj).getEarlyPayInExport(updatedEarlyPayinPath, guidFileName, tcDpCode, tnSpeedeformat, tnActualpayin,
             tnDirectexport, tdExecutiondate, tnNsdledpm, tcDepository, tnTransnet,
             tdPreviousexecutiondate, tlPrincipaltoearlypayin, tcTransfercriteria, tnPrefixformat,
             tcTransferreasoncode, tcTransferreason, tnPhysicaltransfer, tnEasiformat, Dt2, tnDailyscripmaster, tdTransactiondate, tnSLBMrevpaying, tcDematsettlementfilter, tcExchange, Operation);
            // A null or empty result adds no zip, and the existing ZipFiles list is returned as it
            // is.
            if (_dt != null && _dt.Rows.Count > 0)
            {

                // Each PATH must be a non-null string; a DBNull value fails the cast with
                // InvalidCastException.
                List<string> _newList = _dt.AsEnumerable().Select(r => (string)r["PATH"]).ToList();
                listPreview.AddRange(_newList);
                if (listPreview.Count > 0)
                {
                    // All accumulated paths, including any from earlier calls, go into one zip
                    // with a generated name.
                    ZipFiles.Add(Compressor.createZip(bllBase.getFileName(), listPreview.ToArray()));
                }
                else
                {
                    ZipFiles.Add(Compressor.createZip("", new string[] { }));
                }
            }

            return ZipFiles;
        }
    }


}
