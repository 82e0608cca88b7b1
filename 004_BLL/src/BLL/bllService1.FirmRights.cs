/*
 * Builds the login payload for a firm. It first resolves the employee identity through whichever
 * directory login the configuration enables, then opens the database connection and reads the
 * server time and the current SQL user. It refreshes and checks the licence, loads the firm row
 * (falling back to the branch table), rewrites its FirmNumber from the licence result, and returns
 * the firm details compressed as a zip. Out parameters carry side results such as the disclaimer
 * stream, password-grace text, IP filter and OTP details. LD_KYCDatatable runs a caller-supplied
 * query, optionally on a KYC connection, and returns the rows as zipped XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Model;


namespace BLL
{
    public partial class bllService1 : BllDisposable
    {
        /// <summary>
        /// Every out parameter is assigned at the start, so all paths, including thrown ones, leave
        /// them defined. The method returns null when the connection succeeds but p_Error no longer
        /// starts with "LD", or when the firm query returns a null table.
        /// </summary>
        public clsZipFile getFirmRights(out string LoginDateTime, out clsZipFile clsDisclaimer, out bool OleClass, out string EmployeeID, out string Employeepass, out string HOLoginIpFilter, out string PassGrace, out List<ChargeLabelPair> tblOTPDet, ref string p_Error)
        {
            try
            {
                #region    Variables Initialisation
                // "LD-" is the success marker later tested with Substring(0, 2). The connect call
                // may rewrite it; on a failed connect, the text after the first three characters
                // becomes the exception message.
                p_Error = "LD-";
                PassGrace = string.Empty;
                OleClass = false;
                HOLoginIpFilter = EmployeeID = Employeepass = LoginDateTime = string.Empty;
                clsDisclaimer = new clsZipFile();
                tblOTPDet = new List<ChargeLabelPair>();
                string ltStaffID = string.Empty;
                #endregion

                bllBase.WriteLog("getFirmRights", "Starts", "OTP_TOKEN", true, true);

                #region   To Fetch the Details from Active Directory
                // LDAP is used only when LDADLogin is "True", "On" or "Yes" and both ADServer and
                // ADPath are set. Otherwise the KSASAD service is tried when KSASADLogin or
                // ActiveLogin has a value. With neither, EmployeeID stays empty.
                if (
                        (
                            bllBase.WebConfigDirectVal("LDADLogin") == "True"
                            || bllBase.WebConfigDirectVal("LDADLogin") == "On"
                            || bllBase.WebConfigDirectVal("LDADLogin") == "Yes"
                        )
                    && (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("ADServer")) && !string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("ADPath"))))
                    LdapIsAuthenticated(out EmployeeID, out Employeepass, out tblOTPDet);
                else if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("KSASADLogin")) || !string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("ActiveLogin")))
                {
                    // An empty second argument takes KSASADAuth's login path, which may replace
                    // CurrentUser.UserName with a matched modUser name before the connection below
                    // uses it.
                    KSASADAuth(out ltStaffID, "");
                    if (!string.IsNullOrWhiteSpace(ltStaffID))
                        EmployeeID = ltStaffID;
                }
                #endregion   To Fetch the Details from Active Directory

                #region Variables
                string ltQuery = string.Empty;
                string ltUserID = string.Empty;
                DataTable ltDt = new DataTable();
                #endregion

                if (new DAL.dalService1(CurrentUser).LD_Connect(CurrentUser.UserName, CurrentUser.Password, CurrentUser.DataString, ref p_Error, true))
                {
                    #region   if IP filter value is present in web config then we will pass the filter value to to LogIn Dialog to do  HO filter
                    if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("HOLOGINIPFILTER")))
                    {
                        HOLoginIpFilter = bllBase.WebConfigDirectVal("HOLOGINIPFILTER");
                        bllBase.WriteLog("HOLOGINIPFILTER : ", HOLoginIpFilter, "OTP_TOKEN", true, true);
                    }
                    #endregion


                    // This expects p_Error to still hold at least two characters after the connect
                    // call.
                    if (p_Error.Substring(0, 2) == "LD")
                    {

                        #region   To Fetch the Server DateTime to Display at MDi Page
                        // One round trip fetches both the server timestamp, used as the displayed
                        // login time and passed to GenerateLicKey, and the database user name,
                        // which is later handed to DecryptPolicyValue.
                        ltDt = new DAL.dalService1(CurrentUser).LDDataTable(CurrentUser.UserName, CurrentUser.Password, CurrentUser.DataString, "select cast(CURRENT_TIMESTAMP as nvarchar(100)) as servicedate, cast(current_user as nvarchar(100)) as userid");

                        LoginDateTime = ltDt.Rows[0]["servicedate"].ToString();

                        ltUserID = ltDt.Rows[0]["userid"].ToString();

                        // GenerateLicKey runs with the server time before CheckLic. CheckLic's
                        // result string is parsed below for the markers LoginValidDate,
                        // LoginExpired, RemoteAgent10 and LastLoggedInDate, and for a leading PG.
                        new bllUserConfig(CurrentUser).GenerateLicKey(LoginDateTime);
                        string LoginExpiry = "";
                        LoginExpiry = new bllUserConfig(CurrentUser).CheckLic();

                        bllBase.WriteLog("LoginExpiry: ", LoginExpiry, "OTP_TOKEN", true, true);
                        #endregion   To Fetch the Server DateTime to Display at MDi Page

                        #region   To Write Firm Details Into file
                        ltDt = new DataTable();
                        // Values go through SqlQuote before being placed inside the quoted
                        // literals.
                        ltQuery = "select * from tblFirm where LDUser='" + SqlQuote(CurrentUser.UserName) + "' and FinancialYear='" + SqlQuote(CurrentUser.FinancialYear) + "'";
                        ltDt = new DAL.dalService1(CurrentUser).LDDataTable(CurrentUser.UserName, CurrentUser.Password, CurrentUser.DataString, ltQuery);
                        if (ltDt != null)
                        {
                            // If the user has no tblFirm row for the financial year, the first
                            // tblbranch row of that year is used instead. If that is also empty,
                            // the login fails with an exception.
                            if (ltDt.Rows.Count == 0)
                            {
                                ltQuery = "select * from tblbranch where FinancialYear='" + SqlQuote(CurrentUser.FinancialYear) + "'";
                                ltDt = new DAL.dalService1(CurrentUser).LDDataTable(CurrentUser.UserName, CurrentUser.Password, CurrentUser.DataString, ltQuery);
                                if (ltDt == null || ltDt.Rows.Count == 0)
                                    throw new Exception("Either tblFirm or tblBranch Needs to have one row for this type of connection.");
                            }

                            // BranchID is always the literal "Branch". FirmNumber is read by
                            // column index 1, not by name, so the column order of whichever table
                            // was chosen matters.
                            CurrentUser.BranchID = "Branch";

                            CurrentUser.FirmNumber = ltDt.Rows[0][1].ToString();

                            DataTable ltPassDT = new evviLorClassLibrary(CurrentUser).LD_DataTable("exec LD_PasswordPolicy");

                            // PassGrace gets "PassPolicy <first cell>~" here. A later PG licence
                            // value replaces it entirely, and a decrypted policy value is appended
                            // after it.
                            if (ltPassDT != null && ltPassDT.Rows.Count > 0)
                                PassGrace = "PassPolicy " + Convert.ToString(ltPassDT.Rows[0][0]) + "~";


                            // This needs a FirmNumber of at least three characters. Only firm
                            // numbers starting with KYC, in any case, get a disclaimer stream.
                            if (CurrentUser.FirmNumber.Substring(0, 3).ToUpper() == "KYC")
                            {
                                clsDisclaimer.ZipStream = new evviLorClassLibrary(CurrentUser).getDisclaimer();
                            }
                            //Lock the User session upon  Another Login
                            DataTable ltOneSessionidt = new evviLorClassLibrary(CurrentUser).LD_DataTable("Select LDUSER From LDUSERINFO where Ltrim(rtrim(isnull(LDActive,'')))='" + SqlQuote(CurrentUser.UserName) + "' ");
                            // Any LDUSERINFO row whose trimmed LDActive equals this user name
                            // blocks the login, with an exception naming the active LDUSER.
                            if (ltOneSessionidt != null && ltOneSessionidt.Rows.Count > 0)
                            {
                                throw new Exception("Currently You Have Another Session , " + CurrentUser.UserName + " Active Id Is  " + ltOneSessionidt.Rows[0][0]?.ToString());
                            }
                            // ltTemp defaults to the row's own FirmNumber. With "LoginValidDate"
                            // present and no match from FindMatchingEntry, it becomes
                            // "ATLDV2EXPIRED"; with "LoginExpired", it becomes that marker
                            // directly. The marker word is then stripped from LoginExpiry.
                            string ltTemp = Convert.ToString(ltDt.Rows[0]["FirmNumber"]);
                            if (LoginExpiry.Contains("LoginValidDate"))
                            {
                                ltTemp = FindMatchingEntry(ltDt.Rows[0]["FirmNumber"].ToString());
                                if (string.IsNullOrWhiteSpace(ltTemp))
                                    ltTemp = "ATLDV2EXPIRED";
                                LoginExpiry = LoginExpiry.Replace("LoginValidDate", "");
                            }
                            else if (LoginExpiry.Contains("LoginExpired"))
                            {
                                ltTemp = "ATLDV2EXPIRED";
                                LoginExpiry = LoginExpiry.Replace("LoginExpired", "");
                            }
                            // Every row gets the same ltTemp. AcceptChanges then clears the rows'
                            // modified state before the table is serialized.
                            foreach (DataRow dr in ltDt.Rows)
                            {
                                dr["FirmNumber"] = ltTemp;
                            }
                            ltDt.AcceptChanges();
                            // Only "~RemoteAgent10" is removed, so the later RemoteAgent10 checks
                            // match only an occurrence not preceded by "~".
                            LoginExpiry = LoginExpiry.Replace("~RemoteAgent10", "");
                            // The value is taken from the text after "PG", up to the first "~" and
                            // then up to the first "|". Example: "PG30~x|y" gives PassGrace "30".
                            if (!string.IsNullOrWhiteSpace(LoginExpiry) && LoginExpiry.Length > 0 && LoginExpiry.Substring(0, 2) == "PG")
                                PassGrace = LoginExpiry.Substring(2).Split('~')[0].Split('|')[0];
                            // The database user name fetched earlier is the input; a non-empty
                            // result is appended to PassGrace.
                            string ltOmitTokenStatus = DecryptPolicyValue(ltUserID);
                            if (!string.IsNullOrWhiteSpace(ltOmitTokenStatus))
                                PassGrace = PassGrace + ltOmitTokenStatus;
                            #endregion

                            #region   To Write Firm Related Data and Securities ID into an XML format
                            // Writes the table with its schema under a fresh GUID file name in the
                            // download folder.
                            ltDt.TableName = "DataSet";
                            string lsGuidName = Guid.NewGuid().ToString();
                            String lsAddressTypesPath = bllBase.getDownloadPath("", false);
                            ltDt.WriteXml(lsAddressTypesPath + lsGuidName + ".xml", XmlWriteMode.WriteSchema);

                            // Items at index [0] are written below, so GetFirmDet must return at
                            // least one item.
                            List<ChargeLabelPair> pblldResults = new evviLorClassLibrary(CurrentUser).GetFirmDet(ltDt);
                            if (LoginExpiry.Contains("RemoteAgent10") && LoginExpiry.Split('~').Length > 1)
                            {
                                // Str7 takes the second "~" segment, with RemoteAgent10 removed,
                                // up to the first "|".
                                pblldResults[0].Str7 = LoginExpiry.Split('~')[1].Replace("RemoteAgent10", "").Split('|')[0];
                            }
                            if (LoginExpiry.Contains("LoginValidDate") && !LoginExpiry.Contains("RemoteAgent10"))
                            {
                                // Otherwise the remaining LoginValidDate text is parsed as a date
                                // and sent as yyyy-MM-dd.
                                pblldResults[0].Str7 = Convert.ToDateTime(LoginExpiry.Replace("LoginValidDate", "")).ToString("yyyy-MM-dd");
                            }
                            if (LoginExpiry.Contains("LastLoggedInDate") && LoginExpiry.Split('|').Length > 1)
                            {
                                // Str10 and Str11 take the second and third "|" segments of the
                                // licence text.
                                pblldResults[0].Str10 = LoginExpiry.Split('|')[1];
                                pblldResults[0].Str11 = LoginExpiry.Split('|')[2];
                            }


                            // Str8 and Str9 are "True" only when their setting is exactly "True";
                            // any other value, including "true", gives "False".
                            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "dalLDMobileCompatibility")) && Convert.ToString(bllBase.WebConfigVal(CurrentUser, "dalLDMobileCompatibility")) == "True")
                                pblldResults[0].Str8 = "True";
                            else
                                pblldResults[0].Str8 = "False";

                            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "LDModuleHOBRANCH")) && Convert.ToString(bllBase.WebConfigVal(CurrentUser, "LDModuleHOBRANCH")) == "True")
                                pblldResults[0].Str9 = "True";
                            else
                                pblldResults[0].Str9 = "False";

                            // Str12 passes the download folder path to the caller.
                            pblldResults[0].Str12 = bllBase.getDownloadPath("", false);

                            // When SendOTPToUser is "True", the OTP is sent here and its details
                            // replace the empty tblOTPDet list.
                            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "SendOTPToUser")) && bllBase.WebConfigVal(CurrentUser, "SendOTPToUser") == "True")
                            {
                                tblOTPDet = new bllSMS(CurrentUser).SendOTP();
                            }
                            // Only the name and stream of the compressed result are copied into
                            // the returned object.
                            clsZipFile lsc_ZIP = Compressor.Execute(pblldResults, true, false, "");

                            clsZipFile clsp_FileStream = new clsZipFile()
                            {
                                ZipName = lsc_ZIP.ZipName,
                                ZipStream = lsc_ZIP.ZipStream
                            };

                            return clsp_FileStream;
                            #endregion   To Write Firm Related Data and Securities ID into an XML format
                        }
                    }

                }
                else if (p_Error != "" && p_Error.Length > 3)
                {
                    throw new Exception(p_Error.Substring(3));
                }
                return null;
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace, then throws a new exception carrying only the
                // message. Callers therefore see neither the original type nor its stack.
                bllBase.WriteLog("OTP_TOKEN", ex.Message + "|" + ex.StackTrace, "OTP_TOKEN", true, true);

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Doubles single quotes so a value fits inside a quoted SQL literal; null becomes an empty
        /// string. Example: a'b becomes a''b.
        /// </summary>
        private static string SqlQuote(string p_Value)
        {
            return (p_Value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Reads the setupnew config value, decodes its bytes as UTF-8 and passes it, with a
        /// parameter table and p_Encrypt, to Apex_Decrypt. It returns the decrypted text unless
        /// that text starts with "~~". No row, an exception or a "~~" result all give an empty
        /// string, and exceptions are only logged.
        /// </summary>
        private string DecryptPolicyValue(string p_Encrypt)
        {
            string lsSql = @"If Exists(Select Top 1 * From tblConfigkeys (nolock) Where ConfigKey = 'setupnew')
                            Begin 
                                Select Top 1 ConfigValue From tblConfigkeys (nolock) Where ConfigKey = 'setupnew'
                            End";
            try
            {
                DataTable lt_DT = new DAL.dalLDClassLibrary(CurrentUser).LD_DataTable(lsSql, true);
                if (lt_DT != null && lt_DT.Rows.Count > 0)
                {
                    // The cast expects ConfigValue to come back as a byte array.
                    string ltStringValue = Encoding.UTF8.GetString((byte[])lt_DT.Rows[0][0]);
                    // The table read from tallylocal is passed to Apex_Decrypt unchanged.
                    DataTable ltDTpara = new DAL.dalLDClassLibrary(CurrentUser).LD_DataTable("select Tvalue from tallylocal (nolock) where tname='ACDOWN-R0D&ECRYEA'", true);
                    string ltDecrypted = new DAL.LDMobilePolicy().Apex_Decrypt(ltStringValue, ltDTpara, p_Encrypt);
                    // A result shorter than two characters makes Substring throw; the catch below
                    // then logs it and the method returns an empty string.
                    if (ltDecrypted.Substring(0, 2) != "~~")
                        return ltDecrypted;
                }
            }
            catch (Exception ex)
            {
                bllBase.WriteLog("DecryptPolicyValue", ex.Message + "|" + ex.StackTrace, "OTP_TOKEN", true, true);
            }

            return "";
        }

        /// <summary>
        /// Splits p_Value on "~" into the matcher's Values. It takes the first of the fixed 21
        /// label/value pairs that MatchesStr2 accepts and returns "ENTRY_MATCHED" on a hit.
        /// Otherwise it returns an empty string, which getFirmRights turns into the expired marker.
        /// </summary>
        private string FindMatchingEntry(string p_Value)
        {
            EntryMatcher ltMatcher = new EntryMatcher();
            ltMatcher.Values = p_Value.Split(new string[] { "~" }, StringSplitOptions.None);
            List<ChargeLabelPair> ltEntries = new List<ChargeLabelPair>();
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY01_LABEL", Str2 = "ENTRY01_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY02_LABEL", Str2 = "ENTRY02_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY03_LABEL", Str2 = "ENTRY03_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY04_LABEL", Str2 = "ENTRY04_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY05_LABEL", Str2 = "ENTRY05_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY06_LABEL", Str2 = "ENTRY06_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY07_LABEL", Str2 = "ENTRY07_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY08_LABEL", Str2 = "ENTRY08_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY09_LABEL", Str2 = "ENTRY09_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY10_LABEL", Str2 = "ENTRY10_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY11_LABEL", Str2 = "ENTRY11_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY12_LABEL", Str2 = "ENTRY12_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY13_LABEL", Str2 = "ENTRY13_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY14_LABEL", Str2 = "ENTRY14_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY15_LABEL", Str2 = "ENTRY15_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY16_LABEL", Str2 = "ENTRY16_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY17_LABEL", Str2 = "ENTRY17_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY18_LABEL", Str2 = "ENTRY18_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY19_LABEL", Str2 = "ENTRY19_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY20_LABEL", Str2 = "ENTRY20_VALUE" });
            ltEntries.Add(new ChargeLabelPair() { Str1 = "ENTRY21_LABEL", Str2 = "ENTRY21_VALUE" });
            ChargeLabelPair ltMatch = ltEntries.Where(ltMatcher.MatchesStr2).FirstOrDefault();
            if (ltMatch != null)
                return "ENTRY_MATCHED";
            return "";
        }

        /// <summary>
        /// Runs p_SQL with the given credentials, switching to the KYCConstr connection string when
        /// that setting has a value. Non-empty results are written as XML under a GUID name and
        /// zipped by that name. Empty results set p_Error to "LDExecuted Data are empty!" and
        /// return null. Exceptions set p_Error and also return null instead of throwing.
        /// </summary>
        public clsZipFile LD_KYCDatatable(string p_SQL, string p_UserName, string p_Password, string p_Datastring, string tcFirmnumber, string tcFinancialyear, ref string p_Error)
        {
            DataTable lt_DT = new DataTable();

            try
            {
                //Maintaining Internal history.
                new DAL.dalLDClassLibrary(CurrentUser).OptionHistory("Mobile", "LD Executing DataTable", 2023, "parameters", "", "", 0, true, 1);

                p_Error = "LD-";

                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "KYCConstr")))
                {
                    p_Datastring = bllBase.WebConfigVal(CurrentUser, "KYCConstr");
                }

                lt_DT = new DAL.dalService1(CurrentUser).LDDataTable(p_UserName, p_Password, p_Datastring, p_SQL);

                bllBase.WriteLog("p_SQL : ", p_SQL, "OTP_TOKEN", true, true);

                string lsGuidName = Guid.NewGuid().ToString();
                if (lt_DT != null && lt_DT.Rows.Count > 0)
                {
                    lt_DT.TableName = "DataSet";
                    // Unlike getFirmRights, this writes the XML without the schema;
                    // Compressor.fnZipData locates the file by the GUID name only.
                    lt_DT.WriteXml(bllBase.getDownloadPath("", false) + lsGuidName + ".xml");
                    lt_DT = null;
                    return Compressor.fnZipData(lsGuidName);
                }

                p_Error = "LDExecuted Data are empty!";
                return null;
            }
            catch (Exception ex)
            {
                p_Error = "Exception: " + ex.Message;
                WriteToErrorLog(ex.Message, ex.StackTrace, "OTP_TOKEN", p_SQL, p_UserName);
                return null;
            }
        }
    }
}
