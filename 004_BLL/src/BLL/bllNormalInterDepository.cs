/*
 * Turns depository transfer data from the data layer into compressed packages for download. On a
 * second call, it turns a downloaded package back into DOS-style text files, zipped for the user.
 * Each Get method asks a DAL class for a DataSet, maps its tables to model lists with the static
 * Fill helpers, and packs the lists in a fixed order with Compressor. The matching DosFile method
 * reads that package from the download folder by name, unpacks the lists by the same positions and
 * hands them to a dos writer whose output file is then zipped. Normal depository,
 * pool-to-principal and actual transfer requests all use the same
 * dalNormalInterDepository.GetNormalDepository query, differing only in the option code and
 * OptionType passed. Every DAL and writer is built with the user held in currUserobj, and
 * caller-supplied package file names go through DownloadFilePath before being read.
 */
using DAL;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using System.Windows.Forms;
using System.Web;

namespace BLL
{
    /// <summary>
    /// Business layer for normal, inter-depository, pool-to-principal, actual and notional
    /// transfers; it keeps no state besides the user it was created for, so one instance can serve
    /// any sequence of these calls.
    /// </summary>
    public class bllNormalInterDepository : BllDisposable
    {
        /// <summary>
        /// The user object is stored as given; it is not checked for null here, but later methods
        /// read its CompanyName and FinancialYear and pass it to every DAL constructor.
        /// </summary>
        public bllNormalInterDepository(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }

        /// <summary>
        /// Passed to each DAL and dos writer and used for company name and financial year in
        /// printed headers; it must be set before any instance method is called.
        /// </summary>
        public Model.modUser currUserobj { get; set; }

        /// <summary>
        /// Maps a caller-supplied file name to a path in the download folder and rejects names that
        /// resolve outside it.
        /// </summary>
        private static string DownloadFilePath(string fileName)
        {
            // getDownloadPath is called with an empty argument, as it is everywhere in this class,
            // so package files and generated zips share one folder.
            string basePath = bllBase.getDownloadPath("");
            // The root is normalised with GetFullPath so that a relative or mixed-separator base
            // compares correctly; when the base is null or empty the current directory is used
            // instead.
            string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // The name is joined by plain concatenation, so the base must already end in a
            // separator. GetFullPath collapses any "..", so with base "D:\dl\" the name "..\x.zip"
            // resolves to "D:\x.zip".
            string fullPath = Path.GetFullPath(basePath + fileName);
            // The check is a case-insensitive prefix match on the resolved path; "D:\x.zip" does
            // not start with "D:\dl\", so that name throws, while "a.zip" passes.
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("File name is outside the download folder.");
            // The unnormalised concatenation is returned, not fullPath, so callers receive the
            // same string form that the rest of the class builds with getDownloadPath.
            return basePath + fileName;
        }

        #region GetExchanges
        /// <summary>
        /// Builds the lookup package for the screen: exchanges, depositories and slip books, packed
        /// as three entries in that order so the receiver can unpack by position.
        /// </summary>
        public clsZipFile GetExchanges()
        {
            // ExchangeType 0 and Option 2 are fixed arguments to GetExchangeBookTypeDetails; only
            // the first table of the result is used.
            int ExchangeType = 0;
            int Option = 2;
            DataSet dsExchangeCod = new DAL.Masters.dalTerminal(currUserobj).GetExchangeBookTypeDetails(ExchangeType, Option);
            List<ExchangeMaster> ExchangeMasters = FillgetExchangemasterSC(dsExchangeCod.Tables[0]);

            List<Model.ListContainer> ListCollection = new List<Model.ListContainer>();

            // The same DataSet variable is reused for the depositor query, so the exchange data
            // must already be mapped into ExchangeMasters by this point.
            dsExchangeCod = new dalInterSettlementTransfer(currUserobj).GetDepositor();
            List<GetInterSettlementTransfer> objInterSettlementTransferFillclassDepository = FillDepositor(dsExchangeCod.Tables[0]);

            DataTable slipBook = new dalInterSettlementTransfer(currUserobj).GetSlipBook();
            List<getSlipBookMaster> getSlipBookMaster = fillSlipBook(slipBook);

            // The byte arrays are wrapped into ListContainer entries; their order (exchanges,
            // depositories, slip books) is the contract with whoever unpacks the zip.
            ListCollection = Compressor.AddCollection(new byte[][]{
                                                                        Compressor.ExeByte(ExchangeMasters,""),  
                                                                        Compressor.ExeByte(objInterSettlementTransferFillclassDepository,""),
                                                                        Compressor.ExeByte(getSlipBookMaster,"")});
            return Compressor.Execute(ListCollection);
        }

        /// <summary>
        /// Maps each row to an ExchangeMaster with only CODE and OPERATION. An empty table yields
        /// an empty list; a table lacking either column throws from the DataRow indexer, and the
        /// empty finally block lets the exception pass unchanged.
        /// </summary>
        public static List<ExchangeMaster> FillgetExchangemasterSC(DataTable vDataTable)
        {
            List<ExchangeMaster> vModelCollection = null;
            try
            {
                vModelCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new ExchangeMaster()
                {
                    CODE = bllBase.String(row["Code"]),
                    OPERATION = bllBase.String(row["OPERATION"])
                }).ToList();
            }
            finally
            {

            }
            return vModelCollection;
        }
        #endregion

