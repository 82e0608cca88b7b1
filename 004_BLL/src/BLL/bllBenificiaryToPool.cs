/*
 * Turns data-access results for beneficiary-to-pool instructions, slip-book serials and delivery
 * positions into lists of GetBeneficiaryToPool, and hands them back as compressed payloads or as
 * print, XML and zip files. Most query methods follow one path: a dalBenificiaryToPool or
 * dalLDClassLibrary call returns a DataSet or DataTable, a Fill or get_ mapper converts each row
 * through bllBase or BLLConverter helpers, and Compressor packs the result. The print and export
 * methods reload a compressed list that was saved in the download folder, resolving it through
 * GetFileInFolder. They then apply slip serials from a delimited string and copy in depository and
 * principal-account data before writing files and zipping what the DAL produces. The two static
 * lists are shared by every instance: getBenToPoolDosFile sets them, and GetBenToPoolDetails and
 * GetBenToPoolBreakup only read them. The two instance lists near the end keep growing across
 * ExportDeliveryPosition calls on the same object.
 */
using System.Collections.Generic;
using DAL;
using System.Data;
using Model;
using System;
using System.Diagnostics;
using System.Linq;
using System.IO;



namespace BLL
{
    /// <summary>
    /// Every data-access object this class creates is built from currUserobj, a new one for almost
    /// every call, so no connection or DAL state is kept between methods.
    /// </summary>
    public class bllBenificiaryToPool : BllDisposable
    {

        /// <summary>
        /// Stores the user without checking it; every later DAL, report and helper object is built
        /// from this value and currUserobj.CompanyName and FinancialYear are read when printing, so
        /// a null user fails only when such a call is made.
        /// </summary>
        public bllBenificiaryToPool(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        private static DateTime _Updated = DateTime.Now;
        /// <summary>
        /// Hides the backing field from debugger variable windows; its value is still visible
        /// through the currUserobj property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _currUserobj;

        /// <summary>
        /// Plain get and set; assigning a new user after construction changes the user for every
        /// DAL object created afterwards by this instance.
        /// </summary>
        public Model.modUser currUserobj
        {
            get
            {
                return this._currUserobj;
            }
            set
            {
                this._currUserobj = value;
            }
        }

        /// <summary>
        /// Builds the start-up payload for the beneficiary-to-pool screen from five lists and one
        /// raw setting, all combined into a single compressed container whose entries are read by
        /// position.
        /// </summary>
        public clsZipFile getDepositorName()
        {
            // Only the first table of each returned DataSet is mapped, so a DataSet with no tables
            // throws IndexOutOfRangeException here.
            DataSet dsDepositoryDetails = new dalBenificiaryToPool(currUserobj).getDepositorName();
            List<GetBeneficiaryToPool> DepositoryDetails = get_Depository(dsDepositoryDetails.Tables[0]);


            // The criteria come back as a DataTable directly rather than a DataSet, so no Tables
            // index is needed.
            DataTable dt = new dalBenificiaryToPool(currUserobj).CreateCriteriaTable();
            List<GetBeneficiaryToPool> ListSelectedNotionalCriteria = get_Criteria(dt);


            // The dsDepositoryDetails variable is reused for the slip-book serial rows; the
            // depository rows have already been mapped, so overwriting it is harmless.
            dsDepositoryDetails = new dalBenificiaryToPool(currUserobj).StartSerialNumber();
            List<GetBeneficiaryToPool> states = GetStates(dsDepositoryDetails.Tables[0]);


            dsDepositoryDetails = new dalBenificiaryToPool(currUserobj).DpReasons();
            List<GetBeneficiaryToPool> DpReasons = getReason(dsDepositoryDetails.Tables[0]);

            // The setting read under key "GENEXPORT8" for today's date is already a byte array, so
            // it is added to the container as it is instead of through ExeByte like the lists.
            byte[] D1 = (new bllBenToClient(currUserobj).getDefaultSetting("GENEXPORT8", DateTime.Today));
            DataSet ds = new dalLDClassLibrary(currUserobj).GetExchangeDetails(0, 2);
            // Exchange rows are mapped by the shared bllCommon helper and not by a mapper in this
            // class.
            List<getExchangemaster> listexchanges = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);


            List<ListContainer> Final = new List<ListContainer>();
            // The order of the arguments fixes each entry's position in the container: 0
            // depositories, 1 criteria, 2 slip-book serials, 3 reasons, 4 exchanges, 5 the raw
            // setting bytes. Reordering them shifts what every reader of this payload gets at each
            // index.
            Final = Compressor.AddCollection(Compressor.ExeByte(DepositoryDetails), Compressor.ExeByte(ListSelectedNotionalCriteria),
                                             Compressor.ExeByte(states), Compressor.ExeByte(DpReasons),
                                              Compressor.ExeByte(listexchanges), D1
                                           );

            return Compressor.Execute(Final);


        }

        /// <summary>
        /// Maps reason rows. The code is read as an Int32 and then turned into text, so a stored 7
        /// becomes "7". A table with no rows gives an empty list, not null.
        /// </summary>
        private List<GetBeneficiaryToPool> getReason(DataTable dtFillNotionalReasons)
        {
            List<GetBeneficiaryToPool> ListNotionalReasons = null;

            ListNotionalReasons = dtFillNotionalReasons.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool()
            {
                NReasonCode = bllBase.Int32(row["nReasonCode"]).ToString(),
                CReasonName = bllBase.String(row["cReasondesc"], true),
                CDepository = bllBase.String(row["cDepository"], true),
            }).ToList();
            return ListNotionalReasons;
        }

