/*
 * A business-layer facade that creates a data-access object for the current user on each call,
 * delegates to it, and disposes it in a finally block through ReleaseDataAccess. It also builds
 * exchange file names from margin-money lookups and reads licence and firm settings. It serves
 * files only after IsInsideFolder confirms they sit under an allowed folder, and it maps
 * DataTables into model lists that Compressor packs for transfer. The dataAccess field is
 * overwritten by every call that opens one, so overlapping calls on one instance would share and
 * dispose the same object.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Model;
using System.IO;
using System.Reflection;
using System.DirectoryServices;

namespace BLL
{
    public partial class evviLorClassLibrary : BllDisposable
    {
        #region class variables
        /// <summary>
        /// The user handed to every DAL constructor and to every config lookup made through
        /// bllBase.WebConfigVal.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Holds a DAL object only for the span of one public call; ReleaseDataAccess returns it to
        /// null afterwards.
        /// </summary>
        private DAL.dalLDClassLibrary dataAccess = null;

        #endregion

        #region class constructor
        /// <summary>
        /// Only stores the user; no data access is opened until a method needs it.
        /// </summary>
        public evviLorClassLibrary(Model.modUser vCurrUserObj) : base()
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region class private procedures
        /// <summary>
        /// Disposes and clears the field so the next call starts with a fresh DAL object; calling
        /// it again when the field is already null does nothing.
        /// </summary>
        private void ReleaseDataAccess()
        {
            if (dataAccess != null)
            {
                dataAccess.Dispose();
                dataAccess = null;
            }
        }

        /// <summary>
        /// True only when filePath, after full normalisation, starts with baseFolder plus a
        /// trailing separator, compared case-insensitively. Example: base "C:\App\Files" and file
        /// "C:\App\Files\..\web.config" resolve to "C:\App\Files\" and "C:\App\web.config", so the
        /// result is false. Any exception from GetFullPath, such as one for illegal characters,
        /// also yields false.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string filePath)
        {
            try
            {
                // A null or empty base is treated as the current directory.
                string lcBase = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
                // The trailing separator stops a sibling such as "C:\App\Files2\a.txt" from
                // matching the base "C:\App\Files".
                if (!lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    lcBase += Path.DirectorySeparatorChar;
                return Path.GetFullPath(filePath).StartsWith(lcBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion


        #region class & public procedures
        /// <summary>
        /// Opens the DAL, returns its result, and releases it in finally whether the call succeeds
        /// or throws.
        /// </summary>
        public byte[] getSampleFiles(string cFileType, string cInternalFileFormat)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.getSampleFiles(cFileType, cInternalFileFormat); 
            }
            catch (Exception lo_Err)
            {
                throw lo_Err;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Passes the connection string and SQL text unchanged to the DAL and returns the table it
        /// builds.
        /// </summary>
        public DataTable getDataTable(string ConnString, string lcSqlstring)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.getDataTable(ConnString,lcSqlstring);
            }
            catch (Exception lo_Err)
            {
                throw lo_Err;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Returns the string exactly as the DAL formats it; this method does no date arithmetic
        /// itself.
        /// </summary>
        public string LastTradedDate(DateTime date, int NoofDays)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.LastTradedDate(date, NoofDays);
            }
            catch (Exception lo_Err)
            {
                throw lo_Err;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Returns a numbered list of contact numbers for clients whose summed outstanding amount
        /// minus bank balance is positive; every row carries the given provider number.
        /// </summary>
        public List<WhatsApp> CallWhatsApp(String ProviderNo)
        {
            // Single quotes in the provider number are doubled so it stays inside its SQL literal.
            // The inner query sums outstanding minus bank balance per client, excludes two fixed
            // client codes and zero amounts, and keeps positive totals. The outer filter admits a
            // client when either Tel_1 or Tel_2 is filled, but CONTACT is always taken from Tel_2.
            // ROW_NUMBER ordered by CONTACT gives SNO values 1, 2, 3 and so on.
            String lcSqlStr = "SELECT CAST(ROW_NUMBER() OVER(ORDER BY CONTACT) AS INT) AS SNO,'" + Convert.ToString(ProviderNo).Replace("'", "''") + "' AS PROVIDERNO, cast( CONTACT as VARCHAR(50)) AS CONTACT FROM (SELECT Table2.ClientCode,CL_ClientMaster.ClientName,Table2.OutstandingAmount,Table2.Tel_1,Table2.Tel_2 AS CONTACT FROM CL_ClientMaster WITH (NOLOCK) LEFT OUTER JOIN (SELECT ClientCode,(SUM(OutstandingAmount) - SUM(BankBal)) OutstandingAmount,depended_client,Tel_1,Tel_2 FROM (SELECT CL_BankWiseBalance.ClientCode, CREDITORS - CASE WHEN CLIENTNAME ='CHEQUE RETURNS & DEBIT ADJUSTMENTS' THEN 0.00 ELSE BANK END AS OutstandingAmount, CL_BankWiseBalance.CLIENTNAME, sundrycreditorstype AS AccType, AccountGroup AS Type, bank AS BankBal, Depended_Client,Tel_1,Tel_2 FROM CL_BankWiseBalance WITH (NOLOCK) LEFT OUTER JOIN CL_ClientMaster WITH (NOLOCK) ON CL_BankWiseBalance.clientcode = CL_ClientMaster.ClientCode) Table1 WHERE (ClientCode <> '0000000000000000' AND ClientCode <> '46022410110010000412')  AND (REPLACE(OutstandingAmount, '-', '') <> '0.00')  GROUP BY (ClientCode,depended_client, Tel_1,Tel_2) HAVING (SUM(OutstandingAmount) - SUM(BankBal) > 0)) Table2 ON CL_ClientMaster.ClientCode = Table2.ClientCode WHERE ((Table2.OutstandingAmount >= 0) OR (CASE WHEN COALESCE (Table2.depended_client, '') <> '' THEN '' ELSE Table2.ClientCode END = '1000000000000000'))  AND ((Tel_1 <>'' and Tel_1 IS NOT NULL)                       OR (Tel_2 <>'' and Tel_2 IS NOT NULL))) Data";

            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            // The DAL object is released straight after the query, before the rows are mapped.
            DataTable dataTable = dataAccess.LD_DataTable(lcSqlStr, true);
            ReleaseDataAccess();

            // Field<int> works because the query casts SNO to INT, and CONTACT is cast to VARCHAR
            // so it reads as a string.
            List<WhatsApp> vWhatsapp = dataTable.Rows.Cast<DataRow>().Select(x => new WhatsApp
            {
                SNO = x.Field<int>("SNO"),
                ProviderNo = x.Field<string>("PROVIDERNO"),
                Contact = x.Field<string>("CONTACT")
            }).ToList();
            return vWhatsapp;
        }

        /// <summary>
        /// The result depends on the file type. MARGIN joins three lookups with pipes; CPAY, CREC
        /// and HFSS pick names out of returned rows; HFSS_V2 joins two lookups; any other type
        /// passes a single lookup through. tcFileFormat holds the format from the last lookup in
        /// the branch, and the row-based branch leaves it empty.
        /// </summary>
        public string getExchfilename(string tcExchange, DateTime tdTransactiondate, string tcFileType, string tcBooktypecode, string tcBankcode, string tcBankfileformat, int tnSettlement, out string tcFileFormat)
        {

            // Created before the try so that finally always has an object to dispose; each branch
            // replaces it before every lookup, and finally disposes whichever instance was
            // assigned last.
            DAL.dalMarginMoney objdalMarginMoney = new DAL.dalMarginMoney(CurrUserObj);
            try
            {
                // The out parameter must be assigned before any return, and the row-based branch
                // never sets it again.
                tcFileFormat = string.Empty;
                if (tcFileType == "MARGIN")
                {
                    objdalMarginMoney = new DAL.dalMarginMoney(CurrUserObj);
                    string lcFileName = objdalMarginMoney.getExchfilename(tcExchange, tdTransactiondate, "MARGIN", tcBooktypecode, tcBankcode, tcBankfileformat, out tcFileFormat, tnSettlement);

                    objdalMarginMoney = new DAL.dalMarginMoney(CurrUserObj);
                    string lcFileName2 = objdalMarginMoney.getExchfilename(tcExchange, tdTransactiondate, "NON-MARGIN", tcBooktypecode, tcBankcode, tcBankfileformat, out tcFileFormat, tnSettlement);

                    objdalMarginMoney = new DAL.dalMarginMoney(CurrUserObj);
                    string lcFileName3 = objdalMarginMoney.getExchfilename(tcExchange, tdTransactiondate, "TDS", tcBooktypecode, tcBankcode, tcBankfileformat, out tcFileFormat, tnSettlement);

                    // Example: lookups returning "A", "" and "C" give "A||C". Only when all three
                    // are blank does the method return "" instead of "||".
                    if (!string.IsNullOrWhiteSpace(lcFileName) || !string.IsNullOrWhiteSpace(lcFileName2) || !string.IsNullOrWhiteSpace(lcFileName3))

                        return lcFileName + "|" + lcFileName2 + "|" + lcFileName3;
                    else
                        return "";
                }
                else if ((tcFileType == "CPAY" || tcFileType == "CREC" || tcFileType == "HFSS")) //CASH RECEIPT & CASH PAYMENT
                {
                    objdalMarginMoney = new DAL.dalMarginMoney(CurrUserObj);
                    DataTable lcFileName = objdalMarginMoney.getExchfilename(tcExchange, tdTransactiondate, tcFileType, tcBooktypecode, tcBankcode, tcBankfileformat, tnSettlement);

                    string lcReconfilename = string.Empty;
                    string lcMoney3xfilename = string.Empty;
                    // Only rows whose trimmed FileType is Recon or Money3x set a name; if several
                    // rows match, the last one wins. A missing type leaves an empty piece, so a
                    // lone Recon row named "R.csv" returns "R.csv|".
                    foreach (DataRow dr in lcFileName.Rows)
                    {
                        if (!string.IsNullOrWhiteSpace(dr.Field<string>("FileType")) && dr.Field<string>("FileType").Trim() == "Recon")
                            lcReconfilename = dr.Field<string>("FileName").Trim();
                       
                        if (!string.IsNullOrWhiteSpace(dr.Field<string>("FileType")) && dr.Field<string>("FileType").Trim() == "Money3x")
                            lcMoney3xfilename = dr.Field<string>("FileName").Trim();
                    }

                    // The Recon name always comes before the pipe and the Money3x name after it.
                    return lcReconfilename+ "|" + lcMoney3xfilename;
                }
                else if (tcFileType == "HFSS_V2")
                {
                    objdalMarginMoney = new DAL.dalMarginMoney(CurrUserObj);
                    string lcFileName = objdalMarginMoney.getExchfilename(tcExchange, tdTransactiondate, "HFSS_V2",tcBooktypecode, tcBankcode, tcBankfileformat, out tcFileFormat, tnSettlement);

                    objdalMarginMoney = new DAL.dalMarginMoney(CurrUserObj);
                    string lcFileName2 = objdalMarginMoney.getExchfilename(tcExchange, tdTransactiondate, "HFSS_V2_OPT",tcBooktypecode, tcBankcode, tcBankfileformat, out tcFileFormat, tnSettlement);

                    // There is no blank check here, so two empty lookups return "|".
                    return lcFileName + "|" + lcFileName2;
                }
                else
                {
                    objdalMarginMoney = new DAL.dalMarginMoney(CurrUserObj);
                    // Both the name and the format come straight from the DAL.
                    return objdalMarginMoney.getExchfilename(tcExchange, tdTransactiondate, tcFileType, tcBooktypecode, tcBankcode, tcBankfileformat, out tcFileFormat, tnSettlement);
                }
               
            }
            catch (Exception lo_Err)
            {
                throw lo_Err;
            }
            finally
            {
                // Runs after every return in the try, as well as on exceptions.
                objdalMarginMoney.Dispose();
                objdalMarginMoney = null;
            }
        }

        /// <summary>
        /// Binds to the directory with fixed account details, searches for one account, writes its
        /// display name and mobile number to userAccess.txt in the download folder, and returns
        /// true. It returns false when either search finds nothing.
        /// </summary>
        public Boolean IsAuthenticatedBll() 
        {
            string userName = "<LDAP_USER>";
            string domain = "<LDAP_DOMAIN>";
            string pwd = "<LDAP_PASSWORD>";

            string userAndDomain = userName + "@" + domain;
            string accDtls = "";
            string LDAP_PATH = "";

            // Constructing the entry does not contact the directory; the bind happens when
            // NativeObject is read below.
            DirectoryEntry de = new DirectoryEntry(LDAP_PATH, userAndDomain, pwd);

            try
            {
                // Reading NativeObject forces the bind, so bad credentials or an unreachable
                // server throw at this point.
                Object obj = de.NativeObject; //In this line if there is any error , the procedure will be terminated
                DirectorySearcher searcher = new DirectorySearcher(de);
                // The filter matches SAMAccountName against the domain variable, and only
                // displayname is requested at first.
                searcher.Filter = "(SAMAccountName=" + domain + ")";
                searcher.PropertiesToLoad.Add("displayname");

                SearchResult result = searcher.FindOne();
                if (result == null)
                {
                    return false; //If no result is found
                }

                // Indexing [0] throws if the account has no display name; the catch below turns
                // that into an authentication failure.
                accDtls = accDtls + "Display Name : " + result.Properties["displayname"][0];

                // The search runs a second time with mobile added to the loaded properties.
                searcher.PropertiesToLoad.Add("mobile");
                result = searcher.FindOne();
                if (result == null)
                {
                    return false;
                }

                accDtls = accDtls + "\r\nMob No : " + result.Properties["mobile"][0]?.ToString();

                // The file is overwritten on every successful call.
                File.WriteAllText(bllBase.getDownloadPath("") + "userAccess.txt", accDtls);
            }
            catch (Exception ex)
            {
                // Every failure, including a failed file write, is rethrown as a plain Exception
                // with the prefix, so the original exception type is lost.
                throw new Exception("User Authentication failed. " + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Sets every out parameter to a default first and fetches the updater package. If the
        /// licence assembly exists in the base directory, it reports that assembly's version,
        /// overrides the defaults from config values, and returns the GetLoginFirm result for the
        /// licence path. Otherwise it throws.
        /// </summary>
        public Model.clsZipFile GetFirmDetailsBll(string cUpdaterVersionNo, out string p_Error, out string p_DllVersion,
                                                    out string ReportURI, out string ChatURI, out string tcBrokerName,
                                                    out string RegAdd1, out string RegAdd2, out string RegAdd3,
                                                    out string CorrAdd1, out string CorrAdd2, out string CorrAdd3,
                                                    out bool DuplexEnable,out bool MultiLogin,out int NetTCPPort,
                                                    out List<ChargeLabelPair> lotblLd, out clsZipFile oUpdaterBytes)
        {
            p_Error = "";
            // 808 stays as the port unless the NETTCPPORT setting is non-blank.
            NetTCPPort = 808;
            lotblLd = new List<ChargeLabelPair>();
            bllBase.WriteLog("Starting", "LD_CHECK", "evviLorClassLibrary.GetFirmDetailsBll", true);
            // Both flags default to true. A non-blank config value of "1" keeps a flag true, and
            // any other non-blank value makes it false.
            DuplexEnable = true; MultiLogin = true;
            
            p_DllVersion = "";
            ReportURI = "";
            ChatURI = "";
            tcBrokerName = RegAdd1 = RegAdd2 = RegAdd3 = CorrAdd1 = CorrAdd2 = CorrAdd3 = "";

            string FileName = "LDLicence.dll";
            string lcReadPath = AppDomain.CurrentDomain.BaseDirectory;

            oUpdaterBytes = GetUpdaterVersionExe(cUpdaterVersionNo);

            bllBase.WriteLog("Starting", "LD_CHECK_LD_LICENCE_FILE CHECKING", "evviLorClassLibrary.GetFirmDetailsBll", true);

            //LDLicence
            if (File.Exists(lcReadPath + FileName))
            {
                // The existence check uses the base directory plus the bare file name, but the
                // load uses "\LDLicence.dll" when the base path contains "\webservice" and
                // "\bin\LDLicence.dll" otherwise, so the checked file and the loaded file can
                // differ.
                string lcUpdaterEXEXFileName = "\\LDLicence.dll";
                if (!AppDomain.CurrentDomain.BaseDirectory.ToLower().Contains("\\webservice"))
                    lcUpdaterEXEXFileName = "\\bin\\LDLicence.dll";

                Assembly objAssembly = Assembly.LoadFrom(AppDomain.CurrentDomain.BaseDirectory + lcUpdaterEXEXFileName);
                Version vVersion = objAssembly.GetName().Version;

                p_DllVersion = vVersion.ToString();

                bllBase.WriteLog("Starting", "LD_CHECK_LD_LICENCE_FILE CHECKED_SUCCSS", "evviLorClassLibrary.GetFirmDetailsBll", true);
                // Each key is read twice, once to test and once to assign; a blank or missing
                // value leaves the default "".
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "ReportURI"))) ReportURI = bllBase.WebConfigVal(CurrUserObj, "ReportURI");
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "ChatURI"))) ChatURI = bllBase.WebConfigVal(CurrUserObj, "ChatURI");

                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "BrokerName"))) tcBrokerName = bllBase.WebConfigVal(CurrUserObj, "BrokerName");
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "RegAdd1"))) RegAdd1 = bllBase.WebConfigVal(CurrUserObj, "RegAdd1");
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "RegAdd2"))) RegAdd2 = bllBase.WebConfigVal(CurrUserObj, "RegAdd2");
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "RegAdd3"))) RegAdd3 = bllBase.WebConfigVal(CurrUserObj, "RegAdd3");
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "CorrAdd1"))) CorrAdd1 = bllBase.WebConfigVal(CurrUserObj, "CorrAdd1");
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "CorrAdd2"))) CorrAdd2 = bllBase.WebConfigVal(CurrUserObj, "CorrAdd2");
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "CorrAdd3"))) CorrAdd3 = bllBase.WebConfigVal(CurrUserObj, "CorrAdd3");

                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "DuplexEnable"))) DuplexEnable = bllBase.WebConfigVal(CurrUserObj, "DuplexEnable") == "1" ? true : false;
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "MultiLogin"))) MultiLogin = bllBase.WebConfigVal(CurrUserObj, "MultiLogin") == "1" ? true : false;

                // Convert.ToInt32 throws on a non-numeric value, and nothing here catches it.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "NETTCPPORT"))) NetTCPPort = Convert.ToInt32(bllBase.WebConfigVal(CurrUserObj, "NETTCPPORT"));

                // Only the presence of a ChatServer value matters; its content is replaced by the
                // flag "Work", carried in Str1 of the single pair in lotblLd.
                string lcChatServerWork = "";
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "ChatServer"))) lcChatServerWork = "Work";

                lotblLd.Add(new ChargeLabelPair()
                {
                    Str1=lcChatServerWork
                });
                bllBase.WriteLog("Starting", "LD_CHECK END", "evviLorClassLibrary.GetFirmDetailsBll", true);

                return GetLoginFirm(lcReadPath + FileName);
            }
            else
            {
                throw (new Exception("LDLicence is missing or corrupted"));
            }
        }

        /// <summary>
        /// Loads an XML table from Exchange_Files under the base directory. A blank name, a path
        /// escaping that folder, or a missing file leaves the table empty, so the method returns
        /// null.
        /// </summary>
        public List<getFirmTurnplusbrok> getChartData(string vFileName)
        {
            DataTable vTable=new DataTable();
            if (!string.IsNullOrWhiteSpace(vFileName))
            {
                string lcFolder = AppDomain.CurrentDomain.BaseDirectory + "Exchange_Files\\";
                string FileName = lcFolder + vFileName;
                // The containment check rejects names such as "..\web.config" before any file is
                // read.
                if (IsInsideFolder(lcFolder, FileName) && File.Exists(FileName)) vTable.ReadXml(FileName);
            }
            return MapChartData(vTable);
        }

        /// <summary>
        /// Returns null rather than an empty list when there are no rows. Every listed column must
        /// exist, and num1 must be non-null, or Field throws.
        /// </summary>
        private List<getFirmTurnplusbrok> MapChartData(DataTable vDataTable)
        {
            List<getFirmTurnplusbrok> vLDCLassLibraryObj = null;
            if (vDataTable.Rows.Count == 0) return null;
            vLDCLassLibraryObj = DataTableExtensions.AsEnumerable(vDataTable)
                                .Select(x => new Model.getFirmTurnplusbrok
                                {
                                    header = x.Field<string>("header"),
                                    str1 = x.Field<string>("str1"),
                                    str1L = x.Field<string>("str1L"),
                                    str1B = x.Field<string>("str1B"),
                                    str2 = x.Field<string>("str2"),
                                    str2L= x.Field<string>("str2L"),
                                    str2B = x.Field<string>("str2B"),
                                    num1 = x.Field<decimal>("num1")
                                }).ToList();
            return vLDCLassLibraryObj;
        }

        #endregion
        /// <summary>
        /// Reads a whole file from the download folder into a clsZipFile named after the request.
        /// It returns null when the path leaves that folder, when the file is absent, or when any
        /// exception occurs.
        /// </summary>
        public clsZipFile DownloadFileBll(string FileName)
        {
            try
            {
                FileStream fileOnDisk = null;
                BinaryReader br = null;
                string lcReadPath = bllBase.getDownloadPath("");
                byte[] buffer = null;

                if (IsInsideFolder(lcReadPath, lcReadPath + FileName) && File.Exists(lcReadPath + FileName))
                {
                    fileOnDisk = new FileStream(lcReadPath + FileName, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fileOnDisk);
                    // Convert.ToInt32 throws OverflowException for files over Int32.MaxValue
                    // bytes, and the catch below turns that into a null result.
                    buffer = br.ReadBytes(Convert.ToInt32(fileOnDisk.Length));
                        
                    clsZipFile lo_retClsZipFile = new clsZipFile
                    {
                        ZipName = FileName,
                        ZipStream = buffer
                    };

                    fileOnDisk.Close();
                    br.Close();
                    buffer = null;

                    return lo_retClsZipFile;
                }
                else {
                    return null;
                }
                
            }
            catch (Exception)
            {
            }
            // Reached only after an exception has been swallowed.
            return null;
        }

        #region MalPhodo
        /// <summary>
        /// Builds the two-part container from the ageing and settlement tables, then serialises and
        /// compresses it with Compressor.Execute.
        /// </summary>
        public clsZipFile getMalphodo(DataTable vDataTable,DataTable vSettlementPick)
        {
            List<Model.ListContainer> vList = new List<Model.ListContainer>();
            vList = GetMalPhotoContainer(vDataTable, vSettlementPick);

            return Compressor.Execute<List<Model.ListContainer>>(vList, true, false, "");
        }


        /// <summary>
        /// The container order is fixed: the ageing list is first and the settlement list second,
        /// and whoever unpacks the container must read them in that order.
        /// </summary>
        public List<Model.ListContainer> GetMalPhotoContainer(DataTable vDataTable, DataTable vSettlementPick)
        {

            List<Model.ListContainer> vList = new List<Model.ListContainer>();
            List<AgeingAcrossYearSC> Ag = new List<AgeingAcrossYearSC>();
            List<modSettlementPick> SettPick = new List<modSettlementPick>();

            Ag = FillMalPhodo(vDataTable);

            // A null or empty settlement table contributes an empty list, so the second entry is
            // still present.
            if (vSettlementPick != null && vSettlementPick.Rows.Count > 0)
            {
                SettPick = FillSettlementPick(vSettlementPick);
            }

            vList = Compressor.AddCollection(
                    new byte[][]
                    {
                        Compressor.ExeByte(Ag, ""),
                        Compressor.ExeByte(SettPick, "")
                    }
                 );

            return vList;
        }

        /// <summary>
        /// Maps each row to AgeingAcrossYearSC. Every listed column must exist, and the int,
        /// decimal, bool and DateTime columns must be non-null, or Field&lt;T&gt; throws
        /// InvalidCastException; string columns may be null.
        /// </summary>
        public List<AgeingAcrossYearSC> FillMalPhodo(DataTable vDataTable)
        {
            List<AgeingAcrossYearSC> vChartList = new List<AgeingAcrossYearSC>();

            vChartList = vDataTable.Rows.Cast<DataRow>()
                          .Select(x => new AgeingAcrossYearSC
                          {
                              AGEING = x.Field<string>("AGEING"),
                              AGEINGNO = x.Field<int>("AGEINGNO"),
                              AGEINGNONEW = x.Field<int>("AGEINGNONEW"),
                              AMOUNT = x.Field<decimal>("AMOUNT"),
                              CLCODE = x.Field<string>("CLCODE"),
                              CLNAME = x.Field<string>("CLNAME"),
                              ISNAMETEXTCODE = x.Field<bool>("ISNAMETEXTCODE"),
                              OPENDAYS = x.Field<int>("OPENDAYS"),
                              PHONE = x.Field<string>("PHONE"),
                              TRANDATE = x.Field<DateTime>("TRANDATE"),
                              TYPE = x.Field<string>("TYPE"),
                              UPTO = x.Field<DateTime>("UPTO"),
                              AG = x.Field<decimal>("AG"),
                              BGT = x.Field<decimal>("BGT"),
                              CO = x.Field<decimal>("CO"),
                              DO = x.Field<decimal>("DO"),
                              FD = x.Field<decimal>("FD"),
                              GT = x.Field<decimal>("GT"),
                              JP = x.Field<decimal>("JP"),
                              LT = x.Field<decimal>("LT"),
                              PD = x.Field<decimal>("PD"),
                              SC = x.Field<decimal>("SC"),
                              SG = x.Field<decimal>("SG"),
                              SK = x.Field<decimal>("SK"),
                              SP = x.Field<decimal>("SP"),
                              TAMT = x.Field<decimal>("TAMT"),
                              WF = x.Field<decimal>("WF"),
                              LW = x.Field<decimal>("LW"),
                              ZW = x.Field<decimal>("ZW"),
                              PU = x.Field<decimal>("PU"),
                              PZ = x.Field<decimal>("PZ"),
                              PY = x.Field<decimal>("PY"),
                              AX = x.Field<decimal>("AX"),
                              IB = x.Field<decimal>("IB"),
                              IC = x.Field<decimal>("IC"),
                              ID = x.Field<decimal>("ID"),
                              AS = x.Field<decimal>("AS"),
                              AT = x.Field<decimal>("AT"),
                              MK = x.Field<decimal>("MK"),
                              PX = x.Field<decimal>("PX"),
                              PK = x.Field<decimal>("PK")
                          }).ToList();

            return vChartList;
        }

        /// <summary>
        /// Copies just the settlement number and type strings from each row; both columns must
        /// exist.
        /// </summary>
        public List<modSettlementPick> FillSettlementPick(DataTable vDataTable)
        {

            List<modSettlementPick> LCL = new List<modSettlementPick>();
            LCL = vDataTable.Rows.Cast<DataRow>()
                .Select(x => new modSettlementPick
                {
                    sett_no = x.Field<string>("sett_no"),
                    sett_type = x.Field<string>("sett_type")

                }).ToList();

            return LCL;
        }
        /// <summary>
        /// Maps the same column set as FillMalPhodo into CuspaAgeingSC, with the same rule that
        /// value-typed columns must be non-null; no method in this class calls it.
        /// </summary>
        public List<CuspaAgeingSC> FillCuspaAg(DataTable vDataTable)
        {
            List<CuspaAgeingSC> CA = new List<CuspaAgeingSC>();
            CA = vDataTable.Rows.Cast<DataRow>()
              .Select(x => new CuspaAgeingSC
              {
                  AGEING = x.Field<string>("AGEING"),
                  AGEINGNO = x.Field<int>("AGEINGNO"),
                  AGEINGNONEW = x.Field<int>("AGEINGNONEW"),
                  AMOUNT = x.Field<decimal>("AMOUNT"),
                  CLCODE = x.Field<string>("CLCODE"),
                  CLNAME = x.Field<string>("CLNAME"),
                  ISNAMETEXTCODE = x.Field<bool>("ISNAMETEXTCODE"),
                  OPENDAYS = x.Field<int>("OPENDAYS"),
                  PHONE = x.Field<string>("PHONE"),
                  TRANDATE = x.Field<DateTime>("TRANDATE"),
                  TYPE = x.Field<string>("TYPE"),
                  UPTO = x.Field<DateTime>("UPTO"),
                  AG = x.Field<decimal>("AG"),
                  BGT = x.Field<decimal>("BGT"),
                  CO = x.Field<decimal>("CO"),
                  DO = x.Field<decimal>("DO"),
                  FD = x.Field<decimal>("FD"),
                  GT = x.Field<decimal>("GT"),
                  JP = x.Field<decimal>("JP"),
                  LT = x.Field<decimal>("LT"),
                  PD = x.Field<decimal>("PD"),
                  SC = x.Field<decimal>("SC"),
                  SG = x.Field<decimal>("SG"),
                  SK = x.Field<decimal>("SK"),
                  SP = x.Field<decimal>("SP"),
                  TAMT = x.Field<decimal>("TAMT"),
                  WF = x.Field<decimal>("WF"),
                  AX = x.Field<decimal>("AX"),
                  LW = x.Field<decimal>("LW"),
                  ZW = x.Field<decimal>("ZW"),
                  PU = x.Field<decimal>("PU"),
                  PZ = x.Field<decimal>("PZ"),
                  PY = x.Field<decimal>("PY"),
                  IB = x.Field<decimal>("IB"),
                  IC = x.Field<decimal>("IC"),
                  ID = x.Field<decimal>("ID"),
                  AS = x.Field<decimal>("AS"),
                  AT = x.Field<decimal>("AT"),
                  MK = x.Field<decimal>("MK"),
                  PX = x.Field<decimal>("PX"),
                  PK = x.Field<decimal>("PK")
              }).ToList();
            return CA;
        }
        #endregion
    }
}
