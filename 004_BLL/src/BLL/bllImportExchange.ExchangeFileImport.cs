/*
 * Imports exchange and market files for a list of ExchSpanMarginSC records and returns the results
 * as a compressed package. For each record the routines upload its file through dalImportExchange,
 * run an import or update, and write the outcome into the record's ErrorFlag, which is either
 * AppConstant.QueryExecuted or an error text. ImportExchange first writes an option-history entry.
 * Unit price and mutual haircut options are then processed one record at a time, and every other
 * option runs one task per record. Finally it gathers the error flags, zips any DDPI/POA documents
 * and packs four compressed payloads. The importExchangeDal field is reassigned before each
 * data-access call, and ReleaseDataAccess follows the work.
 */
using DAL;
using AldeRia.BLL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
        /// <summary>
        /// Returns a zip built by Compressor.Execute; lcErrorMeassge receives the last non-success
        /// ErrorFlag found among the records. Records are changed in place, so the caller's list
        /// carries the per-record results.
        /// </summary>
        public Model.clsZipFile ImportExchange(List<Model.ExchSpanMarginSC> lstExch, string OptionName, out string lcErrorMeassge)
        {
            string DirPath = dirPathInfo.DirPath;
            DataTable tblsmFiel = new DataTable();
            DataTable tblContract = new DataTable();
            List<ModOrderDetailSC> lstOrder = new List<ModOrderDetailSC>();
            List<Model.ListContainer> lstContainer = new List<Model.ListContainer>();
            List<string> lstPoadocFile = new List<string>();
            lcErrorMeassge = string.Empty;
            // Each recognised option logs one history entry stamped with the first record's
            // transaction date, so lstExch must be non-empty for these options or indexing [0]
            // throws. Any option not listed here logs nothing.
            if (OptionName == "IMP_BHAV_ONE_BY_ONE")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("SYSTEM", "BHAV COPY DATE " + lstExch[0].TDTRANSACTIONDATE.ToString("dd/MM/yyyy HH:mm:ss"), 2331, "AUTO_IBGLOGIN", "", "", 0, true);
            else if (OptionName == "IMP_BHAV_ZIP_FILE")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("SYSTEM", "BHAV COPY ZIP FILE DATE " + lstExch[0].TDTRANSACTIONDATE.ToString("dd/MM/yyyy HH:mm:ss"), 2332, "AUTO_IBGLOGIN", "", "", 0, true);
            else if (OptionName == "IMP_UNITPRICE")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("SYSTEM", "UNIT PRICE EXPORT DATE " + lstExch[0].TDTRANSACTIONDATE.ToString("dd/MM/yyyy HH:mm:ss"), 2333, "AUTO_IBGLOGIN", "", "", 0, true);
            else if (OptionName == "MUTUAL_HAIRCUT")
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("SYSTEM", "MUTUAL FUND HAIRCUT " + lstExch[0].TDTRANSACTIONDATE.ToString("dd/MM/yyyy HH:mm:ss"), 2866, "AUTO_IBGLOGIN", "", "", 0, true);
            }
            else if (OptionName == "MarkToMarginAllPoolAccount")
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("SYSTEM", "MTM COLLATERAL TRANSFER DATE " + lstExch[0].TDTRANSACTIONDATE.ToString("dd/MM/yyyy HH:mm:ss"), 2370, "AUTO_IBGLOGIN", "", "", 0, true);
            }
            else if (OptionName == "IMP_SPAN_ONE_BY_ONE")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("SYSTEM", "SPAN RISK FILE DATE " + lstExch[0].TDTRANSACTIONDATE.ToString("dd/MM/yyyy HH:mm:ss"), 2361, "AUTO_IBGLOGIN", "", "", 0, true);
            else if (OptionName == "IMP_REPATRIATES_CHARGES")
            {
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("SYSTEM", "MTM_COLLATERAL_TRANSFER_DATE " + lstExch[0].TDTRANSACTIONDATE.ToString("dd/MM/yyyy HH:mm:ss"), 1401, "AUTO_IBGLOGIN", "", "", 0, true);
            }

            // These two options run sequentially and only for records with Nselect set; every
            // other option goes to the parallel branch.
            if (OptionName == "IMP_UNITPRICE" || OptionName == "MUTUAL_HAIRCUT")
            {
                #region UnitPrice and Mutual Haircut File Export
                foreach (var li in lstExch)
                {
                    if (li.Nselect)
                    {
                        // tblContract is overwritten for each record. If the table was locked or
                        // the import threw, it comes back as the empty table created inside
                        // ImportVarMarginFile.
                        ImportVarMarginFile(li, DirPath, OptionName, out tblContract);
                        // Each selected record adds one compressed container built from its result
                        // rows, so the container count equals the number of selected records.
                        lstContainer.Add(new Model.ListContainer() { ListItem = Compressor.ExeByte(BuildCusaRows(tblContract, li)) });
                        // tcDdpiPoaid is filled by ImportVarMarginFile only when the mutual
                        // haircut result carries the DP marker. Both the id file and the code file
                        // are then queued for the document zip.
                        if (!string.IsNullOrWhiteSpace(li.tcDdpiPoaid))
                        {
                            lstPoadocFile.Add(bllBase.getDownloadPath() + li.tcDdpiPoaid);
                            lstPoadocFile.Add(bllBase.getDownloadPath() + li.tcDdpiPoacode);
                        }
                    }
                }
                #endregion
            }
            else
            {

                #region Upload All other Files and Export
                List<Task> lstTask = new List<Task>();
                // The context is assigned before any task starts because each task receives only
                // an index into lstExch. The shared output lists lstOrder, lstContainer and
                // lstPoadocFile are handed over through it.
                importContext = new ImportContext { Owner = this, Records = lstExch, FileName = OptionName, OrderDetails = lstOrder, Containers = lstContainer, DownloadPaths = lstPoadocFile };

                // The index is passed as the task state instead of being captured. A lambda
                // closing over the loop variable would see the value of i at run time, not the
                // value it had when the task was created.
                for (int i = 0; i < lstExch.Count; i++)
                    lstTask.Add(Task.Factory.StartNew(i1 => this.ImportExchangeRecord((int)i1), i));

                try
                {
                    // WaitAll throws an AggregateException if any task faults, but only after all
                    // tasks have finished.
                    Task.WaitAll(lstTask.ToArray());
                }
                catch (AggregateException ex)
                {
                    // Every inner message and stack trace is concatenated into one plain
                    // Exception, so callers see a single text and not the original exception
                    // types.
                    string errs = string.Empty;
                    foreach (Exception e in ex.InnerExceptions)
                        errs = errs + e.Message + Environment.NewLine + e.StackTrace;

                    throw new Exception(errs);
                }
                #endregion

            }
            List<Model.ExchSpanMarginSC> _Result_LD14Order = lstExch;

            foreach (Model.ExchSpanMarginSC item in _Result_LD14Order)
            {
                // Later records overwrite earlier ones, so with several failures only the last
                // record's flag is reported. A mutual haircut "importantremark" flag also counts
                // as non-success here.
                if (item.ErrorFlag != AppConstant.QueryExecuted)
                    lcErrorMeassge = item.ErrorFlag;
            }

            byte[] compressPoadocFile = null;
            // The list is never null here. The zip is built only when at least one document path
            // was queued, and otherwise a null slot is passed.
            if (lstPoadocFile != null && lstPoadocFile.Count > 0)
            {
                string compfileName = bllBase.getFileName();
                Model.clsZipFile objFile = Compressor.createZip(compfileName, lstPoadocFile.ToArray());
                compressPoadocFile = objFile.ZipStream;
            }


            List<Model.ListContainer> _return = new List<Model.ListContainer>();
            // The order of the four payloads forms the layout of the package: records with their
            // flags, order details, the document zip (possibly null), then the per-record
            // containers.
            _return = Compressor.AddCollection(
            Compressor.ExeByte(_Result_LD14Order),
            Compressor.ExeByte(lstOrder),
            compressPoadocFile,
            Compressor.ExeByte(lstContainer)
            );
            // Reached only when no task faulted, because the rethrow above leaves the method
            // before this log entry is written.
            bllBase.WriteLog("Bhav Copy Export", "Process End Time :" + DateTime.Now + "", "0", true, true);
            return Compressor.Execute(_return, true);


        }

        /// <summary>
        /// Logs one history entry, processes the selected records in order, and returns only the
        /// updated record list compressed into a zip.
        /// </summary>
        public Model.clsZipFile TerminalUpdate(List<Model.ExchSpanMarginSC> lstExch)
        {
            dalLDClassLibrary dalLD = new dalLDClassLibrary(CurrUserObj);
            // Uses the same history operation id that ImportExchange passes for the
            // IMP_SPAN_ONE_BY_ONE option. lstExch must be non-empty.
            dalLD.OptionHistory("SYSTEM", "TERMINAL UPDATE DATE " + lstExch[0].TDTRANSACTIONDATE.ToString("dd/MM/yyyy HH:mm:ss"), 2361, "AUTO_IBGLOGIN", "", "", 0, true);

            foreach (ExchSpanMarginSC li in lstExch)
            {
                if (li.Nselect)
                {
                    ProcessTerminalUpdate(li);
                }
            }
            List<Model.ExchSpanMarginSC> _Result_LD14Order = lstExch;
            List<Model.ListContainer> _return = new List<Model.ListContainer>();
            _return = Compressor.AddCollection(
             Compressor.ExeByte(_Result_LD14Order)
            );
            return Compressor.Execute(_return, true);

        }

        /// <summary>
        /// Uploads the record's file, runs the terminal update against the configured file
        /// directory, and maps the result onto ErrorFlag. Any exception becomes the flag text, so
        /// nothing propagates to TerminalUpdate.
        /// </summary>
        private void ProcessTerminalUpdate(Model.ExchSpanMarginSC lst)
        {
            try
            {
                string strResult = string.Empty;

                #region "Upload file to server"
                importExchangeDal = new dalImportExchange(CurrUserObj);
                // GetDownloadFilePath throws UnauthorizedAccessException for names that resolve
                // outside the download folder. That exception lands in the catch below and becomes
                // the record's error.
                importExchangeDal.UploadDataServer("", GetDownloadFilePath(lst.NEWFILENAME), lst.NEWFILENAME);
                #endregion

                importExchangeDal = new dalImportExchange(CurrUserObj);
                strResult = importExchangeDal.getTerminalUpdate(lst, bllCommon.filedirectory(CurrUserObj));
                ReleaseDataAccess();
                string errflag = string.Empty;
                // HasError extracts the error text into errflag. A clean result is normalised to
                // QueryExecuted, which is the value ImportExchange treats as success.
                if (DAL.ErrorHelper.HasError(strResult, out errflag))
                {
                    lst.ErrorFlag = errflag;
                }
                else
                {
                    lst.ErrorFlag = AppConstant.QueryExecuted;
                }
            }
            catch (Exception ex)
            {
                lst.ErrorFlag = ex.Message;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="lstExch"></param>
        /// <param name="Option"></param>
        /// <param name="Path"></param>
        public void OrderFileImport(Model.ExchSpanMarginSC lstExch, string Option, string Path)
        {

            try
            {
                // The default id 2342 is used for every option except the one compared below,
                // which switches to 2668. The history text always uses the fixed operation name,
                // whatever the option.
                int operationId = 2342;
                DataTable dtBulk = new DataTable();

                string sOperationName = "IMP_BOLLORE_EUREX";

                if (Option == "IMP_BOLLORE_EUREX")
                {
                    operationId = 2668;
                }

                #region "CD_TRANS_ARCHIVAL -  HISTORY"
                // DOPDATE is nullable; when it is null the ?. yields null and the entry text ends
                // with " DATE ".
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("SYSTEM", sOperationName + " DATE " + lstExch.DOPDATE?.ToString("dd/MM/yyyy HH:mm:ss"), operationId, "AUTO_IBGLOGIN", "", "", 0, true);

                #endregion

                #region "Upload file to server"
                string strResult = string.Empty;
                string message = string.Empty;

                importExchangeDal = new dalImportExchange(CurrUserObj);
                strResult = importExchangeDal.UploadDataServer("", GetDownloadFilePath(lstExch.NEWFILENAME), lstExch.NEWFILENAME);
                #endregion

                #region "After Successful Upload Insert in LD05FILEUPLOAD"

                importExchangeDal = new dalImportExchange(CurrUserObj);
                // An empty DEXCUTIONDT passes a null execution date, while unparsable text makes
                // Convert.ToDateTime throw into the catch. MemberCode is sent only for the one
                // named option. dtBulk is returned by the call but not read afterwards.
                strResult = importExchangeDal.ImportExchange(lstExch.EXCHCODE, lstExch.OPERATION, lstExch.GROUPNAME, lstExch.GROUPCODE, lstExch.VALLAN, lstExch.CSEGMENTPERMITTED, lstExch.NEWFILENAME, Path, Option, 0, lstExch.tcOriginalPath, out dtBulk, string.IsNullOrEmpty(lstExch.DEXCUTIONDT) ? (DateTime?)null : Convert.ToDateTime(lstExch.DEXCUTIONDT), ((Option == "IMP_BOLLORE_EUREX")) ? lstExch.MemberCode : "", null);
                ReleaseDataAccess();

                string errflag = string.Empty;
                if (DAL.ErrorHelper.HasError(strResult, out errflag))
                    lstExch.ErrorFlag = errflag;
                else
                    lstExch.ErrorFlag = AppConstant.QueryExecuted;

                #endregion

            }
            catch (Exception ex)
            {
                lstExch.ErrorFlag = ex.Message;
            }

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="lstExch"></param>
        /// <param name="Option"></param>
        /// <param name="Path"></param>
        public void ExportMutualTrade(Model.ExchSpanMarginSC lstExch, string Option, string Path)
        {
            try
            {
                // The inner try turns exceptions into ErrorFlag, and the outer finally makes
                // ReleaseDataAccess run whether the import succeeded or threw.
                try
                {
                    string strResult = string.Empty;
                    string message = string.Empty;

                    DataTable dtBulk = new DataTable();

                    #region "Upload file to server"
                    importExchangeDal = new dalImportExchange(CurrUserObj);
                    strResult = importExchangeDal.UploadDataServer("", GetDownloadFilePath(lstExch.NEWFILENAME), lstExch.NEWFILENAME);
                    #endregion

                    #region "After Successful Upload Insert in LD05FILEUPLOAD"

                    importExchangeDal = new dalImportExchange(CurrUserObj);
                    strResult = importExchangeDal.ImportExchange(lstExch.EXCHCODE, lstExch.OPERATION, lstExch.GROUPNAME, lstExch.GROUPCODE, lstExch.VALLAN, lstExch.CSEGMENTPERMITTED, lstExch.NEWFILENAME, Path, Option, 0, lstExch.tcOriginalPath, out dtBulk, lstExch.DOPDATE);

                    // The bulk table returned by the import is not needed here and is disposed
                    // straight away.
                    DisposeDataTable(ref dtBulk);

                    string errflag = string.Empty;
                    if (DAL.ErrorHelper.HasError(strResult, out errflag))
                        lstExch.ErrorFlag = errflag;
                    else
                    {
                        lstExch.ErrorFlag = AppConstant.QueryExecuted;
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    lstExch.ErrorFlag = ex.Message;
                }
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="exchSpanMargin"></param>
        private void InsertEquateSpanFiles(ExchSpanMarginSC exchSpanMargin)
        {
            try
            {
                string strResult = string.Empty;
                string message = string.Empty;
                string[] arrplitFileName = null;
                int? nInsertFlag = 0;

                #region "After Successful Upload Insert in LD05FILEUPLOAD"
                // Only the NSCCLSPAN exchange treats NEWFILENAME as a comma-separated list, so
                // "a.spn,b.spn" gives two names. Other exchanges pass the whole value as one name,
                // even if it contains commas.
                if (exchSpanMargin.EXCHCODE == AppConstant.NSCCLSPAN)
                {
                    string[] filenamenewObj = exchSpanMargin.NEWFILENAME.Split(',').Select(e => e).ToArray();
                    arrplitFileName = filenamenewObj.Select(e => e).ToArray();

                }
                else
                {
                    List<string> lstArr = new List<string>();
                    lstArr.Add(exchSpanMargin.NEWFILENAME);
                    arrplitFileName = lstArr.ToArray();

                }


                BLLIequateScheduler objcrffj = new BLLIequateScheduler(CurrUserObj);
                // nInsertFlag stays 0 and the file type label is fixed to "Span".
                strResult = objcrffj.InsertEquateSpanfiledetails(arrplitFileName, exchSpanMargin.EXCHCODE,
                         exchSpanMargin.DOPDATE, nInsertFlag, "Span");

                string errflag = string.Empty;
                if (DAL.ErrorHelper.HasError(strResult, out errflag))
                    exchSpanMargin.ErrorFlag = errflag;
                else
                {
                    exchSpanMargin.ErrorFlag = AppConstant.QueryExecuted;
                }

                #endregion

            }
            catch (Exception ex)
            {
                exchSpanMargin.ErrorFlag = ex.Message;
            }


        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="tblBulk"></param>
        /// <returns></returns>
        private List<ModOrderDetailSC> ConvertRowsToOrderDetails(DataTable tblBulk)
        {
            List<ModOrderDetailSC> lstOrder = null;
            try
            {
                lstOrder = tblBulk.AsEnumerable().Select(dr => new ModOrderDetailSC()
                {
                    CLIENTCODE = dr["GROUPCODE"].ToString(),
                    BENNAME = dr["BENFICARYNAME"].ToString(),
                    BENBIRTHDATE = dr["BENBIRTHDATE"].ToString(),
                    BENNATIONALITY = dr["NATIONALITY"].ToString(),
                    BENPRIMARYID = dr["BENIDEN"].ToString(),
                    BENPRIMARYIDVALUE = dr["BENIDENVALUE"].ToString(),
                    BENCOUNTRYRESIDENCE = dr["COUNTOFRESIDENCE"].ToString(),
                    BENSTATUS = dr["BENSTATUS"].ToString(),
                    ACCOUNTTYPE = dr["ACCOUNTTYPE"].ToString(),
                    SETTACCOUNT = dr["SETTACCOUNT"].ToString(),
                    BANKNAME = dr["BANKNAME"].ToString(),
                    BRANCH_NAME = dr["BRANCH_NAME"].ToString(),
                    BRANCH_SWIFTBIC_CD = dr["BRANCH_SWIFTBIC_CD"].ToString()
                }).ToList();

            }
            finally
            {

            }
            return lstOrder;

        }

        /// <summary>
        /// Builds the path of a file in the download folder and rejects names that escape it. Both
        /// paths are resolved with GetFullPath and the result must start with the base directory,
        /// ignoring case. For example, base "C:\dl\" with "a.txt" gives "C:\dl\a.txt", which is
        /// accepted. With "..\x.txt" it resolves to "C:\x.txt" and throws. The unresolved
        /// concatenation is what gets returned.
        /// </summary>
        private static string GetDownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath() ?? string.Empty;
            string combined = basePath + fileName;
            // An empty base resolves against the current directory ".".
            string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            string full = Path.GetFullPath(string.IsNullOrEmpty(combined) ? "." : combined);
            // The separator is added only when the base was empty, so that the prefix check
            // compares against a full directory name.
            if (string.IsNullOrEmpty(basePath) && !root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name: " + fileName);
            return combined;
        }

        #region New Code Added for UnitPrice And Mutual Haircut Files

        /// <summary>
        /// Checks the batch lock, uploads the file, imports the unit price or mutual haircut data
        /// into tblResult, and sets ErrorFlag. tblResult starts as an empty table, so callers get a
        /// non-null table even when the table is locked or an exception occurs.
        /// </summary>
        private void ImportVarMarginFile(ExchSpanMarginSC lstExch, string DirPath, string label, out DataTable tblResult)
        {
            tblResult = new DataTable();
            try
            {
                #region "Insert Query Change"

                string res = string.Empty;
                string strResult = string.Empty;

                int isCheckTableLock = 0;
                isCheckTableLock = new DAL.dalLDClassLibrary(CurrUserObj).checklockstatus("Continue Batch", lstExch.EXCHCODE, lstExch.GROUPCODE, lstExch.VALLAN, "CDS", DateTime.MinValue, false);

                // A lock status of 0 means the table is locked. The record is flagged and neither
                // the upload nor the import happens.
                if (isCheckTableLock == 0)
                {
                    lstExch.ErrorFlag = "Table Locked.Unit Price Bhav Copy Not Imported";
                }
                else
                {

                    #region "Upload file to server"
                    importExchangeDal = new dalImportExchange(CurrUserObj);
                    res = importExchangeDal.UploadDataServer("", GetDownloadFilePath(lstExch.NEWFILENAME), lstExch.NEWFILENAME);

                    #endregion

                    #region "Import Unit Price and Mutual Haircut File  "
                    importExchangeDal = new dalImportExchange(CurrUserObj);

                    // The Convert calls throw on values they cannot convert, and those exceptions
                    // end in the catch below as the record's error text.
                    strResult = importExchangeDal.ImportVarMargin(lstExch.EXCHCODE,
                        lstExch.OPERATION, lstExch.GROUPNAME, lstExch.NEWFILENAME,
                        DirPath.ToString(), Convert.ToDateTime(lstExch.DOPDATE),
                        Convert.ToDouble(lstExch.NVALUFACTR), Convert.ToInt32(lstExch.NMUTUALFUNDHC),
                        lstExch.NAPPCOLHAIRCUT, Convert.ToInt32(lstExch.NEXCHHAIRCUT), lstExch.NT2TSCRIP
                        , lstExch, out tblResult);

                    ReleaseDataAccess();

                    // A mutual haircut result containing '^' and starting with "DP" carries extra
                    // pipe-separated fields: index 1 is the POA id, 2 the scrip name and 3 the POA
                    // code. Index 0 is kept as the status text checked below.
                    bool differenceDdpipoaid = (label == "MUTUAL_HAIRCUT") ? strResult.Contains("^") && (strResult.Substring(0, 2) == "DP") : false;

                    if (differenceDdpipoaid)
                    {
                        lstExch.CSCRIPNAME = strResult.Split('|')[2];
                        lstExch.tcDdpiPoaid = strResult.Split('|')[1];
                        lstExch.tcDdpiPoacode = strResult.Split('|')[3];
                        strResult = strResult.Split('|')[0];

                    }
                    string errflag = string.Empty;
                    if (DAL.ErrorHelper.HasError(strResult, out errflag))
                    {
                        lstExch.ErrorFlag = errflag;
                    }
                    else
                    {
                        // A successful mutual haircut import that still returns rows is flagged
                        // "importantremark" instead of QueryExecuted, so ImportExchange reports it
                        // in lcErrorMeassge.
                        if ((tblResult != null && tblResult.Rows.Count > 0) && (label == "MUTUAL_HAIRCUT"))
                            lstExch.ErrorFlag = "importantremark";
                        else
                        {
                            lstExch.ErrorFlag = AppConstant.QueryExecuted;
                        }
                    }
                    #endregion
                }
                #endregion

            }
            catch (Exception ex)
            {
                lstExch.ErrorFlag = ex.Message;
            }

        }
        #endregion

    }
}
