/*
 * Drives the automatic trade upload workflow for one user. It loads settlement and exchange master
 * rows and patches exchange file names and sample-file layouts into them by role. It reads
 * compressed, serialized lists from the download folder, copies each settlement's file to the
 * server in parallel, and returns compressed response lists. Every DAL and service object is built
 * with the user passed to the constructor. Every caller-supplied file name is resolved through
 * DownloadFilePath, which rejects names whose full path leaves the download root.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DAL;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Model;

namespace BLL
{
    /// <summary>
    /// Business-layer entry point for auto trade upload. Each instance is bound to one user, whose
    /// firm number and financial year are written into generated SQL.
    /// </summary>
    public class bllAutoTransUpload : BllDisposable
    {
        #region CONSTRUC
        /// <summary>
        /// Stores the user so every DAL object created later acts for the same user. A null user is
        /// not rejected here.
        /// </summary>
        public bllAutoTransUpload(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Set only by the constructor and passed to every DAL and service object this class
        /// creates.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        #endregion

        #region MTHODS               
        /// <summary>
        /// Loads master rows for the given session, exchange, book type, settlement and date. Only
        /// when angle selection is 98 does it enrich them according to the role name. The out
        /// parameters are assigned first, so callers get an empty client list, a false SaveButton
        /// and no sample files unless a branch below fills them.
        /// </summary>
        public clsZipFile getSettlementMaster(int tnDatasessionid, int tnAngleselection, 
            string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate,
                out List<ModSettleExchMast> _clientList, out bool SaveButton ,string strRoleName,out List<SampleFiles> loSampleFiles)
        {
            DataTable dt = null;
            SaveButton = false;
            _clientList = new List<ModSettleExchMast>();
            loSampleFiles = new List<SampleFiles>();
            dt = new dalLDClassLibrary(CurrUserObj).getSettlementmaster(tnDatasessionid, tnAngleselection
                                            , tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, true);
            List<ModSettleExchMast> settleExchMastList;
            string roleName;
            // SaveButton becomes true only for a non-blank role whose first RolesCheck value
            // equals CommFun.getCRO(). RolesCheck receives the role name for all three arguments.
            if (!string.IsNullOrWhiteSpace(strRoleName))
            {
                var roleValue = new dalLDClassLibrary(CurrUserObj).RolesCheck(strRoleName, strRoleName, strRoleName);
                if (roleValue[0] == CommFun.getCRO())
                    SaveButton = true;
            }

            // Rows are mapped before any role branch so the later steps patch file names into the
            // same objects that are returned.
            settleExchMastList = FillSettexchmast(dt, tdTransactiondate);
            // This role key is used only for the exchange file lookup below and is reassigned
            // before the sample-file lookup. PUSH_OG picks FT_AP_UCI_TRD; every other role,
            // including PUSH_OG_RESP, picks FT_OG_UCI_Info_CMP.
            roleName = strRoleName == "PUSH_OG" ? "FT_AP_UCI_TRD" : "FT_OG_UCI_Info_CMP";
            if (tnAngleselection == 98)
            {
                // The parent broker list is loaded only if at least one row has main-member flag
                // C.
                if (settleExchMastList.Where(x => x.cMainmember == "C").Count() > 0)
                    _clientList = getParentBrok();

                if (strRoleName == "PUSH_OG"|| strRoleName == "PUSH_OG_RESP")
                {
                    // Failures in the file-name lookup are logged and swallowed, so the master
                    // list is still returned, just without the file names not yet applied.
                    try
                    {
                        DataTable exchFileTable = new dalMarginMoney(CurrUserObj).getExchfilename("", DateTime.Now, roleName, "", "", "", 0);
                        if (exchFileTable != null && exchFileTable.Rows.Count > 0)
                        {
                            foreach (DataRow fileRow in exchFileTable.Rows)
                            {
                                // A null column value makes Trim throw, which leaves the loop
                                // through the catch below and stops patching of later rows.
                                string exchangeCode = fileRow.Field<string>("cexchcode").Trim();
                                string bookTypeCode = fileRow.Field<string>("cbooktypecode").Trim();
                                // NSE FX file rows are matched against master rows whose book type
                                // code is AP.
                                if (exchangeCode == "NSE" && bookTypeCode == "FX")
                                    bookTypeCode = "AP";
                                // Only the first master row with the same trimmed exchange and
                                // equal book type code is patched. If several file rows hit the
                                // same master row, the last one wins.
                                ModSettleExchMast modSettleExchMast = settleExchMastList.Where(x => x.CEXCHANGE.Trim() == exchangeCode && x.CBOOKTYPECODE == bookTypeCode).FirstOrDefault();
                                if (modSettleExchMast != null)
                                {
                                    // The file name is written to both CFILENAME and tcMainFile.
                                    modSettleExchMast.CFILENAME = modSettleExchMast.tcMainFile = fileRow.Field<string>("cfilename").Trim();
                                    modSettleExchMast.CFILETYPE = fileRow.Field<string>("cfiletype").Trim();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        bllBase.WriteLog("getSettlementMaster", ex.Message, "bllAutoTransUpload.cs", true, true);
                    }
                }

                // For PUSH_OG_CMP, one trade file name and one pay-in file name are looked up for
                // today and written onto every master row.
                if (strRoleName == "PUSH_OG_CMP")
                {
                    string lsErr = string.Empty;
                    string cFileName = new dalMarginMoney(CurrUserObj).getExchfilename("", DateTime.Now, "FT_AP_UCI_TRD_CMP", "", "", "", out lsErr, 0);
                    string cPayfileName = new dalMarginMoney(CurrUserObj).getExchfilename("", DateTime.Now, "FT_AP_UCI_Payin_CMP", "", "", "", out lsErr, 0);
                    foreach (var item in settleExchMastList)
                    {
                        item.CFILENAME = cFileName;
                        item.tcPayoutFile = cPayfileName;
                    }
                }
                // The sample-file layout uses its own key: FT_OG_UCI_Info for PUSH_OG,
                // FT_OG_UCI_Info_CMP for any other role.
                roleName = strRoleName == "PUSH_OG" ? "FT_OG_UCI_Info" : "FT_OG_UCI_Info_CMP";
                loSampleFiles = bllCommon.FillSampleFiles(new dalLDClassLibrary(CurrUserObj).getSampleFileFields(roleName));
            }
            // The master list is returned compressed whether or not angle selection was 98.
            return Compressor.Execute<List<ModSettleExchMast>>(settleExchMastList, true, false, "");
        }

        /// <summary>
        /// Returns members linked to the current firm through LMST_1, with names cut to 15
        /// characters, followed by all custodians from TRAPPBSE..CUSTODIANMASTERINFO. Only
        /// MemberCode and MemberName are set on each item. DISTINCT applies to the first SELECT
        /// only, so a code present in both halves appears twice.
        /// </summary>
        public List<ModSettleExchMast> getParentBrok()
        {
            string lsSql = string.Empty;

           lsSql += "SELECT DISTINCT MD.MEMBERCODE,SUBSTRING(MD.MEMBERNAME,1,15) AS MEMBERNAME " 
           +System.Environment.NewLine;
            lsSql += "FROM serverowner.MEMBERDETAILS MD " + System.Environment.NewLine;
            lsSql += "INNER JOIN LMST_1 LM ON (LM.CTCLCODE = MD.MEMBERCODE) " + System.Environment.NewLine + "WHERE MODE =1 AND BROKCLIENTCODE='" + CurrUserObj.FirmNumber + "'";
        
            lsSql += System.Environment.NewLine + "UNION ALL" + System.Environment.NewLine;
            lsSql += "SELECT MI_CUSTODIAN_CODE AS MEMBERCODE,MI_CUSTODIAN_NAME AS MEMBERNAME"
            +System.Environment.NewLine;
            lsSql += "FROM TRAPPBSE..CUSTODIANMASTERINFO";

            DataTable dtCL = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lsSql, true);

            var clientList = dtCL.Rows.Cast<DataRow>()
              .Select(x => new ModSettleExchMast
              {
                  MemberCode = bllBase.String(x["MEMBERCODE"], true),
                  MemberName = bllBase.String(x["MEMBERNAME"], true)
              }).ToList();
            return clientList;
        }

        /// <summary>
        /// Finds the client by old client id, then runs lcal_calc_eod_calc_proc with the trade
        /// details. It returns parentbrok#netrate#parentbrok2; for example, brokers B1 and B2 with
        /// net rate 101.5 give B1#101.5#B2. Throws when no client matches. Returns an empty string
        /// when the batch yields no rows.
        /// </summary>
        public string fn_getclientnetrate(string icexchcode, string icexchangeoperation, string icbooktypecode, 
            double inproductcode, string icclientcode, string icinternalclientcode, string icscripcode, DateTime idtransactiondate, 
            string icbuyselltype, double inmarketrate, double instrikeprice, string icinstrumenttype, double inquantity)
        {
            DataTable dt = new DataTable();
            string sbrok = string.Empty;
            string sBrok2 = string.Empty;

            // Only the first matching client row is used. Its internal client code always replaces
            // the one passed in.
            dt = new dalLDClassLibrary(CurrUserObj).getClientlisttable(17,0,"","","cboldclientid='" + SqlText(icclientcode) + "'","","DEFAULT","");

            if (dt != null && dt.Rows.Count > 0)
            {
                icinternalclientcode = dt.Rows[0]["cinternalclientcode"].ToString();
                sbrok = dt.Rows[0]["cparentbrok"].ToString();
                sBrok2 = dt.Rows[0]["cparentbrok2"].ToString();
            }
            else
                throw new Exception("Client is not found....");

            // The batch declares an output variable, passes it as the last procedure argument and
            // selects it, so the single result cell is the net rate.
            string cs = "declare @netrate float" + System.Environment.NewLine;
            cs = cs + "exec lcal_calc_eod_calc_proc '" + CurrUserObj.FirmNumber + "','" + CurrUserObj.FinancialYear + "'";
            cs = cs + ",'" + SqlText(icexchcode) + "','" + SqlText(icexchangeoperation) + "'";
            cs = cs + ",'" + SqlText(icbooktypecode) + "'," + inproductcode.ToString() + ",'" + SqlText(icclientcode) + "'";
            // The date is sent as day/abbreviated month/four-digit year text.
            cs = cs + ",'" + SqlText(icinternalclientcode) + "','" + SqlText(icscripcode) + "','" + idtransactiondate.ToString("dd/MMM/yyyy") + "'";
            cs = cs + ",'" + SqlText(icbuyselltype) + "'," + inmarketrate.ToString() + "," + instrikeprice.ToString() + ",'" + SqlText(icinstrumenttype) + "'";
            cs = cs + "," + inquantity.ToString() + ",";
            cs += "@netrate out";
            cs += System.Environment.NewLine + "select @netrate";
            dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(cs, true);
            if (dt != null && dt.Rows.Count > 0)
                return sbrok + "#" + dt.Rows[0][0].ToString() + "#" + sBrok2;
            else
                return "";
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for
        /// example, ab'c becomes ab''c. Null stays null and concatenates as an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Joins the download base path and a name, and throws UnauthorizedAccessException if the
        /// full path does not start with the download root.
        /// </summary>
        private static string DownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath("", false);
            // The root is the directory of basePath plus "_", so a base ending in a separator
            // resolves to that folder itself.
            string root = Path.GetDirectoryName(Path.GetFullPath(basePath + "_"));
            // Requiring the trailing separator rejects a sibling folder whose name merely starts
            // with the root's name. The comparison ignores case.
            string rootPrefix = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            // For example, with base C:\dl\, the name ..\x.dat resolves to C:\x.dat and is
            // refused.
            string filePath = basePath + fileName;
            if (!Path.GetFullPath(filePath).StartsWith(rootPrefix, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name: " + fileName);
            return filePath;
        }

        /// <summary>
        /// Maps each master row, stamping the supplied date, an empty file name and response
        /// message, and NSelect false. cMainm is optional; without that column the main-member flag
        /// is empty, so the C check in getSettlementMaster finds nothing.
        /// </summary>
        private List<ModSettleExchMast> FillSettexchmast(DataTable dtbl, DateTime dDate)
        {
            List<ModSettleExchMast> settlexchmast = null;
            settlexchmast = dtbl.Rows.Cast<DataRow>()
                .Select(dr => new ModSettleExchMast
                {
                    CEXCHANGE = bllBase.String(dr["CEXCHCODE"], true),
                    CBOOKTYPE = bllBase.String(dr["CBOOKTYPE"], true),
                    CBOOKTYPECODE = bllBase.String(dr["CBOOKTYPECODE"], true),
                    COPERATION = bllBase.String(dr["COPERATION"], true),
                    CSEGMENTPERMITTED = bllBase.String(dr["csegments"], true),
                    NSETTLEMENTNO = bllBase.Int32(dr["nsetnumber"]),
                    CFILENAME = "",
                    CRESPONSEMSG = "",
                    DTRANDATE = dDate,
                    cMainmember = dtbl.Columns.Contains("cMainm") ? bllBase.String(dr["cMainm"], true) : "",
                    NSelect = false,
                    PAYOUT_DATE_S = bllBase.DateTime(dr["payout_date"]),
                }).ToList();
            return settlexchmast;
        }

        /// <summary>
        /// Reads a compressed, serialized response list and rewrites it as XML with embedded schema
        /// under a new GUID name ending .Gzip. It then looks up the clearing exchange operation and
        /// hands the new path to the DAL upload. If no operation row exists, an empty operation is
        /// passed.
        /// </summary>
        public bool Tradeupload(string tcExchangecode, string tcBooktypecode, int tnVallan, string tcTradesxmlfile, string tcOperation, DateTime tdTransactiondate, string tcBooktype, string tcMembercode, bool tlClienttoclient)
        {
            byte[] fileBytes = Compressor.ConvertFileToByteArr(DownloadFilePath(tcTradesxmlfile));
            byte[] bytes = Compressor.getUncompressByteArray(fileBytes, "");
            // The as cast yields null when the payload is not a List<ModAutoUploadResponse>.
            List<ModAutoUploadResponse> uploadResponsesList = Serialization.Server.Deserialize(bytes) as List<ModAutoUploadResponse>;
            DataTable dt = XmlFileWriter.ListToDataTable(uploadResponsesList);
            dt.TableName = "ModAutoUploadResponse";
            // The parameter is reused for the new file; WriteXml stores plain XML despite the
            // .Gzip extension.
            tcTradesxmlfile = string.Format("{0}" + Guid.NewGuid().ToString() + ".Gzip", bllBase.getDownloadPath("", false));
            dt.WriteXml(tcTradesxmlfile, XmlWriteMode.WriteSchema);
            string clCroExchoperation = "";
            DataTable dtOp = new dalLDClassLibrary(CurrUserObj).getClearExchoperation(tcExchangecode, tcBooktype, tcBooktypecode);
            if (dtOp.Rows.Count > 0)
            {
                clCroExchoperation = Convert.ToString(dtOp.Rows[0]["Cexchoperation"]);
            }
            return new dalAutoTransUpload(CurrUserObj).Tradeupload(tcExchangecode, tcBooktypecode, tnVallan, tcTradesxmlfile, 
                tcOperation, tdTransactiondate, bllBase.getDownloadPath("", false), tcBooktype, 
                tcMembercode, tlClienttoclient, clCroExchoperation);
        }

        /// <summary>
        /// Validates the transaction date, obtains the settlement list, copies each settlement's
        /// file to the server in parallel, then builds one compressed response list per settlement.
        /// The returned container holds Count + 1 items in settlement order, with the updated
        /// settlement list last.
        /// </summary>
        public clsZipFile getAuotTrdUpload(string AuotTrdUpload,string TrnDate,out List<ModAutoUploadResponse> ResList, List<ModSettleExchMast> clAutoTradeUpload = null)
        {
            List<DataTable> dtResList = new List<DataTable>();
            List<string> err = new List<string>();
            int inserCnt = 0;
            #region Validate
            // Both dates are parsed as dd-MMM-yyyy with en-US month names and compared by date
            // only. A transaction date after the getLicDate date is logged and rejected; an equal
            // date passes.
            var asOnDate = DateTime.ParseExact(new bllService1(CurrUserObj).getLicDate(), "dd-MMM-yyyy", new CultureInfo("en-US")).Date;
            var trnDate = DateTime.ParseExact(TrnDate, "dd-MMM-yyyy", new CultureInfo("en-US")).Date;

            if (DateTime.Compare(trnDate,asOnDate) > 0)
            {
                bllBase.WriteLog("bllAutoTransUpload", CurrUserObj.lcLicVal + " SYS_DATE > TRN_DATE: " + DateTime.Compare(trnDate, asOnDate).ToString(), "bllAutoTransUpload.cs", true, true);
                throw new Exception("System Date Exceed Validity date..");
            }
            #endregion
            ResList = new List<ModAutoUploadResponse>();

            // Without a supplied list, the .Gzip name is mapped to its .dat zip. File entries are
            // extracted to one working path, which is read back and deserialized as the settlement
            // list.
            if (clAutoTradeUpload == null)
            {
                byte[] fileBytes = Compressor.ConvertFileToByteArr(DownloadFilePath(AuotTrdUpload.Replace(".Gzip", ".dat")));
                string filLoc = bllBase.getDownloadPath(bllBase.getFileName());
                
                //To unzip file
                using (MemoryStream memoryStream = new MemoryStream(fileBytes))
                {
                    var s = new ZipInputStream(memoryStream);
                    var zipFile = new ZipFile(memoryStream);
                    foreach (ZipEntry entry in zipFile)
                    {
                        if (!entry.IsFile) { continue; }
                        String entryFileName = entry.Name;
                        byte[] buffer = new byte[4096];
                        Stream zipStream = zipFile.GetInputStream(entry);
                        String fullZipToPath = Path.Combine(filLoc);
                        using (FileStream streamWriter = File.Create(fullZipToPath))
                        {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }
                    }
                }
                byte[] tman_file = Compressor.ConvertFileToByteArr(filLoc);
                clAutoTradeUpload = (List<ModSettleExchMast>)Serialization.Server.Deserialize(tman_file);
            }

            List<ListContainer> lcListContainer = new List<ListContainer>();
            // Capacities equal the settlement count, so the Adds in the loop never reallocate
            // while earlier tasks are already writing their own slots.
            dtResList = new List<DataTable>(clAutoTradeUpload.Count);
            err.Capacity = clAutoTradeUpload.Count;
            List<Task> tasklist = new List<Task>();
            string filename = "";
            string csvFilePath = "";
            #region Copy Files

            for (int i = 0; i < clAutoTradeUpload.Count; i++)
            {
                dtResList.Add(new DataTable());
                err.Add("");
                err[i] = "";
                filename = DownloadFilePath(clAutoTradeUpload[i].CNEWFILENAME);
                // Serverfileupload runs only when the file differs from the previous settlement's.
                // Consecutive settlements sharing a file upload it once; a file recurring later is
                // uploaded again.
                if (csvFilePath != filename)
                {
                    csvFilePath = filename;
                    new dalLDClassLibrary(CurrUserObj).Serverfileupload(csvFilePath);
                }
                // The index is passed as the task state rather than captured from the loop
                // variable, so each task reads its own settlement. inserCnt is one counter shared
                // by every task through ref.
                tasklist.Add(Task.Factory.StartNew((x) =>
                {
                    int idx = (int)x;
                    string lerr = "";
                    dtResList[idx] = new dalAutoTransUpload(CurrUserObj).CopytoServer(clAutoTradeUpload[idx],
                            TrnDate, ref lerr, bllCommon.filedirectory(CurrUserObj), ref inserCnt);
                    err[idx] = lerr;
                }, i));
            }

            try
            {
                // Any task failure becomes one exception concatenating every inner message and
                // stack trace, and no responses are built.
                Task.WaitAll(tasklist.ToArray());
            }
            catch (AggregateException ex)
            {
                string errmsg = string.Empty;
                foreach (var innerException in ex.InnerExceptions)
                {
                    errmsg += innerException.Message + System.Environment.NewLine + innerException.StackTrace;
                }
                throw new Exception(errmsg);
            }
            #endregion
            #region Response

            // Responses are assembled in settlement order only after all tasks have finished.
            for (int i = 0; i < clAutoTradeUpload.Count; i++)
            {
                List<ModAutoUploadResponse> ResList2 = new List<ModAutoUploadResponse>();
                DataTable resultTable = dtResList[i];
                if (resultTable != null && resultTable.Rows.Count > 0)
                {
                    ResList2 = SaveAutoUploadResponse(dtResList[i]);
                    // For book type code A, responses with zero strike price get an empty option
                    // type.
                    if (clAutoTradeUpload[i].CBOOKTYPECODE == "A")
                    {
                        List<ModAutoUploadResponse> lstAuto = ResList2.Where(x => x.NSTRIKEPRICE == 0).ToList();
                        lstAuto.ForEach(x => x.COPTIONTYPE = "");
                    }
                }

                ResList.AddRange(ResList2);
                // The shared insert total is stored only on the first response of each non-empty
                // list, so every such list carries the same total.
                if (inserCnt > 0 && ResList2 != null && ResList2.Count > 0)
                    ResList2[0].SuccessCnt = inserCnt; 
                lcListContainer.Add(new ListContainer { ListItem = Compressor.ExeByte<List<ModAutoUploadResponse>>(ResList2) });
                string errMsg = string.Empty;
                // When ErrorHelper reports an error, its message replaces the raw text. Line
                // breaks are then removed before it becomes the settlement's response message.
                if (ErrorHelper.HasError(err[i], out errMsg))
                    err[i] = errMsg;
                clAutoTradeUpload[i].CRESPONSEMSG = err[i].Replace(System.Environment.NewLine, "");
            }
            lcListContainer.Add(new ListContainer { ListItem = Compressor.ExeByte<List<ModSettleExchMast>>(clAutoTradeUpload) });
            #endregion
            return Compressor.Execute<List<ListContainer>>(lcListContainer, true, false, "");
        }

        /// <summary>
        /// Maps each row to a ModAutoUploadResponse. RowNo counts from 0 through the captured
        /// counter, because ToList enumerates the rows once, in order. Every listed column must
        /// exist, or the DataRow indexer throws.
        /// </summary>
        private List<ModAutoUploadResponse> SaveAutoUploadResponse(DataTable tDataTable)
        {
            List<ModAutoUploadResponse> uploadRespList = null;
            int rowCount = 0;
            uploadRespList = tDataTable.Rows.Cast<DataRow>()
              .Select(x => new ModAutoUploadResponse
              {
                  RowNo = rowCount++,
                  CEXCHANGE = bllBase.String(x["CEXCHANGE"], true),
                  CORDERNUMBER = bllBase.String(x["CORDERNUMBER"], true),
                  CORDERTIME = bllBase.String(x["CORDERTIME"], true),
                  CTRADENUMBER = bllBase.String(x["CTRADENUMBER"], true),
                  CTRADETIME = bllBase.String(x["CTRADETIME"], true),
                  CTERMINAL = bllBase.String(x["CTERMINAL"], true),
                  CCTCLTERMINALID = bllBase.String(x["CCTCLTERMINALID"], true),
                  CSCRIPCODE = bllBase.String(x["CSCRIPCODE"], true),
                  CSCRIPNAME = bllBase.String(x["CSCRIPNAME"], true),
                  CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                  CBUYSELL = bllBase.String(x["CBUYSELL"], true),
                  NQUANTITY = bllBase.Double(x["NQUANTITY"]),
                  NMARKETRATE = bllBase.Double(x["NMARKETRATE"]),
                  CTRADESTATUS = bllBase.String(x["CTRADESTATUS"], true),
                  NENABLEEDITING = bllBase.Int32(x["NENABLEEDITING"]),
                  CSAUDATYPE = bllBase.String(x["CSAUDATYPE"], true),
                  COLDCLIENTID = bllBase.String(x["COLDCLIENTID"], true),
                  NSTRIKEPRICE = bllBase.Double(x["NSTRIKEPRICE"]),
                  NFINALRATE = bllBase.Double(x["NFINALRATE"]),
                  NBROKPERCONTRACT = bllBase.Double(x["NBROKPERCONTRACT"]),
                  CCLIENTNAME = bllBase.String(x["CCLIENTNAME"], true),
                  COPTIONTYPE = bllBase.String(x["COPTIONTYPE"], true),
                  nLotquantity = bllBase.Double(x["nLotquantity"]),
                  CBRCODE = bllBase.String(x["CBRCODE"], true),
                  NPRODUCTCODE = bllBase.Int32(x["NPRODUCTCODE"]),
                  NAOPOFLAG = bllBase.Int32(x["NAOPOFLAG"]),
                  CTRADINGMEMBERCODE = bllBase.String(x["CTRADINGMEMBERCODE"], true),
                  CREASONFORFAILURE = bllBase.String(x["CREASONFORFAILURE"], true),
                  CINTERNALBOOKCODE = bllBase.String(x["CINTERNALBOOKCODE"], true),
              }).ToList();
            return uploadRespList;
        }

        /// <summary>
        /// Returns the DAL scrip name lookup unchanged.
        /// </summary>
        public string fn_getScripName(string tcScripCode)
        {
            string scripName = string.Empty;
            scripName = new dalAutoTransUpload(CurrUserObj).ScripName(tcScripCode);
            return scripName;
        }

        /// <summary>
        /// Loads a compressed, serialized response list. If it is non-empty, the DAL applies the
        /// new client code and net rate, and the batch is timed into TransferPosition_AddLog.txt in
        /// the download folder.
        /// </summary>
        public clsZipFile UpdateClientNameWithNetRate(string cFileName, string cOldClientCode, string cNewClientCode, string cExchCode, string cExchangeOperation, 
            string cBooktypeCode, DateTime dTransactionDate)
        {
            byte[] fileBytes = Compressor.ConvertFileToByteArr(DownloadFilePath(cFileName));
            byte[] bytes = Compressor.getUncompressByteArray(fileBytes, "");
            List<ModAutoUploadResponse> uploadResponsesList = Serialization.Server.Deserialize(bytes) as List<ModAutoUploadResponse>;
            DataTable dt = XmlFileWriter.ListToDataTable(uploadResponsesList);
            dt.TableName = "ModAutoUploadResponse";

            if (uploadResponsesList != null && uploadResponsesList.Count > 0)
            {
                string logPath = bllBase.getDownloadPath("", false) + "TransferPosition_AddLog.txt";
                // WriteAllText replaces any earlier log, so the file holds only the latest batch's
                // start and completion times.
                File.WriteAllText(logPath, "Batch Start Time: " + DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss"));
                uploadResponsesList = new dalAutoTransUpload(CurrUserObj).UpdateClientNetRate(uploadResponsesList, cNewClientCode
                    , cExchCode, cExchangeOperation, cBooktypeCode, dTransactionDate);
                File.AppendAllText(logPath, " :: Batch Completed Time: " + DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss"));
            }
            // A null or empty list skips the DAL call and is returned as it was read.
            return Compressor.Execute<List<ModAutoUploadResponse>>(uploadResponsesList, true, false, "");
        }
        #endregion
    }
}