        #region GetInterSettlementTransfer
        /// <summary>
        /// Maps depository master rows, including address lines, state, city and pin code, into
        /// GetInterSettlementTransfer objects; all nine columns must exist or the indexer throws
        /// ArgumentException.
        /// </summary>
        public static List<GetInterSettlementTransfer> FillDepositor(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> vModelCollection = null;
            try
            {
                vModelCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new GetInterSettlementTransfer()
                {
                    DepositoryName = bllBase.String(row["DepositoryName"]),
                    CDPCODE = bllBase.String(row["CDPCode"]),
                    CDepository = bllBase.String(row["CDepository"]),
                    Address1 = bllBase.String(row["Address1"]),
                    Address2 = bllBase.String(row["Address2"]),
                    Address3 = bllBase.String(row["Address3"]),
                    State = bllBase.String(row["State"]),
                    City = bllBase.String(row["City"]),
                    PinCode = bllBase.String(row["PinCode"])
                }).ToList();
            }
            finally
            {

            }
            return vModelCollection;
        }
        #endregion

        #region SlipBook
        /// <summary>
        /// Maps slip book rows; the slip number range, entries allowed, used count and page total
        /// are read as Int64, and the book type, exchange and book name as strings.
        /// </summary>
        public static List<getSlipBookMaster> fillSlipBook(DataTable vDataTable)
        {
            List<getSlipBookMaster> vModelCollection = null;
            try
            {
                vModelCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new getSlipBookMaster()
                {
                    CBOOKTYPE = bllBase.String(row["Ccbooktype"]),
                    CEXCHCODE = bllBase.String(row["Cexchcode"]),
                    CSLIPBOOK = bllBase.String(row["Cslipbook"]),
                    NSTARTSLIPNUMBER = bllBase.Int64(row["Nstartslipnumber"]),
                    NENDSLIPNUMBER = bllBase.Int64(row["Nendslipnumber"]),
                    NENTRIESALLOWED = bllBase.Int64(row["Nentriesallowed"]),
                    NUSED = bllBase.Int64(row["Nused"]),
                    NTOTALPAGES = bllBase.Int64(row["Ntotalpages"]),
                    RECORDUPDATE = bllBase.String(row["RecordUpdate"])
                }).ToList();
            }
            finally
            {

            }
            return vModelCollection;
        }

       

        #endregion 

        #region Normal Depository

        /// <summary>
        /// Runs the normal depository query and packs three lists: the instructions, the rows with
        /// wrong DP details, and the client codes for the exchange. GetNormalDepositoryDosFile
        /// later unpacks them at positions 0, 1 and 2.
        /// </summary>
        public clsZipFile GetNormalDepository(long tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected, string tcExchangecode, DateTime tdExecutiondate, 
            int tnEntireserialno, long tnStartserial, long tnEndserial, string tcParentbroker, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, double tnMarketvalue, string OptionType)
        {
            // The option code sent to the DAL is fixed at 4 here, whatever option the caller
            // selected; OptionType is forwarded as given.
            DataSet dataSet = new dalNormalInterDepository(currUserobj).GetNormalDepository(tnLastserialno, 
                                                                                            tcSlipbookxmlfile, tcDpid, 
                                                                                            tcDepository, 
                                                                                            4, 
                                                                                            tcExchangecode, 
                                                                                            tdExecutiondate, 
                                                                                            tnEntireserialno, 
                                                                                            tnStartserial,
                                                                                            tnEndserial, 
                                                                                            tcParentbroker, 
                                                                                            tcOperation, 
                                                                                            tnReinitialize,                                                                                            
                                                                                            tnClubisin,
                                                                                            tcOrderby, 
                                                                                            tnMarketvalue,
                                                                                            OptionType);
            // Stays null when the query returns fewer than two tables, and the null list is then
            // packed as the first entry.
            List<GetInterSettlementTransfer> objInterSettlementTransferFill = null;
            // Both branches read the instruction rows from table 1; table 0 carries the
            // wrong-detail rows below.
            if (OptionType == "EXPORT")
            {
                if (dataSet != null && dataSet.Tables.Count >= 2)
                    objInterSettlementTransferFill = FillInterSettlement(dataSet.Tables[1]);
            }
            else
            {
                if (dataSet != null && dataSet.Tables.Count >= 2)
                    objInterSettlementTransferFill = FillInterSettlement(dataSet.Tables[1]);
            }
           
            // Table 0 is read without the null or count guard used above, so a null DataSet or one
            // with no tables fails here.
            List<GetInterSettlementTransfer> objInterSettlementTransferFillWrongDpDetail = FillPayoutWrong(dataSet.Tables[0]);

            // Client codes come from a separate query keyed only by exchange code. The DOS file
            // step copies the first of them onto every instruction.
            DataSet dsClientCode = new dalActualDematData(currUserobj).GetClientCode(tcExchangecode);
            List<GetInterSettlementTransfer> objInterSettlementTransferClientCode = FillClientCode(dsClientCode.Tables[0]);


            List<Model.ListContainer> ListCollection = new List<Model.ListContainer>();
            ListCollection = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(objInterSettlementTransferFill,""),  
                                                                    Compressor.ExeByte(objInterSettlementTransferFillWrongDpDetail,""),
                                                                    Compressor.ExeByte(objInterSettlementTransferClientCode,"")});

            return Compressor.Execute(ListCollection);
        }

        /// <summary>
        /// Runs the same DAL query with the caller's option code and returns every pool row paired
        /// with the exchange's principal account details, compressed as a bare list rather than a
        /// ListContainer collection.
        /// </summary>
        public clsZipFile GetPoolToPrincipal(long tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected, 
            string tcExchangecode, DateTime tdExecutiondate, int tnEntireserialno, int tnStartserial, int tnEndserial, string tcParentbroker,
            string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, double tnMarketvalue, string OptionType)
        {
            DataSet dataSet = new dalNormalInterDepository(currUserobj).GetNormalDepository(tnLastserialno, 
                                                                                            tcSlipbookxmlfile, 
                                                                                            tcDpid, 
                                                                                            tcDepository, 
                                                                                            tnOptionselected, 
                                                                                            tcExchangecode, 
                                                                                            tdExecutiondate, 
                                                                                            tnEntireserialno, 
                                                                                            tnStartserial, 
                                                                                            tnEndserial,
                                                                                            tcParentbroker,
                                                                                            tcOperation, 
                                                                                            tnReinitialize, 
                                                                                            tnClubisin,
                                                                                            tcOrderby, 
                                                                                            tnMarketvalue, 
                                                                                            OptionType);

            // Only table 0 is used for pool-to-principal rows.
            List<PoolToPrincipal> FillPoolToPrincipal = FillPoolToPrinc(dataSet.Tables[0]);

            DataSet dsClientDet = new dalNormalInterDepository(currUserobj).GetDetailsforPoolToPrincipal(tcExchangecode);
            List<PoolToPrincipal> gpClientDet = FillClientDet(dsClientDet.Tables[0]);

            List<PoolToPrincipal> FillGPClientDetails = new List<PoolToPrincipal>();
            // SelectMany with an inner list that does not depend on t1 is a cross join. With 3
            // pool rows and 1 detail row there are 3 results; with 2 detail rows there are 6; with
            // no detail rows the result is empty. Only the listed pool fields and the three CDSL
            // account fields are carried into the new objects.
            FillGPClientDetails = FillPoolToPrincipal.SelectMany(t1 => gpClientDet, (t1, gpClient) => new PoolToPrincipal()
            {
                CDPCODE = t1.CDPCODE,
                CDPID = t1.CDPID,
                Isincode = t1.Isincode,
                Compcode = t1.Compcode,
                Serial = t1.Serial,
                Subtrans = t1.Subtrans,
                Vallan = t1.Vallan,
                QuantityInWords = t1.QuantityInWords,
                Transaction = t1.Transaction,
                Egroup = t1.Egroup,
                Givqty = t1.Givqty,
                Givdepository = t1.Givdepository,
                Trfegroup = t1.Trfegroup,
                Trfvallan = t1.Trfvallan,
                Shortscrip = t1.Shortscrip,
                CMarkettype = t1.CMarkettype,
                ICPREFIX = t1.ICPREFIX,
                Ccdsldpid = gpClient.Ccdsldpid,
                Ccdsldpcode = gpClient.Ccdsldpcode,
                Ccdslprincipalaccount = gpClient.Ccdslprincipalaccount
            }).ToList();

            // The list is compressed directly, which is why GetPoolToPrincipalDosFile decompresses
            // the file straight into List<PoolToPrincipal> without unpacking containers.
            return Compressor.Execute(FillGPClientDetails, false);

        }
        /// <summary>
        /// Keeps only the npsaccno column, stored as NSDLClientID. An empty table gives an empty
        /// list, which the DOS file step cannot index.
        /// </summary>
        public static List<GetInterSettlementTransfer> FillClientCode(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> vModelCollection = null;
            try
            {
                vModelCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new GetInterSettlementTransfer()
                {
                    NSDLClientID = bllBase.String(row["npsaccno"])

                }).ToList();
            }
            finally
            {

            }
            return vModelCollection;
        }
        #endregion

        #region Fill Functions

        /// <summary>
        /// Maps instruction rows for the normal depository package. The same CDIRCLIENTID value
        /// fills both Egroup and DirClint, and CDPID fills both CDPID and CSDLDPID. Fields read
        /// with bllBase must exist as columns, while those read through BLLConverter.GetString take
        /// the row and the column name instead.
        /// </summary>
        public static List<GetInterSettlementTransfer> FillInterSettlement(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> vModelCollection = null;
            try
            {
                vModelCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new GetInterSettlementTransfer()
                {
                    Transaction = bllBase.String(row["CCDTRANTYPE"]),
                    Subtrans = bllBase.String(row["CCDSUBTRANS"]),
                    Givqty = bllBase.Int32(row["NCQUANTITY"]),
                    Egroup = bllBase.String(row["CDIRCLIENTID"]),
                    CBookType = BLLConverter.GetString(row, "Ccbooktype"),
                    Vallan = bllBase.Int32(row["NGIVMEMO"]),
                    Givdepository = bllBase.String(row["Cdepository"]),
                    RecDepository = bllBase.String(row["CCDRECDEPOSITORY"]),
                    InterSerial = bllBase.Int64(row["Nserialno"]),
                    Isincode = bllBase.String(row["CISINCODE"]),
                    Compcode = bllBase.String(row["CCOMPCODE"]),
                    Shortscrip = bllBase.String(row["CCDSCRIP"]),
                    CDPCODE = bllBase.String(row["CDPCODE"]),
                    CDPID = bllBase.String(row["CDPID"]),
                    ClientCode = bllBase.String(row["CCLNTCD"]),
                    ClientName = bllBase.String(row["Centityname"]),
                    Exchcode = bllBase.String(row["CEXCHCODE"]),
                    DirClint = bllBase.String(row["CDIRCLIENTID"]),
                    Active = BLLConverter.GetString(row, "CCDACTIVE"),
                    NTOTID = BLLConverter.GetString(row, "NTOTID"),
                    CRestrictOutGoing = BLLConverter.GetString(row, "CCDRESTRICT"),
                    CUnknownID = BLLConverter.GetString(row, "CCDUNKNOWN"),
                    OriginatedFrom = bllBase.Int32(row["ORIGINATEDFROM"]),
                    Market1 = BLLConverter.GetString(row, "Corgexchcode"),
                    CPrincipal = BLLConverter.GetString(row, "cPrincipal"),
                    CSDLClientID = BLLConverter.GetString(row, "CClntCD"),
                    NSDLClientID = BLLConverter.GetString(row, "cSDLClientid"),
                    CSDLDPID = BLLConverter.GetString(row, "CDPID"),
                    ICPREFIX = BLLConverter.GetString(row, "ICPREFIX")
                }).ToList();
            }
            finally
            {

            }
            return vModelCollection;
        }

        /// <summary>
        /// Maps pool rows. Nserialno is read as Int32 into Serial, unlike FillInterSettlement,
        /// which reads it as Int64; CNXTCLTNO and CLASTNO become the transfer group and transfer
        /// memo.
        /// </summary>
        public static List<PoolToPrincipal> FillPoolToPrinc(DataTable vDataTable)
        {
            List<PoolToPrincipal> vModelCollection = null;
            try
            {
                vModelCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new PoolToPrincipal()
                {
                    Transaction = bllBase.String(row["CCDTRANTYPE"]),
                    Subtrans = bllBase.String(row["CCDSUBTRANS"]),
                    Givqty = bllBase.Int32(row["NCQUANTITY"]),
                    Egroup = bllBase.String(row["CDIRCLIENTID"]),
                    Vallan = bllBase.Int32(row["NGIVMEMO"]),
                    Givdepository = bllBase.String(row["Cdepository"]),
                    Serial = bllBase.Int32(row["Nserialno"]),
                    Isincode = bllBase.String(row["CISINCODE"]),
                    Compcode = bllBase.String(row["CCOMPCODE"]),
                    Shortscrip = bllBase.String(row["CCDSCRIP"]),
                    CDPCODE = bllBase.String(row["CDPCODE"]),
                    CDPID = bllBase.String(row["CDPID"]),
                    Trfegroup = bllBase.String(row["CNXTCLTNO"]),
                    Trfvallan = bllBase.Int32(row["CLASTNO"]),
                    ICPREFIX = bllBase.String(row["ICPREFIX"]),
                    CMarkettype = bllBase.String(row["CMARKETTYPE"])
                }).ToList();
            }
            finally
            {

            }
            return vModelCollection;
        }

        /// <summary>
        /// Maps rows with wrong DP details from either of two column layouts.
        /// </summary>
        public static List<GetInterSettlementTransfer> FillPayoutWrong(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> vModelCollection = null;
            try
            {
                // Each field checks Columns.Contains separately, so a table with CENTITYNAME but
                // the C_CDPCODE_RT / C_CDPID_RT pair still maps. The check is evaluated for every
                // row, though it gives the same answer for the whole table.
                vModelCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new GetInterSettlementTransfer()
                {
                    ClientName = vDataTable.Columns.Contains("CENTITYNAME") == true ? bllBase.String(row["CENTITYNAME"]) : bllBase.String(row["C_NAME1"]),
                    CDPCODE = vDataTable.Columns.Contains("CDPCODE") == true ? bllBase.String(row["CDPCODE"]) : bllBase.String(row["C_CDPCODE_RT"]),
                    CDPID = vDataTable.Columns.Contains("CDPID") == true ? bllBase.String(row["CDPID"]) : bllBase.String(row["C_CDPID_RT"]),
                    Compcode = BLLConverter.GetString(row, "CCOMPCODE"),
                    CSMSMessage = BLLConverter.GetString(row, "CSMSMessage")
                }).ToList();
            }
            finally
            {

            }
            return vModelCollection;
        }

        #endregion

        #region GetNormalDepositoryDosFile

        /// <summary>
        /// Rebuilds the normal depository lists from a package produced by GetNormalDepository and
        /// prints two DOS files, the instructions and the wrong-detail report, each zipped
        /// separately. A third combined zip is added for the all-text-files selections.
        /// </summary>
        public List<clsZipFile> GetNormalDepositoryDosFile(string listFileName, string DPName, string DpCode, DateTime ExecutionDate, string TextFileName,
            int NoCopies, string SelectedInput, string Address, string OptionName)
        {
            // TextFileName must contain at least one '|' because element 1 is passed to PrintBody
            // as a file name; element 0 is not used here.
            string[] DosFileNames = TextFileName.Split('|');
            string FromPool = string.Empty;
            string periodStatus = string.Empty;

            // listFileName names a package already in the download folder; DownloadFilePath throws
            // if it points elsewhere.
            byte[] compressedByteArr = Compressor.ConvertFileToByteArr(DownloadFilePath(listFileName));
            List<Model.ListContainer> MainCollection = Compressor.DecompExecute<List<Model.ListContainer>>(compressedByteArr);

            // Positions 0, 1 and 2 must hold instructions, wrong details and client codes, in the
            // order GetNormalDepository packs them; a package from GetExchanges would decompress
            // into the wrong shape.
            List<GetInterSettlementTransfer> objInterSettlementTransfer = Compressor.DecompExecute<List<GetInterSettlementTransfer>>(MainCollection[0].ListItem);
            List<GetInterSettlementTransfer> objInterSettlementTransferWrong = Compressor.DecompExecute<List<GetInterSettlementTransfer>>(MainCollection[1].ListItem);
            List<GetInterSettlementTransfer> objInterSettlementTransferNSDLClientID = Compressor.DecompExecute<List<GetInterSettlementTransfer>>(MainCollection[2].ListItem);

            // Every instruction gets the NSDL client id of the first client-code row, replacing
            // the value FillInterSettlement read from cSDLClientid. If the client-code list is
            // empty and there is at least one instruction, indexing [0] throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i < objInterSettlementTransfer.Count; i++)
            {
                objInterSettlementTransfer[i].NSDLClientID = objInterSettlementTransferNSDLClientID[0].NSDLClientID;
            }

            List<clsZipFile> ListzFile = new List<clsZipFile>();

            List<string> tempzipFiles = new List<string>();
            // One generated name is used as FileExt for both prints, so the two output files share
            // it.
            string dosTransferTemp = bllBase.getFileName();

            List<string> fNames = new List<string>();
            fNames.Add("NormalDepositoryInstruction");
            fNames.Add("NormalDepositoryWrongDetails");

            // A single writer instance prints both reports; tcOutputfile is reassigned between
            // them, so each zip must be created right after its own print.
            dosNormalDepositoryInstruction dosNormalDepository = new dosNormalDepositoryInstruction(currUserobj);

            dosNormalDepository.tcReportselect = SelectedInput;
            dosNormalDepository.tnTotcopies = NoCopies;
            dosNormalDepository.tnEntireexchange = 0;
            dosNormalDepository.FileExt = dosTransferTemp;
            // fNames holds fixed report names, so the output file is named after the report rather
            // than the generated name.
            dosNormalDepository.tcOutputfile = (string.IsNullOrWhiteSpace(fNames[0]) == true ? dosTransferTemp : fNames[0]);
            dosNormalDepository.PrintBody(objInterSettlementTransfer, DPName, DpCode, ExecutionDate, currUserobj.CompanyName, currUserobj.FinancialYear, Address, DosFileNames[1], OptionName);
            ListzFile.Add(ServerZip.fnZipData(dosNormalDepository.tcOutputfile));
            // The full path of each zip is remembered so the combined archive can be built from
            // both files.
            tempzipFiles.Add(bllBase.getDownloadPath("") + ListzFile[0].ZipName);

            dosNormalDepository.FileExt = dosTransferTemp;
            dosNormalDepository.tcOutputfile = (string.IsNullOrWhiteSpace(fNames[1]) == true ? dosTransferTemp : fNames[1]);
            dosNormalDepository.PrintBodyWrong(objInterSettlementTransferWrong, currUserobj.CompanyName, currUserobj.FinancialYear);
            ListzFile.Add(ServerZip.fnZipData(dosNormalDepository.tcOutputfile));
            tempzipFiles.Add(bllBase.getDownloadPath("") + ListzFile[1].ZipName);

            // The comparison is an exact, case-sensitive match on the two display labels; any
            // other selection returns only the two separate zips.
            if (SelectedInput == "All Text Files (.txt)" || SelectedInput == "All Text Files (.dat)")
                ListzFile.Add(Compressor.createZip(bllBase.getFileName(), tempzipFiles.ToArray()));

            return ListzFile;
        }

        /// <summary>
        /// Prints the pool-to-principal DOS file for a package made by GetPoolToPrincipal, using
        /// the exchange's CDSL principal account details from the first detail row.
        /// </summary>
        public clsZipFile GetPoolToPrincipalDosFile(string listFileName, string DPName, string DpCode, DateTime ExecutionDate, string tcOutputFileName, int tnNoOfCopies,
            string SelectedInput, string Address, string tcExchange)
        {
            // The detail query is run again here rather than taken from the package; only the
            // first row is used, and an empty table makes [0] throw.
            DataSet dsClientCode = new dalNormalInterDepository(currUserobj).GetDetailsforPoolToPrincipal(tcExchange);
            List<PoolToPrincipal> objListGPClient = FillClientDet(dsClientCode.Tables[0]);

            // The client id is the DP id followed directly by the beneficiary code, with no
            // separator.
            string ClientId = objListGPClient[0].Ccdsldpid + objListGPClient[0].Ccdsldpcode;
            // The principal account is split by position: characters 0 to 7 become GPAccount and
            // characters 8 to 15 ExternalNumber, so "1234567887654321" yields "12345678" and
            // "87654321". An account shorter than 16 characters makes Substring throw
            // ArgumentOutOfRangeException.
            string GPAccount = objListGPClient[0].Ccdslprincipalaccount.Substring(0, 8);
            string ExternalNumber = objListGPClient[0].Ccdslprincipalaccount.Substring(8, 8);


            // Element 0 becomes the output file name and element 1 is passed to PrintBody, so the
            // string needs at least one '|'.
            string[] fileNames = tcOutputFileName.Split('|');

            byte[] compressedByteArr = Compressor.ConvertFileToByteArr(DownloadFilePath(listFileName));
            List<PoolToPrincipal> objListPool = Compressor.DecompExecute<List<PoolToPrincipal>>(compressedByteArr);

            dosPoolToPrincipal objActualTransferDos = new dosPoolToPrincipal(currUserobj);

            objActualTransferDos.tcReportselect = SelectedInput;
            objActualTransferDos.tnTotcopies = tnNoOfCopies;
            objActualTransferDos.tnEntireexchange = 0;
            objActualTransferDos.gcFinancialyear = "";

            DataTable dt = XmlFileWriter.ListToDataTable(objListPool);
            dt.TableName = "POOLTOPRINCIPAL";
            // A blank first element falls back to a generated name; ".DAT" is appended in both
            // cases.
            objActualTransferDos.tcOutputfile = (string.IsNullOrWhiteSpace(fileNames[0]) == true ? bllBase.getFileName() : fileNames[0]) + ".DAT";
            objActualTransferDos.PrintBody(objListPool, DPName, DpCode, ExecutionDate, currUserobj.CompanyName, currUserobj.FinancialYear, Address, fileNames[1],
                ClientId, GPAccount, ExternalNumber, tcExchange);

            return ServerZip.fnZipData(objActualTransferDos.tcOutputfile);
        }

        /// <summary>
        /// Maps the CDSL DP id, beneficiary code and principal account; unlike the static helpers,
        /// it has no try block and is an instance method, but behaves the same on empty or
        /// malformed tables.
        /// </summary>
        public List<PoolToPrincipal> FillClientDet(DataTable vDataTable)
        {
            List<PoolToPrincipal> vModelCollection = new List<PoolToPrincipal>();
            vModelCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new PoolToPrincipal()
            {
                Ccdsldpid = bllBase.String(row["CCDSLDPID"]),
                Ccdsldpcode = bllBase.String(row["CCDSLBENFCIARYCODE"]),
                Ccdslprincipalaccount = bllBase.String(row["CCDSLPRINCIPALACCOUNT"])
            }).ToList();
            return vModelCollection;
        }
        #endregion

        #region Actual Transfer

        /// <summary>
        /// Runs the shared DAL query with option code 5 and an empty OptionType, then packs the
        /// actual transfer rows as a single-entry collection.
        /// </summary>
        public clsZipFile GetActualTransfer(long tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected, 
            string tcExchangecode, DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial, long tnEndserial, string tcParentbroker, 
            string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, double tnMarketvalue)
        {
            DataSet dataSet = new dalNormalInterDepository(currUserobj).GetNormalDepository(tnLastserialno, 
                                                                                            tcSlipbookxmlfile, tcDpid, 
                                                                                            tcDepository, 
                                                                                            5, 
                                                                                            tcExchangecode, 
                                                                                            tdExecutiondate, 
                                                                                            tnEntireserialno, 
                                                                                            tnStartserial, 
                                                                                            tnEndserial, 
                                                                                            tcParentbroker,
                                                                                            tcOperation, 
                                                                                            tnReinitialize, 
                                                                                            tnClubisin, 
                                                                                            tcOrderby, 
                                                                                            tnMarketvalue,"");

            // Only table 0 is read; a DataSet with no tables throws here.
            List<GetInterSettlementTransfer> FillActualTransf = FillActualTransfer(dataSet.Tables[0]);

            List<Model.ListContainer> ListCollection = new List<Model.ListContainer>();

            ListCollection = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(FillActualTransf,"")});

            return Compressor.Execute(ListCollection);
        }

        /// <summary>
        /// Prints an actual transfer DOS file straight from the given FileName without touching the
        /// database, then zips the output file.
        /// </summary>
        public clsZipFile GetActualTransferDosFile(string Depositor, string DPID, string FileName, DateTime ExecutionDate, string cOutputFileName,
            int tnNoOfCopies, string ExtraBlankLine, string tcAction)
        {
            // Unlike the other writers, this one is built without the current user; the company
            // name and financial year are passed to PrintBody instead.
            dosActualTransfer objActualTransferDos = new dosActualTransfer();

            objActualTransferDos.tcReportselect = tcAction;
            objActualTransferDos.tnTotcopies = tnNoOfCopies;
            objActualTransferDos.tnEntireexchange = 0;
            objActualTransferDos.gcFinancialyear = "";
            // A blank cOutputFileName falls back to a generated name, and ".DAT" is always
            // appended, so "ACT" becomes "ACT.DAT".
            objActualTransferDos.tcOutputfile = (string.IsNullOrWhiteSpace(cOutputFileName) == true ? bllBase.getFileName() : cOutputFileName) + ".DAT";
            objActualTransferDos.PrintBody(FileName, Depositor, DPID, ExecutionDate, currUserobj.CompanyName, currUserobj.FinancialYear, ExtraBlankLine);

            return ServerZip.fnZipData(objActualTransferDos.tcOutputfile);
        }

        //Actual Transfer Helpers
        public static List<GetInterSettlementTransfer> FillActualTransfer(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> vModelCollection = null;
            try
            {
                vModelCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new GetInterSettlementTransfer()
                {
                    Transaction = bllBase.String(row["CCDTRANTYPE"]),
                    Subtrans = bllBase.String(row["CCDSUBTRANS"]),
                    Givqty = bllBase.Int32(row["NCQUANTITY"]),
                    Egroup = bllBase.String(row["CDIRCLIENTID"]),
                    Vallan = bllBase.Int32(row["NGIVMEMO"]),
                    Trfvallan = bllBase.String(row["TRFVALLAN"]),
                    Givdepository = bllBase.String(row["Cdepository"]),
                    InterSerial = bllBase.Int64(row["Nserialno"]),
                    Trfegroup = bllBase.String(row["CNXTCLTNO"]),
                    Isincode = bllBase.String(row["CISINCODE"]),
                    Compcode = bllBase.String(row["CCOMPCODE"]),
                    Shortscrip = bllBase.String(row["CCDSCRIP"]),
                    POOLTOPOOL = bllBase.String(row["Context"]),
                    CDPCODE = bllBase.String(row["CDPCODE"]),
                    CDPID = bllBase.String(row["CDPID"]),
                    Market2 = bllBase.String(row["market"]),
                    CCDSLPrincipalAccount = bllBase.String(row["CCDSETTNO"]),
                    NSDLClientID = bllBase.String(row["CSCRIPCODE"]),
                    CPrincipal = bllBase.String(row["CNAME"]),
                    CBookType = bllBase.String(row["CCBOOKTYPE"]),
                    ICPREFIX = bllBase.String(row["ICPREFIX"])
                }).ToList();
            }
            finally
            {

            }
            return vModelCollection;
        }

        #endregion

        #region Notional Transfer
        /// <summary>
        /// Records the execution in the option history, runs the notional transfer DAL routine
        /// against the uploaded rcbdl file, and packs the resulting rows as a single-entry
        /// collection. The DAL also reports, through tcFiletoimport, a file for the caller.
        /// </summary>
        public clsZipFile getNotionalTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcRcbdlfile, 
            DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, out string tcFiletoimport, int tnDirectpayoutallocation,
            string tcNsdlbooktype, string tcCdslbooktype, DateTime tdExecutiondate, string tcFiletype, int tnCommonFileformat)
        {
            DataTable dt1 = new DataTable();
            DataTable dtable2 = new DataTable();
            ArrayList clparams = new ArrayList();
            ArrayList list = new ArrayList();
            string tcDownloadpath = bllBase.getDownloadPath("");
            // An out parameter must be assigned before any path can leave the method, including
            // the throwing ones below; the DAL call overwrites it on success.
            tcFiletoimport = string.Empty;

            string executiondateForExchangeHistory = "Execution Date: " + tdExecutiondate.ToString(PR.enumConversions.GetDateFormat());
            // The history entry is written before the transfer runs, so it is recorded even if the
            // DAL call then fails.
            new dalLDClassLibrary(currUserobj).OptionHistory(CR.OptionsNamesRights.OPTION_CLIENT_TRANSFER, executiondateForExchangeHistory, CR.LDEventID.EXECUTED_EVENT);

            // The rcbdl file name is resolved inside the download folder first. The packed rows
            // come from the out table dtable2, not from the returned dt1.
            dt1 = new dalNormalInterDepository(currUserobj).getNotionalTransfer(tcExchangecode, tcBooktypecode, tnSettlement, 
                DownloadFilePath(tcRcbdlfile), tdTransactiondate, tcBooktype, tcDepository, tcExchangeOperation, out tcFiletoimport, 
                tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, tdExecutiondate, tcFiletype, out dtable2, bllCommon.filedirectory(currUserobj), tnCommonFileformat);

            List<NotionalTransferSC> iList = FillNotionalTransfer(dtable2);

            List<Model.ListContainer> ListCollection = new List<Model.ListContainer>();

            ListCollection = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(iList,"")});
            return Compressor.Execute(ListCollection);
        }

        /// <summary>
        /// Maps notional transfer rows when each column may be absent; a missing column yields an
        /// empty string or 0.0 rather than an exception. A null table returns null, not an empty
        /// list.
        /// </summary>
        public List<NotionalTransferSC> FillNotionalTransfer(DataTable vDataTable)
        {
            List<NotionalTransferSC> vModelCollection = null;
            try
            {
                if (vDataTable != null)
                {
                    // The Contains checks run for each row but give the same answer for the whole
                    // table.
                    vModelCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new NotionalTransferSC()
                    {
                        CISINCODE = vDataTable.Columns.Contains("CISINCODE") == true ? bllBase.String(row["CISINCODE"]) : "",
                        CSCRIPCODE = vDataTable.Columns.Contains("CCDSCRIP") == true ? bllBase.StringWithoutTrim(row["CCDSCRIP"]) : "",
                        CSCRIPNAME = vDataTable.Columns.Contains("CSCRIPNAME") == true ? bllBase.String(row["CSCRIPNAME"]) : "",
                        NQUANTITY = vDataTable.Columns.Contains("NQUANTITY") == true ? bllBase.Double(row["NQUANTITY"]) : 0.0,
                        NSERIAL = vDataTable.Columns.Contains("NSERIAL") == true ? bllBase.Double(row["NSERIAL"]) : 0.0,
                        NSERNUM = vDataTable.Columns.Contains("NSERNUM") == true ? bllBase.Double(row["NSERNUM"]) : 0.0,
                        CPREFIX = vDataTable.Columns.Contains("ICPREFIX") == true ? bllBase.String(row["ICPREFIX"]) : "",

                    }).ToList();
                }
            }
            finally
            {

            }
            return vModelCollection;
        }

        /// <summary>
        /// Looks up the exchange's output file extension and CMBPID, then prints and zips the
        /// notional transfer DOS file.
        /// </summary>
        public clsZipFile getNotionalTransferDosFile(string tcDepository, string tcAddress, string tcDpId, string tcFileName, string tcExchange,
            string tcBookType, int tnSettlement, string tcCMBPID, DateTime tdExecutionDate, string tcOutputFileName, int tnNoOfCopies,
            int tnExtraBlankLine, string tcAction)
        {
            // The exchange code is embedded in the SQL text after doubling each single quote, so
            // "O'X" becomes "O''X" and stays inside the literal; a null code becomes an empty
            // string.
            DataTable dt1 = new evviLorClassLibrary(currUserobj).getExchangeparameter(1, 0, ("SELECT InGCode,OutGCode,OutputFileExt, CMBPID FROM ALDERIA.EXCHANGEMASTER WHERE CEXCHCODE  = '") + (tcExchange ?? string.Empty).Replace("'", "''") + ("'"), string.Empty, ("CMBPID"), "CMBPID", "", "");
            string COutputExt = string.Empty;
            // Only the first row is read; an exchange code with no matching row makes Rows[0]
            // throw IndexOutOfRangeException.
            COutputExt = dt1.Rows[0]["OutputFileExt"].ToString().Trim();
            // The caller's tcCMBPID is replaced by the stored value, so the argument passed in
            // never reaches PrintBody.
            tcCMBPID = dt1.Rows[0]["CMBPID"].ToString().Trim();

            dosNotionalTransfer objNotionalTransferDos = new dosNotionalTransfer();
            objNotionalTransferDos.tcReportselect = tcAction;
            objNotionalTransferDos.tnTotcopies = tnNoOfCopies;
            objNotionalTransferDos.tnEntireexchange = 0;
            objNotionalTransferDos.gcFinancialyear = currUserobj.FinancialYear;
            // A blank name falls back to a generated one, and ".DAT" is always appended.
            objNotionalTransferDos.tcOutputfile = (string.IsNullOrWhiteSpace(tcOutputFileName) == true ? bllBase.getFileName() : tcOutputFileName) + ".DAT";
            objNotionalTransferDos.PrintBody(tcFileName, tdExecutionDate, tcDepository, tcAddress, tcDpId, tcExchange, tcBookType, tnSettlement, currUserobj.FinancialYear,
                tcCMBPID, tnExtraBlankLine, currUserobj.CompanyName, COutputExt);

            return ServerZip.fnZipData(objNotionalTransferDos.tcOutputfile);
        }

        /// <summary>
        /// Reads a compressed notional transfer list from the download folder, rewrites it as a
        /// schema-bearing XML file under Temp, and runs the DAL export. It zips every file the
        /// export lists and throws if the DAL result reports an error.
        /// </summary>
        public string ExportNotionalTransfer(string tcXmlfile, DateTime tdExecutiondate, int tnDirectexport, int tnTransnet, int tnSettlementPocket, string tcDepository,
            string tcOperation, string tcExchangecode, int tnSettlement, string tcGroupCode, string tcDpCode, string tcFiletoimport, out clsZipFile vFileDetail
            , int tnCommonFileformat)
        {
            string tcDownloadpath;
            string executiondateForExchangeHistory = "Depository Code - " + Convert.ToString(tcDpCode);
            // Every export attempt is logged with the depository code before any file is read.
            new dalLDClassLibrary(currUserobj).OptionHistory(CR.OptionsNamesRights.OPTION_CLIENT_TRANSFER, executiondateForExchangeHistory, CR.LDEventID.EXECUTED_EVENT);
            
            // Assigned first so that the out parameter is set even if reading or the export
            // throws.
            vFileDetail = null;
            DataTable dtableNT = new DataTable();
            string strErrMessage = string.Empty;
            byte[] compressedByteArr = Compressor.ConvertFileToByteArr(DownloadFilePath(tcXmlfile));
            byte[] ss = Compressor.getUncompressByteArray(compressedByteArr);

            // The "as" cast gives null when the payload is not a List<NotionalTransferSC>, and
            // that null is then passed to ListToDataTable.
            List<NotionalTransferSC> NotionallList = Serialization.Server.Deserialize(ss) as List<NotionalTransferSC>;
            dtableNT = XmlFileWriter.ListToDataTable(NotionallList);
            dtableNT.TableName = "BLANK";

            // The tcXmlfile parameter is reused for a new GUID-named temp path, so from here on it
            // no longer names the uploaded package. Each call writes a distinct file.
            tcXmlfile = bllBase.getDownloadPath("") + "/Temp/" + System.Guid.NewGuid().ToString();
            // WriteSchema keeps the column types in the XML so the DAL side reads back the same
            // typed table.
            dtableNT.WriteXml(tcXmlfile, XmlWriteMode.WriteSchema);

            tcDownloadpath = bllBase.getDownloadPath("");

            DataTable FileCol = new DataTable();
            // The DAL returns a status string, checked below with ErrorHelper, and fills FileCol
            // with one row per generated file in a "Filename" column.
            string strSQL = new dalNormalInterDepository(currUserobj).getNotionalTransferExport(tcDownloadpath, tcXmlfile, tdExecutiondate, tnDirectexport, tnTransnet,
                                    tnSettlementPocket, tcDepository, tcOperation, tcExchangecode, tnSettlement, tcGroupCode, tcDpCode, out FileCol, tnCommonFileformat);

            // The zip is built before the status check, so archive creation runs even when the DAL
            // reports an error.
            vFileDetail = Compressor.createZip(bllBase.getFileName(), FileCol.AsEnumerable().Select(ss1 => ss1.Field<string>("Filename")).ToArray());
            // HasError extracts the message from the status string; when it reports an error, that
            // message is thrown as a plain Exception.
            if (DAL.ErrorHelper.HasError(strSQL, out strErrMessage))
            {
                throw new Exception(strErrMessage);
            }
            // Reached only when HasError reports no error; strErrMessage is returned as HasError
            // left it.
            return strErrMessage;
        }
        #endregion
    }
}
