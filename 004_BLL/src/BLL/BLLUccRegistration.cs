/*
 * Serves the UCC screens: it loads client, branch, firm and exchange lists, builds UCC export
 * files and optionally uploads them to exchange web services, and records which clients were
 * rejected or exported. Most readers follow one pattern: a DAL call returns a DataTable, a static
 * Fill method maps its rows to model objects, and Compressor.Execute packs the list for the
 * caller. CreateUCCFile and CreateKraUccfile both start from a zipped serialized client list in
 * the download folder. They split it by firm and exchange, write XML and CSV work files, and run
 * DAL procedures that return rejected rows and output file names. In the API path, CallUccUrl logs
 * in or signs each output file and posts it through CallUrl; FillUrlresponce then normalises the
 * replies, and replies with status "200" are marked as exported. The class keeps the current user
 * for every DAL call and an instance list of zip results that grows with each CreateUCCFile call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Globalization;
using System.Xml.Linq;
using System.Diagnostics;
using System.Net;
using System.Security.Cryptography;
using System.Net.Http;
using Newtonsoft.Json;

namespace BLL
{
    /// <summary>
    /// Business layer for UCC registration; every DAL object it creates is built from the user
    /// passed to the constructor, so one instance serves one user.
    /// </summary>
    public class bllUccRegistration : BllDisposable
    {
        /// <summary>
        /// Kept out of debugger views; every DAL, config and query call in the class is built from
        /// this user object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Instance-level result list: CreateUCCFile appends two entries per call and never clears
        /// it, so a second call on the same instance returns the earlier entries too.
        /// </summary>
        List<Model.clsZipFile> objzip = new List<Model.clsZipFile>();
        string progressfilename = string.Empty;
        /// <summary>
        /// The user object is stored as given; the constructor does not check it, so a null user
        /// only fails later when a DAL call uses it.
        /// </summary>
        public bllUccRegistration(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Returns the compressed list of distinct client rows that match the firm, condition,
        /// branch and optional sub-filter strings.
        /// </summary>
        public Model.clsZipFile GetSearchClient(string tcfirmfilter, string tcfiletercond, string tcBranchFilter, string tcSubfilterstring="")
        {
            DataTable ds = new DAL.dalBeneficiarydivallocation(CurrUserObj).GetSearchclientlist(tcfirmfilter, tcfiletercond, tcBranchFilter, tcSubfilterstring);
            // The DAL table can repeat a client (for example once per joined row); mapping first
            // lets the grouping below work on trimmed strings.
            var customerDataList = FillgetClientList(ds);
            // Grouping on all five fields keeps one entry per distinct combination: two rows with
            // the same code, name, terminal, branch and PAN become one, but the same code with two
            // terminal IDs stays as two.
            var customergropped = customerDataList.GroupBy(c => new { c.CCLIENTCODE, c.CCLIENTNAME,c.CTERMINALID, c.CCOMMONBRANCHCODE, c.CPANNUMBER })
                                  .Select(g => new Model.getSearchData { CCLIENTCODE = g.Key.CCLIENTCODE, CCLIENTNAME = g.Key.CCLIENTNAME,CTERMINALID=g.Key.CTERMINALID,CCOMMONBRANCHCODE=g.Key.CCOMMONBRANCHCODE,CPANNUMBER=g.Key.CPANNUMBER }).ToList();           
            return Compressor.Execute(customergropped);
        }
        /// <summary>
        /// Maps each row to a getSearchData using bllBase.String on the five named columns; a table
        /// missing any of them throws, and the exception reaches the caller because the finally
        /// block does nothing.
        /// </summary>
        public static List<Model.getSearchData> FillgetClientList(DataTable vDatatable)
        {
            List<Model.getSearchData> varAl = null;
            try
            {
                varAl = vDatatable.Rows.Cast<DataRow>().Select(row => new Model.getSearchData()
                {
                    CCLIENTCODE = bllBase.String(row["CCLIENTCODE"]),
                    CCLIENTNAME = bllBase.String(row["CCLIENTNAME"]),
                    CCOMMONBRANCHCODE = bllBase.String(row["CCOMMONBRANCHCODE"]),
                    CTERMINALID = bllBase.String(row["CTERMINALID"]),
                    CPANNUMBER = bllBase.String(row["CPANNUMBER"]),
                }).ToList();
            }
            finally
            {
            }
            return varAl;
        }
        /// <summary>
        /// Loads the branch master with fixed arguments and returns the compressed branch code/name
        /// list.
        /// </summary>
        public Model.clsZipFile GetBranch()
        {
            DataTable ds = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1,0,"", "","","0");
            var customerDataList = FillBranch(ds);
            return Compressor.Execute(customerDataList);
        }
        /// <summary>
        /// Maps CCOMMONBRANCHCODE and CBRANCH into BranchCode and BranchName; an empty table gives
        /// an empty list.
        /// </summary>
        public static List<Model.UccBranchwithFirm> FillBranch(DataTable vDataTable)
        {
            List<Model.UccBranchwithFirm> varAl = null;
            try
            {
                varAl = vDataTable.Rows.Cast<DataRow>().Select(row => new Model.UccBranchwithFirm()
                {
                    BranchCode = bllBase.String(row["CCOMMONBRANCHCODE"]),
                    BranchName = bllBase.String(row["CBRANCH"]),
                }).ToList();
            }
            finally
            {
            }
            return varAl;
        }
        /// <summary>
        /// Starts from an empty list so a null or empty firm table still yields a compressed empty
        /// list instead of null.
        /// </summary>
        public Model.clsZipFile GetFirm()
        {
            List<Model.GetFirmMaster> lstfirm = new List<Model.GetFirmMaster>();
            DataTable ds = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster(""); 
            if (ds != null && ds.Rows.Count > 0) lstfirm = bllCommon.FillGetFirmMasterSC(ds);
            return Compressor.Execute(lstfirm);
        }
        /// <summary>
        /// Returns the compressed firm/exchange/operation list and, through the out parameter, the
        /// role-check result the screen uses for its buttons.
        /// </summary>
        public Model.clsZipFile GetExchange(out string[] RoleButton)
        {
            DataTable ds = new DAL.dalUccRegrestartion(CurrUserObj).GetExchwithFirmforUCC();
            var customerDataList = FillExch(ds);
            
            // RolesCheck receives the same code for all three arguments; its result is handed back
            // untouched.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("852907", "852907", "852907");
            return Compressor.Execute(customerDataList);
        }
        /// <summary>
        /// Maps CUSERFIRMCODE, CEXCHANGECODE and OPERATION into one UccExchwithFirm per row,
        /// keeping table order.
        /// </summary>
        public static List<Model.UccExchwithFirm> FillExch(DataTable vDataTable)
        {
            List<Model.UccExchwithFirm> varAl = null;
            try
            {
                varAl = vDataTable.Rows.Cast<DataRow>().Select(row => new Model.UccExchwithFirm()
                {
                   FIRM_CODE = bllBase.String(row["CUSERFIRMCODE"]),
                   EXCHANGE = bllBase.String(row["CEXCHANGECODE"]),
                   OPERATION = bllBase.String(row["OPERATION"])
                }).ToList();
            }
            finally
            {
            }
            return varAl;
        }
        /// <summary>
        /// Runs the UCC client selection for one exchange with all screen filters and returns the
        /// compressed client list shaped by the operation and FATCA flag.
        /// </summary>
        public Model.clsZipFile GetUCCClientlist(string tcExchcode,int tnCompulsoryBank,int tnOnlyUnexportedClients,int tnIgnoreInActiveclient,int tnExportOnlyPan,int tnEntireclient,string tcStartClient,string tcEndclient,int tnentirebranch,string tcStartBranch,string tcOpeningDatecriteria,bool tlEntiredate, bool tlModifiedDate, DateTime tdStartdate,DateTime tdEnddate, string tcfirmnumber, string tcExcOperation, bool tlCashsegment, bool tlFatca, int tnBulkemailmobile, int tnCommodityItemsTradingstatus, int tnBulkIncome, int tnAccountclosure, int tnBulkAddressModification, int tnUnfreezeUccFile)
        {
            // A blank exchange code only writes an option-history entry with the bulk-holding
            // action code; execution continues and the DAL query below still runs.
            if (string.IsNullOrWhiteSpace(tcExchcode))
            {
                int lnErrorConstant = (int)LDConstant.ErrorConstants.FailToGetBHQual;
                string lcActionCode = LDConstant.ActionCode.BulkHoldingImport;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("9876538", lcActionCode, lnErrorConstant, "", "", "", 0, true, 1);
            }
            DataTable ds = new DAL.dalUccRegrestartion(CurrUserObj).GetUccClientlist(tcExchcode, tnCompulsoryBank, tnOnlyUnexportedClients, tnIgnoreInActiveclient,tnExportOnlyPan, tnEntireclient,  tcStartClient,  tcEndclient, tnentirebranch,  tcStartBranch, tcOpeningDatecriteria,  tlEntiredate,  tlModifiedDate,  tdStartdate,  tdEnddate, tcfirmnumber, tcExcOperation, tlCashsegment, tlFatca, tnBulkemailmobile, tnCommodityItemsTradingstatus, tnBulkIncome, tnAccountclosure, tnBulkAddressModification, tnUnfreezeUccFile);
            // The operation string is stamped on every returned row, and tlFatca selects which
            // columns are read.
            var ClientList = getClientlist(ds, tcExcOperation, tlFatca); 
            return Compressor.Execute(ClientList);
        }      
        /// <summary>
        /// Builds UccRegistration rows in one of two shapes; every row starts with RowState None,
        /// so later saves see them as unchanged.
        /// </summary>
        public static List<Model.UccRegistration> getClientlist(DataTable vDatatable, string tcOperation, bool tlFatca)
        {
            List<Model.UccRegistration> varAl = null;
            try
            {
                // Non-FATCA rows also carry exchange code and terminal ID, and read
                // UCC_CL_CATEGORY and iStatus only when those columns exist, using an empty string
                // otherwise.
                if (tlFatca == false)
                {
                    varAl = vDatatable.Rows.Cast<DataRow>().Select(row => new Model.UccRegistration()
                    {
                        ClientCode = bllBase.StringWithoutTrim(row["CCLIENTCODE"]),
                        ClientName = BLLConverter.GetString(row, "CCLIENT_NAME"),
                        Exchcode = BLLConverter.GetString(row, "CEXCHANGECODE"),
                        Openingdate = DateTime.ParseExact(BLLConverter.GetDateTime(row, "DOPENINGDATE").ToString("dd/MM/yyyy"),"dd/MM/yyyy", new CultureInfo("en-US")),
                        Branchcode = BLLConverter.GetString(row, "CCOMMONBRANCHCODE"),
                        Firmnumber = BLLConverter.GetString(row, "CUSERFIRMCODE"),
                        Exchoperation = tcOperation,
                        TerminalID = BLLConverter.GetString(row, "CTERMINALID"),
                        RowState = SQlConstants.RowState.None,
                        UccClientcategory = vDatatable.Columns.Contains("UCC_CL_CATEGORY") ? bllBase.String(row["UCC_CL_CATEGORY"], true) : "",
                        Status = vDatatable.Columns.Contains("iStatus") ? bllBase.String(row["iStatus"], true) : "",
                    }).ToList();
                }
                else
                {
                    // FATCA rows read fewer columns through bllBase helpers and leave Exchcode,
                    // TerminalID, category and status unset.
                    varAl = vDatatable.Rows.Cast<DataRow>().Select(row => new Model.UccRegistration()
                    {
                        ClientCode = bllBase.StringWithoutTrim(row["CCLIENTCODE"]),
                        ClientName = bllBase.String(row["CCLIENT_NAME"]),
                        Openingdate = DateTime.ParseExact(bllBase.DateTime(row["DOPENINGDATE"]).ToString("dd/MM/yyyy"), "dd/MM/yyyy", new CultureInfo("en-US")),
                        Branchcode = bllBase.String(row["CCOMMONBRANCHCODE"]),
                        Firmnumber = bllBase.String(row["CUSERFIRMCODE"]),
                        Exchoperation = tcOperation,
                        RowState = SQlConstants.RowState.None,
                    }).ToList();
                }
            }
            finally
            {
            }
            return varAl; 
        }
        /// <summary>
        /// Passes the response file, operation and KRA flag to the DAL processor together with the
        /// user's file directory.
        /// </summary>
        public string ExecuteUccResponce( string tcFirmnumber, string tcExchOperation, string tcResponcefile, bool tlKraucc)
        {
            string message = new DAL.dalUccRegrestartion(CurrUserObj).ExecuteUccResponce(tcFirmnumber, tcExchOperation, tcResponcefile, tlKraucc,bllCommon.filedirectory(CurrUserObj));
            string errorMessage = String.Empty;
            // HasError splits an error out of the returned message; when one is found it is raised
            // as an exception, otherwise the text HasError placed in errorMessage is returned.
            if (DAL.ErrorHelper.HasError(message, out errorMessage))
            {
                throw new Exception(errorMessage);
            }
            return errorMessage;
        }       
        /// <summary>
        /// Builds UCC export files from the uploaded client list, one batch per firm and
        /// exchange/operation group, and returns two zips: the exported files, and a bundle holding
        /// the rejected clients and any API replies.
        /// </summary>
        public List<Model.clsZipFile> CreateUCCFile(string tcxmlfile, int tnSelectiveclient, int tnOnlyUnexported, int tnOnlyPAN, int tnEntireBranch, string tcBranchcode, string tcStartClient, string tcEndClient, int tnBatchnumber, int tnIgnoreInactivecl, int tnCompulsorybank, int tnBulkModification, int tnClearExportedClients, int tnCashorDerivative, int tnonlyModified, int tnBankBranch, DateTime tdStartdate, DateTime tdEnddate, int tnBulkEmailmobilemodification, int tnUIDUpdation, int tnCommodityItemsTradingstatus, bool tbAPIlink, List<Model.ChargeLabelPair> _mlist, int tnBulkIncome, int tnAccountclosure, int tnBSECustodian, int tnBulkAddressModification, int tnNewFomat, int tnBulkBseBankDetails, int tnUnfreezeUccFile, string tcBSEMOption, int tnBSEMBulk)
        {
             
            string filepath = string.Empty;
            List<string> lstFilename = new List<string>();
            List<string> lstOutFileName = new List<string>();
            List<Model.UccRegistration> lstRejectedcl = new List<Model.UccRegistration>();
            List<Model.ListContainer> lstcol = new List<Model.ListContainer>();
            List<Model.UrlUccResponce> lstUccResponcedata = new List<Model.UrlUccResponce>();
            List<Model.UrlUccResponce> lstallUccResponcedata = new List<Model.UrlUccResponce>();
            DataTable dt = new DataTable();

            // The caller names the XML file; the matching .zip in the download folder is read, and
            // GetDownloadFilePath throws if the name resolves outside that folder.
            byte[] objFileByte = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcxmlfile.Replace(".xml", ".zip")));
            var downfilename = bllBase.getDownloadPath(bllBase.getFileName());
            using (MemoryStream memoryStream = new MemoryStream(objFileByte))
            {
                ICSharpCode.SharpZipLib.Zip.ZipInputStream zipStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(memoryStream);
                ICSharpCode.SharpZipLib.Zip.ZipFile file = new ICSharpCode.SharpZipLib.Zip.ZipFile(memoryStream);
                // Every file entry is written to the same downfilename path, so when the zip holds
                // several files the one left on disk is the last entry.
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in file)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    string entryFileName = zipEntry.Name;
                    byte[] buffer = new byte[4096];
                    Stream zippedStream = file.GetInputStream(zipEntry);
                    string fullZipToPath = Path.Combine(downfilename);
                    using (FileStream fileStream = File.Create(fullZipToPath))
                    {
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zippedStream, fileStream, buffer);
                    }
                }
            }           
            byte[] xmlfilebyte = Compressor.ConvertFileToByteArr(downfilename);
            // The extracted file is expected to hold a serialized List<UccRegistration>; the cast
            // throws if it holds something else.
            var customerDataList = (List<Model.UccRegistration>)Serialization.Server.Deserialize(xmlfilebyte);   
            // One entry per distinct firm number drives the outer loop; only Firmnumber is set on
            // these grouping objects.
            var customergroups = customerDataList.GroupBy(c => new { c.Firmnumber }).Select(g => new Model.UccRegistration { Firmnumber = g.Key.Firmnumber }).ToList();
             // Decremented once here because each processed group increments before use, so the
             // first group gets the number passed in: with 5, the first two processed groups get
             // batches 5 and 6.
             tnBatchnumber = tnBatchnumber - 1;
            foreach (Model.UccRegistration lodrFirmlist in customergroups)
            {
                // Firm match uses Equals on each client's Firmnumber, so a client with a null firm
                // number throws here.
                var clientlist1 = customerDataList.Where(c => c.Firmnumber.Equals(lodrFirmlist.Firmnumber)).ToList();              
                // Distinct exchange/operation pairs for the firm, in first-appearance order, which
                // matters for the check below.
                var FirmClient = clientlist1.GroupBy(c => new { c.Exchcode, c.Exchoperation }).Select(g => new Model.UccRegistration { Exchcode = g.Key.Exchcode, Exchoperation = g.Key.Exchoperation }).ToList();               
                // lbNseCustomerSeen is reset per firm; once a group equal to
                // LDConstant.NSECustomer has been met, later BSECMUCCCustomer or BSEMFUCCCustomer
                // groups of the same firm are skipped, while ones that come before it are still
                // processed.
                bool lbNseCustomerSeen = false, lbExchwisecheck = true;
                foreach (Model.UccRegistration lodrExchlist in FirmClient)
                {
                    if (lodrExchlist.Exchcode != null && lodrExchlist.Exchcode.Trim() == LDConstant.NSECustomer)
                    { 
                        lbNseCustomerSeen = true; 
                        lbExchwisecheck = true;
                    }
                    else if ((lodrExchlist.Exchcode != null && (lodrExchlist.Exchcode.Trim() == LDConstant.BSECMUCCCustomer || lodrExchlist.Exchcode.Trim() == LDConstant.BSEMFUCCCustomer)) && lbNseCustomerSeen == true)
                    {
                        lbExchwisecheck = false;
                    }
                    else lbExchwisecheck = true;
                    // Skipped groups do not consume a batch number; groups with a null exchange
                    // code do consume one but produce no file.
                    if (lbExchwisecheck == true)
                    {
                        tnBatchnumber = tnBatchnumber + 1;
                        if (lodrExchlist.Exchcode != null)
                        {
                            // Clients for this exchange code across all operations of the firm;
                            // the operation is carried by lodrExchlist into the procedure call.
                            var clientlist = clientlist1.Where(c => c.Exchcode.Equals(lodrExchlist.Exchcode)).ToList();
                            DataTable dtClients = XmlFileWriter.ListToDataTable(clientlist);                           
                            // A GUID in the work-file name keeps parallel or repeated exports from
                            // overwriting each other's XML.
                            var outFolder = bllBase.getDownloadPath("") + LDConstant.uccxmlInFilePath + lodrExchlist.Exchcode + "_" + System.Guid.NewGuid().ToString();
                            dtClients.TableName = LDConstant.Client + lodrFirmlist.Firmnumber + "_" + lodrExchlist.Exchcode;
                            // The schema is written with the data so the table can later be read
                            // back with its column types.
                            dtClients.WriteXml(outFolder, XmlWriteMode.WriteSchema);
                            string strFilePath = Reports.StringTable.Get(853115) + lodrFirmlist.Firmnumber + "_" + lodrExchlist.Exchcode;
                            string filePath = String.Empty;
                            string outputPath = bllBase.getDownloadPath("");
                            string lcReqDirectoryPath = Reports.StringTable.Get(853136);
                            string sScriptFile = Reports.StringTable.Get(853185);
                            string lcReqFilePath = Reports.StringTable.Get(385238);
                            // Writes the client table as CSV under the firm/exchange-based name;
                            // the result string is checked for errors only after the procedure
                            // below has run.
                            filepath = bllCommon.CreateCSVFile(dtClients, filePath, outputPath + strFilePath, lcReqDirectoryPath, sScriptFile, lcReqFilePath, Reports.StringTable.Get(153234), LDConstant.tPreFixVal, false, LDConstant.tMetadataFolderName, LDConstant.tSubjectName, "", false, false);
                            dtClients = new DataTable();
                            // The procedure gets the CSV name, the batch number and every screen
                            // flag; it returns the rejected clients as a table and the produced
                            // file paths through lstFilename.
                            dtClients = new DAL.dalUccRegrestartion(CurrUserObj).ExecuteUCCproc(lodrFirmlist.Firmnumber, lodrExchlist.Exchcode, lodrExchlist.Exchoperation, tnSelectiveclient, strFilePath, tnOnlyUnexported, tnOnlyPAN, tnEntireBranch, tcBranchcode, tcStartClient, tcEndClient, tnBatchnumber, tnIgnoreInactivecl, tnCompulsorybank, tnBulkModification, tnClearExportedClients, tnCashorDerivative, tnonlyModified, tnBankBranch, tdStartdate, tdEnddate, tnBulkEmailmobilemodification, tnUIDUpdation, tnCommodityItemsTradingstatus, out lstFilename,bllCommon.filedirectory(CurrUserObj), tbAPIlink, tnBulkIncome, tnAccountclosure, tnBSECustodian, tnBulkAddressModification, tnNewFomat, tnBulkBseBankDetails, tnUnfreezeUccFile, tcBSEMOption, tnBSEMBulk);
                            string errorMessage = String.Empty;
                            // A CSV error throws and abandons everything gathered for earlier
                            // groups.
                            if (DAL.ErrorHelper.HasError(filepath, out errorMessage)) throw new Exception(errorMessage);
                            // Rejections build up across all firms and groups into one list
                            // returned at the end.
                            var existlist = new List<Model.UccRegistration>(lstRejectedcl);
                            existlist.AddRange(GetRejectedcl(dtClients));
                            lstRejectedcl = new List<Model.UccRegistration>(existlist);
                            // Without the API link the produced files are only collected for the
                            // output zip; with it they are posted and not added to that zip.
                            if (!tbAPIlink) {
                                for (int i = 0; i <= lstFilename.Count() - 1; i++)
                                {
                                    lstOutFileName.Add(lstFilename[i]);
                                }
                            }
                            else
                            {
                                Model.ChargeLabelPair objtblld = new Model.ChargeLabelPair();
                                // For the first set of operation codes each file is sent in its
                                // own CallUccUrl call, so each reply is matched to a single file.
                                if (lodrExchlist.Exchoperation == Reports.StringTable.Get(32440) || lodrExchlist.Exchoperation == Reports.StringTable.Get(853230) || lodrExchlist.Exchoperation == Reports.StringTable.Get(725446))
                                    {
                                    for (int i = 0; i <= lstFilename.Count() - 1; i++)
                                    {
                                        // dt is replaced on every call; a null or empty reply
                                        // leaves the response list empty for this file.
                                        dt = CallUccUrl(new List<string> { lstFilename[i] }, lodrExchlist.Exchcode, lodrExchlist.Exchoperation);
                                        lstUccResponcedata = new List<Model.UrlUccResponce>();
                                        if (dt != null && dt.Rows.Count > 0)
                                        {
                                            lstUccResponcedata = FillUrlresponce(dt, lodrExchlist.Exchcode);
                                        }
                                        if (lstUccResponcedata.Count>0)
                                        {
                                            lstallUccResponcedata.AddRange(lstUccResponcedata);
                                                // Only replies whose normalised status equals "200"
                                                // are recorded as exported; all replies, failed ones
                                                // included, go to lstallUccResponcedata for the
                                                // caller.
                                                var lstUccResponcedatas11 = lstUccResponcedata.Where(c => c.cStatus.Equals("200")).ToList();
                                                if (lstUccResponcedatas11.Count > 0) {
                                                    var Result = new DAL.dalUccRegrestartion(CurrUserObj).Createexportedclients(lodrExchlist.Exchcode, lstUccResponcedatas11);
                                                }
                                        }
                                        
                                    }
                                }
                                else if (lodrExchlist.Exchoperation == Reports.StringTable.Get(207291) || lodrExchlist.Exchoperation == Reports.StringTable.Get(853235) || lodrExchlist.Exchoperation == Reports.StringTable.Get(725570))
                                {  
                                    // For the second set of operation codes the whole file list
                                    // goes in one call, and CallUccUrl loops over the files
                                    // itself.
                                    dt = CallUccUrl(lstFilename, lodrExchlist.Exchcode, lodrExchlist.Exchoperation);
                                    lstUccResponcedata = new List<Model.UrlUccResponce>();
                                    if (dt != null && dt.Rows.Count > 0)
                                    { lstUccResponcedata = FillUrlresponce(dt, lodrExchlist.Exchcode); }                                    
                                    if (lstUccResponcedata.Count > 0)
                                    {
                                        lstallUccResponcedata.AddRange(lstUccResponcedata);
                                            var lstUccResponcedatas11 = lstUccResponcedata.Where(c => c.cStatus.Equals("200")).ToList();
                                            if (lstUccResponcedatas11.Count > 0) {
                                                var Result = new DAL.dalUccRegrestartion(CurrUserObj).Createexportedclients(lodrExchlist.Exchcode, lstUccResponcedatas11);
                                            }
                                    }
                                   
                                }
                            }
                        }
                    } 
                }
               
            }
              
            // Zips the collected non-API output files under a generated name.
            objzip.Add(Compressor.createZip(bllBase.getFileName(), lstOutFileName.ToArray()));
            // The second payload has a fixed order, rejected clients first and API replies second,
            // and the reader must unpack it in that order.
            lstcol = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstRejectedcl), Compressor.ExeByte(lstallUccResponcedata)});
            objzip.Add(Compressor.Execute(lstcol));
            return objzip;
        }        
        /// <summary>
        /// Builds the path of a file in the download folder and refuses names that resolve outside
        /// it.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            string lcBase = bllBase.getDownloadPath("");
            string lcPath = lcBase + tcFileName;
            // Both sides are normalised with GetFullPath, so ".." parts are resolved before the
            // comparison; an empty base means the current directory.
            string lcFullBase = Path.GetFullPath(string.IsNullOrEmpty(lcBase) ? "." : lcBase).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The separator is added only when the base is empty or already ended with a slash,
            // because only then is the file name joined as a child; with base "D:\dl\" and name
            // "..\x.zip" the full path "D:\x.zip" fails the check.
            if (string.IsNullOrEmpty(lcBase) || lcBase.EndsWith("\\") || lcBase.EndsWith("/")) lcFullBase += Path.DirectorySeparatorChar;
            string lcFullPath = Path.GetFullPath(string.IsNullOrEmpty(lcPath) ? "." : lcPath);
            // Comparison ignores case, matching Windows path rules.
            if (!lcFullPath.StartsWith(lcFullBase, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.");
            // The unnormalised joined path is returned, not the resolved one.
            return lcPath;
        }
        /// <summary>
        /// Uploads the given output files to an exchange web service chosen by the operation and
        /// exchange codes, and merges all parsed JSON replies into one table; any other operation
        /// returns an empty table.
        /// </summary>
        private DataTable CallUccUrl(List<string> lstFilename, string tcExchCode, string lcOperation)
        {           
            string lcUserAuth = "", icfno = "", lcResponcestring = "";
            // Single quotes are doubled because the exchange code is embedded in the quoted
            // LD_GetExchdata query text below.
            string lcExchCodeSql = (tcExchCode ?? "").Replace("'", "''");
            DataTable dt = new DataTable();
            // Token flow: log in once per file with the configured credentials, read the token
            // from the login reply, then post the file contents with that token.
            if (lcOperation == Reports.StringTable.Get(32440) || lcOperation == Reports.StringTable.Get(853230) || lcOperation == Reports.StringTable.Get(725446))
            {
                string lcLoginUrl = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853240)));
                string lcUserId = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853273)));
                string lcUploadUrl = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853316)));
                string lcApiId = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853339)));

                for (int i = 0; i <= lstFilename.Count() - 1; i++)
                {
                    icfno = lstFilename[i].ToString();
                    // The exchange data lookup is repeated for every file with the same firm,
                    // exchange and financial year.
                    DataTable objExchTable = new evviLorClassLibrary(CurrUserObj).LD_DataTable(@"exec LD_GetExchdata @CFIRMNUMBER='" + CurrUserObj.FirmNumber + "',@CEXCODE='" + lcExchCodeSql + "', @FINYEAR='" + CurrUserObj.FinancialYear + "'");
                    if (objExchTable != null && objExchTable.Rows.Count > 0) lcUserAuth = Convert.ToString(objExchTable.Rows[0][0]);
                    if (String.IsNullOrWhiteSpace(lcUserAuth)) throw new Exception("UserAuth Token is empty.");
                    // The queried value only has to be non-empty; the login body is then built
                    // from the configured API id that replaces it.
                    lcUserAuth = lcApiId;
                    if ((string.IsNullOrWhiteSpace(lcLoginUrl)) || (string.IsNullOrWhiteSpace(lcUserId)) || (string.IsNullOrWhiteSpace(lcUploadUrl))) throw new Exception(".Config Data is missing");

                    string lcLoginKey = Reports.StringTable.Get(853481);
                    string lcLoginData = Reports.StringTable.Get(853514) + lcUserAuth + Reports.StringTable.Get(772296) + lcUserId + Reports.StringTable.Get(853543) + lcLoginKey + Reports.StringTable.Get(36145);
                    string lcLogFile = bllBase.getDownloadPath("") + Reports.StringTable.Get(772327) + bllBase.getFileName() + ".zip";
                    string lcLoginResponce = string.Empty;
                    string lcToken = string.Empty;
                    DataTable objLoginTable = new DataTable();
                    try
                    {
                        // The login reply is parsed as JSON into a table, and the token is read
                        // from the first row when the expected column exists; a missing token
                        // throws.
                        lcLoginResponce = CallUrl(lcLoginUrl, "", lcLoginData, Reports.StringTable.Get(32440), "");
                        objLoginTable = new bllBeneficiaryHolding(CurrUserObj).JsonStringToDataTable(lcLoginResponce);
                        if (objLoginTable != null && objLoginTable.Rows.Count > 0 && objLoginTable.Columns.Contains(Reports.StringTable.Get(772351)))
                        {
                            lcToken = Convert.ToString(objLoginTable.Rows[0][Reports.StringTable.Get(772351)]);
                        }
                        if (string.IsNullOrWhiteSpace(lcToken)) throw new Exception(Reports.StringTable.Get(853572));
                        // The file is read as text and sent as the request body; CallUrl removes
                        // its line breaks before sending.
                        string filedata = File.ReadAllText(icfno);
                        // The reply is wrapped in braces so the JSON parser gets a single object,
                        // and every raw reply is appended to a text log named after the generated
                        // zip name.
                        lcResponcestring = "{ " + CallUrl(lcUploadUrl, lcToken, filedata, Reports.StringTable.Get(32440), "") + " }";
                        File.AppendAllText(lcLogFile.Replace(".zip", ".txt"), lcResponcestring);
                        DataTable objTemptable = new bllBeneficiaryHolding(CurrUserObj).JsonStringToDataTable(lcResponcestring);
                        // Merge adds the rows of each reply to dt and adds any new columns, so
                        // replies with different fields still combine.
                        dt.Merge(objTemptable);
                    }
                    catch (Exception ex)
                    {
                        // Any failure is rethrown as a plain Exception with only the message,
                        // which stops the loop and drops replies already merged.
                        throw new Exception(ex.Message);
                    }
                }
            }
            else if (lcOperation == Reports.StringTable.Get(207291) || lcOperation == Reports.StringTable.Get(853235) || lcOperation == Reports.StringTable.Get(725570))
            {
                string lcServiceUrl, lcPassword, lcUserId, lcPublicKey = string.Empty;
                // One exchange code uses its own config keys and no public key; every other
                // exchange also needs a public key for signing.
                if (tcExchCode == Reports.StringTable.Get(480419))
                {
                    lcServiceUrl = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853693)));
                    lcPassword = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853718)));
                    lcUserId = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853753)));
                }
                else
                {
                    lcServiceUrl = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853827)));
                    lcPassword = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853850)));
                    lcUserId = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853883)));
                    lcPublicKey = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.Get(853953)));
                }

                for (int i = 0; i <= lstFilename.Count() - 1; i++)
                {
                    icfno = lstFilename[i].ToString();
                    DataTable objExchTable = new evviLorClassLibrary(CurrUserObj).LD_DataTable(@"exec LD_GetExchdata @CFIRMNUMBER='" + CurrUserObj.FirmNumber + "',@CEXCODE='" + lcExchCodeSql + "', @FINYEAR='" + CurrUserObj.FinancialYear + "'");
                    if (objExchTable != null && objExchTable.Rows.Count > 0) lcUserAuth = Convert.ToString(objExchTable.Rows[0][0]);
                    if (String.IsNullOrWhiteSpace(lcUserAuth)) throw new Exception("UserAuth Token is empty.");
                    string lcHistoryText = Reports.StringTable.Get(853984) + tcExchCode + Reports.StringTable.Get(854103);
                    // An option-history entry is written for every file before the config check,
                    // so missing settings still leave a history record.
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("9876538", lcHistoryText, 2349, "", "", "", 0, true, 1);
                    if (string.IsNullOrWhiteSpace(lcServiceUrl) || string.IsNullOrWhiteSpace(lcUserId) || string.IsNullOrWhiteSpace(lcPassword) || (tcExchCode != Reports.StringTable.Get(480419) && string.IsNullOrWhiteSpace(lcPublicKey)))
                        throw new Exception(Reports.StringTable.Get(854130));

                    // The password is sent as an MD5 hex string except for the exchange compared
                    // here, which gets it as configured.
                    string lcEncodedPassword = tcExchCode != Reports.StringTable.Get(480419) ? MD5Encrypt(lcPassword) : lcPassword;
                    string lcLogFile = bllBase.getDownloadPath("") + (tcExchCode == Reports.StringTable.Get(480419) ? Reports.StringTable.Get(854258) : Reports.StringTable.Get(854243)) + bllBase.getFileName() + ".zip";
                    DataTable objTemptable = new DataTable();
                    try
                    {
                        // This exchange is posted one line at a time: each non-blank line must
                        // contain '|', because the text before the first '|' becomes the reference
                        // number and Substring(0, -1) would throw.
                        if (tcExchCode == Reports.StringTable.Get(480419))
                        {
                            StreamReader reader = null;
                            reader = File.OpenText(icfno);
                            while (!reader.EndOfStream)
                            {
                                string line = reader.ReadLine();
                                if (!String.IsNullOrWhiteSpace(line))
                                {
                                    int linepos = line.IndexOf('|');
                                    string lcReferenceno = line.Substring(0, linepos);
                                    string lcpostdata = Reports.StringTable.Get(854275) + lcUserId + Reports.StringTable.Get(854304) + lcUserAuth + Reports.StringTable.Get(854341) + lcEncodedPassword + Reports.StringTable.Get(854376) + line + Reports.StringTable.Get(854443);
                                    lcResponcestring = "{ " + CallUrl(lcServiceUrl, "", lcpostdata, Reports.StringTable.Get(480419), "") + " }";
                                    objTemptable = new bllBeneficiaryHolding(CurrUserObj).JsonStringToDataTable(lcResponcestring);
                                    // The reference number is added as a column and set on the
                                    // first reply row only, so the result can be matched back to
                                    // the line that was sent.
                                    DataColumn objcol = objTemptable.Columns.Add("iReferenceno");
                                    objTemptable.Rows[0]["iReferenceno"] = lcReferenceno;
                                    dt.Merge(objTemptable);
                                }
                            }
                            // The reader is closed only on the normal path; an exception inside
                            // the loop skips this call.
                            reader.Close();
                        }
                        else
                        {
                            string filedata = File.ReadAllText(icfno);
                            // The hash is taken over the file without CR and LF, the same form
                            // CallUrl sends, so the signed value matches the posted body.
                            string hashVal = SHA256Encode(filedata.Replace("\n", "").Replace("\r", ""));
                            string lcEncryptedkey = RSAEncrypt(lcPublicKey, hashVal);
                            // The four parts are joined with '~' because CallUrl splits this
                            // string on '~' into the MemberId, UserId, Password and FileType
                            // headers, in that order.
                            string lcUserAuthString = lcUserAuth + "~" + lcUserId + "~" + lcEncodedPassword + "~" + lcEncryptedkey;
                            lcResponcestring = "{ " + CallUrl(lcServiceUrl + LDConstant.lcServicetype, "", filedata, Reports.StringTable.Get(207291), lcUserAuthString) + " }";
                            File.AppendAllText(lcLogFile.Replace(".zip", ".txt"), lcResponcestring);
                            // The first 17 characters of the wrapped reply are cut before parsing;
                            // a shorter reply makes Substring throw.
                            lcResponcestring = lcResponcestring.Substring(17);
                            objTemptable = new bllBeneficiaryHolding(CurrUserObj).JsonStringToDataTable(lcResponcestring);
                            dt.Merge(objTemptable);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message);
                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// Hashes text encoded as code page 1252 with MD5 and returns 32 lowercase hex digits.
        /// </summary>
        public static string MD5Encrypt(string strText)
        {
            var md5 = new MD5CryptoServiceProvider();
            byte[] result = md5.ComputeHash(Encoding.GetEncoding(1252).GetBytes(strText));
            StringBuilder mStringBuilder = new StringBuilder();
            foreach (byte b in result)
            {
                // X2 gives two upper-case hex digits per byte, and ToLower turns them into the
                // lowercase form the result uses.
                mStringBuilder.Append(b.ToString("X2").ToLower());
            }
            return mStringBuilder.ToString();
        }        
        /// <summary>
        /// Returns the SHA-256 of the text as 64 lowercase hex digits, using Encoding.Default, so
        /// non-ASCII text can hash differently on machines with another default code page.
        /// </summary>
        public string SHA256Encode(string inputString)
        {
            var sha256 = SHA256.Create();
            byte[] byteArr = Encoding.Default.GetBytes(inputString);
            byte[] value = sha256.ComputeHash(byteArr);
            StringBuilder hash = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                hash.Append(value[i].ToString("x2"));
            }
            return hash.ToString();
        }
        /// <summary>
        /// Encrypts the text with an RSA public key given as an XML key string and returns Base64;
        /// a blank key argument falls back to the key held in the method.
        /// </summary>
        public string RSAEncrypt(string publicKey, string data)
        {
            string publicKeyString = "<RSAKeyValue><Modulus>vayJ7j1k4r3oQn6HYRMTnd4zGwoPCTxy7/T8Kudex7dS+Tydm5xTNEMm9XCMJxCsHo6LF90NQOlUyKVUFWbCedxHvup/KcsLMG7xktVT5y1dCgp/fCtNxFlx8Q9binJAUN5r5UiiU68AcuGBSKOAWQJNpk3V8RINukkiR9T0OevYOI5BpfcP+PEVbhYSk4RtWurprdbt1VvvMjeBtNmS0u6c8kF/Wa2SQzN/R0savboy7rZ9QVRP0VKH8jP5vme0ZG34k1qxUZ5Gr/dxo1g67Kc0NGMd47ZBV9hJ2bIlwHp1QPLJQ7nKLsU9X7te82QSornO1hOdwXSxGFv8KRrZ9Q==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            var bytesToEncrypt = Encoding.UTF8.GetBytes(data);
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                try
                {
                    rsa.FromXmlString(string.IsNullOrWhiteSpace(publicKey) ? publicKeyString : publicKey);
                    // false selects PKCS#1 v1.5 padding rather than OAEP, and the 2048-bit size
                    // set above is replaced by the size of the imported key.
                    var encryptedData = rsa.Encrypt(bytesToEncrypt, false);
                    var base64Encrypted = Convert.ToBase64String(encryptedData);
                    return base64Encrypted;
                }
                catch (Exception)
                {
                    // Any failure, such as a malformed key or data too long for the key, returns
                    // an empty string instead of throwing, so callers get an empty signature.
                    return "";
                }
                finally
                {
                    // Stops the provider from keeping the imported key in a key container after
                    // disposal.
                    rsa.PersistKeyInCsp = false;
                }                
            }
        }
        /// <summary>
        /// Certificate validation callback that accepts a server certificate only when there are no
        /// SSL policy errors.
        /// </summary>
        public bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        /// <summary>
        /// Compresses the file with GZip into a sibling file whose extension is replaced by .zip
        /// (a.txt becomes a.zip) and always returns an empty string.
        /// </summary>
        public string GunZip(System.IO.FileInfo p_FileInfo)
        {
            using (System.IO.FileStream source = p_FileInfo.OpenRead())
            {
                string newFileName = string.Empty;
                newFileName = p_FileInfo.FullName;
                using (System.IO.FileStream destination = System.IO.File.Create(newFileName.Remove(newFileName.Length - p_FileInfo.Extension.Length) + ".zip"))
                {
                    using (System.IO.Compression.GZipStream cmpStream = new System.IO.Compression.GZipStream(destination,System.IO.Compression.CompressionMode.Compress))
                    {
                        source.CopyTo(cmpStream);
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Decompresses GZip bytes and returns the content as UTF-8 text; no file is written.
        /// </summary>
        public string GunUnZip(byte[] savedFile)
        {
            string newFileName = bllBase.getDownloadPath("") + bllBase.getFileName() + ".txt";
            using (MemoryStream resultStream = new MemoryStream())
            {
                using (System.IO.Compression.GZipStream gzip = new System.IO.Compression.GZipStream(new MemoryStream(savedFile), System.IO.Compression.CompressionMode.Decompress))
                {
                    gzip.CopyTo(resultStream);
                    string sourcestring = System.Text.Encoding.UTF8.GetString(resultStream.ToArray());
                    return sourcestring;
                }
            }
        }
        /// <summary>
        /// Posts a JSON body to the URL and returns the reply text; the fourth argument picks the
        /// header scheme, and callers pass operation or exchange codes from the string table.
        /// </summary>
        public string CallUrl(string lcUrl, string Token, string tcUserAuth, string tcExchcode, string tcHeader)
        {
            WebProxy objWebProxy = null;
            HttpClientHandler handler = new HttpClientHandler();
            // CR and LF are removed from the body before it is encoded as UTF-8.
            string strPostData = tcUserAuth.Replace("\n", "").Replace("\r", "");
            byte[] buffer = Encoding.UTF8.GetBytes(strPostData);
            // ServicePointManager.SecurityProtocol is process-wide, so this setting applies to
            // every later outgoing connection in the application, not just this request.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                                                       | System.Net.SecurityProtocolType.Tls11
                                                       | System.Net.SecurityProtocolType.Tls12;
            HttpWebRequest objHttpWebRequest = (HttpWebRequest)HttpWebRequest.Create(lcUrl);
            objHttpWebRequest.ContentType = "application/json";

            // A bearer header is added only for the first two codes and only when a token was
            // supplied; the login call passes an empty token and so goes without it.
            if ((tcExchcode == Reports.StringTable.Get(32440) || tcExchcode == Reports.StringTable.Get(853230)) && !string.IsNullOrWhiteSpace(Token))
            {
                objHttpWebRequest.Headers.Add("Authorization", "Bearer " + Token);
            }
           else if (tcExchcode == Reports.StringTable.Get(207291))
            {
                // The header string must contain at least four '~'-separated parts; fewer parts
                // make the indexing below throw.
                string[] tcHeaderarr = tcHeader.Split('~');
                if (tcHeaderarr.Count() > 0)
                {
                    objHttpWebRequest.Headers.Add("MemberId", tcHeaderarr[0]);
                    objHttpWebRequest.Headers.Add("UserId", tcHeaderarr[1]);
                    objHttpWebRequest.Headers.Add("Password", tcHeaderarr[2]);
                    objHttpWebRequest.Headers.Add("FileType", tcHeaderarr[3]);
                }
            }
            objHttpWebRequest.Method = "POST";
            objHttpWebRequest.Accept = "application/json";
            // The body is written before GetResponse, which sends the request; a non-success HTTP
            // status makes GetResponse throw a WebException.
            Stream stream = objHttpWebRequest.GetRequestStream();
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();
            objHttpWebRequest.KeepAlive = true;
            HttpWebResponse httpWebResponse = (HttpWebResponse)objHttpWebRequest.GetResponse();
            StreamReader objStreamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8);
            // The reply is read as UTF-8 in full; the response and reader are not disposed here.
            String lcresponse = objStreamReader.ReadToEnd();
            return lcresponse;
        }
        /// <summary>
        /// Maps a reply table with FillUrlresponce and returns the list compressed for the client.
        /// </summary>
        public Model.clsZipFile Converttabletolist(DataTable dt, string tcExchange)
        {
            var lstUccResponcedata =  FillUrlresponce( dt, tcExchange);
            return Compressor.Execute(lstUccResponcedata);
        }
        /// <summary>
        /// Turns a reply table into UrlUccResponce rows whose cStatus is BLLConstant.responseCode
        /// on success; an exchange matching none of the three groups returns null.
        /// </summary>
        public static List<Model.UrlUccResponce> FillUrlresponce(DataTable dt, string tcExchange)
        {
            List<Model.UrlUccResponce> lstUccResponcedata = null;
            try
            {
                // For this first group, success is an iStatus value equal to BLLConstant.success;
                // the raw status is kept in nReturncode.
                if (tcExchange == Reports.StringTable.Get(384387) || tcExchange == Reports.StringTable.Get(384394) || tcExchange == Reports.StringTable.Get(384412))
                {
                    lstUccResponcedata = dt.Rows.Cast<DataRow>().Select(row => new Model.UrlUccResponce()
                    {
                        cClientcode = bllBase.String(row[BLLConstant.iClientcode]),
                        cSegment = bllBase.String(row[BLLConstant.uccSegmentno]),
                        cStatus = bllBase.String(row[BLLConstant.iStatus]) == BLLConstant.success ? BLLConstant.responseCode : BLLConstant.errorResponse,
                        nReturncode = bllBase.String(row[BLLConstant.iStatus]),
                        cResponcedesc = bllBase.String(row[Reports.StringTable.Get(1439409)]),
                        Exchange = tcExchange
                    }).ToList();
                }
                else if (tcExchange == LDConstant.NSECustomer || tcExchange == LDConstant.BSEMFUCCCustomer || tcExchange == LDConstant.BSECMUCCCustomer || tcExchange == Reports.StringTable.Get(855434))
                {
                    // For the customer-type exchanges, any cStatus containing "SUCCESS" counts as
                    // success; otherwise the status comes from another column in upper case, and
                    // the full cStatus text is kept as the description.
                    lstUccResponcedata = dt.Rows.Cast<DataRow>().Select(row => new Model.UrlUccResponce()
                    {
                        cClientcode = bllBase.String(row["iClientcode if success/RefererenceNo if error"]),
                        Exchange = tcExchange,
                        cStatus = bllBase.String(row["cStatus"], true).Contains("SUCCESS") ? BLLConstant.responseCode : bllBase.String(row[Reports.StringTable.Get(1139273)], true).ToUpper(),
                        cResponcedesc = bllBase.String(row["cStatus"], true),
                    }).ToList();
                }
                else if (tcExchange == Reports.StringTable.Get(480419))
                {
                    // For this exchange, the status code is compared with BLLConstant.uccStatus,
                    // and a failure gets a fixed status from the string table.
                    lstUccResponcedata = dt.Rows.Cast<DataRow>().Select(row => new Model.UrlUccResponce()
                    {
                        Exchange = tcExchange,
                        cClientcode = bllBase.String(row["iClientcode if success/RefererenceNo if error"]),
                        cStatus = bllBase.String(row[BLLConstant.statuscode]).Equals(BLLConstant.uccStatus) ? BLLConstant.responseCode : Reports.StringTable.Get(1439526),
                        cResponcedesc = bllBase.String(row[BLLConstant.returnmessage]),
                    }).ToList();
                }
            }
            finally
            {
            }
            return lstUccResponcedata;
            
        }
        /// <summary>
        /// Maps procedure rejection rows; the message is prefixed with ": " so it can follow the
        /// client details when shown.
        /// </summary>
        public static List<Model.UccRegistration> GetRejectedcl(DataTable vDatatable)
        {
            List<Model.UccRegistration> varAl = null;
            try
            {
                varAl = vDatatable.Rows.Cast<DataRow>().Select(row => new Model.UccRegistration()
                {
                   Firmnumber = bllBase.String(row["CUSERFIRMCODE"]),
                   Exchcode = bllBase.String(row["CEXCHANGECODE"]),
                   ClientCode = bllBase.String(row["CCLIENTCODE"]),
                   ClientName = bllBase.String(row["CCLIENT_NAME"]),
                   ErrorDescription = ": " + bllBase.String(row["iMessage"])
                }).ToList();
            }
            finally
            {
            }
            return varAl;
        }

        /// <summary>
        /// Builds KRA/UCC files from the uploaded client list for each firm, optionally bundles
        /// scanned documents, and returns a three-part compressed payload: rejected clients, a zip,
        /// and a CKYC list.
        /// </summary>
        public Model.clsZipFile CreateKraUccfile(List<Model.GetFirmMaster> lstFirm, string tcxmlFile, string tcExportType, int tnClientSelection, int tnOnlyUnexported, int tnEntireBranch, string tcBranchcode, string tcStartClient, string tcEndClient, int tnIgnoreInactivecl, int tnonlyModified, bool tlKra, bool tlFatca, string tcClientCategory, out List<string> lcOutFile)
        {           
            string filepath = string.Empty, lcRelativePath = string.Empty, tcFilebasepath = string.Empty, tcBasefilepath = string.Empty;
            List<Model.UccRegistration> lstRejectedcl = new List<Model.UccRegistration>();  
            List<string> lstFilename = new List<string>();
            List<Model.ListContainer> lstcol = new List<Model.ListContainer>();
            lcOutFile = new List<string>();
            int lnFileNo = 1;
            // Same zip intake as CreateUCCFile: the .zip next to the named XML is checked against
            // the download folder, and its file entries are extracted to a single path.
            byte[] objFileByte = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcxmlFile.Replace(".xml", ".zip")));
            var downfilename = bllBase.getDownloadPath(bllBase.getFileName());
            using (MemoryStream memoryStream = new MemoryStream(objFileByte))
            {
                ICSharpCode.SharpZipLib.Zip.ZipInputStream zipStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(memoryStream);
                ICSharpCode.SharpZipLib.Zip.ZipFile file = new ICSharpCode.SharpZipLib.Zip.ZipFile(memoryStream);
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in file)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    String entryFileName = zipEntry.Name;
                    byte[] buffer = new byte[4096];
                    Stream zippedStream = file.GetInputStream(zipEntry);
                    string fullZipToPath = Path.Combine(downfilename);
                    using (FileStream fileStream = File.Create(fullZipToPath))
                    {
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zippedStream, fileStream, buffer);
                    }
                }
            }
            byte[] xmlfilebyte = Compressor.ConvertFileToByteArr(downfilename);
            var customerDataList = (List<Model.UccRegistration>)Serialization.Server.Deserialize(xmlfilebyte);
            // Progress lines go to a shared text file so the screen can follow a long export.
            writeProgresFile("KRA Client fetch Completed.");
            foreach (Model.GetFirmMaster lodrFirmlist in lstFirm)
            {
                var strFilePath = bllBase.getDownloadPath("") + "Server" + System.Guid.NewGuid().ToString();
                // The whole client list, not just the clients of this firm, is written out for
                // each firm; the firm only changes the table and CSV names.
                DataTable dtClients = XmlFileWriter.ListToDataTable(customerDataList);                
                dtClients.TableName = "Client" + lodrFirmlist.CUSERFIRMCODE;
                dtClients.WriteXml(strFilePath, XmlWriteMode.WriteSchema);
                string strFilePath1 = "CSVFile" + lodrFirmlist.CUSERFIRMCODE;
                string filePath1 = string.Empty;
                string outPath = bllBase.getDownloadPath("");
                string lcReqDirectoryPath = Reports.StringTable.Get(853136);
                string sScriptFile = Reports.StringTable.Get(853185);
                string lcReqFilePath = Reports.StringTable.Get(385238);
                filepath = bllCommon.CreateCSVFile(dtClients, filePath1, outPath + strFilePath1, lcReqDirectoryPath, sScriptFile, lcReqFilePath, "", LDConstant.tPreFixVal, false, LDConstant.tMetadataFolderName, LDConstant.tSubjectName, "", true, false);
                dtClients = new DataTable();
                // lcOutFile is replaced by each firm's call, while lstFilename collects the names
                // from all firms.
                dtClients = new DAL.dalUccRegrestartion(CurrUserObj).CreateKraUccfile(tcExportType, tnClientSelection, strFilePath1, tnOnlyUnexported, tnEntireBranch, tcBranchcode, tcStartClient, tcEndClient, tnIgnoreInactivecl, tnonlyModified, lnFileNo, tlKra, tlFatca, tcClientCategory, out lcOutFile, bllCommon.filedirectory(CurrUserObj));
                string errorMessage = String.Empty;
                if (DAL.ErrorHelper.HasError(filepath, out errorMessage)) throw new Exception(errorMessage);
                var existlist = new List<Model.UccRegistration>(lstRejectedcl);
                existlist.AddRange(GetRejectedKraClients(dtClients));
                lstRejectedcl = new List<Model.UccRegistration>(existlist);
                for (int x = 0; x <= lcOutFile.Count() - 1; x++)
                {
                    lstFilename.Add(lcOutFile[x]);
                }
                // The next firm's file number continues after the files produced so far: if the
                // first firm gives 2 files, the next one starts at 3.
                lnFileNo = lstFilename.Count() + 1;
                writeProgresFile("No of KRAUCC Standard Client Selected from DB for file creation. : " + dtClients.Rows.Count);
                writeProgresFile("No of KRAUCC Rejected Client : " + lstRejectedcl.Count);                
            }
            writeProgresFile("KRA Client file creation completed.");
            
            List<Model.CkycUCCdet> CKYCObjectCollection = new List<Model.CkycUCCdet>();
            // Scan documents are bundled only for a KRA run with export type "KRAUCC"; every other
            // run returns a plain zip of the output files.
            if (tlKra && tcExportType == "KRAUCC")
            {
                
                List<Model.UccRegistration> lstKraFiledet = new List<Model.UccRegistration>();
                // A client is dropped when any rejection has the same client code, whatever its
                // firm.
                lstKraFiledet = customerDataList.Where(c => !lstRejectedcl.Any(d => c.ClientCode == d.ClientCode)).ToList();
                writeProgresFile("No of Final KRAScan data :: " + lstKraFiledet.Count);
                
                string lcFinalClientcodes = string.Empty;
                int i = 0;
                if (lstKraFiledet.Count > 0)
                {
                    // The client/firm pairs are joined into one filter string from string-table
                    // pieces, with the first piece used only before the first pair and a separator
                    // before each later one; quotes are doubled because the values sit inside
                    // quoted SQL text.
                    foreach (var item in lstKraFiledet)
                    {
                        if (i == 0)
                            lcFinalClientcodes = Reports.StringTable.Get(212940);
                        else
                        {
                            lcFinalClientcodes += Reports.StringTable.Get(855664);
                        }
                        lcFinalClientcodes = lcFinalClientcodes + Reports.StringTable.Get(855675) + (item.ClientCode ?? "").Replace("'", "''") + Reports.StringTable.Get(855742) + (item.Firmnumber ?? "").Replace("'", "''") + Reports.StringTable.Get(855815);
                        i++;
                    }
                    lcFinalClientcodes += (!String.IsNullOrWhiteSpace(lcFinalClientcodes)) ? Reports.StringTable.Get(206935) : "";

                    writeProgresFile("Final KRAScan data :: :" + lcFinalClientcodes);

                    DataTable dtScanDocuments = new DAL.dalUccRegrestartion(CurrUserObj).CreateScandocumentfolder(lcFinalClientcodes, bllCommon.filedirectory(CurrUserObj));
                    tcBasefilepath = bllBase.getDownloadPath("");
                    // The scan folder is named after the first output file of the last firm
                    // processed, without its .zip extension, so that call must have produced at
                    // least one file.
                    tcFilebasepath = lcOutFile[0].ToString().Replace(".zip", "");
                    bllBase.FolderCreater(tcFilebasepath);
                    if (dtScanDocuments.Rows.Count > 0)
                    {
                        string lcPrevClient = string.Empty;
                        string lcPrevDocType = string.Empty;
                        List<string> lstScanFiles = new List<string>();
                        string lcFolderName = string.Empty;
                        writeProgresFile(Reports.StringTable.Get(855851) + dtScanDocuments.Rows.Count.ToString());
                        for (int td = 0; td <= dtScanDocuments.Rows.Count - 1; td++)
                        {
                            DataRow row = dtScanDocuments.Rows[td];
                            // The file list restarts whenever the client or document type changes
                            // from the previous row, so rows of one client and type must come
                            // together.
                            if (!lcPrevClient.Equals(Convert.ToString(row["CCLIENTCODE"]).Trim()) || !lcPrevDocType.Equals(Convert.ToString(row[Reports.StringTable.Get(855910)]).Trim()))
                            {
                                lstScanFiles = new List<string>();
                            }
                            // Document types 1, 2 and 3 take the folder name from different
                            // columns; any other type keeps the folder name of the previous row.
                            short lnDocType = Convert.ToInt16(row[Reports.StringTable.Get(855910)]);
                            if (lnDocType == 1)
                            {
                                lcFolderName = Convert.ToString(row[Reports.StringTable.Get(855925)]);
                            }
                            else if (lnDocType == 2)
                            {
                                lcFolderName = Convert.ToString(row[Reports.StringTable.Get(855962)]);
                            }
                            else if (lnDocType == 3)
                            {
                                lcFolderName = Convert.ToString(row[Reports.StringTable.Get(855999)]);
                            }
                            lstScanFiles.Add(tcFilebasepath + Reports.StringTable.Get(14302) + lcFolderName + Reports.StringTable.Get(14302) + lcFolderName + "_" + Convert.ToString(row[Reports.StringTable.Get(65798)]));
                            bllBase.FolderCreater(tcFilebasepath + Reports.StringTable.Get(14302) + lcFolderName);
                            byte[] lbFileData = (byte[])row[Reports.StringTable.Get(856059)];
                            // Each document's bytes are written to its own file inside the folder
                            // for its type.
                            using (FileStream objFileStream = new FileStream(lstScanFiles[lstScanFiles.Count - 1], FileMode.OpenOrCreate, FileAccess.ReadWrite))
                            {
                                objFileStream.Write(lbFileData, 0, lbFileData.Length);
                            }
                            lcPrevClient = Convert.ToString(row[Reports.StringTable.Get(103447)]).Trim();
                            lcPrevDocType = Convert.ToString(row[Reports.StringTable.Get(856092)]);
                        }
                        // Only the folder of the last file list is zipped, and its zip is added to
                        // the output list.
                        if (lstScanFiles.Count > 0)
                        {
                            lcRelativePath = tcFilebasepath.Replace(tcBasefilepath, "");
                            Compressor.createZip(lcRelativePath + Reports.StringTable.Get(14302) + lcFolderName, new string[] { Path.GetDirectoryName(lstScanFiles[0]) + Reports.StringTable.Get(856107) });
                            lstFilename.Add(tcFilebasepath + Reports.StringTable.Get(14302) + lcFolderName + Reports.StringTable.Get(40848));
                        }
                    }
                    writeProgresFile(Reports.StringTable.Get(856112) + tcFilebasepath);
                    lcRelativePath = tcFilebasepath.Replace(tcBasefilepath, "");
                    // Zips all collected files under the scan folder prefix; the resulting zip
                    // name decides the sequence update below.
                    Model.clsZipFile objScanZip = Compressor.createZipWithFolderPre(lcRelativePath, tcFilebasepath + Reports.StringTable.Get(14302), lstFilename.ToArray());
                    if (objScanZip != null)
                    {
                        string[] lcZipNameParts = objScanZip.ZipName.Split(new string[] { "_" }, StringSplitOptions.None);
                        // Only when the fifth '_'-separated part of the zip name contains the
                        // string-table code is the sequence table touched.
                        if (lcZipNameParts.Length > 4 && lcZipNameParts[4].Contains(Reports.StringTable.Get(856131)))
                        {
                            string lcQuery = Reports.StringTable.Get(856138);
                            DataTable objSequenceTable = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);
                            if (objSequenceTable != null && objSequenceTable.Rows.Count > 0)
                            {
                                string lcUpdateValue = Reports.StringTable.Get(856342);
                                // The stored value is compared with today's date in the
                                // string-table format, and the update value changes when they
                                // differ.
                                if (DateTime.Today.ToString(Reports.StringTable.Get(12819)) != objSequenceTable.Rows[0][Reports.StringTable.Get(856389)].ToString()) lcUpdateValue = Reports.StringTable.Get(856406);
                                DataTable objUpdateResult = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(Reports.StringTable.Get(856431) + lcUpdateValue + Reports.StringTable.Get(856476), true);
                            }
                            else
                            {
                                DataTable objInsertResult = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(Reports.StringTable.Get(856557), true);
                            }
                        }
                    }
                    byte[] lbScanZip = Compressor.ExeByte(objScanZip);
                    // Slot order (rejections, scan zip, CKYC list) is the same in all three
                    // branches, so the receiver can unpack by position.
                    lstcol = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstRejectedcl), lbScanZip, Compressor.ExeByte(CKYCObjectCollection) });
                }
                else
                {
                    // With no clients left after rejections, an empty zip object fills the second
                    // slot to keep that layout.
                    Model.clsZipFile objEmptyZip = new Model.clsZipFile();
                    lstcol = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstRejectedcl), Compressor.ExeByte(objEmptyZip), Compressor.ExeByte(CKYCObjectCollection) });
                }
            }
            else
            {
                lstcol = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstRejectedcl), Compressor.ExeByte(Compressor.createZip(bllBase.getFileName(), lstFilename.ToArray())), Compressor.ExeByte(CKYCObjectCollection) });
            }
            return Compressor.Execute(lstcol);
        }        
        /// <summary>
        /// Unlike GetRejectedcl, a null or empty table gives an empty list, and the client code is
        /// kept untrimmed.
        /// </summary>
        private List<Model.UccRegistration> GetRejectedKraClients(DataTable vDatatable)
        {
            List<Model.UccRegistration> lstRejectedCLients = new List<Model.UccRegistration>();
            if (vDatatable != null)
            {
                if (vDatatable.Rows.Count > 0)
                {
                    lstRejectedCLients = vDatatable.Rows.Cast<DataRow>().Select(row => new Model.UccRegistration()
                    {

                        Firmnumber = bllBase.String(row[LDConstant.tc_userfirmcode]),
                        ClientCode = bllBase.StringWithoutTrim(row[BLLConstant.cclientcode], true),
                        ClientName = bllBase.String(row[BLLConstant.cclientname]),
                        ErrorDescription = LDConstant.tErrorDescMessage + bllBase.String(row[BLLConstant.iMessage])

                    }).ToList();
                }
            }
            return lstRejectedCLients;
        }
        /// <summary>
        /// Reads a comma-separated file whose first line holds the headers into a table and writes
        /// it as XML to a fixed file in the download folder, replacing any earlier output.
        /// </summary>
        public void ConvertCSVtoDataTable(string strFilePath)
        {
            DataTable dt = new DataTable(LDConstant.tClient);
            using (StreamReader sr = new StreamReader(strFilePath))
            {
                string[] headers = sr.ReadLine().Split(',');
                foreach (string header in headers)
                {
                    if (!dt.Columns.Contains(header))
                    {
                        DataColumn dtColumn = dt.Columns.Add(header);
                    }
                    else
                    {
                        // A repeated header becomes header+"1", or header+"11" if that exists too;
                        // a third copy then collides and Columns.Add throws a
                        // DuplicateNameException.
                        int i = 1;
                        string uniqueColumnName = header + i;
                        if (dt.Columns.Contains(uniqueColumnName))
                        {
                            uniqueColumnName = header + i + 1;
                        }
                        DataColumn dtColumn = dt.Columns.Add(uniqueColumnName);
                    }

                }
                while (!sr.EndOfStream)
                {
                    // Lines are split on plain commas with no quote handling, and fields are
                    // placed by position; a line with fewer fields than headers throws.
                    string[] rows = sr.ReadLine().Split(',');
                    DataRow dr = dt.NewRow();
                    for (int i = 0; i < headers.Length; i++)
                    {
                        dr[i] = rows[i];
                    }
                    dt.Rows.Add(dr);
                }
                dt.WriteXml(bllBase.getDownloadPath("") + BLLConstant.dtCVLCSV);
            }
        }
        /// <summary>
        /// Runs the DAL interface for the transaction date and the two firm values, raising any
        /// error HasError finds and otherwise returning the text it placed in errorMessage.
        /// </summary>
        public string LanrorexInterface(DateTime tdTransactiondate,int tnCDSLFirm,int tnNSDLfirm)
        {
            string message = new DAL.dalUccRegrestartion(CurrUserObj).LanrorexInterface( tdTransactiondate, tnCDSLFirm,tnNSDLfirm);
            string errorMessage = String.Empty;
            if (DAL.ErrorHelper.HasError(message, out errorMessage))
            {
                throw new Exception(errorMessage);
            }
            return errorMessage;
        }
        /// <summary>
        /// Appends one line to progress_Status.txt in the download folder, creating the file if
        /// needed; the file is opened and closed for each line, so entries from all runs stay in
        /// one file.
        /// </summary>
        public void writeProgresFile(string line)
        {
            string fileName = "/progress_Status.txt";
            string path = bllBase.getDownloadPath("") + fileName.Trim();
            using (StreamWriter outputFile = new StreamWriter(path, true))
            {
                outputFile.WriteLine(line);
            }
        }
    }
}
