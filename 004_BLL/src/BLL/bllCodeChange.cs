/*
 * Business-layer service for client, branch, broker and scrip code changes and client imports.
 * Each public method creates a fresh dalCodeChange or dalLDClassLibrary bound to the stored user,
 * then turns the returned DataTable or list into model objects and packs them with
 * Compressor.Execute into a clsZipFile. The option name string decides both the DAL call and which
 * columns are mapped. Uploaded files are resolved inside the download folder by
 * GetDownloadFilePath, then decompressed and deserialized. CodeChange writes each row's result
 * into the strCMRemarks field and returns it, so the field carries the last remark across rows and
 * across calls on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Model;
using DAL;


namespace BLL
{
    /// <summary>
    /// Holds the calling user and passes it to every DAL object it creates, so one instance serves
    /// one user's requests.
    /// </summary>
    public class bllCodeChange:BllDisposable
    {
        /// <summary>
        /// Set only by the constructor and passed unchanged to each dalCodeChange and
        /// dalLDClassLibrary constructor.
        /// </summary>
        private modUser CurrUserObj
        {
            set;
            get;
        }
        /// <summary>
        /// Overwritten for every row CodeChange sends to the DAL; rows with expired validity leave
        /// it untouched, so a call where every row is expired returns whatever an earlier call
        /// left, or empty on a new instance.
        /// </summary>
        string strCMRemarks = string.Empty;

        public bllCodeChange(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Joins basePath and fileName and rejects any result that falls outside basePath's folder.
        /// Example: basePath "C:\Downloads\" gives root "C:\Downloads" and prefix "C:\Downloads\";
        /// "a.dat" resolves to "C:\Downloads\a.dat" and passes, while "..\a.dat" resolves to
        /// "C:\a.dat" and throws ArgumentException.
        /// </summary>
        private static string GetDownloadFilePath(string basePath, string fileName)
        {
            // Appending "_" makes GetDirectoryName return the folder that basePath names when it
            // ends with a separator, instead of depending on whether a trailing separator is
            // present.
            string root = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(basePath + "_"));
            // Adding the trailing separator stops a sibling folder such as "C:\Downloads2" from
            // matching the prefix "C:\Downloads".
            string rootPrefix = root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? root : root + System.IO.Path.DirectorySeparatorChar;
            string fullPath = System.IO.Path.GetFullPath(basePath + fileName);
            // The comparison ignores case, matching Windows path rules; GetFullPath has already
            // collapsed any ".." segments before this check.
            if (!fullPath.StartsWith(rootPrefix, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "fileName");
            return fullPath;
        }

        /// <summary>
        /// Each PROCIDENTITY value becomes the Str1 of a ChargeLabelPair. The list is serialized
        /// with ExeByte, wrapped by AddCollection, and that wrapped array is then packed again by
        /// Execute.
        /// </summary>
        public clsZipFile GetCodeChangeConstraints()
        {
            DataTable dTable = null;
            try
            {
                dTable = new dalCodeChange(CurrUserObj).GetCodeChangeConstraints();
            }
            finally
            { }
            // If the DAL call throws, the exception propagates before this projection runs.
            var tblLDEntity = dTable.Rows.Cast<DataRow>().Select(s => new ChargeLabelPair { Str1 = bllBase.String(s["PROCIDENTITY"]) }).ToList();
            var tempArr = Compressor.AddCollection(Compressor.ExeByte(tblLDEntity));
            return Compressor.Execute(tempArr);
        }
        /// <summary>
        /// Records option history for two option names and then runs the DAL update, but only when
        /// the code-change constraints table has at least one row; otherwise it throws. Other
        /// option names skip the history step and go straight to the constraint check.
        /// </summary>
        public string GetCodeChangeUpdate(ModClientCodeChange vCodeChangeParam, string OptionName)
        {
            if (OptionName == "Scrip Code Change")
            {
                string lcFormName = "SCRIP_CODE_CHANGE_FORM";
                string lcModuleName = "CODE_CHANGE_MODULE";
                int lnOptionId = 1558;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcModuleName, lcFormName, lnOptionId, "HISTORY_ACTION", "", "", 0, true, 1);
            }
            if (OptionName == "Import Client")
            {
                string lcFormName = "IMPORT_CLIENT_FORM";
                string lcModuleName = "CODE_CHANGE_MODULE";
                int lnOptionId = 41;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcModuleName, lcFormName, lnOptionId, "HISTORY_ACTION", "", "", 0, true, 1);
            }
            DataTable dTable = new DataTable(), Client = new DataTable();
            string result = string.Empty;
            // The constraint table is fetched again here as a gate; its contents are not passed to
            // the update.
            dTable = new dalCodeChange(CurrUserObj).GetCodeChangeConstraints();
            if (dTable != null && dTable.Rows.Count > 0)
            {
                result = new dalCodeChange(CurrUserObj).GetCodeChangeUpdate(vCodeChangeParam, OptionName);
            }
            else
            {
                throw new Exception(" PLEASE CHECK THE CODECHANGE CONSTRAINTS");
            }

            return result;
        }

        /// <summary>
        /// Reads an uploaded packet whose first container holds the change rows and whose second
        /// holds a header list. It applies the changes and returns the same rows with CREMARKS and
        /// IsSent filled in.
        /// </summary>
        public clsZipFile InsertCodeChange(string fileName, string optionName)
        {
            List<ModClientCodeChange> lstclientCodeChange = new List<ModClientCodeChange>();
            string FilesDownloadPath = bllBase.getDownloadPath();
            try
            {
                // The file name comes from the client, so it goes through GetDownloadFilePath
                // before any file is read.
                byte[] dataFromTxt = Compressor.ConvertFileToByteArr(GetDownloadFilePath(FilesDownloadPath, fileName));
                byte[] Packet = Compressor.getUncompressByteArray(dataFromTxt);
                List<ListContainer> retPacket = new List<ListContainer>();
                retPacket = Serialization.Server.Deserialize(Packet) as List<ListContainer>;

                // Both containers are compressed on their own inside the outer compressed packet,
                // so each needs its own uncompress and deserialize step.
                lstclientCodeChange = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(retPacket[0].ListItem)) as List<ModClientCodeChange>;
                // Only the first header's JobStartDate is used, and it is applied to every row
                // below.
                var lstHeader = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(retPacket[1].ListItem)) as List<ModelIequateScheduler>;
                // Branch changes go to the DAL as one batch; every row is marked Success and sent
                // once that call returns without throwing.
                if (optionName == "Branch Code Change")
                {
                    var ret = new dalCodeChange(CurrUserObj).InsertBrCode(lstclientCodeChange, lstHeader[0].JobStartDate);
                    foreach (var item in lstclientCodeChange)
                    {
                        item.CREMARKS = "Success";
                        item.IsSent = true;
                    }
                }
                else
                {
                    // Other options insert row by row, so one failing row does not stop the
                    // others, and each row gets its own remark.
                    foreach (var cliCodeChange in lstclientCodeChange)
                    {
                        string Error = string.Empty;
                        string code = new dalCodeChange(CurrUserObj).InsertCodeChange(cliCodeChange, optionName, lstHeader[0].JobStartDate);
                        // HasError separates an error reply from a normal result code; the error
                        // text or the code becomes the row's remark, with IsSent false or true.
                        if (ErrorHelper.HasError(code, out Error))
                        {
                            cliCodeChange.CREMARKS = Error;
                            cliCodeChange.IsSent = false;
                        }
                        else
                        {
                            cliCodeChange.CREMARKS = (code);
                            cliCodeChange.IsSent = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
            // The rows are returned whichever branch ran, carrying the remarks set above; an
            // exception anywhere in the try block is rethrown instead.
            return Compressor.Execute(lstclientCodeChange);
        }
        /// <summary>
        /// Applies pending changes for OptionName between StartDate and EndDate, which must be in
        /// "yyyy-MM-dd" form. Each row gets status "4", is applied only while its validity end is
        /// not before today, and is then written back with UpdateCodeChangeStatus. Returns the last
        /// DAL remark.
        /// </summary>
        public string CodeChange(string OptionName, string StartDate, string EndDate)
        {

            ModClientCodeChange cli;
            DataTable dTable = new DataTable();
            DataTable dtserver = new dalLDClassLibrary(CurrUserObj).LD_DataTable(@"select CSERVERID from licence.tblClientServerDetails", true);
            // Formatting today as a date and parsing it back gives today at midnight, so the
            // validity check below compares dates only.
            string svrdate = DateTime.Now.ToString("yyyy-MM-dd");
            var curdt = DateTime.ParseExact(svrdate, "yyyy-MM-dd", new System.Globalization.CultureInfo("en-IN"));
            if (dtserver != null && dtserver.Rows.Count > 0)
                svrdate = dtserver.Rows[0][0].ToString();
            // Column names read from each row depend on the option: branch and broker rows use
            // FIBSCODE, OLDBRANCH and NEWBRANCH, scrip rows use OLDSCRIP and NEWSCRIP, and any
            // other option uses OLDCODE and NEWCODE.
            DataTable dtServer = new dalCodeChange(CurrUserObj).GetClientCode(OptionName, StartDate, EndDate);
            foreach (DataRow r in dtServer.Rows)
            {
                if (OptionName == @"Branch Code Change" || OptionName == @"BrokerCode Change")
                {
                    cli = new ModClientCodeChange()
                    {
                        COLDCLIENTCODE = r[@"FIBSCODE"].ToString(),
                        COLDBRANCHCODE = r[@"OLDBRANCH"].ToString(),
                        CNEWBRANCHCODE = r[@"NEWBRANCH"].ToString(),
                    };

                }
                else if (OptionName == "Scrip Code Change")
                {
                    cli = new ModClientCodeChange()
                    {
                        COLDSCRIPCODE = r[@"OLDSCRIP"].ToString(),
                        CNEWSCRIPCODE = r[@"NEWSCRIP"].ToString(),

                    };
                }
                else
                {
                    cli = new ModClientCodeChange()
                    {
                        CNEWCLIENTCODE = r["NEWCODE"].ToString(),
                        COLDCLIENTCODE = r["OLDCODE"].ToString()

                    };
                }
                // Status "4" stays on rows whose validity has expired; rows that reach the DAL are
                // moved to "13".
                cli.CSTATUS = "4";
                // ParseExact throws FormatException when a date is not exactly "yyyy-MM-dd"; the
                // parse is repeated for every row with the same inputs.
                DateTime dtvalidfrom = DateTime.ParseExact(StartDate, "yyyy-MM-dd", new System.Globalization.CultureInfo("en-IN"));
                DateTime dtvalidto = DateTime.ParseExact(EndDate, "yyyy-MM-dd", new System.Globalization.CultureInfo("en-IN"));

                // Appends one line per row to CodechangeLog.txt in the download folder with today,
                // valid-from, valid-to and "Start", separated by semicolons.
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + @"\CodechangeLog.txt", curdt.ToString("yyyy-MM-dd") + ";" + dtvalidfrom.ToString("yyyy-MM-dd") + ";" + dtvalidto.ToString("yyyy-MM-dd") + ";" + "Start" + System.Environment.NewLine);
                // True when the validity end is today or later. For example, an EndDate equal to
                // today gives Compare 0 and the row is processed, while yesterday gives a negative
                // result and the row is marked "validity Expired".
                if (System.DateTime.Compare(dtvalidto, curdt) > 0 || System.DateTime.Compare(dtvalidto, curdt) == 0)
                {
                    cli.CREMARKS = strCMRemarks = new dalCodeChange(CurrUserObj).GetCodeChangeUpdate(cli, OptionName);
                    System.IO.File.AppendAllText(bllBase.getDownloadPath() + @"\CodechangeLog.txt", cli.COLDCLIENTCODE + ";" + cli.CNEWBRANCHCODE + ";" + cli.CREMARKS + System.Environment.NewLine);
                    string Error = string.Empty;
                    // On an error reply only the remark changes to the error text; the status is
                    // "13" on both paths.
                    if (ErrorHelper.HasError(strCMRemarks, out Error))
                    {
                        cli.CREMARKS = Error;
                        cli.CSTATUS = "13";

                    }
                    else
                        cli.CSTATUS = "13";
                }
                else
                    cli.CREMARKS = "validity Expired";

                // Runs for every row, including expired ones, so each fetched row gets its remark
                // and status stored.
                new dalCodeChange(CurrUserObj).UpdateCodeChangeStatus(cli, OptionName);
            }
            // Only the remark of the last processed row is returned; earlier rows' remarks are
            // saved only through UpdateCodeChangeStatus.
            return strCMRemarks;

        }

        /// <summary>
        /// Maps an option name to an option id and asks the DAL for the user's allowed role
        /// buttons. The same array is returned and also assigned to the out parameter.
        /// </summary>
        public string[] RoleCheck(out string[] RoleButton, string OptionName)
        {
            string OptionId = "", FormName = "", UserId = "";

            // "BroToClient" sets FormName to "0" and leaves OptionId empty, and names not listed
            // leave both empty; UserId is always passed as empty.
            if (OptionName == "Branch Code Change")
                OptionId = "2086";
            else if (OptionName == "BrokerCode Change")
                OptionId = "1853";
            else if (OptionName == "Scrip Code Change")
                OptionId = "2260";
            else if (OptionName == "ClientMerging")
                OptionId = "2115";
            else if (OptionName == "BroToClient")
                FormName = "0";
            else if (OptionName == "Import Client")
                OptionId = "2172";
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(OptionId, FormName, UserId);

            return RoleButton;
        }

        /// <summary>
        /// Loads change requests in the date range and maps the columns for the chosen option; any
        /// name that is not branch, broker or scrip uses the OLDCODE/NEWCODE layout. In every
        /// option IsSent is true when the remark is exactly "Success" or is longer than three
        /// characters and starts with "Wai". For example, "Waiting" gives true, while "Wai" (length
        /// 3) and "Failed" give false.
        /// </summary>
        public clsZipFile GetDetailsfromtblbrchreq(DateTime tcStartDate, DateTime tcEndDate, string OptionName)
        {
            List<ModClientCodeChange> lstClientcode = new List<ModClientCodeChange>();
            DataTable dtClientcode = new DataTable();
            if (OptionName == "Branch Code Change")
            {
                dtClientcode = new dalCodeChange(CurrUserObj).GetDetailsfromtblbrchreq(tcStartDate, tcEndDate, OptionName);
                lstClientcode = dtClientcode.Rows.Cast<DataRow>().Select(s => new ModClientCodeChange
                {
                    COLDCLIENTCODE = bllBase.String(s["FIBSCODE"]),
                    COLDBRANCHCODE = bllBase.String(s["OLDBRANCH"]),
                    CNEWBRANCHCODE = bllBase.String(s["NEWBRANCH"]),
                    CREMARKS = bllBase.String(s["CREMARKS"]),
                    COLDCLIENTNAME = bllBase.String(s["CLIENTNAME"]),
                    COLDBRANCHNAME = bllBase.String(s["OLDBRANCH_Name"]),
                    DCHANGEDONEDATE = bllBase.DateTime(s["dChangeDoneDate"]),
                    IsSent = bllBase.String(s["cRemarks"]) == "Success" ? true : !string.IsNullOrWhiteSpace(bllBase.String(s["cRemarks"])) && bllBase.String(s["cRemarks"]).Length > 3 && bllBase.String(s["cRemarks"]).Substring(0, 3) == "Wai" ? true : false
                }).ToList();
            }
            else if (OptionName == "BrokerCode Change")
            {
                dtClientcode = new dalCodeChange(CurrUserObj).GetDetailsfromtblbrchreq(tcStartDate, tcEndDate, OptionName);
                lstClientcode = dtClientcode.Rows.Cast<DataRow>().Select(s => new ModClientCodeChange
                {
                    COLDCLIENTCODE = bllBase.String(s["FIBSCODE"]),
                    COLDBRANCHCODE = bllBase.String(s["OLDBRANCH"]),
                    CNEWBRANCHCODE = bllBase.String(s["NEWBRANCH"]),
                    CREMARKS = bllBase.String(s["CREMARKS"]),
                    COLDCLIENTNAME = bllBase.String(s["CLIENTNAME"]),
                    COLDBRANCHNAME = bllBase.String(s["NEWBRANCH_Name"]),
                    DCHANGEDONEDATE = bllBase.DateTime(s["dChangeDoneDate"]),
                    CNEWBRANCHNAME = bllBase.String(s["OLDBRANCH_Name"]),
                    IsSent = bllBase.String(s["cRemarks"]) == "Success" ? true : !string.IsNullOrWhiteSpace(bllBase.String(s["cRemarks"])) && bllBase.String(s["cRemarks"]).Length > 3 && bllBase.String(s["cRemarks"]).Substring(0, 3) == "Wai" ? true : false
                }).ToList();
            }
            else if (OptionName == "Scrip Code Change")
            {
                dtClientcode = new dalCodeChange(CurrUserObj).GetDetailsfromtblbrchreq(tcStartDate, tcEndDate, OptionName);
                lstClientcode = dtClientcode.Rows.Cast<DataRow>().Select(s => new ModClientCodeChange
                {
                    COLDSCRIPCODE = bllBase.String(s["OLDSCRIP"]),
                    COLDSCRIPNAME = bllBase.String(s["FIBSSCRIPNAME"]),
                    CNEWSCRIPCODE = bllBase.String(s["NEWSCRIP"]),
                    CREMARKS = bllBase.String(s["CREMARKS"]),
                    DCHANGEDONEDATE = bllBase.DateTime(s["dChangeDoneDate"]),
                    IsSent = bllBase.String(s["cRemarks"]) == "Success" ? true : !string.IsNullOrWhiteSpace(bllBase.String(s["cRemarks"])) && bllBase.String(s["cRemarks"]).Length > 3 && bllBase.String(s["cRemarks"]).Substring(0, 3) == "Wai" ? true : false
                }).ToList();

            }
            else
            {
                dtClientcode = new dalCodeChange(CurrUserObj).GetDetailsfromtblbrchreq(tcStartDate, tcEndDate, OptionName);
                lstClientcode = dtClientcode.Rows.Cast<DataRow>().Select(s => new ModClientCodeChange
                {
                    COLDCLIENTCODE = bllBase.String(s["OLDCODE"]),
                    CNEWCLIENTCODE = bllBase.String(s["NEWCODE"]),
                    CREMARKS = bllBase.String(s["CREMARKS"]),
                    COLDCLIENTNAME = bllBase.String(s["CLIENTNAME"]),
                    DCHANGEDONEDATE = bllBase.DateTime(s["dChangeDoneDate"]),
                    IsSent = bllBase.String(s["cRemarks"]) == "Success" ? true : !string.IsNullOrWhiteSpace(bllBase.String(s["cRemarks"])) && bllBase.String(s["cRemarks"]).Length > 3 && bllBase.String(s["cRemarks"]).Substring(0, 3) == "Wai" ? true : false
                }).ToList();
            }
            return Compressor.Execute(lstClientcode);
        }
        /// <summary>
        /// When OptionName contains "LDFile" it is read as "option|file": the list is replaced by
        /// the file's contents and OptionName becomes the part before "|". Example: "Import
        /// Client|LDFile1.dat" loads LDFile1.dat and queries with "Import Client".
        /// </summary>
        public clsZipFile GetDetailsfromImport(string OptionName, List<ModClientCodeChange> lstClientcode)
        {

            try
            {
                if (OptionName.Contains("LDFile"))
                {


                    string path = string.Empty;
                    path = bllBase.getDownloadPath();
                    // A value with no "|" yields a one-element array, so filename[1] throws
                    // IndexOutOfRangeException.
                    string[] filename = OptionName.Split('|');
                    byte[] dataFromTxt = Compressor.ConvertFileToByteArr(GetDownloadFilePath(path, filename[1]));
                    byte[] Packet = Compressor.getUncompressByteArray(dataFromTxt);
                    lstClientcode = Serialization.Server.Deserialize(Packet) as List<ModClientCodeChange>;
                    OptionName = filename[0];
                }
                var lstClientResult = new List<ModClientCodeChange>();
                // Without "LDFile", the caller's list is passed to the DAL as given.
                lstClientResult = new dalCodeChange(CurrUserObj).GetdetailsforImport(OptionName, lstClientcode);
                return Compressor.Execute(lstClientResult);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Looks up scrips matching tcSubString and returns code and name pairs, read through
        /// BLLConverter from the scripcode and scripname columns.
        /// </summary>
        public clsZipFile getScripCode(string tcSubString)
        {
            List<ModClientCodeChange> ScripCode = new List<ModClientCodeChange>();
            DataTable dtScrip = new dalCodeChange(CurrUserObj).getScripCode(tcSubString);
            ScripCode = dtScrip.Rows.Cast<DataRow>().Select(s => new ModClientCodeChange
            {
                COLDSCRIPCODE = BLLConverter.GetString(s, "scripcode"),
                COLDSCRIPNAME = BLLConverter.GetString(s, "scripname")
            }).ToList();

            return Compressor.Execute(ScripCode);
        }
        /// <summary>
        /// Returns the DAL's message for the branch code unchanged.
        /// </summary>
        public string CheckActiveBranch(string lcBranchcode)
        {
            string ErrorMsg = string.Empty;
            ErrorMsg = new dalCodeChange(CurrUserObj).CheckActiveBranch(lcBranchcode);
            return ErrorMsg;
        }
        /// <summary>
        /// Searches accounts and maps whatever columns the DAL returned. Each field is filled only
        /// when its column exists and is otherwise set to "", so result sets with different column
        /// layouts map without failing.
        /// </summary>
        public clsZipFile SearchAccountTable(string lcSearchstring, string lcSubString)
        {
            DataTable dtTable = null;
            dtTable = new dalCodeChange(CurrUserObj).SearchAccountTable(lcSearchstring, lcSubString);




            // CODE is read with bllBase.String, while every other field uses StringWithoutTrim.
            var ltvtblAccountSearch = dtTable.Rows.Cast<DataRow>().Select(s => new GetSetupAccountsSearch()
            {
                CODE = dtTable.Columns.Contains(@"code") ? bllBase.String(s["code"]) : "",
                OOWNCODE = dtTable.Columns.Contains(@"cFIBSCode") ? bllBase.StringWithoutTrim(s["cFIBSCode"]) : "",
                FIBSACCT = dtTable.Columns.Contains(@"cClientName") ? bllBase.StringWithoutTrim(s["cClientName"]) : "",
                ACCTTYPE = dtTable.Columns.Contains(@"CSETUPID") ? bllBase.StringWithoutTrim(s["CSETUPID"]) : "",
                BRANCHCODE = dtTable.Columns.Contains(@"CBRANCHCODE") ? bllBase.StringWithoutTrim(s["CBRANCHCODE"]) : "",
                TERMINALCODE = dtTable.Columns.Contains(@"CTRMCODE") ? bllBase.StringWithoutTrim(s["CTRMCODE"]) : "",
                BRANCHNAME = dtTable.Columns.Contains(@"BranchName") ? bllBase.StringWithoutTrim(s["BranchName"]) : "",
                FAMILY = dtTable.Columns.Contains(@"FAMILY") ? bllBase.StringWithoutTrim(s["FAMILY"]) : "",
                SUBFAMILY = dtTable.Columns.Contains(@"SUBFAMILY") ? bllBase.StringWithoutTrim(s["SUBFAMILY"]) : "",
                DEALERCODE = dtTable.Columns.Contains(@"DEALERCODE") ? bllBase.StringWithoutTrim(s["DEALERCODE"]) : "",
                TEAMLEADER = dtTable.Columns.Contains(@"TeamLeader") ? bllBase.StringWithoutTrim(s["TeamLeader"]) : "",
                CINTRODUCERCODE = dtTable.Columns.Contains(@"cIntroducerCode") ? bllBase.StringWithoutTrim(s["cIntroducerCode"]) : "",
                CRELATIONSHIPCODE = dtTable.Columns.Contains(@"cRelationshipCode") ? bllBase.StringWithoutTrim(s["cRelationshipCode"]) : ""
            }).ToList();



            // Like GetCodeChangeConstraints, the list is serialized and wrapped before Execute
            // packs it, so callers must unpack two layers.
            var dttempArr = Compressor.AddCollection(Compressor.ExeByte(ltvtblAccountSearch));
            return Compressor.Execute(dttempArr);
        }
        /// <summary>
        /// Builds the branch lookup from the branch master with fixed arguments: mode 1, active
        /// code 0, empty branch code and name filters, and exchange "NSE".
        /// </summary>
        public clsZipFile FillBranchLookup()
        {
            int lnOnlineMode = 1;
            int lnActiveCode = 0;
            String lcFIBSBranchCode = string.Empty;
            String lcFIBSBranchName = string.Empty;
            String lcNSEBranchCode = string.Empty;
            string lcscripExchange = "NSE";

            DataTable dtBranchCode = null;
            lnOnlineMode = 1;
            // Empty name and code strings are passed as filters; how the DAL treats them is
            // decided there.
            dtBranchCode = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(lnOnlineMode, lnActiveCode, lcFIBSBranchName, lcFIBSBranchCode, lcNSEBranchCode, lcscripExchange);

            // bllCommon.FillGetBranchMasterSC turns the DataTable into the list that Execute
            // packs.
            var ltvGetBranchMaster = bllCommon.FillGetBranchMasterSC(dtBranchCode);

            return Compressor.Execute(ltvGetBranchMaster);
        }
    }
}