        /// <summary>
        /// Maps slip-book rows: start serial, end slip number, total and used pages, book type
        /// code, exchange and book. It uses Convert directly rather than bllBase, so a DBNull in
        /// any numeric column throws InvalidCastException instead of being defaulted.
        /// </summary>
        private List<GetBeneficiaryToPool> GetStates(DataTable dt)
        {
            List<GetBeneficiaryToPool> ListStartSerial = null;
            ListStartSerial = dt.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
            {

                StartSerial = Convert.ToInt64(row["StartSerial"]),
                EndSlipNumber = Convert.ToInt64(row["Endslipnumber"]),
                TotalPages = Convert.ToInt32(row["Totalpages"]),
                UsedPages = Convert.ToInt32(row["Usedpages"]),
                CBOOKTYPECODE = Convert.ToString(row["CBooktypeCode"]),
                EXCHCODE = Convert.ToString(row["Exchcode"]),
                CDSLBOOK = Convert.ToString(row["cDslbook"])
            }).ToList();
            return ListStartSerial;
        }

        /// <summary>
        /// Each row carries one criteria value from column ccri; Convert.ToString turns a DBNull
        /// into an empty string.
        /// </summary>
        private List<GetBeneficiaryToPool> get_Criteria(DataTable dt)
        {
            List<GetBeneficiaryToPool> nSelectNotionalCriteria = null;
            nSelectNotionalCriteria = dt.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
            {
                Criteria = Convert.ToString(row["ccri"])
            }).ToList();
            return nSelectNotionalCriteria;


        }

        /// <summary>
        /// Maps depository master rows. The depository name comes from column cDepository and
        /// CDepository from column Depository. getBenToPoolDosFile matches these rows on DPCode
        /// against each instruction's CDPID.
        /// </summary>
        private List<GetBeneficiaryToPool> get_Depository(DataTable dt)
        {
            List<GetBeneficiaryToPool> DepositoryList = null;
            DepositoryList = dt.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
            {
                DepositoryName = bllBase.String(row["cDepository"], true),
                DPCode = bllBase.String(row["Dpcode"], true),
                CDepository = bllBase.String(row["Depository"], true),
                Address1 = bllBase.String(row["Address1"], true),
                Address2 = bllBase.String(row["Address2"], true),
                Address3 = bllBase.String(row["Address3"], true),
                CITY = bllBase.String(row["City"], true),
                STATE = bllBase.String(row["State"], true),
                PINCODE = bllBase.String(row["PinCode"], true)
            }).ToList();
            return DepositoryList;
        }
        /// <summary>
        /// Used for new notinal generation send Notionalto server
        /// </summary>
        public string bentopoolnotional(string tcFilename, int tnNotionalentries, string tcBentopoolxmlfile, List<GetBeneficiaryToPool> tcInstruction,
            DateTime tdTransactiondate, string tcBackend, DateTime tdExecutiondate, string tcDepository, string tcTransfercritieria, string tcBentopoolsettlementfilter
           )
        {
            // Writes the instructions to an XML file, asks the DAL to build the notional
            // instruction file from it, then hands the generated path to the DAL's notional step
            // together with the first instruction's DP id. Returns the fixed text
            // "BenToPoolNotionalSuccess" only after both steps; a false result from generation
            // throws before the second step runs.
            string tcBentoxmlfile = "";

            // Paths below are built by plain string concatenation with this folder, so it is used
            // as a prefix with no separator inserted.
            string ctextpath = bllBase.getDownloadPath();

            // A fresh base name is given to the XML writer; the path later handed to the DAL is
            // this name with the download folder in front and ".xml" after it.
            string tnoutputname = bllBase.getFileName();
            DataTable dt = XmlFileWriter.ListToDataTable(tcInstruction);
            // The column indexer returns null for a missing column, so these renames throw
            // NullReferenceException unless the table built from tcInstruction has both
            // StrokeOrderno and nOrderNo columns.
            dt.TableName = "NotionalBenpool";
            dt.Columns["StrokeOrderno"].ColumnName = "CSTROKEORDERNO";
            dt.Columns["nOrderNo"].ColumnName = "CORDERNO";
            // These two columns are dropped only when present, so lists with or without them
            // produce the same XML shape.
            if (dt.Columns.Contains("nAngleselection"))
                dt.Columns.Remove("nAngleselection");

            if (dt.Columns.Contains("nTotalnotaionalentries"))
                dt.Columns.Remove("nTotalnotaionalentries");
            XmlFileWriter.DataTableToXml(dt, tnoutputname, true);
            // From here on tnoutputname holds the full path; the XML itself was written under the
            // bare name on the previous step.
            tnoutputname = ctextpath + tnoutputname + ".xml";
            // The DAL is told to produce its instruction file under the fixed name
            // "Notional_Instruction.xml" in the download folder.
            tcBentoxmlfile = ctextpath + "Notional_Instruction.xml";
            // FirstOrDefault on an empty list gives null and reading CBENDPID then throws
            // NullReferenceException. The XML file has already been written at this point. One DP
            // id, taken from the first instruction, is used for the whole file.
            string CDPCODE = tcInstruction.FirstOrDefault().CBENDPID;

            // The DAL reports success as a bool and returns the generated file's location through
            // cFilePath, which is the path used by the next DAL call.
            bool oitem = new dalBenificiaryToPool(currUserobj).Bentopoolinstructiongenerate(tnNotionalentries, tcBentoxmlfile,
                tnoutputname, ctextpath, tdTransactiondate, tcBackend, tdExecutiondate, tcDepository, tcTransfercritieria, out string cFilePath);

            if (!oitem)
                throw new Exception("Unable to create notional file !!");

            // A second DAL object is created for the send step; cFilePath from the generation call
            // is the file it receives.
            dalBenificiaryToPool ObjDal = new dalBenificiaryToPool(currUserobj);
            ObjDal.bentopoolnotional(cFilePath, tcFilename, tcBentopoolsettlementfilter, CDPCODE);




            return "BenToPoolNotionalSuccess";
        }
      



        /// <summary>
        /// Fetches settlement master rows for one exchange, book type and settlement through
        /// dalLDClassLibrary, passing true as the last argument, and returns them mapped and
        /// compressed.
        /// </summary>
        public clsZipFile getSettlementDetails(int tnDatasessionid,
                                                        int tnAngleselection,
                                                        string tcExchangecode,
                                                        string tcBooktypecode,
                                                        int tnSettlement,
                                                        DateTime tdTransactiondate)
        {
            DataTable dsresult = null;

            dsresult = new dalLDClassLibrary(currUserobj).getSettlementmaster(tnDatasessionid,
                                                        tnAngleselection,
                                                         tcExchangecode,
                                                         tcBooktypecode,
                                                         tnSettlement,
                                                         tdTransactiondate,
                                                         true);

            return Compressor.Execute(FillSettlement(dsresult));
        }
        /// <summary>
        /// Each row starts with NSelect false, so every settlement comes back unselected. OP_DATE
        /// is formatted as two-digit day, two-digit month and four-digit year; the "/" in the
        /// pattern is the current culture's date separator.
        /// </summary>
        public static List<getSettlementMaster> FillSettlement(DataTable vDataTable)
        {
            List<getSettlementMaster> vList = null;


            vList = vDataTable.Rows.Cast<DataRow>().Select(row => new getSettlementMaster
            {
                EXCHCODE = bllBase.String(row["EXCHCODE"], true),
                GROUPCODE = bllBase.String(row["GROUPCODE"], true),
                VALLAN = bllBase.Int32(row["VALLAN"]).ToString(),
                OPERATION = bllBase.String(row["OPERATION"], true),
                GROUPNAME = bllBase.String(row["GROUPNAME"], true),
                NSelect = false,
                SEGMENTPERMITTED = bllBase.String(row["SegmentPermitted"], true),
                OP_DATE = bllBase.DateTime(row["OP_DATE"]).ToString("dd/MM/yyyy")

            }).ToList();



            return vList;
        }
        /// <summary>
        /// Used for getting Owner code
        /// </summary>
        public clsZipFile GetNormalClients(string _selectedstring)
        {
            // Looks up rows for the given selection string through the DAL; only the first table
            // is mapped, into owner code, DP code and DP id, and then compressed.
            DataSet _ds = null;

            _ds = new dalBenificiaryToPool(currUserobj).GetNormalClients(_selectedstring);

            return Compressor.Execute(FillNormalClients(_ds.Tables[0]));
        }

        /// <summary>
        /// Maps three text columns per row; a missing column makes the DataRow indexer throw
        /// ArgumentException.
        /// </summary>
        public static List<GetBeneficiaryToPool> FillNormalClients(DataTable vDataTable)
        {
            List<GetBeneficiaryToPool> vList = null;
            vList = vDataTable.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
            {
                OOWNCODE = bllBase.String(row["OOWNCODE"], true),
                DPCode = bllBase.String(row["Dpcode"], true),
                DPID = bllBase.String(row["DPID"], true)

            }).ToList();



            return vList;
        }
        /// <summary>
        /// Used for Calling Generating Beneficiasry to pool
        /// </summary>
        /// <returns></returns>
        public clsZipFile GetBeneficiaryToPool(int tnDatasessionid,
                                                             string tcCashsettlementfilter,
                                                             string tcPhysicalsettlementfilter,
                                                             string tcDematsettlementfilter,
                                                             DateTime tdHoldingupto,
                                                            string tcDpid,
                                                            int tnProductpickup,
                                                            int tnNotionalentries,
                                                            string tcDepository,
                                                            string tcFilepath,
                                                            DateTime tdTransactiondate,
                                                            string tcTransfercritieria,
                                                            string tcBackend, DateTime tdExecutiondate,string ClientCategory,
                                                            out string tblInstruction, int tnIgnoreSpanclient, int tnOfferforbuy,
                                                            string tcScripcode,string tcExchangecode,string tcBooktypecode,int tnSettlement,
                                                            int tnIgnorePledgeqty,DateTime  tdPledgedate, int tnCusaaccount,out string tcNseXmlfile, int tnUccInstruction)
        {
            // Whatever the caller passes as tcFilepath is replaced by the download folder before
            // it reaches the DAL.
            tcFilepath = bllBase.getDownloadPath();
            // The out value is a relative path under "../Exefiles/Tempfile/" with a fresh name.
            // GetBenToPoolExport takes a parameter of the same name and hands it to its DAL export
            // call.
            tcNseXmlfile = "../Exefiles/Tempfile/" + bllBase.getFileName();
            // The DAL receives the literal "E" in the position after tcTransfercritieria, where
            // tcBackend would go; tcBackend itself is not passed on. tblInstruction is set by the
            // DAL through its out parameter.
            DataSet dsresult = new dalBenificiaryToPool(currUserobj).GetBeneFiciaryToPool(tnDatasessionid,
                                                                             tcCashsettlementfilter,
                                                                             tcPhysicalsettlementfilter,
                                                                             tcDematsettlementfilter,
                                                                             tdHoldingupto,
                                                                             tcDpid,
                                                                             tnProductpickup,
                                                                             tnNotionalentries,
                                                                             tcDepository,
                                                                             tcFilepath,
                                                                             tdTransactiondate,
                                                                             tcTransfercritieria,
                                                                             "E",tdExecutiondate, ClientCategory,
                                                                             out tblInstruction,tnIgnoreSpanclient,tnOfferforbuy,
                                                                             tcScripcode,tcExchangecode,tcBooktypecode,tnSettlement,
                                                                             tnIgnorePledgeqty,tdPledgedate,tnCusaaccount,tnUccInstruction);
            // Three tables are looked up by name and one by position. A missing named table
            // returns null and the mapper then throws on its Rows, and Tables[5] needs at least
            // six tables in the DataSet.
            List<GetBeneficiaryToPool> vList = FillBenToPool(dsresult.Tables["BenToPool"]);
            List<GetBeneficiaryToPool> vDetails = FillDetails(dsresult.Tables["BenData"]);
            List<GetBeneficiaryToPool> vPreview = FillPreviewBenToPool(dsresult.Tables["BenTopoolnew"]);
            List<GetBeneficiaryToPool> vBSE = FillBSE(dsresult.Tables[5]);
            // The NseXml table is optional and is written to the file named by tcNseXmlfile only
            // when the DataSet contains it.
            if(dsresult!=null && dsresult.Tables.Contains("NseXml"))
                XmlFileWriter.DataTableToXml(dsresult.Tables["NseXml"], tcNseXmlfile, false);
            List<ListContainer> Final = new List<ListContainer>();
            // Container positions are 0 main rows, 1 preview, 2 DP details, 3 exchange instruction
            // rows. GetBenToPoolExport reads a saved container at indexes 0, 1 and 3, so this
            // order matters to any file saved from this output.
            Final = Compressor.AddCollection(Compressor.ExeByte(vList), Compressor.ExeByte(vPreview),
                                                       Compressor.ExeByte(vDetails),Compressor.ExeByte(vBSE)
                                       );
            return Compressor.Execute(Final);
        }

        /// <summary>
        /// Maps the exchange instruction rows. CDPID and CBENDPID come from the same cDpid column,
        /// and EXCHCODE and CMEMBERCODE both repeat Cexchcode. cTermcode is optional and becomes ""
        /// when absent, while every other column is required.
        /// </summary>
        public static List<GetBeneficiaryToPool> FillBSE(DataTable vDataTable)
        {
            List<GetBeneficiaryToPool> listbse = null;
            try
            {

                listbse = vDataTable.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
                {

                    CEXCHCODE = bllBase.String(row["Cexchcode"], true),
                    CBOOKTYPECODE = bllBase.StringWithoutTrim(row["cBooktypecode"], true),
                    CBOOKTYPE = bllBase.String(row["cBooktype"], true),
                    NVALLAN = bllBase.Int32(row["nValLAN"]).ToString(),
                    NSETTLEMENT = bllBase.Int32(row["nSettlement"]).ToString(),
                    CDPCODE = bllBase.String(row["cDPcode"], true),
                    CDPID = bllBase.String(row["cDpid"], true),
                    CBENDPID = bllBase.String(row["cDpid"], true),
                    CBENDPCODE = bllBase.String(row["cDPCODE"],true),
                    CISINCODE = bllBase.String(row["CIsincode"], true),
                    CSCRIPCODE = bllBase.String(row["CScripcode"], true),
                    CTERMCODE = vDataTable.Columns.Contains("cTermcode") ? bllBase.String(row["cTermcode"], true) : "",
                    CSCRIPNAME = bllBase.String(row["CScripname"], true),
                    QUANTITY = bllBase.Int32(row["nMismatchQty"]).ToString(),
                    EXCHCODE = bllBase.String(row["Cexchcode"], true),
                    CMEMBERCODE = bllBase.String(row["Cexchcode"], true),
                    nCdslusn1 = BLLConverter.GetDouble(row, "nCdslusn1").ToString(),

                }).ToList();
            }
            catch (Exception)
            {
                // The bare throw rethrows with the original stack trace, so a missing column still
                // surfaces as the DataRow indexer's ArgumentException.
                throw;
            }


            return listbse;

        }
        /// <summary>
        /// For Notional Details to server
        /// </summary>
        /// <param name="vDataTable"></param>
        /// <returns></returns>

        public static List<GetBeneficiaryToPool> FillDetails(DataTable vDataTable)
        {
            // Maps one row of serial allocation per DP: start serial, maximum entries per slip,
            // prefix and mismatch quantity. The DP id and code are also copied into the CBENDPID
            // and CBENDPCODE fields.
            List<GetBeneficiaryToPool> Details = null;
            try
            {

                Details = vDataTable.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
                {

                    CDPCODE = bllBase.String(row["cDpcode"], true),
                    CDPID = bllBase.String(row["cDpid"], true),
                    CPREFIX = bllBase.String(row["cPrefix"], true),
                    StartSerial = bllBase.Int32(row["nStartSerial"]),
                    MaxEntries = bllBase.Int32(row["nMaxEntries"]),
                    NMISMATCHQTY = bllBase.Int32(row["nMismatchQty"]),
                    CBENDPID = bllBase.String(row["cDpid"], true),
                    CBENDPCODE = bllBase.String(row["cDpcode"], true),
                    nCdslusn1 = BLLConverter.GetDouble(row, "nCdslusn1").ToString(),

                }).ToList();

            }
            catch (Exception)
            {
                throw;
            }


            return Details;
        }
        /// <summary>
        /// For NotionaList to server
        /// </summary>
        /// <param name="vDataTable"></param>
        /// <returns></returns>
        public static List<GetBeneficiaryToPool> FillBenToPool(DataTable vDataTable)
        {
            List<GetBeneficiaryToPool> vList = null;
            try
            {

                // Maps the main instruction rows. Columns read with the row indexer are required
                // and throw when absent. Each column tested with Columns.Contains is optional: a
                // missing text column becomes "" and a missing numeric one becomes 0, then "0". So
                // result tables that differ only in those columns map the same way.
                // Columns.Contains is checked once for every row.
                vList = vDataTable.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
                {
                    CCLIENTCODE = bllBase.String(row["Cclientcode"], true),
                    CSCRIPCODE = bllBase.String(row["cScripcode"], true),
                    CEXCHCODE = bllBase.String(row["Cexchcode"], true),
                    CBOOKTYPECODE = bllBase.String(row["cBooktypecode"], true),
                    CBOOKTYPE = bllBase.String(row["cBooktype"], true),
                    
                    NVALLAN = bllBase.Int32(row["nValLAN"]).ToString(),

                 COPERATION=bllBase.String(row["COperation"],true),
                 CDPCODE = bllBase.String(row["cDpcode"], true),
                 CDPID = bllBase.String(row["cDpid"], true),
                 COTHERCMBPID=BLLConverter.GetString(row,"COtherCmbpid"),
                    CISINCODE = bllBase.String(row["CISINCODE"], true),
                    CSCRIPNAME = bllBase.String(row["CScripname"], true),
                    CNSDLCMBPID = bllBase.String(row["CNSDLCMBPID"], true),
                    CTERMCODE = bllBase.String(row["cTermcode"], true),

                    CCLIENTNAME = bllBase.String(row["Cclientname"], true),
                    CBRANCHCODE = bllBase.String(row["cBranchcode"], true),
                    NMISMATCHQTY = bllBase.Double(row["nMismatchQty"]),
                    NTOTALSHORTAGE = bllBase.Double(row["nTotalShortage"]).ToString(),
                    NSTKAVAILABLE = bllBase.Double(row["nStkAvailable"]),
                    NSTKPICKUP = bllBase.Double(row["nStkPickup"]),
                    NMARKETRATE = bllBase.Double(row["nMarketRate"]).ToString(),

                    CCDSLBOOKTYPECODE = bllBase.String(row["cCdslBooktypecode"], true),
                    CCLEARINGCODE = bllBase.String(row["cClearingCode"], true),
                    CDPMARKETTYPE = bllBase.String(row["cDpmarkettype"], true),
                    CEXCHANGEID = bllBase.String(row["cExchangeid"], true),
                    CNSDLBOOKTYPECODE = bllBase.String(row["cNsdlBooktypecode"], true),
                    CNSDLCLEARINGID = bllBase.String(row["cNsdlClearingid"], true),
                    CSTKCODE = vDataTable.Columns.Contains("cStocode") ? bllBase.String(row["cStocode"], true) : "",

                    NBASEUNIT = bllBase.Double(row["nBaseUnit"]).ToString(),
                    NPRODUCTCODE = bllBase.Int32(row["nProductCode"]).ToString(),
                    CNSDLDPCODE = bllBase.String(row["cNsdlDpcode"], true),
                    cClientcode=BLLConverter.GetString(row,"CClientcode"),
                    cTerminalcode = vDataTable.Columns.Contains("cTermcode") ? bllBase.StringWithoutTrim(row["cTermcode"], true) : BLLConverter.GetString(row, "cTerminal"),
                    cPannumber = BLLConverter.GetString(row, "cPannumber"),
                    cMembercode =BLLConverter.GetString(row, "cMembercode"),
                    cCdslExchoperation=BLLConverter.GetString(row, "cCdslExchange"),
                    cCdslbookoperation=BLLConverter.GetString(row, "cCdslbookoperation"),                  

                    cFromexchcode = vDataTable.Columns.Contains("cFromexchcode") ? bllBase.String(row["cFromexchcode"], true) : "",
                    cFrombooktype = vDataTable.Columns.Contains("cFrombooktype") ? bllBase.String(row["cFrombooktype"], true) : "",
                    nFromSettlement = (vDataTable.Columns.Contains("nFromSettlement") ? bllBase.Int32(row["nFromSettlement"]) : 0).ToString(),
                    Cfamilyname = vDataTable.Columns.Contains("Cfamilyname") ? bllBase.String(row["Cfamilyname"], true) : "",
                    Csubfamilyname = vDataTable.Columns.Contains("Csubfamilyname") ? bllBase.String(row["Csubfamilyname"], true) : "",
                    Cdealername = vDataTable.Columns.Contains("Cdealername") ? bllBase.String(row["Cdealername"], true) : "",
                    Cteamleadername = vDataTable.Columns.Contains("Cteamleadername") ? bllBase.String(row["Cteamleadername"], true) : "",
                    Cintroducername = vDataTable.Columns.Contains("Cintroducername") ? bllBase.String(row["Cintroducername"], true) : "",
                    Crelationshipname = vDataTable.Columns.Contains("Crelationshipname") ? bllBase.String(row["Crelationshipname"], true) : "",
                    Cnationalheadcode = vDataTable.Columns.Contains("Cnationalheadcode") ? bllBase.String(row["Cnationalheadcode"], true) : "",
                    Cnationalheadname = vDataTable.Columns.Contains("Cnationalheadname") ? bllBase.String(row["Cnationalheadname"], true) : "",
                    Cregionalheadcode = vDataTable.Columns.Contains("Cregionalheadcode") ? bllBase.String(row["Cregionalheadcode"], true) : "",
                    Cregionalheadname = vDataTable.Columns.Contains("Cregionalheadname") ? bllBase.String(row["Cregionalheadname"], true) : "",
                    Cregionalmanagercode = vDataTable.Columns.Contains("Cregionalmanagercode") ? bllBase.String(row["Cregionalmanagercode"], true) : "",
                    Cregionalmanagername = vDataTable.Columns.Contains("Cregionalmanagername") ? bllBase.String(row["Cregionalmanagername"], true) : "",
                    Careamanagercode = vDataTable.Columns.Contains("Careamanagercode") ? bllBase.String(row["Careamanagercode"], true) : "",
                    Careamanagername = vDataTable.Columns.Contains("Careamanagername") ? bllBase.String(row["Careamanagername"], true) : "",
                    Cbranchmanagercode = vDataTable.Columns.Contains("Cbranchmanagercode") ? bllBase.String(row["Cbranchmanagercode"], true) : "",
                    Cbranchmanagername = vDataTable.Columns.Contains("Cbranchmanagername") ? bllBase.String(row["Cbranchmanagername"], true) : "",
                    Cclusterheadcode = vDataTable.Columns.Contains("Cclusterheadcode") ? bllBase.String(row["Cclusterheadcode"], true) : "",
                    Cclusterheadname = vDataTable.Columns.Contains("Cclusterheadname") ? bllBase.String(row["Cclusterheadname"], true) : "",
                    Cteammanagercode = vDataTable.Columns.Contains("Cteammanagercode") ? bllBase.String(row["Cteammanagercode"], true) : "",
                    Cteammanagername = vDataTable.Columns.Contains("Cteammanagername") ? bllBase.String(row["Cteammanagername"], true) : "",
                    Crocode = vDataTable.Columns.Contains("Crocode") ? bllBase.String(row["Crocode"], true) : "",
                    Croname = vDataTable.Columns.Contains("Croname") ? bllBase.String(row["Croname"], true) : "",
                    Czocode = vDataTable.Columns.Contains("Czocode") ? bllBase.String(row["Czocode"], true) : "",
                    Czoname = vDataTable.Columns.Contains("Czoname") ? bllBase.String(row["Czoname"], true) : "",
                    CBranchName = vDataTable.Columns.Contains("CBranchName") ? bllBase.String(row["CBranchName"], true) : "",
                    Cfamilycode = vDataTable.Columns.Contains("Cfamilycode") ? bllBase.StringWithoutTrim(row["Cfamilycode"], true) : "",
                    Csubfamily = vDataTable.Columns.Contains("Csubfamily") ? bllBase.StringWithoutTrim(row["Csubfamily"], true) : "",
                    Cintroducercode = vDataTable.Columns.Contains("Cintroducercode") ? bllBase.StringWithoutTrim(row["Cintroducercode"], true) : "",
                    Crelationshipcode = vDataTable.Columns.Contains("Crelationshipcode") ? bllBase.StringWithoutTrim(row["Crelationshipcode"], true) : "",
                    Cdealercode = vDataTable.Columns.Contains("Cdealercode") ? bllBase.StringWithoutTrim(row["Cdealercode"], true) : "",
                    Cteamleadercode = vDataTable.Columns.Contains("Cteamleadercode") ? bllBase.StringWithoutTrim(row["Cteamleadercode"], true) : "",

                    nGrossStkavailable = (vDataTable.Columns.Contains("nGrossStkavailable") ? bllBase.Double(row["nGrossStkavailable"]) : 0).ToString(),
                    nPledgeqty = (vDataTable.Columns.Contains("nPledgeqty") ? bllBase.Double(row["nPledgeqty"]) : 0).ToString(),
                    CFROMNSDLBOOKTYPECODE = vDataTable.Columns.Contains("cFromNsdlBooktypecode") ? bllBase.StringWithoutTrim(row["cFromNsdlBooktypecode"], true) : "",
                    cFromdpmarkettype = vDataTable.Columns.Contains("cFromdpmarkettype") ? bllBase.StringWithoutTrim(row["cFromdpmarkettype"], true) : "",
                    nFreeQuantity = (vDataTable.Columns.Contains("nfreeqty") ? bllBase.Int32(row["nfreeqty"]) : 0).ToString(),
                    nGrpStkPickup = (vDataTable.Columns.Contains("nGrpStkPickup") ? bllBase.Int32(row["nGrpStkPickup"]) : 0).ToString(),
                    nStkDifference = (vDataTable.Columns.Contains("nStkDifference") ? bllBase.Int32(row["nStkDifference"]) : 0).ToString(),
                    nCdslusn1 = BLLConverter.GetDouble(row, "nCdslusn1").ToString()
                }).ToList();

            }
            catch (Exception)
            {
                throw;
            }


            return vList;
        }
        /// <summary>
        /// Maps the preview rows. NSETTLEMENT is filled from nValLAN just like NVALLAN, and
        /// nMismatchQty feeds three fields: NMISMATCHQTY and NSTKPICKUP as numbers and QUANTITY as
        /// text. So a mismatch of 25 shows 25 in all three. CMEMBERCODE repeats Cexchcode.
        /// </summary>
        public static List<GetBeneficiaryToPool> FillPreviewBenToPool(DataTable vDataTable)
        {
            List<GetBeneficiaryToPool> vList = null;
            try
            {

                vList = vDataTable.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
                {

                    CEXCHCODE = bllBase.String(row["Cexchcode"], true),
                    CBOOKTYPECODE = bllBase.StringWithoutTrim(row["cBooktypecode"], true),
                    CBOOKTYPE = bllBase.String(row["cBooktype"], true),
                    NVALLAN = bllBase.Int32(row["nValLAN"]).ToString(),
                    NSETTLEMENT= bllBase.Int32(row["nValLAN"]).ToString(),

                    CDPCODE = bllBase.String(row["cDPcode"],true),
                    CDPID = bllBase.String(row["cDpid"], true),
                    CISINCODE = bllBase.String(row["cIsincode"], true),
                    CSCRIPCODE = bllBase.String(row["cScripcode"], true),

                    CNSDLCMBPID = bllBase.String(row["cNsdlcmbpid"], true),
                    CCDSLDPID = bllBase.String(row["cCdslDpid"], true),

                    CSCRIPNAME = bllBase.String(row["CScripname"], true),

                    NMISMATCHQTY = bllBase.Double(row["nMismatchQty"]),

                    EXCHCODE = bllBase.String(row["Cexchcode"], true),
                    NSERIAL = bllBase.Int32(row["nSerialno"]).ToString(),
                    CPREFIX= bllBase.String(row["cPrefix"],true),
                    CMEMBERCODE = bllBase.String(row["Cexchcode"], true),
                    CEARLYPAYINNO = bllBase.String(row["CEarlypayinNo"], true),
                    CCDSLPRINCIPAL = bllBase.String(row["cCdslPrincipal"], true),

                    QUANTITY = bllBase.Double(row["nMismatchQty"]).ToString(),
                    NSTKPICKUP = bllBase.Double(row["nMismatchQty"]),
                    COPERATION = bllBase.String(row["COperation"], true),
                    CCDSLCLEARINGMEMBERID = bllBase.String(row["cCdslClearingMemberid"], true),
                    NCDSLUSN = bllBase.Double(row["nCdslUsn"]).ToString(),

                  cClientcode=BLLConverter.GetString(row,"cClientcode"),
                  cTerminalcode=BLLConverter.GetString(row,"cTerminal"),
                  cPannumber= BLLConverter.GetString(row,"cPannumber"),
                  cMembercode=BLLConverter.GetString(row,"cMembercode"),
                  cCdslExchoperation=BLLConverter.GetString(row,"cCdslExchange"),
                  cCdslbookoperation=BLLConverter.GetString(row,"cCdslbookoperation"),                  

                  cFromexchcode = vDataTable.Columns.Contains("cFromexchcode") ? bllBase.String(row["cFromexchcode"], true) : "",
                  cFrombooktype = vDataTable.Columns.Contains("cFrombooktype") ? bllBase.String(row["cFrombooktype"], true) : "",
                  nFromSettlement = (vDataTable.Columns.Contains("nFromSettlement") ? bllBase.Int32(row["nFromSettlement"]) : 0).ToString(),
                  cFromdpmarkettype = vDataTable.Columns.Contains("cFromdpmarkettype") ? bllBase.String(row["cFromdpmarkettype"], true) : "",
                  nCdslusn1 = BLLConverter.GetDouble(row, "nCdslusn1").ToString(),
                  cUExchangeid=BLLConverter.GetString(row,"cUExchangeid"),  
                }).ToList();
            }
            catch (Exception)
            {
                throw;
            }


            return vList;
        }

        /// <summary>
        /// Maps a smaller set of columns than FillPreviewBenToPool; the mismatch quantity is read
        /// as an Int32 here, not as a Double.
        /// </summary>
        public static List<GetBeneficiaryToPool> FillDosBenToPool(DataTable vDataTable)
        {
            List<GetBeneficiaryToPool> listfilldosbentopool = null;

            listfilldosbentopool = vDataTable.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
            {
                CEXCHCODE = bllBase.String(row["Cexchcode"], true),
                CBOOKTYPECODE = bllBase.String(row["cBooktypecode"], true),
                CBOOKTYPE = bllBase.String(row["cBooktype"], true),
                NVALLAN = bllBase.Int32(row["nValLAN"]).ToString(),
                CDPCODE = bllBase.String(row["cDpcode"], true),
                CDPID = bllBase.String(row["cDpid"], true),
                CISINCODE = bllBase.String(row["cIsincode"], true),
                CSCRIPCODE = bllBase.String(row["cScripcode"], true),
                CNSDLCMBPID = bllBase.String(row["cNsdlcmbpid"], true),
                CCDSLDPID = bllBase.String(row["cCdslDpid"], true),
                CSCRIPNAME = bllBase.String(row["CScripname"], true),
                NMISMATCHQTY = bllBase.Int32(row["nMismatchQty"]),

            }).ToList();


            return listfilldosbentopool;
        }

        /// <summary>
        /// Static, so one value is shared by every instance and request in the process;
        /// getBenToPoolDosFile replaces it each time it runs and GetBenToPoolDetails returns it. It
        /// stays null until the first such run.
        /// </summary>
        public static List<GetBeneficiaryToPool> _listBenToPool;
        /// <summary>
        /// Shared the same way for the breakup list; set by getBenToPoolDosFile and read by
        /// GetBenToPoolBreakup.
        /// </summary>
        public static List<GetBeneficiaryToPool> _listBreakUp;
        /// <summary>
        /// Used For Passing the _ListBentopool(static) Value to  dos print
        /// </summary>
        public List<clsZipFile> getBenToPoolDosFile(string cOutputFileName, string BentopoolFile,
                                                    int tnNoOfCopies, string ListFileName, string tcAction, String vUserState, string SerialEntry,
                                                    int tnDatasessionid,
                                                             string tcCashsettlementfilter,
                                                             string tcPhysicalsettlementfilter,
                                                             string tcDematsettlementfilter,
                                                             DateTime tdHoldingupto,
                                                            string tcDpid,
                                                            int tnProductpickup,
                                                            int tnNotionalentries,
                                                            string tcDepository,
                                                            string tcFilepath,
                                                            DateTime tdTransactiondate,
                                                            string tcTransfercritieria,
                                                            string tcBackend, DateTime tdExecutiondate,string ClientCategory)

        {
            // vUserState must contain a ':' because the second piece is read later as each row's
            // Criteria; without one, that read throws IndexOutOfRangeException.
            string[] Userlog = vUserState.Split(':');
            string[] tcOutputfile;
            string tcFilename;

            // cOutputFileName carries two output names joined by '+', such as "A.PRN+B.PRN": the
            // first for the main print and the second for the breakup print. Both indexes are
            // read, so a value without '+' throws when the second name is used.
            tcOutputfile = cOutputFileName.Split('+');

            // The saved container is resolved inside the download folder, where GetFileInFolder
            // rejects names that point outside it. Entry 1 is the instruction list and entry 0 the
            // breakup.
            byte[] value = Compressor.ConvertFileToByteArr(GetFileInFolder(bllBase.getDownloadPath(), ListFileName));
            List<ListContainer> Decompress = Compressor.DecompExecute<List<ListContainer>>(value);
            List<GetBeneficiaryToPool> _ListBentopool = Compressor.DecompExecute<List<GetBeneficiaryToPool>>(Decompress[1].ListItem);
            List<GetBeneficiaryToPool> _listBreakup = Compressor.DecompExecute<List<GetBeneficiaryToPool>>(Decompress[0].ListItem);
            // When the breakup file name contains "SolffPlus", the file is copied from the folder
            // got by lowercasing the download path and replacing "exefiles" with "Solfflogsnew",
            // and that copy replaces the breakup list. File.Copy without overwrite throws
            // IOException if the file already exists in the download folder.
            if (BentopoolFile.Contains("SolffPlus"))
            {
                File.Copy(GetFileInFolder(bllBase.getDownloadPath().ToLower().Replace("exefiles",@"Solfflogsnew"), BentopoolFile), GetFileInFolder(bllBase.getDownloadPath(), BentopoolFile));
                byte[] ddsd = Compressor.ConvertFileToByteArr(GetFileInFolder(bllBase.getDownloadPath(), BentopoolFile));
                var ds = Compressor.getUncompressByteArray(ddsd);
                // The as cast yields null when the payload is not a List of GetBeneficiaryToPool;
                // the later Where calls on _listBreakup then throw.
                _listBreakup = Serialization.Server.Deserialize(ds) as List<GetBeneficiaryToPool>;
            }
           

            // SerialEntry is a '#'-separated list of "key;start;max;prefix" items ending with '#'.
            // For example "X1Y1;100;3;P#" splits into the item and an empty tail, and the loop
            // stops one short so the tail is skipped. The key must equal CDPID followed by
            // CDPCODE. Every row with that key gets the start, max and prefix, and non-numeric
            // values throw FormatException.
            string[] SerialMax = SerialEntry.Split('#');

            for (int i = 0; i < SerialMax.Length - 1; i++)
            {
                string[] Serial = SerialMax[i].Split(';');
                for (int j = 0; j < _ListBentopool.Count; j++)
                {
                    if (Serial[0] == (_ListBentopool[j].CDPID + _ListBentopool[j].CDPCODE))
                    {
                        _ListBentopool[j].StartSerial = Convert.ToInt64(Serial[1]);
                        _ListBentopool[j].MaxEntries = Convert.ToInt32(Serial[2]);
                        _ListBentopool[j].CPREFIX = Serial[3];
                    }
                }
            }

            // One DAL object serves both lookups; the principal-account DataSet must hold the
            // principal accounts in table 0 and the DEM print settings in table 1.
            dalBenificiaryToPool dal1 = new dalBenificiaryToPool(currUserobj);
            DataSet dsBento = dal1.getDepositorName();
            List<GetBeneficiaryToPool> _DepositoryDetails = get_Depository(dsBento.Tables[0]);
            DataSet dsresult = dal1.getPrincipalAccount();
            List<GetBeneficiaryToPool> vListPA = FillPrincipalAccount(dsresult.Tables[0]);
            List<GetBeneficiaryToPool> vListDem = FillDemPrint(dsresult.Tables[1]);

            // Each instruction row takes the address of every depository row whose DPCode equals
            // its CDPID, so with duplicates the last match wins. A row with no match keeps its own
            // address fields.
            for (int i = 0; i < _ListBentopool.Count; i++)
            {

                for (int j = 0; j < _DepositoryDetails.Count; j++)
                {
                    if (_DepositoryDetails[j].DPCode == _ListBentopool[i].CDPID)
                    {
                        _ListBentopool[i].DepositoryName = _DepositoryDetails[j].DepositoryName;
                        _ListBentopool[i].DPCode = _DepositoryDetails[j].DPCode;
                        _ListBentopool[i].CDepository = _DepositoryDetails[j].CDepository;
                        _ListBentopool[i].Address1 = _DepositoryDetails[j].Address1;
                        _ListBentopool[i].Address2 = _DepositoryDetails[j].Address2;
                        _ListBentopool[i].Address3 = _DepositoryDetails[j].Address3;
                        _ListBentopool[i].CITY = _DepositoryDetails[j].CITY;
                        _ListBentopool[i].STATE = _DepositoryDetails[j].STATE;
                        _ListBentopool[i].PINCODE = _DepositoryDetails[j].PINCODE;

                        // In "SolffPlus" mode the quantity is recomputed from the replacement
                        // breakup, and only for rows that matched a depository. Book type codes
                        // "AR" and "B2B" sum NSTKPICKUP over breakup rows that match on DP id, DP
                        // code, scrip and the three from-fields. Other book types sum over the DP
                        // id and code alone, so pickups of 40 and 60 give 100.
                        if (BentopoolFile.Contains("SolffPlus"))
                        {


                            if (_ListBentopool[i].CBOOKTYPECODE == "AR" || _ListBentopool[i].CBOOKTYPECODE == "B2B")
                            {
                                var so = _listBreakup.Where(xy => xy.CDPID == _ListBentopool[i].CDPID && xy.CDPCODE == _ListBentopool[i].CDPCODE && xy.CSCRIPCODE == _ListBentopool[i].CSCRIPCODE && xy.cFromexchcode == _ListBentopool[i].cFromexchcode && xy.cFrombooktype == _ListBentopool[i].cFrombooktype
                                                    && xy.nFromSettlement == _ListBentopool[i].nFromSettlement).Sum(x => x.NSTKPICKUP);

                                _ListBentopool[i].NMISMATCHQTY = so;
                            }
                            else
                            {
                                var so = _listBreakup.Where(xy => xy.CDPID == _ListBentopool[i].CDPID && xy.CDPCODE == _ListBentopool[i].CDPCODE).Sum(x => x.NSTKPICKUP);

                                _ListBentopool[i].NMISMATCHQTY = so;
                            }
                        }


                    }

                }

                // Every row, matched or not, gets the trimmed text after the first ':' of
                // vUserState as its Criteria.
                _ListBentopool[i].Criteria = Userlog[1].Trim();

            }

            for (int i = 0; i < _ListBentopool.Count; i++)
            {
                for (int j = 0; j < vListPA.Count; j++)
                {
                    // The Where predicate ignores xy and compares this row with vListPA[j], so
                    // _Email is either the whole vListPA or empty, and _Email[j] is vListPA[j].
                    // The net effect is that each principal-account row with the same exchange
                    // code copies its member id, principal account and early pay-in number, and
                    // the last such row wins.
                    List<GetBeneficiaryToPool> _Email = vListPA.Where(xy => _ListBentopool[i].CEXCHCODE == vListPA[j].CEXCHCODE).ToList();
                    if (_Email.Count != 0)
                    {
                        _ListBentopool[i].CCDSLCLEARINGMEMBERID = _Email[j].CMID;
                        _ListBentopool[i].CCDSLPRINCIPALACCOUNT = _Email[j].CCDSLPRINCIPALACCOUNT;
                        _ListBentopool[i].CEARLYPAYINACCOUNTNUMBER = _Email[j].CEARLYPAYINACCOUNTNUMBER;

                    }
                }
                for (int j = 0; j < vListDem.Count; j++)
                {
                    // The same pattern holds here: _Email1[j] is vListDem[j], taken when both the
                    // exchange code and the book type equal this row's, so the last matching DEM
                    // print row sets DEMPRINT and CDSLBOOK.
                    List<GetBeneficiaryToPool> _Email1 = vListDem.Where(xy => _ListBentopool[i].CEXCHCODE == vListDem[j].CEXCHCODE && _ListBentopool[i].CBOOKTYPE == vListDem[j].CBOOKTYPE).ToList();
                    if (_Email1.Count != 0)
                    {
                        _ListBentopool[i].DEMPRINT = _Email1[j].DEMPRINT;
                        _ListBentopool[i].CDSLBOOK = _Email1[j].CDSLBOOK;

                    }

                }

            }






            // lstZip receives the main print zip first and the breakup print zip second; a third
            // entry may follow depending on tcAction.
            List<clsZipFile> lstZip = new List<clsZipFile>();
            List<string> Zipfile = new List<string>();


            // The fresh name is used as the file extension value for both prints and as the
            // fallback when either output name is blank.
            tcFilename = bllBase.getFileName();


            dosBeneficiaryToPool Objdos = new dosBeneficiaryToPool();
            Objdos.tcReportselect = tcAction;
            Objdos.tnTotcopies = tnNoOfCopies;
            Objdos.tnEntireexchange = 0;
            Objdos.tcOutputfile = string.IsNullOrWhiteSpace(tcOutputfile[0]) ? tcFilename : tcOutputfile[0];
            Objdos.FileExt = tcFilename;
            // Rows left without a start serial, or with a mismatch quantity of zero or less, are
            // dropped before printing. Only the remaining rows are printed, stored in the static
            // list and compressed for action "C".
            _ListBentopool = _ListBentopool.Where(x => x.StartSerial != 0 && x.NMISMATCHQTY > 0).ToList();

            // The main slip is printed with the execution date, while the breakup is printed later
            // with the transaction date.
            Objdos.PrintBody(_ListBentopool, currUserobj.CompanyName, tcAction, currUserobj.FinancialYear, tdExecutiondate);
            _listBenToPool = _ListBentopool;
            clsZipFile ModelZip = Compressor.Execute(_ListBentopool);
            // The zip is built from the output name as it was before being switched to the breakup
            // name, and its ZipName is prefixed with the download folder for the "S" bundle.
            lstZip.Add(ServerZip.fnZipData(Objdos.tcOutputfile));
            Zipfile.Add(bllBase.getDownloadPath() + lstZip[0].ZipName);
           // The same dos printer object is reused: changing tcOutputfile here points its next
           // print at the second name from cOutputFileName.
           Objdos.tcOutputfile = string.IsNullOrWhiteSpace(tcOutputfile[1]) ? tcFilename : tcOutputfile[1];
             Objdos.FileExt = tcFilename;
             
           
          
            Objdos.PrintBodyBreakup(_listBreakup, currUserobj.CompanyName, tcAction, currUserobj.FinancialYear, tdTransactiondate);
            
            // The static breakup is the full list, replaced in "SolffPlus" mode and never
            // filtered, unlike the instruction list.
            _listBreakUp = _listBreakup;
           
            
            lstZip.Add(ServerZip.fnZipData(Objdos.tcOutputfile));
            Zipfile.Add(bllBase.getDownloadPath() + lstZip[1].ZipName);
           

            int lmenucode = 789;

            string lcremarks = "Report Location ";
            dalLDClassLibrary objreport = new dalLDClassLibrary(currUserobj);
            string pclienttype = tdTransactiondate.ToString("dd/MM/yyyy");
            // Records a history entry whose remark is "Report Location " followed by the
            // transaction date as two-digit day, month and four-digit year, passing the fixed
            // lmenucode value.
            objreport.OptionHistory("Report", lcremarks + pclienttype, lmenucode, "", "", "", 0, true, 1);

            // For action "P" the two print files are bundled. Their paths are the output names
            // with "PRN" replaced by the fresh name plus "PRN", so "BEN.PRN" with fresh name F1
            // becomes "BEN.F1PRN", and the bundle is named "BEN.F1".
            if (tcAction == "P")
                lstZip.Add(Compressor.createZip(tcOutputfile[0].Replace("PRN",tcFilename), new string[] { bllBase.getDownloadPath()+tcOutputfile[0].Replace("PRN", tcFilename+"PRN")
                                                                                                        ,bllBase.getDownloadPath()+tcOutputfile[1].Replace("PRN", tcFilename + "PRN"),
                                                                                                        }));
            // Action "S" zips the two zip files gathered in Zipfile under another fresh name; "C"
            // returns the compressed filtered list instead. Any other action returns just the two
            // print zips.
            if (tcAction == "S")
                lstZip.Add(Compressor.createZip(bllBase.getFileName(), Zipfile.ToArray()));
            if (tcAction == "C")
                lstZip.Add(ModelZip);
            return lstZip;

        }

        /// <summary>
        /// Returns the shared static list itself, not a copy, so changes made by the caller show up
        /// for every other reader. It is null until getBenToPoolDosFile has run in this process.
        /// </summary>
        public List<GetBeneficiaryToPool> GetBenToPoolDetails()
        {
            return _listBenToPool;
        }


        /// <summary>
        /// Maps principal-account rows per exchange. The main member value is read from a column
        /// spelled "Mainmemeber", so a table that names it otherwise throws ArgumentException.
        /// </summary>
        public static List<GetBeneficiaryToPool> FillPrincipalAccount(DataTable vDataTable)
        {
            List<GetBeneficiaryToPool> vList = null;
            try
            {

                vList = vDataTable.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
                {

                    CEXCHCODE = bllBase.String(row["Cexchcode"], true),
                    CMID = bllBase.String(row["CMID"], true),
                    CCDSLPRINCIPALACCOUNT = bllBase.String(row["CPrincipalAccount"], true),
                    CEARLYPAYINACCOUNTNUMBER = bllBase.String(row["CEarlypayinNumber"], true),
                    CNSDLCMBPID = bllBase.String(row["CNSDLCMBPID"], true),
                     CMAINMEMBER=bllBase.String(row["Mainmemeber"], true),
                     CNSDLCLIENTID = bllBase.String(row["CNSDLCLIENTID"], true)


                }).ToList();
            }
            catch (Exception)
            {
                throw;
            }


            return vList;
        }

        /// <summary>
        /// Maps the DEM print and CDSL book settings, keyed by exchange code and book type.
        /// </summary>
        public static List<GetBeneficiaryToPool> FillDemPrint(DataTable vDataTable)
        {
            List<GetBeneficiaryToPool> vList = null;
            vList = vDataTable.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
            {

                DEMPRINT = bllBase.String(row["DEMPRINT"], true),
                CDSLBOOK = bllBase.String(row["CDSLBOOK"], true),
                CEXCHCODE = bllBase.String(row["cExchcode"], true),
                CBOOKTYPE = bllBase.String(row["cBooktype"], true)


            }).ToList();

            return vList;
        }
        /// <summary>
        /// Returns the shared static breakup list by reference; it is null until
        /// getBenToPoolDosFile has set it.
        /// </summary>
        public List<GetBeneficiaryToPool> GetBenToPoolBreakup()
        {
            return _listBreakUp;
        }

        /// <summary>
        /// Used For Creating XML Files For Bentoppol Position
        /// </summary>
        public clsZipFile GetBenToPoolExport(
                                                string ListFileName, string BentopoolFile,
                                                string SerialMaxEntries,
                                               string tcCertificatesubject, string tcDpcode, int tnDirectexport,
                                               int tndatasessionid, DateTime tdExecutiondate,
                                               string tcOperation, string tcTransfercriteria, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat,
                                               string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer, 
                                               int tnOfferforbuy,int tnCusaaccount, out string WarningMsg, string tcNseXmlfile, int tnEasiformat, int tnUccFormat,int tnBlockwithearlypayin)
        {



            // Builds the export bundle. The steps are: write the breakup XML, apply the serial
            // entries, copy exchange attributes onto the serial rows, number the slips, stamp
            // those numbers on the instruction rows, write the final XML files, call the DAL
            // export and optionally sign each produced file. The history entry is recorded first,
            // so it exists even when a later step throws.
            int lmenucode =789;
            // WarningMsg starts empty and is then overwritten by each signing call, so it holds
            // the message from the last file signed.
            WarningMsg = string.Empty;
            string lcremarks = "Export Generated";
            dalLDClassLibrary objreport = new dalLDClassLibrary(currUserobj);

            objreport.OptionHistory("Report", lcremarks, lmenucode, "", "", "", 0, true, 1);



          
            // The saved container is read by position: 3 is the instruction rows, 0 the
            // product-level list and 1 the per-DP serial rows.
            byte[] value = Compressor.ConvertFileToByteArr(GetFileInFolder(bllBase.getDownloadPath(), ListFileName));
            List<ListContainer> Decompress = Compressor.DecompExecute<List<ListContainer>>(value);
            List<GetBeneficiaryToPool> _getexportgeninstr = Compressor.DecompExecute<List<GetBeneficiaryToPool>>(Decompress[3].ListItem);
            List<GetBeneficiaryToPool> _List = Compressor.DecompExecute<List<GetBeneficiaryToPool>>(Decompress[0].ListItem);           
            List<GetBeneficiaryToPool>  _SerialDetails = Compressor.DecompExecute<List<GetBeneficiaryToPool>>(Decompress[1].ListItem);
           
          

            // ProductBreakup.xml is written from the saved product list before any "SolffPlus"
            // replacement, so it reflects the saved data, not the copied file.
            DataTable dt = XmlFileWriter.ListToDataTable(_List);
            if (dt.Columns.Contains("ParentNode"))
                dt.Columns.Remove("ParentNode");
            if (dt.Columns.Contains("Child1Nodes"))
                dt.Columns.Remove("Child1Nodes");
            XmlFileWriter.DataTableToXml(dt, "ProductBreakup.xml", true);

            // In "SolffPlus" mode the product list is replaced by the deserialized copy from the
            // sibling log folder, the same way getBenToPoolDosFile does it. The attribute lookup
            // and the quantity sums below then use the replacement.
            if(BentopoolFile.Contains("SolffPlus"))
            {
                File.Copy(GetFileInFolder(bllBase.getDownloadPath().ToLower().Replace("exefiles",@"Solfflogsnew"), BentopoolFile), GetFileInFolder(bllBase.getDownloadPath(), BentopoolFile));
                var ddsd = Compressor.ConvertFileToByteArr(GetFileInFolder(bllBase.getDownloadPath(), BentopoolFile));
                var ds = Compressor.getUncompressByteArray(ddsd);
                _List = Serialization.Server.Deserialize(ds) as List<GetBeneficiaryToPool>;
            }

          

           
            // DPID becomes CDPID followed by CDPCODE, the same key format used in
            // SerialMaxEntries, and it is the outer grouping key for slip numbering.
            foreach (var item in _SerialDetails)
            {
                item.DPID = item.CDPID + item.CDPCODE;
            }
          

            // The serial string is parsed exactly as in getBenToPoolDosFile: '#'-separated items,
            // the trailing piece skipped, and each item giving key, start serial, max entries and
            // prefix.
            string[] SerialMax = SerialMaxEntries.Split('#');

            for (int i = 0; i < SerialMax.Length - 1; i++)
            {
                string[] Serial = SerialMax[i].Split(';');
                for (int j = 0; j < _SerialDetails.Count; j++)
                {
                    if (Serial[0] == (_SerialDetails[j].CDPID + _SerialDetails[j].CDPCODE))
                    {

                        _SerialDetails[j].StartSerial = Convert.ToInt64(Serial[1]);
                        _SerialDetails[j].MaxEntries = Convert.ToInt32(Serial[2]);
                        _SerialDetails[j].CPREFIX = Serial[3];
                    }
                }
            }

            foreach (GetBeneficiaryToPool item in _SerialDetails)
            {
                // Each row's slip number first defaults to its own start serial as text; the
                // numbering loop below overwrites it for rows it reaches.
                item.nSerialno = Convert.ToString(item.StartSerial);
                // Takes the first product row with the same exchange, book type code,
                // from-settlement, from-exchange and from-book, comparing trimmed text. Its NSDL,
                // CDSL, clearing, client and member attributes are then copied onto the serial
                // row.
                GetBeneficiaryToPool _Email = _List.Where(xy => xy.CEXCHCODE.Trim() == item.CEXCHCODE.Trim() && xy.CBOOKTYPECODE.Trim() == item.CBOOKTYPECODE.Trim()
                                                && xy.nFromSettlement == item.nFromSettlement
                                                && Convert.ToString(xy.cFromexchcode).Trim() == Convert.ToString(item.cFromexchcode).Trim()
                                                && Convert.ToString(xy.cFrombooktype).Trim() == Convert.ToString(item.cFrombooktype).Trim()).FirstOrDefault();
                if (_Email != null)
                {
                    item.CNSDLBOOKTYPECODE = _Email.CNSDLBOOKTYPECODE;
                    item.CEXCHANGEID = _Email.CEXCHANGEID;
                    item.CCLEARINGCODE = _Email.CCLEARINGCODE;
                    item.CDPMARKETTYPE = _Email.CDPMARKETTYPE;
                    item.CNSDLCMBPID = _Email.CNSDLCMBPID;
                    item.COPERATION = _Email.COPERATION;
                    item.CCDSLBOOKTYPECODE = _Email.CCDSLBOOKTYPECODE;
                    item.CNSDLCLEARINGID = _Email.CNSDLCLEARINGID;
                    item.CCLIENTCODE = _Email.CCLIENTCODE;
                    item.CSTKCODE = _Email.CSTKCODE;
                    item.nFromSettlement = _Email.nFromSettlement;
                    item.cFromexchcode = _Email.cFromexchcode;
                    item.cFrombooktype = _Email.cFrombooktype;
                    item.CFROMNSDLBOOKTYPECODE = _Email.CFROMNSDLBOOKTYPECODE;
                    item.cFromdpmarkettype = _Email.cFromdpmarkettype;
                    item.CNSDLDPCODE = _Email.CNSDLDPCODE;
                    item.COTHERCMBPID = _Email.COTHERCMBPID;
                    item.cClientcode=_Email.cClientcode;
                    item.cMembercode=_Email.cMembercode;
                    item.cCdslExchoperation=_Email.cCdslExchoperation;
                    item.cCdslbookoperation=_Email.cCdslbookoperation;

                    // In "SolffPlus" mode the quantity is recomputed with the same rule as the
                    // print path. The result is written to NMISMATCHQTY, NSTKPICKUP and QUANTITY
                    // together, so all three stay equal.
                    if (BentopoolFile.Contains("SolffPlus"))
                    {
                        if (item.CBOOKTYPECODE == "AR" || item.CBOOKTYPECODE == "B2B")
                        {
                            var so = _List.Where(xy => xy.CDPID == item.CDPID && xy.CDPCODE == item.CDPCODE && xy.CSCRIPCODE == item.CSCRIPCODE && xy.cFromexchcode == item.cFromexchcode && xy.cFrombooktype == item.cFrombooktype
                                                        && xy.nFromSettlement == item.nFromSettlement).Sum(x => x.NSTKPICKUP);

                            item.NMISMATCHQTY = item.NSTKPICKUP = so; item.QUANTITY = Convert.ToString(so);
                          
                        }
                        else
                        {
                            var so = _List.Where(xy => xy.CDPID == item.CDPID && xy.CDPCODE == item.CDPCODE).Sum(x => x.NSTKPICKUP);

                            item.NMISMATCHQTY = item.NSTKPICKUP = so; item.QUANTITY = Convert.ToString(so);
                           
                        }
                    }
                }
                else if (BentopoolFile.Contains("SolffPlus"))
                {
                    // A "SolffPlus" row with no matching product row gets zero quantity, and the
                    // filter before FinalBenpool.xml later removes it.
                    item.NMISMATCHQTY = item.NSTKPICKUP = 0; item.QUANTITY = Convert.ToString(0);
                }

            }

            // Distinct DP keys; slip numbers restart for each one, since CIndex and lnDetailRuns
            // are reset at the end of each pass.
            var result = _SerialDetails.GroupBy(x => new { x.DPID })
                .Select(g => g.Key);

            int CIndex = 0;
            int lnDetailRuns = 0;

            foreach (var obj in result)
            {
                List<GetBeneficiaryToPool> itemone1 = _SerialDetails.Where(x => x.DPID.Equals(obj.DPID)).ToList();

                // Inside one DP key the rows are grouped by exchange, book type and settlement
                // number, and each group fills slips up to MaxEntries rows.
                var gresult = itemone1.GroupBy(x => new { x.CEXCHCODE, x.CBOOKTYPE, x.NVALLAN, x.DPID })
                    .Select(g => g.Key);

                CIndex = 0;
                int _TotQty = 0;
                // lnDetailBreaks is set once per DP key, on the first row that takes its plain
                // start serial, and it then stays 1 for the later groups of the same key.
                int lnDetailBreaks = 0;
                foreach (var Gobj in gresult)
                {
                    List<GetBeneficiaryToPool> itemone = itemone1.Where(x => x.CEXCHCODE.Equals(Gobj.CEXCHCODE) && x.CBOOKTYPE.Equals(Gobj.CBOOKTYPE) && x.NVALLAN.Equals(Gobj.NVALLAN) && x.DPID.Equals(Gobj.DPID)).ToList();
                    // The slip capacity comes from the first row of the group; rows in one group
                    // are assumed to share it.
                    int _MaxEntries = itemone[0].MaxEntries;
                    _TotQty = itemone.Count;
                    int CMaxIndex = 0;
                    for (int i = 0; i < itemone.Count; i++)
                    {
                        // Collects the rows sharing this row's group key and ISIN. It includes
                        // itemone[i] itself, so the count is normally at least one.
                        List<GetBeneficiaryToPool> itemone1_1 = _SerialDetails.Where(x => x.CEXCHCODE.Equals(itemone[i].CEXCHCODE) && x.CBOOKTYPE.Equals(itemone[i].CBOOKTYPE)
                                                        && x.NVALLAN.Equals(itemone[i].NVALLAN) && x.CISINCODE.Equals(itemone[i].CISINCODE) && x.DPID.Equals(itemone[i].DPID)).ToList();
                        if (itemone1_1.Count > 0)
                        {

                            // Slip number arithmetic. CIndex counts the groups already numbered
                            // for this DP key and lnDetailRuns counts the rows in them, and the
                            // divisor grows by one for each earlier group. Example with MaxEntries
                            // 3, StartSerial 100 and a first group of five rows: rows 0 to 2 get
                            // 100 and rows 3 and 4 get 101 (3 / 3 = 1, 4 / 3 = 1). A second group
                            // of two rows then has CIndex 1 and lnDetailRuns 5, so (0 + 5) / (3 +
                            // 1) = 1 and both its rows get 100 + 1 + 1 = 102. A zero divisor
                            // (MaxEntries 0 on a DP key's first group) leaves CMaxIndex at 0.
                            CMaxIndex = (itemone[0].MaxEntries + CIndex) == 0 ? 0 : (i + lnDetailRuns) / (itemone[0].MaxEntries + CIndex);
                           
                            // In the example above, row 0 of the first group falls through to the
                            // last branch because 1 + 0 > 3 is false, and so takes 100. Rows 1 to
                            // 4 take the first branch because lnDetailBreaks is 1 and 0 < 3. The
                            // second group's rows skip the first branch, since 5 is not below 3,
                            // and take the middle one because 1 + 5 > 3 + 1.
                            if (lnDetailBreaks == 1 && lnDetailRuns < itemone[0].MaxEntries)
                                itemone1_1[0].nSerialno = Convert.ToString(itemone[i].StartSerial + CMaxIndex + CIndex);

                            else if ((i + 1) + lnDetailRuns > _MaxEntries + CIndex)
                                itemone1_1[0].nSerialno = Convert.ToString(itemone[i].StartSerial + CMaxIndex + CIndex);

                            else
                            {
                                // Only the last branch gives a row its plain start serial, and it
                                // marks that the DP key has begun its first slip.
                                itemone1_1[0].nSerialno = Convert.ToString(itemone[i].StartSerial);
                                lnDetailBreaks = 1;
                            }

                            // Every row with the same group key and ISIN gets the same slip
                            // number, so repeated ISIN rows never land on different slips.
                            List<GetBeneficiaryToPool> _Email = _SerialDetails.Where(x => x.CEXCHCODE.Equals(itemone[i].CEXCHCODE) && x.CBOOKTYPE.Equals(itemone[i].CBOOKTYPE)
                                                        && x.NVALLAN.Equals(itemone[i].NVALLAN) && x.CISINCODE.Equals(itemone[i].CISINCODE) && x.DPID.Equals(itemone[i].DPID)).ToList();
                            foreach (var N in _Email)
                            {
                                N.nSerialno = itemone1_1[0].nSerialno;
                            }
                        }

                    }
                    
                    // After a group, CIndex counts it and lnDetailRuns adds its row count; both
                    // feed the next group's divisor and offset.
                    CIndex = CIndex + 1;
                    lnDetailRuns = lnDetailRuns + _TotQty;
                }
                // Resetting here makes the next DP key number its slips from its own start serial.
                lnDetailRuns = 0;
                CIndex = 0;
            }


            DataTable table = XmlFileWriter.ListToDataTable(_SerialDetails);
            GetBeneficiaryToPool _Email5;
            // Each instruction row takes the slip number of the first serial row with the same DP
            // id, DP code and ISIN. With no such row, item[0] throws ArgumentOutOfRangeException.
            foreach (GetBeneficiaryToPool an in _getexportgeninstr)
            {
                // _Email5 refers to the same object as an, so the assignment changes the
                // instruction list itself.
                _Email5 = an;
                List<string> item = _SerialDetails.Where(xy => xy.CDPID.Equals(an.CDPID) && xy.CDPCODE.Equals(an.CDPCODE) && xy.CISINCODE.Equals(an.CISINCODE)).Select(x => x.nSerialno).ToList();
                _Email5.nSerialno = item[0];

            }
            DataTable dt11 = XmlFileWriter.ListToDataTable(_getexportgeninstr);
            dt11.TableName = "NotionalBenpool";
            // The CDEPOSITORY column is renamed to CCDEPOSITORY; the indexer returns null when
            // that column is missing, so the rename then throws NullReferenceException.
            dt11.Columns["CDEPOSITORY"].ColumnName = "CCDEPOSITORY";
            if (dt11.Columns.Contains("ParentNode"))
                dt11.Columns.Remove("ParentNode");
            if (dt11.Columns.Contains("Child1Nodes"))
                dt11.Columns.Remove("Child1Nodes");
            string cXMLFilePath = string.Format(bllBase.getDownloadPath() + "Bentopool.xml");
            // Bentopool.xml is written with its schema into the download folder, replacing any
            // earlier file of that name.
            dt11.WriteXml(cXMLFilePath, System.Data.XmlWriteMode.WriteSchema);

            // The filter runs after numbering, so rows dropped here for a zero serial or zero
            // quantity have already been counted in the slip arithmetic.
            _SerialDetails = _SerialDetails.Where(x => x.StartSerial != 0 && x.NMISMATCHQTY > 0).ToList();
            DataTable UsnTable = XmlFileWriter.ListToDataTable(_SerialDetails);
            // The cCdslusn1 column is renamed to nCdslusn1; that column must exist or the rename
            // throws.
            UsnTable.Columns["cCdslusn1"].ColumnName = "nCdslusn1";
            if (UsnTable.Columns.Contains("ParentNode"))
                UsnTable.Columns.Remove("ParentNode");
            if (UsnTable.Columns.Contains("Child1Nodes"))
                UsnTable.Columns.Remove("Child1Nodes");

            XmlFileWriter.DataTableToXml(UsnTable, "FinalBenpool.xml", true);

            dalBenificiaryToPool dal = new dalBenificiaryToPool(currUserobj);
            // The DAL export runs only after ProductBreakup.xml, Bentopool.xml and
            // FinalBenpool.xml are written. It gets the download folder with the fixed names
            // "GEN.PFX" and "ToPoolInstruction.XML", plus an empty first argument, and returns one
            // row per produced file in cFileName.
            DataTable resultval = dal.GetBenToPoolExport("",tcDpcode, tnDirectexport,
                                                        tndatasessionid, 
                                                        bllBase.getDownloadPath() ,"GEN.PFX","ToPoolInstruction.XML",
                                                        tdExecutiondate,
                                                        tcOperation,
                                                        tcTransfercriteria,
                                                        tnEdpmversion,
                                                        tnSpeedeexport,
                                                        tnPrefixformat,
                                                        tcTransferreasoncode,
                                                        tcTransferreason,
                                                        tnPhysicaltransfer, 
                                                        tnOfferforbuy, 
                                                        tnCusaaccount, 
                                                        tcNseXmlfile,
                                                        tnEasiformat, tnUccFormat,
                                                        tnBlockwithearlypayin
                                                        );
            List<string> FilesTobeZipped = new List<string>();

            foreach (DataRow dataRow in resultval.Rows)
            {
                string vDataTable = dataRow.Field<string>("cFileName");
                FilesTobeZipped.Add(vDataTable);
                // The signature path swaps the extension text for ".p7s", so "x.xml" becomes
                // "x.p7s". Replace changes every occurrence of that text, and a name without an
                // extension gives an empty search string, which makes Replace throw
                // ArgumentException.
                string pfx = vDataTable.Replace(Path.GetExtension(vDataTable), ".p7s");
                // Signing is attempted only when a certificate subject is given, and the .p7s file
                // joins the zip only when CreateP7S reports success.
                if (!string.IsNullOrWhiteSpace(tcCertificatesubject))
                {
                    bool p7sfile = objreport.CreateP7S(vDataTable, pfx, out WarningMsg);
                    if (p7sfile)
                        FilesTobeZipped.Add(pfx);

                }

               

            }


           // All produced files and any signatures are zipped under a fresh name.
           return  Compressor.createZip(bllBase.getFileName(), FilesTobeZipped.ToArray());
            
        }


        /// <summary>
        /// Maps each export result row to its file name and criteria text.
        /// </summary>
        public List<GetBeneficiaryToPool> GetExportDataFile(DataTable dt)
        {
            List<GetBeneficiaryToPool> vList = null;
            vList = dt.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
            {
                CFILENAME = bllBase.String(row["cFileName"], true),
                Criteria = bllBase.String(row["Criteria"], true)

            }).ToList();



            return vList;
        }

        /// <summary>
        /// Passes the used-count update for one slip book straight to the DAL and returns its text
        /// result unchanged.
        /// </summary>
        public string UpdateSlipBookNumberUsed(int Used, string CBooktypeCode, int BookNumber, string slipBook, string ExchCode)
        {
            string itemscripmaster = string.Empty;

            string xmldata = new dalBenificiaryToPool(currUserobj).UpdateSlipBookNumberUsed(Used, CBooktypeCode, BookNumber, slipBook, ExchCode);

            return xmldata;

        }

        /// <summary>
        /// Fetches delivery position details for the given filters and slip-book file, maps the
        /// first table and returns it compressed.
        /// </summary>
        public clsZipFile GetDeliveryPositinDet(string tcSlipbookxmlfile, string tcDpid,string tcDepository,
        DateTime tdExecutiondate,string tcCashsettlementfilter,string tcExcashsettlementfilter,string tcOrderby,string tcInstructiontype,
        int tnProductBreakup, DateTime tdTransDate)
        {
            List<GetBeneficiaryToPool> DetailsList = new List<GetBeneficiaryToPool>();
            DataSet ds = new DataSet();

            ds = new dalBenificiaryToPool(currUserobj).GetDeliveryPositinDet(tcSlipbookxmlfile, tcDpid, tcDepository, tdExecutiondate, tcCashsettlementfilter,
        tcExcashsettlementfilter, tcOrderby, tcInstructiontype, tnProductBreakup, tdTransDate);

            DetailsList = FillDelDet(ds.Tables[0]);

            return Compressor.Execute(DetailsList);
        }

        /// <summary>
        /// NSERIAL comes from nAllocationno read as an Int64 and then turned into text. The
        /// transaction date uses the same day/month/year pattern as FillSettlement, and NPICKUPQTY
        /// is taken from Nquantity.
        /// </summary>
        List<GetBeneficiaryToPool> FillDelDet(DataTable vDataTable)
        {
            List<GetBeneficiaryToPool> Details = null;
            Details = vDataTable.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
            {


                CEXCHCODE = bllBase.String(row["Cexchcode"], true),
                CBOOKTYPE = bllBase.String(row["CBooktype"], true),
                CBOOKTYPECODE = bllBase.String(row["cBooktypecode"], true),
                NVALLAN = bllBase.Int32(row["nValLAN"]).ToString(),
                DDTOFTRAN = bllBase.DateTime(row["DDTOFTran"]).ToString("dd/MM/yyyy"),
                CSCRIPCODE = bllBase.String(row["CScripcode"], true),
                CSCRIPNAME = bllBase.String(row["CScripname"], true),
                COPERATION = bllBase.String(row["COperation"], true),
                CISINCODE = bllBase.String(row["CIsincode"], true),
                NSERIAL = bllBase.Int64(row["nAllocationno"]).ToString(),
                CPREFIX = bllBase.String(row["CPrefix"], true),
                CDepository = bllBase.String(row["Cdepository"], true),
                NEXNETQTY = bllBase.Int32(row["nExNetQty"]).ToString(),
                NCLINETQTY = bllBase.Int32(row["nClientQty"]).ToString(),
                NPICKUPQTY = bllBase.Int32(row["Nquantity"]),

            }).ToList();


            return Details;
        }


        public clsZipFile getDelPosDosFile(string cOutputFileName,
                                                    int tnNoOfCopies, string ListFileName, string tcAction, String vUserState,
                                                    string DpName, DateTime tdExecutiondate, DateTime tdTransactiondate, string tcDpid,
                                                    string tcDepository, string Address,int lnExtraBlankLine,string tcInstructionType)

        {
            // Only the first name from cOutputFileName is used here, so unlike getBenToPoolDosFile
            // this method needs no '+' in the value.
            List<GetBeneficiaryToPool> _DepositoryDetails = new List<GetBeneficiaryToPool>();
            string[] Userlog = vUserState.Split(':');
            string[] tcOutputfile;
            string tcFilename;
            tcOutputfile = cOutputFileName.Split('+');

            byte[] dd = Compressor.ConvertFileToByteArr(GetFileInFolder(bllBase.getDownloadPath(), ListFileName));
            // The saved file holds the compressed list itself rather than a container, so it
            // decompresses straight to the row list.
            List<GetBeneficiaryToPool> _ListBentopool = Compressor.DecompExecute<List<GetBeneficiaryToPool>>(dd);

            dalBenificiaryToPool dal1 = new dalBenificiaryToPool(currUserobj);

            DataSet dsresult = dal1.getPrincipalAccount();
            List<GetBeneficiaryToPool> vListPA = FillPrincipalAccount(dsresult.Tables[0]);
            List<GetBeneficiaryToPool> vListDem = FillDemPrint(dsresult.Tables[1]);

            for (int i = 0; i < _ListBentopool.Count; i++)
            {

                for (int j = 0; j < vListPA.Count; j++)
                {
                    // As in getBenToPoolDosFile, the predicate ignores xy, so _Email[j] is
                    // vListPA[j] whenever its exchange code equals this row's. This copy also
                    // brings the main member and the NSDL client id.
                    List<GetBeneficiaryToPool> _Email = vListPA.Where(xy => _ListBentopool[i].CEXCHCODE == vListPA[j].CEXCHCODE).ToList();
                    if (_Email.Count != 0)
                    {
                        _ListBentopool[i].CCDSLCLEARINGMEMBERID = _Email[j].CMID;
                        _ListBentopool[i].CCDSLPRINCIPALACCOUNT = _Email[j].CCDSLPRINCIPALACCOUNT;
                        _ListBentopool[i].CEARLYPAYINACCOUNTNUMBER = _Email[j].CEARLYPAYINACCOUNTNUMBER;
                        _ListBentopool[i].CMAINMEMBER = _Email[j].CMAINMEMBER;
                        _ListBentopool[i].CNSDLCLIENTID = _Email[j].CNSDLCLIENTID;

                    }
                }

                for (int l = 0; l < vListDem.Count; l++)
                {
                    // The DEM print lookup uses index l with the same pattern: it takes
                    // vListDem[l] when both exchange code and book type match, and the last match
                    // wins.
                    List<GetBeneficiaryToPool> _Email1 = vListDem.Where(xy => _ListBentopool[i].CEXCHCODE == vListDem[l].CEXCHCODE && _ListBentopool[i].CBOOKTYPE == vListDem[l].CBOOKTYPE).ToList();
                    if (_Email1.Count != 0)
                    {
                        _ListBentopool[i].DEMPRINT = _Email1[l].DEMPRINT;
                        _ListBentopool[i].CDSLBOOK = _Email1[l].CDSLBOOK;

                    }

                }

            }


            tcFilename = bllBase.getFileName();


            dosDelPosition Obj = new dosDelPosition();
            Obj.tcReportselect = tcAction;
            Obj.tnTotcopies = tnNoOfCopies;
            Obj.tnEntireexchange = 0;
            Obj.tcOutputfile = string.IsNullOrWhiteSpace(tcOutputfile[0]) ? tcFilename : tcOutputfile[0];
            // The delivery position print also receives the address, depository, DP id, extra
            // blank line count, instruction type and DP name for its header and layout.
            Obj.PrintBody(_ListBentopool, currUserobj.CompanyName, tcAction, currUserobj.FinancialYear, tdExecutiondate, Address, tcDepository, tcDpid,lnExtraBlankLine,tcInstructionType, DpName);

            // For action "S" the compressed enriched list is returned instead of the zipped print;
            // the print file has still been written by PrintBody.
            if(tcAction.Equals("S"))
            {
                return Compressor.Execute(_ListBentopool);
            }
           return ServerZip.fnZipData(Obj.tcOutputfile);

        }

        public List<clsZipFile> ExportDeliveryPosition(string tcXmlFile, string tcDpCode,int tnSpeedeformat, int tnDirectexport, DateTime tdExecutiondate,
        int tnNsdledpm,string tcDepository, int tnTransnet, DateTime tdTransDate
             )
        {
            DataTable resultval = new DataTable();
            string fileName = string.Empty;

            // This file is read with getUncompressByteArray and Serialization.Server, not
            // DecompExecute, so it must have been saved in that serialized form; a different type
            // makes the as cast yield null.
            byte[] dd = Compressor.ConvertFileToByteArr(GetFileInFolder(bllBase.getDownloadPath(), tcXmlFile));
            var ds = Compressor.getUncompressByteArray(dd);
            List<GetBeneficiaryToPool> _ListBentopool = Serialization.Server.Deserialize(ds) as List<GetBeneficiaryToPool>;

            resultval = XmlFileWriter.ListToDataTable(_ListBentopool);
            // These removals do not check Contains first, so a table without ParentNode or
            // Child1Nodes throws ArgumentException here.
            resultval.Columns.Remove("ParentNode");
            resultval.Columns.Remove("Child1Nodes");
            resultval.TableName = "DelPosition";
            // The GUID makes the XML name unique per call; the name has no extension and is passed
            // to the DAL as given.
            string xmlPath = bllBase.getDownloadPath() + "DelPosition" + System.Guid.NewGuid().ToString();
            resultval.WriteXml(xmlPath, System.Data.XmlWriteMode.WriteSchema);

            string FileLocation = bllBase.getDownloadPath();
            DataTable dt = new dalBenificiaryToPool(currUserobj).getDeliveryPositionExport(
           FileLocation, xmlPath, tcDpCode,tnSpeedeformat, tnDirectexport, tdExecutiondate, tnNsdledpm, tcDepository, tnTransnet, tdTransDate);
            // When the DAL returns no rows, nothing is added and the current ZipFileName list is
            // returned as it is.
            if (dt != null && dt.Rows.Count > 0)
            {
                // The direct string cast throws InvalidCastException when a cFileName cell is
                // DBNull.
                var lstFileNames = dt.AsEnumerable().Select(row => (string)row["cFileName"]).ToList();
                // Zipfile and ZipFileName are instance fields, so a second call on the same object
                // adds to the names from the first, and the new zip also holds the earlier files.
                this.Zipfile.AddRange(lstFileNames);
                if (this.Zipfile.Count > 0)
                {
                    this.ZipFileName.Add(Compressor.createZip(bllBase.getFileName(), this.Zipfile.ToArray()));
                }
                else
                {
                    this.ZipFileName.Add(Compressor.createZip("EmptyFile", new string[] { }));
                }
            }
            return this.ZipFileName;
        }
        /// <summary>
        /// Both lists start empty with each instance and are only appended to by
        /// ExportDeliveryPosition.
        /// </summary>
        List<string> Zipfile = new List<string>();
        List<clsZipFile> ZipFileName = new List<clsZipFile>();

        /// <summary>
        /// Joins a file name to a folder and checks that the result resolves inside that folder,
        /// throwing ArgumentException otherwise. A name such as "..\x.dat" resolves to the parent
        /// and is rejected. The trailing separator keeps a sibling folder like "downloads2" from
        /// passing as "downloads", and the comparison ignores case.
        /// </summary>
        private static string GetFileInFolder(string tcFolder, string tcFileName)
        {
            // An empty folder falls back to the current directory for the check.
            string lcFolder = Path.GetFullPath(string.IsNullOrEmpty(tcFolder) ? "." : tcFolder);
            if (!lcFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcFolder += Path.DirectorySeparatorChar;
            // The returned path is the raw concatenation, not the resolved full path, so callers
            // get the name joined exactly as given.
            string lcFile = tcFolder + tcFileName;
            if (!Path.GetFullPath(string.IsNullOrEmpty(lcFile) ? "." : lcFile).StartsWith(lcFolder, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("File name is outside the download folder.", nameof(tcFileName));
            return lcFile;
        }



        /// <summary>
        /// Gets the delivery-position depositories as a DataTable, maps them and returns them
        /// compressed.
        /// </summary>
        public clsZipFile getDepositoryForDelPos()
        {
            try
            {
                DataTable dsDepositoryDetails = null;

                List<GetBeneficiaryToPool> DepositoryDetails = new List<GetBeneficiaryToPool>();
                dsDepositoryDetails = new dalBenificiaryToPool(currUserobj).getDepositoryForDelPos();
               
               
                DepositoryDetails = get_DepositoryforDelPos(dsDepositoryDetails);

                return Compressor.Execute(DepositoryDetails);
            }
            catch (Exception ex)
            {

                // Rethrowing with throw ex restarts the exception's stack trace at this method.
                throw ex;
            }
        }

        /// <summary>
        /// Same fields as get_Depository, but the depository name is read from a column named
        /// DepositoryName instead of cDepository.
        /// </summary>
        private List<GetBeneficiaryToPool> get_DepositoryforDelPos(DataTable dt)
        {
            List<GetBeneficiaryToPool> DepositoryList = null;
            try
            {

                DepositoryList = dt.Rows.Cast<DataRow>().Select(row => new GetBeneficiaryToPool
                {
                    DPCode = bllBase.String(row["Dpcode"],true),
                    DepositoryName = bllBase.String(row["DepositoryName"], true),
                    CDepository = bllBase.String(row["Depository"], true),
                    Address1 = bllBase.String(row["Address1"], true),
                    Address2 = bllBase.String(row["Address2"], true),
                    Address3 = bllBase.String(row["Address3"], true),
                    CITY = bllBase.String(row["City"], true),
                    STATE = bllBase.String(row["State"], true),
                    PINCODE = bllBase.String(row["PinCode"], true)
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return DepositoryList;
        }
    }

}
