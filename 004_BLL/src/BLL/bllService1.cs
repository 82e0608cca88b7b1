/*
 * Acts as a business-layer service bound to one user. It mails per-client liquidation letters
 * built from a delimited spec string, reads an assembly's version, appends environment-rich error
 * log entries, forwards SQL to the data layer, and checks a user's credentials against a directory
 * and the database. SendLiquidationLetterMail filters an XML dataset, groups its rows by client
 * and hands each group to ProcessLiquidations and SendEmail. SendEmail reads the same spec string
 * for subject and body. LdapIsAuthenticated runs its queries through LDDataTable and the two
 * escape helpers. The state these methods share is CurrentUser, which LdapIsAuthenticated can
 * overwrite (UserName and Password).
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.ServiceModel.Channels;
using System.DirectoryServices;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.Configuration;
using System.Net.Configuration;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Principal;
using System.Data;
using System.ComponentModel;
using LDClassLibrary.Classes;


namespace BLL
{
    public partial class bllService1 : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and read by SendEmail's config lookup, LDDataTable and
        /// LdapIsAuthenticated; LdapIsAuthenticated also writes UserName and Password back into it,
        /// so later calls on the same instance see the mapped values.
        /// </summary>
        private Model.modUser CurrentUser { get; set; }
        DAL.dalLDClassLibrary dataAccess = null;

        /// <summary>
        /// Stores the caller's user object as given with no null check, so a null user only fails
        /// later, when a member dereferences CurrentUser.
        /// </summary>
        public bllService1(Model.modUser vCurrentUser)
        {
            this.CurrentUser = vCurrentUser;

        }



        #region "SendMail"

        /// <summary> 
        /// Send liquidation letter mail method
        /// </summary> 
        /// <param name="reportTypeName">string type input parameter </param>
        /// <param name="pResult">string type input parameter with out</param>
        /// /// <returns>returns string result </returns>
        /// <example>
        ///   SendLiquidationLetterMail("abc",ref "abc")
        /// </example> 
        public string SendLiquidationLetterMail(string reportTypeName, ref string pResult)
        {
            DataSet dsRes = new DataSet();
            pResult = string.Empty;
            // The spec string is split on Resource.strcolonDelimiter with empty fields kept, so
            // field positions stay fixed. Field 0 is the XML file, 3 the row filter template, 7
            // the serialized liquidation file and 9 the attachment name; SendEmail uses 5 and 6.
            // This split runs before the try, so a null reportTypeName throws to the caller
            // instead of coming back through pResult.
            string[] tab = reportTypeName.Split(new string[] { LDClassLibrary.Classes.Resource.strcolonDelimiter }, StringSplitOptions.None);
            try
            {
                // Both the XML data file and the serialized liquidation file are looked up in this
                // download folder.
                string filePath = bllBase.getDownloadPath();
                // Only the first table of the loaded dataset is used afterwards.
                System.Data.XmlReadMode xmlmode = dsRes.ReadXml(bllBase.PathCombine(filePath, tab[0]));
                // The chained replacements turn the template in field 3 into DataView RowFilter
                // syntax; each Replace runs on the output of the one before, so their order
                // matters.
                string view = tab[3].Replace(LDClassLibrary.Classes.Resource.strHashSix, LDClassLibrary.Classes.Resource.strqSIX);
                view = view.Replace(LDClassLibrary.Classes.Resource.strMappingPoints, LDClassLibrary.Classes.Resource.strColonTrueQuotes);
                view = view.Replace(LDClassLibrary.Classes.Resource.strClientCode, LDClassLibrary.Classes.Resource.strClientIdPrefix);
                view = view.Replace(LDClassLibrary.Classes.Resource.strApplicationNumber, LDClassLibrary.Classes.Resource.strTypeString);
                dsRes.Tables[0].DefaultView.RowFilter = view;
                // ToTable copies the filtered rows into a separate table, so the columns added and
                // the filters set below do not touch dsRes.
                DataTable dtRes = dsRes.Tables[0].DefaultView.ToTable();
                // The two added string columns start as DBNull in every copied row.
                DataColumn dc = dtRes.Columns.Add(LDClassLibrary.Classes.Resource.strResult, typeof(System.String));
                DataColumn dcRegMark = dtRes.Columns.Add(LDClassLibrary.Classes.Resource.strRRegMark, typeof(System.String));
                // Distinct pairs of client code and client email: a client that appears with two
                // different email values yields two pairs, so it is processed and mailed twice.
                DataTable dtDistinctCustomers = dtRes.DefaultView.ToTable(true, LDClassLibrary.Classes.Resource.strClientCode, LDClassLibrary.Classes.Resource.strClientEmailId);

                // Opened read-only with shared read access, so other readers of the same file are
                // not blocked while it is deserialized.
                FileStream fs = new FileStream(filePath + tab[7], FileMode.Open, FileAccess.Read, FileShare.Read);
                // The cast assumes the file holds a serialized List of Model.Liquidation; any
                // other content throws and is reported through pResult.
                System.Collections.Generic.List<Model.Liquidation> modLiquidation = (System.Collections.Generic.List<Model.Liquidation>)Serialization.Client.Deserialize(fs);
                fs.Dispose();
                fs.Close();

                foreach (DataRow drDistinctCustomers in dtDistinctCustomers.Rows)
                {
                    // Narrows the view to the rows of the current client; DefaultView.ToTable then
                    // hands ProcessLiquidations a copy of just those rows.
                    dtRes.DefaultView.RowFilter = LDClassLibrary.Classes.Resource.strclientcode + drDistinctCustomers[LDClassLibrary.Classes.Resource.strClientCode] + LDClassLibrary.Classes.Resource.strQquote;
                    ProcessLiquidations(dtRes.DefaultView.ToTable(), reportTypeName, modLiquidation);

                    // DefaultView[0] is the client's first matching row; if the filter matched
                    // nothing, the indexer throws, the catch ends the whole loop, and the error is
                    // returned. A blank recipient list in that row skips the mail for this client
                    // only.
                    if (dtRes.DefaultView[0][LDClassLibrary.Classes.Resource.strEmailIDsToSendEmailInLoop].ToString().Trim() != string.Empty)
                    {
                        // The attachment path is the download folder plus the client email, with
                        // every Resource.strcomma replaced by Resource.strunderscore, plus the PDF
                        // extension. The file must already exist there, because SendEmail opens it
                        // as an attachment.
                        string lcPdfFile = filePath + drDistinctCustomers[LDClassLibrary.Classes.Resource.strClientEmailId].ToString().Trim().Replace(Resource.strcomma, Resource.strunderscore) + Resource.strpdfExt;
                        string lcAttachmentName = tab[9];
                        // The first row supplies the recipients: the looped email list becomes To,
                        // the approved channel column CC and the connected email column BCC. An
                        // empty sender makes SendEmail fall back to the configured SMTP From. The
                        // full spec string is passed so SendEmail can read subject and body.
                        SendEmail(drDistinctCustomers[LDClassLibrary.Classes.Resource.strClientCode].ToString(), dtRes.DefaultView[0][LDClassLibrary.Classes.Resource.strEmailIDsToSendEmailInLoop].ToString(), dtRes.DefaultView[0][LDClassLibrary.Classes.Resource.strApprovedChannel].ToString(), dtRes.DefaultView[0][LDClassLibrary.Classes.Resource.strConnectedEmail].ToString(), reportTypeName, lcPdfFile, string.Empty);
                    }
                    // Clearing the filter leaves the view unfiltered once the loop ends.
                    dtRes.DefaultView.RowFilter = "";
                }
                // The success text is returned even if some mails failed, because SendEmail logs
                // its own exceptions and does not rethrow them.
                pResult = LDClassLibrary.Classes.Resource.strSuccessfullyMailSent;
                return pResult;
            }
            catch (Exception ex)
            {
                // Any failure inside the try ends processing; the return value and pResult always
                // carry the same text.
                pResult = Resource.strErrorOccurredWhileProcessing + ex.Message;
                return pResult;
            }
        }

        /// <summary> 
        /// Process liquidations method
        /// </summary> 
        /// <param name="dtRes">DataTable type input parameter </param>
        /// <param name="personalizedTables">string type input parameter </param>
        /// <param name="modLiquidation">Liquidation type input parameter </param>
        /// <example>
        ///   ProcessLiquidations(dtRes, "abc\abc", modLiquidation)
        /// </example> 
        private void ProcessLiquidations(DataTable dtRes, string personalizedTables, System.Collections.Generic.List<Model.Liquidation> modLiquidation)
        {
            
        }

        /// <summary> 
        /// Send email method
        /// </summary> 
        /// <param name="code">string type input parameter </param>
        /// <param name="to">string type input parameter </param>
        /// <param name="cc">string type input parameter </param>
        /// <param name="bcc">string type input parameter </param>
        /// <param name="reportTypeName">string type input parameter </param>
        /// <param name="lcPdfFile">string type input parameter </param>
        /// <param name="from">string type input parameter </param>
        /// <example>
        ///   SendEmail("abc","abc","abc","abc","abc\abc","abc\abc","abc");
        /// </example> 
        private void SendEmail(string code, string to, string cc, string bcc, string reportTypeName, string lcPdfFile, string from)
        {
            try
            {
                // The web configuration rooted at the application base folder is reopened on every
                // call, so SMTP changes are picked up without a restart.
                System.Configuration.Configuration rootWebConfig = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(AppDomain.CurrentDomain.BaseDirectory);
                // The cast takes the first section of the first group under the mail settings
                // group; a config laid out differently throws here, and that error is logged by
                // the catch below.
                System.Net.Configuration.SmtpSection smtpSection = (System.Net.Configuration.SmtpSection)rootWebConfig.GetSectionGroup(Resource.strmailSettings).SectionGroups[0].Sections[0];
                System.Net.Mail.MailMessage mailMessage = new System.Net.Mail.MailMessage();

                // Same field layout as in SendLiquidationLetterMail; only fields 5 (subject) and 6
                // (body) are read here.
                string[] tab = reportTypeName.Split(new string[] { LDClassLibrary.Classes.Resource.strcolonDelimiter }, StringSplitOptions.None);
                string display_Name = string.Empty;
                // A blank or whitespace-only sender falls back to the From address in the SMTP
                // section.
                if (from.Trim() == string.Empty)
                {
                    display_Name = smtpSection.From;
                }
                else
                {
                    display_Name = from.Trim();
                }

                string mailTo = to.Trim();
                string mailCC = cc.Trim();
                string mailBCC = bcc.Trim();

                mailMessage.From = new System.Net.Mail.MailAddress(display_Name);
                // Unlike CC and BCC, To entries are not checked for blanks, so an empty piece (for
                // example from a trailing separator) makes MailAddress throw and no mail is sent
                // for this client.
                string[] mailt = mailTo.Split(new string[] { Resource.strcomma }, StringSplitOptions.None);
                for (int i = 0; i < mailt.Length; i++)
                    mailMessage.To.Add(new System.Net.Mail.MailAddress(mailt[i].ToString()));

                string[] mailcc = mailCC.Split(new string[] { Resource.strcomma }, StringSplitOptions.None);
                // Blank pieces are skipped, so an empty CC string adds no addresses.
                for (int i = 0; i < mailcc.Length; i++)
                    if (mailcc[i].ToString().Trim() != "")
                        mailMessage.CC.Add(new System.Net.Mail.MailAddress(mailcc[i].ToString()));

                string[] mailbcc = mailBCC.Split(new string[] { Resource.strcomma }, StringSplitOptions.None);
                for (int i = 0; i < mailbcc.Length; i++)
                    if (mailbcc[i].ToString().Trim() != "")
                        mailMessage.Bcc.Add(new System.Net.Mail.MailAddress(mailbcc[i].ToString()));

                // Extra BCC addresses come from configuration resolved for CurrentUser and are
                // added after the caller's BCC list; an unset value adds none.
                string ldBccEmailId = bllBase.WebConfigVal(CurrentUser, LDClassLibrary.Classes.Resource.strAppSettingstblMailBeeBccId);
                if (!string.IsNullOrWhiteSpace(ldBccEmailId))
                {
                    string[] ldBccEmailIds = ldBccEmailId.Split(new string[] { Resource.strcomma }, StringSplitOptions.None);
                    for (int i = 0; i < ldBccEmailIds.Length; i++)
                        if (ldBccEmailIds[i].ToString().Trim() != "")
                            mailMessage.Bcc.Add(new System.Net.Mail.MailAddress(ldBccEmailIds[i].ToString()));
                }

                mailMessage.Subject = tab[5];
                mailMessage.Body = tab[6];
                mailMessage.IsBodyHtml = false;
                // Creating the attachment opens the file, so a missing PDF throws before anything
                // is sent.
                mailMessage.Attachments.Add(new System.Net.Mail.Attachment(lcPdfFile));

                // Host and port come from the config section, SSL is off, and no credentials are
                // set here; Send blocks until the server accepts or rejects the message.
                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                smtp.Host = smtpSection.Network.Host;
                smtp.Port = smtpSection.Network.Port;
                smtp.EnableSsl = false;
                smtp.Send(mailMessage);
                smtp.Dispose(); smtp = null;
                mailMessage.Dispose(); mailMessage = null;
            }
            catch (Exception ex)
            {
                // The log entry includes the PDF path, which names the client whose mail failed.
                bllBase.WriteLog(Resource.strError, Resource.strErrorOccurredWhileSendingMail + ex.Message + Resource.strErrorFileName + lcPdfFile);
            }
        }

        /// <summary> 
        /// Send email async callback method
        /// </summary> 
        /// <param name="sender">object type input parameter </param>
        /// <param name="e">AsyncCompletedEventArgs type input parameter </param>
        private void LogMailSendCompleted(Object sender, AsyncCompletedEventArgs e)
        {
            // The handler signature matches an asynchronous send-completed event; each event
            // appends one line to a text log in the download folder.
            string path = bllBase.getDownloadPath();
            string FileName = Resource.strZalraNixMailLogTxt;
            StreamWriter sw;
            try
            {
                if (!Directory.Exists(path))
                {
                    // The folder is created on first use so the append below does not fail on a
                    // fresh install.
                    Directory.CreateDirectory(path);
                }
                // The true argument opens the file in append mode, so earlier entries are kept.
                sw = new StreamWriter(path + FileName, true);

                if (e.Cancelled)
                {
                    // DateTime.Today carries only the date, so every entry's time shows midnight;
                    // a null UserState leaves the recipient part empty.
                    sw.WriteLine(DateTime.Today.ToString() + Resource.strMailCancelTo + e.UserState?.ToString());
                }
                else if (!e.Cancelled)
                {
                    sw.WriteLine(DateTime.Today.ToString() + Resource.strMailSentTo + e.UserState?.ToString());
                }

                // Exceptions from creating or writing the log are swallowed, so logging never
                // reaches the mail caller.
                sw.Close();
            }
            catch (Exception)
            {

            }
        }

        #endregion

        /// <summary> 
        /// Getting version as a string.
        /// </summary> 
        /// <param name="lcOut">string type input parameter with out</param>
        /// <returns>returns string result</returns> 
        /// <example>
        ///   string str = GetVersion(out lcOut);
        /// </example> 
        public string GetVersion(out string lcOut)
        {
            try
            {
                // lcOut is always empty on success; on failure the method throws, so callers never
                // read it.
                lcOut = string.Empty;
                // Loads the named DLL from the application base folder by path and reads the
                // version in its assembly name, returned in the four-part
                // major.minor.build.revision form.
                System.Reflection.Assembly assem = System.Reflection.Assembly.LoadFrom(AppDomain.CurrentDomain.BaseDirectory + LDClassLibrary.Classes.Resource.strDllNameToCopyf);
                Version ver = assem.GetName().Version;
                return ver.ToString();
            }
            catch (Exception ex)
            {
                string str = Resource.strErrorOccurredWhileReadingDllVersion + ex.Message + Resource.strFaultExeption + System.Reflection.MethodBase.GetCurrentMethod().Name;
                bllBase.WriteLog(Resource.strTestLdBll, ex.Message + Resource.strDllNotFoundToRead);
                // A FaultException carries only the original message, so a WCF client gets a fault
                // rather than a generic server error.
                throw new System.ServiceModel.FaultException(ex.Message);
            }
        }

        /// <summary> 
        /// Write to error log 
        /// </summary> 
        /// <param name="tcMessage">string type input parameter </param>
        /// <param name="tcStkTrace">string type input parameter </param>
        /// <param name="tcTitle">string type input parameter </param>
        /// <param name="tcFirmnumber">string type input parameter </param>
        /// <param name="tcClientcode">string type input parameter </param>
        /// <example>
        ///   WriteToErrorLog("abc","abc","abc","abc","abc");
        /// </example> 
        public static void WriteToErrorLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcClientcode)
        {
            // Both are declared outside the try so the catch can close whichever of them was
            // opened.
            System.IO.FileStream TxtTxt = null;
            System.IO.StreamWriter SwrTxt = null;


            try
            {
                string vcFilepath = AppDomain.CurrentDomain.BaseDirectory.ToString();
                // The user settings folder is created under the base folder if missing.
                if (!System.IO.Directory.Exists(vcFilepath + Resource.strUserSettings))
                {
                    System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(vcFilepath + Resource.strUserSettings);
                }
                // Opening with OpenOrCreate and closing at once makes sure the log file exists
                // before the append below.
                System.IO.FileStream tempfs = new System.IO.FileStream(vcFilepath + Resource.strErrorLoglf, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
                System.IO.StreamWriter tempsw = new System.IO.StreamWriter(tempfs);
                tempsw.Close();
                tempfs.Close();


                // An environment snapshot is taken so every entry records where and under which
                // account the error happened.
                string MachineName = Environment.MachineName;
                int ProcessorCounts = Environment.ProcessorCount;
                string OSVersion = Environment.OSVersion.ToString();
                long WorkingSet = Environment.WorkingSet;

                bool ShutdownStarted = Environment.HasShutdownStarted;
                string UserName = Environment.UserName;

                TxtTxt = new System.IO.FileStream(vcFilepath + Resource.strErrorLoglf, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                SwrTxt = new System.IO.StreamWriter(TxtTxt);


                // Each entry starts with a delimiter line and ends with two empty lines, so
                // entries stay apart in a file that only grows.
                SwrTxt.WriteLine(Resource.strDelimitter);

                SwrTxt.WriteLine(Resource.strRClientCode +  tcClientcode);
                SwrTxt.WriteLine(Resource.strApplication + tcTitle);

                SwrTxt.WriteLine(Resource.strErrorMessage + tcMessage);
                SwrTxt.WriteLine(Resource.strStackTrace + tcStkTrace);

                SwrTxt.WriteLine(Resource.strMachineName + MachineName);
                SwrTxt.WriteLine(Resource.strProcessorsCount + ProcessorCounts.ToString());
                SwrTxt.WriteLine(Resource.strOSVersion + OSVersion);

                SwrTxt.WriteLine(Resource.strWorkingSet + WorkingSet.ToString());
                // The shutdown flag is written as one of two Resource status strings, not as a raw
                // boolean.
                SwrTxt.WriteLine(Resource.strShutdownStarted + (ShutdownStarted ? Resource.strStatusTrue : Resource.strStatusFalse));
                SwrTxt.WriteLine(Resource.strUserName + UserName);
                SwrTxt.WriteLine(Resource.strTime + System.DateTime.Now.ToString());


                SwrTxt.WriteLine("");
                SwrTxt.WriteLine("");
                SwrTxt.Close();
                TxtTxt.Close();

            }
            catch (Exception vcex)
            {
                int linenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(vcex.StackTrace, Resource.strErrorOccurringatLine))
                {
                    if (System.Text.RegularExpressions.Regex.Match(vcex.StackTrace, Resource.strErrorOccurringatLine).Index > 0)
                    {
                        linenumber = Convert.ToInt32(vcex.StackTrace.Substring(vcex.StackTrace.IndexOf(Resource.strErrorOccurringatLine, 0) + 6));
                    }
                }


                // The error is not rethrown; the catch only releases whichever handles are still
                // open.
                if (SwrTxt != null)
                {
                    SwrTxt.Close();
                }

                if (TxtTxt != null)
                {
                    TxtTxt.Close();
                }

            }

        }

        #region Execute Query

        /// <summary>
        /// A new data-access object is built for each call with the current user; credentials and
        /// SQL text are passed through unchanged.
        /// </summary>
        public DataTable LDDataTable(string Username, string Password, string DataString, string lcSqlstring)
        {
            return new DAL.dalService1(this.CurrentUser).LDDataTable(Username, Password, DataString, lcSqlstring);
        }

        #endregion


        public void LdapIsAuthenticated(out string EmployeeID, out string Employeepass, out List<Model.ChargeLabelPair> tblOTPDet)
        {
            string userName, password, Employeename;
            // All outputs are set before the try, so a path that returns early leaves them empty,
            // with an empty OTP list.
            EmployeeID = Employeepass = string.Empty;
              userName = CurrentUser.UserName;
            password = CurrentUser.Password;
            Employeename = string.Empty;
            tblOTPDet = new List<Model.ChargeLabelPair>();

            try
            {
                string ConnectionString = Resource.m_ConnectionString;
                // A non-blank configured connector replaces the default connection string.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal(LDClassLibrary.Classes.Resource.strPDSConnector)))
                    ConnectionString = bllBase.WebConfigDirectVal(LDClassLibrary.Classes.Resource.strPDSConnector);

                // The upper-cased user name has its quotes doubled before it is placed inside the
                // quoted SQL literal; the result Brdt decides below whether the directory step
                // runs.
                DataTable Brdt = LDDataTable(Resource.m_ConnectionString, ConnectionString, CurrentUser.DataString, Resource.strExec + EscapeSqlLiteral(userName.ToUpper()) + Resource.strWithQuote + Resource.strStringReplace);
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + Resource.strFileLogCAS, Resource.strExec + userName.ToUpper() + Resource.stburl + CurrentUser.DataString); 

                Brdt.TableName = Resource.strPDSBranch;
                // The lookup result is written to disk with its schema so it can be read back as a
                // typed table.
                Brdt.WriteXml(string.Format(Resource.strPath, bllBase.getDownloadPath()), System.Data.XmlWriteMode.WriteSchema);

                // The directory step runs when the lookup found rows or the auth mode setting is
                // T1 or T2; otherwise the method ends with empty outputs, except in mode T3, which
                // throws.
                if ((Brdt != null && Brdt.Rows.Count > 0) || bllBase.WebConfigDirectVal(Resource.strAppSettingstblLDAuth) == Resource.strT1 || bllBase.WebConfigDirectVal(Resource.strAppSettingstblLDAuth) == Resource.strT2)
                {
                    string SerchfieldEmployee = bllBase.WebConfigDirectVal(Resource.strAppSettingstblMailBeeSearchField);
                    string Url = bllBase.WebConfigDirectVal(Resource.strAppSettingstblMailBeeLDAPServicePath);
                    string Serch = string.Format(Resource.strSerchform, SerchfieldEmployee, userName);
                    System.IO.File.AppendAllText(bllBase.getDownloadPath() + Resource.strFileLogCAS, string.Format(Resource.strLDAPLoginUSERSearchPASSWORDPATH, userName, System.Text.Encoding.ASCII.GetBytes(password), Url, SerchfieldEmployee));

                    // The search string built from the configured field and the user name is used
                    // as the bind user name, with the user's password.
                    DirectoryEntry Ent = new DirectoryEntry(Url, Serch, password);
                    
                    // Reading NativeObject forces the bind, so wrong credentials or an unreachable
                    // server throw here; the outer catch turns that into a plain Exception.
                    object nativeObject = Ent.NativeObject;
                    if (bllBase.WebConfigDirectVal(Resource.strAppSettingstblLDAuth) == Resource.strT1 || bllBase.WebConfigDirectVal(Resource.strAppSettingstblLDAuth) == Resource.strT2)
                    {
                        if (nativeObject != null)
                        {
                            System.IO.File.AppendAllText(bllBase.getDownloadPath() + Resource.strFileLogCAS, Resource.strLDAPLogsIfelese);
                            // In modes T1 and T2 a successful bind is followed by an exec with the
                            // escaped user name and password; the outputs are then set to the
                            // credentials as entered.
                            DataTable Dt = LDDataTable(Resource.str_PDSApplicationLDAccess, Resource.str_PDSApplicationLDAccess, CurrentUser.DataString, Resource.strExec + EscapeSqlLiteral(userName) + Resource.strWithQuote + EscapeSqlLiteral(password) + Resource.strQquotee);

                            EmployeeID = userName;
                            Employeepass = password;
                            System.IO.File.AppendAllText(bllBase.getDownloadPath() + Resource.strFileLogCAS, Resource.strLDAPLogsIf);
                        }
                        else
                            throw new Exception(Resource.strNoSuchUser);
                    }
                    else
                    {
                        DirectorySearcher search = new DirectorySearcher(Ent);

                        // Escaping the user name keeps special characters from changing the
                        // structure of the search filter.
                        search.Filter = string.Format(Resource.strSAMACCOUNTNAME, EscapeLdapFilterValue(userName));

                        Int32 idxFilt = search.PropertiesToLoad.Add(Resource.strEmployeename);

                        // No directory match returns without an exception, leaving the outputs
                        // empty.
                        SearchResult rs = search.FindOne();

                        string EmployeeNametemp;
                        if (rs == null)
                            return;
                        // The first value of the name attribute is used, trimmed, with a
                        // configured fragment removed.
                        if (rs.Properties[Resource.strEmployeename] != null && rs.Properties[Resource.strEmployeename].Count > 0)
                            EmployeeNametemp = ((string)rs.Properties[Resource.strEmployeename][0]).Trim();
                        else
                            EmployeeNametemp = String.Empty;
                        if (!string.IsNullOrWhiteSpace(EmployeeNametemp))
                            EmployeeNametemp = EmployeeNametemp.Replace(Resource.strmemberOUequalstSA, "").Trim();
                        // A second attribute is added to the load list and the search is repeated
                        // so its value comes back too.
                        Int32 sizeLimit = search.PropertiesToLoad.Add(Resource.strSizeLimit);
                        rs = search.FindOne();
                        if (rs == null)
                            return;

                        if (rs.Properties[Resource.strSizeLimit] != null && rs.Properties[Resource.strSizeLimit].Count > 0)
                            EmployeeID = ((string)rs.Properties[Resource.strSizeLimit][0]).Trim();

                        // This branch is only reached when the mode is not T1 or T2, so the
                        // condition above held because Brdt had rows, and Rows[0] exists.
                        EmployeeID = Convert.ToString(Brdt.Rows[0][0]).Trim();
                        if (string.IsNullOrWhiteSpace(EmployeeID))
                        {
                            throw new Exception(Resource.strUserAthunticatedbutimpropermappinginDS);
                        }
                        // Length above 4 guarantees that Substring(0, 5) cannot throw.
                        if (EmployeeID.Length > 4 && (EmployeeID.Substring(0, 5) == Resource.stCNcommaOUequalsLBFS || EmployeeID.Substring(0, 5) == Resource.stCNcommaOUequalsLBFS))
                        {
                            Brdt = LDDataTable(Resource.str_PDSApplicationLDAccess, Resource.str_PDSApplicationLDAccess, CurrentUser.DataString, Resource.strEMPLOYEE_ID + EscapeSqlLiteral(EmployeeID) + Resource.strNoLock);

                            foreach (DataRow getstr in Brdt.Rows)
                            {
                                if (!string.IsNullOrWhiteSpace(getstr[0].ToString()))
                                {
                                    // Each non-blank first-column value overwrites both the output
                                    // and CurrentUser.Password, so the last non-blank row wins.
                                    Employeepass = CurrentUser.Password = getstr[0].ToString();
                                    System.IO.File.AppendAllText(bllBase.getDownloadPath() + Resource.strFileLogCAS, Resource.stwithre0);
                                }
                            }
                        }
                        else
                            LDDataTable(Resource.str_PDSApplicationLDAccess, Resource.str_PDSApplicationLDAccess, CurrentUser.DataString, Resource.strExec + EscapeSqlLiteral(EmployeeID) + Resource.strWithQuote + EscapeSqlLiteral(password) + Resource.strQquotee);
                        // Later calls, such as the OTP request below, see the mapped employee ID
                        // as the user name.
                        CurrentUser.UserName = EmployeeID;

                        // An OTP is requested only when the SMS setting is non-blank; otherwise
                        // tblOTPDet stays the empty list.
                        if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal(Resource.strSMSSendMsg)))
                        {
                            tblOTPDet = new bllSMS(this.CurrentUser).SendOTP();
                        }
                    }
                }
                else
                {
                    if (bllBase.WebConfigDirectVal(Resource.strAppSettingstblLDAuth) == Resource.strT3)
                        throw new Exception(Resource.stUserAthunticatedbutimpropermappinginDS);
                }

            }
            catch (Exception e)
            {
                // The stack trace is logged here because the rethrow below keeps only the message,
                // dropping the original exception type and stack.
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + Resource.strFileLogCAS, e.StackTrace.ToString() + Resource.strerrorlogin + e.Message);
                throw new Exception(e.Message);
            }
        }

        /// <summary> 
        /// Doubles single quotes so a value can stand inside a quoted SQL literal
        /// </summary> 
        /// <param name="value">string type input parameter </param>
        /// <returns>returns string result</returns> 
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles every single quote, so O'Brien becomes O''Brien; null stays null, and
            // concatenating null yields an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary> 
        /// Escapes the characters that have a special meaning inside an LDAP search filter value
        /// </summary> 
        /// <param name="value">string type input parameter </param>
        /// <returns>returns string result</returns> 
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
                return null;
            // Each character is handled on its own, so a backslash added by one escape is never
            // escaped again; a*(b) becomes a\2a\28b\29.
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    // All other characters, including non-ASCII ones, are copied unchanged.
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
