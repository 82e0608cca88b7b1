/*
 * Holds login-time checks and helpers for bllService1: a concurrent-user limit against modUser,
 * licence expiry extraction, CSV export of a DataTable (single or chunked), an HTTP POST helper,
 * and KSASADAuth. KSASADAuth authenticates the current user against an external service set up
 * through KSASAD* settings. It builds JSON bodies by hand, posts them through SendHttpPost and
 * turns the replies into DataTables. It then either finishes an onboarding update chain or maps
 * the user to a modUser name and stamps the login time. modUser's cLoginTime is the shared state:
 * KSASADAuth sets it, EnforceLoginLimit counts it, and the limit check clears it on refusal.
 */
namespace BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Net;
    using System.Text;
    using DAL;
    using Model;
    using System.IO;

    #region bllService1
    public partial class bllService1 : BllDisposable
    {
        /// <summary>
        /// Does nothing unless LICENSEDUSERCNT is set. It counts other users with a login time set,
        /// treating 1-1-1970 as unset and skipping LOGDUSER and the current user. Example: with a
        /// limit of 5 and 6 such users, it counts this user's own stamped rows; fewer than 5 lets
        /// the login proceed, otherwise the login is refused.
        /// </summary>
        private void EnforceLoginLimit()
        {
            if (string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "LICENSEDUSERCNT"))) return;
            string cLoginSql = "SELECT COUNT(1) AS USRCNT FROM modUser WHERE MACHINEINVALID = 0 AND FNAME <> 'LOGDUSER' AND ISNULL(cLoginTime,'1-1-1970')<>'1-1-1970' AND FNAME <> '" +
                    CurrentUser.UserName?.Replace("'", "''") + "'";
            int licensedUserCount = 0;
            // A non-numeric setting leaves the limit at 0. Any other logged-in user then exceeds
            // it, and the own-row count can never be below 0, so the login is refused.
            int.TryParse(Convert.ToString(bllBase.WebConfigVal(CurrentUser, "LICENSEDUSERCNT")), out licensedUserCount);
            bllBase.WriteLog("LoginForm", cLoginSql, "Data", true, true);
            DataTable tminsttbl = new dalService1(CurrentUser).LDDataTable(CurrentUser.UserName, CurrentUser.Password, CurrentUser.DataString, cLoginSql);
            if (tminsttbl != null && tminsttbl.Rows.Count > 0 && !string.IsNullOrWhiteSpace(Convert.ToString(tminsttbl.Rows[0][0])))
            {
                if (Convert.ToInt32(tminsttbl.Rows[0][0]) > licensedUserCount)
                {
                    cLoginSql = "SELECT COUNT(1) as USRCNT FROM modUser WHERE FNAME = '" + CurrentUser.UserName?.Replace("'", "''") + "' AND  ISNULL(cLoginTime,'1-1-1970')<>'1-1-1970'";
                    DataTable trdusrtbl = new dalService1(CurrentUser).LDDataTable(CurrentUser.UserName, CurrentUser.Password, CurrentUser.DataString, cLoginSql);
                    if (trdusrtbl != null && trdusrtbl.Rows.Count > 0 && Convert.ToInt32(trdusrtbl.Rows[0]["USRCNT"]) < licensedUserCount)
                    {
                        return;
                    }
                    else
                    {
                        // Clears this user's login time and machine before throwing, so the
                        // refused attempt leaves no stamp behind.
                        LDDataTable("USP_LDsPRsUser", "USP_LDsPRsUser", CurrentUser.DataString, String.Format(@"UPDATE modUser SET cLoginTime = NULL, cLoginMac=NULL WHERE FNAME='{0}' AND YEAR(ISNULL(cLoginTime,'1-1-1970'))<>1970", CurrentUser.UserName?.Replace("'", "''")));
                        throw new Exception("More than License users(" + bllBase.WebConfigVal(CurrentUser, "LICENSEDUSERCNT") + ") logged in, Login Issue, PLease Log out and Log in Again");
                    }
                }            
            }
        }
        /// <summary>
        /// If CheckLic's result contains "@#^" and has at least three "~" segments, returns the
        /// third segment without "DATEEXP." up to the first "|". A result with "EXP:&lt;date&gt;"
        /// is parsed and returned as dd-MMM-yyyy. Anything else returns an empty string.
        /// </summary>
        public string getLicDate()
        {
            string tConfigFile = new bllUserConfig(this.CurrentUser).CheckLic();
            if (tConfigFile.Contains("@#^") && !(tConfigFile.Split('~').Length < 3))
            {
                return tConfigFile.Split('~')[2].Replace("DATEEXP.", "").Split('|')[0];
            }
            else if (tConfigFile.Contains("EXP:"))
            {
                string tlicdtStr = "";
                DateTime tlicdt = Convert.ToDateTime(tConfigFile.Replace("EXP:", ""));
                tlicdtStr = tlicdt.ToString("dd-MMM-yyyy").Split('|')[0];
                bllBase.WriteLog("getLicDate", "Service Value return old config (Hard Lock version) " + tlicdtStr, "Data", true, true);
                return tlicdtStr;
            }
            return "";
        }
        /// <summary>
        /// Overwrites the file with a comma-separated header row, then one line per row. DBNull
        /// gives an empty field, and values containing a comma are wrapped in double quotes.
        /// </summary>
        public void ToCSV(DataTable dtDataTable, string strFilePath)
        {
            StreamWriter sw = new StreamWriter(strFilePath, false);
            //headers    
            for (int i = 0; i < dtDataTable.Columns.Count; i++)
            {
                sw.Write(dtDataTable.Columns[i]);
                if (i < dtDataTable.Columns.Count - 1)
                {
                    sw.Write(",");
                }
            }
            sw.Write(sw.NewLine);
            foreach (DataRow dr in dtDataTable.Rows)
            {
                for (int i = 0; i < dtDataTable.Columns.Count; i++)
                {
                    if (!Convert.IsDBNull(dr[i]))
                    {
                        string value = dr[i].ToString();
                        if (value.Contains(','))
                        {
                            value = String.Format("\"{0}\"", value);
                            sw.Write(value);
                        }
                        else
                        {
                            sw.Write(dr[i].ToString());
                        }
                    }
                    if (i < dtDataTable.Columns.Count - 1)
                    {
                        sw.Write(",");
                    }
                }
                sw.Write(sw.NewLine);
            }
            sw.Close();
        }
        /// <summary>
        /// Reads dummytbl.xml from the download folder and writes CSV files of up to 1,000,000 rows
        /// into the Splittedcsv subfolder, each named by its starting row. Example: 2,500,000 rows
        /// give CsvFile_0, CsvFile_1000000 and CsvFile_2000000, the last holding 500,000 rows.
        /// </summary>
        private void ExportTableInChunks()
        {
            DataTable d = new DataTable();
            //read xml from dummy table 
            d.ReadXml(bllBase.getDownloadPath("", false) + @"\dummytbl.xml");
            int size = 1000000; // rows per csv file
            string fldr = bllBase.getDownloadPath("", false) + @"\Splittedcsv";
            for (int i = 0; i < d.Rows.Count; i += size)
            {
                DataTable dd = new DataTable();

                dd = d.AsEnumerable().Skip(i).Take(size).CopyToDataTable();
                ToCSV(dd, fldr + @"\CsvFile_" + i.ToString() + ".csv");
            }
        }       
        /// <summary>
        /// POSTs post_string as UTF-8 to urlpath + methodname and returns the response body.
        /// headermethodname "CheckDAE" selects the CIBILMETHODCHECKDAE action name; any other value
        /// selects CIBILMETHODGENERATEDAE. KSASADAuth parses whatever text comes back.
        /// </summary>
        private string SendHttpPost(string post_string, string methodname, string urlpath, string headermethodname = "")
        {
            try
            {
                // SecurityProtocol is process-wide, so this also applies to every later request in
                // the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // Create webrequest. 
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(urlpath + methodname);
                // An explicit proxy is used only when both server and port are configured, and the
                // port must parse as an integer. Otherwise the default proxy gets the default
                // credentials.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("HTTPPROXYSERVER")) && !string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("HTTPPROXYPORT")))
                {
                    webRequest.UseDefaultCredentials = true;
                    webRequest.Proxy = new WebProxy(bllBase.WebConfigDirectVal("HTTPPROXYSERVER"), Convert.ToInt32(bllBase.WebConfigDirectVal("HTTPPROXYPORT")));
                }
                else
                    webRequest.Proxy.Credentials = CredentialCache.DefaultCredentials;
                webRequest.ContentType = "text/xml; charset=\"utf-8\"";
                if (headermethodname == "CheckDAE")
                    webRequest.Headers.Add("SOAPAction", "http://tempuri.org/" + bllBase.WebConfigDirectVal("CIBILMETHODCHECKDAE"));
                else
                    webRequest.Headers.Add("SOAPAction", "http://tempuri.org/" + bllBase.WebConfigDirectVal("CIBILMETHODGENERATEDAE"));
                webRequest.Headers.Add("Cache-Control", "no-transform");

                bllBase.WriteLog("CibilHttpPost", urlpath + methodname + "|", "Data", true, true);
                bllBase.WriteLog("CibilHttpPost", "Request length " + (post_string ?? string.Empty).Length, "Data", true, true);
                var data = Encoding.UTF8.GetBytes(post_string);
                webRequest.Method = "POST";

                var stream = webRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();
                webRequest.KeepAlive = true;

                HttpWebResponse webresp = (HttpWebResponse)webRequest.GetResponse();
                var reader = new StreamReader(webresp.GetResponseStream(), System.Text.Encoding.UTF8);
                return reader.ReadToEnd().ToString();
            }
            catch (WebException e)
            {
                byte[] responseBytes = null;
                // HTTP error replies often carry a body. When present, it is returned as a normal
                // result, so callers must inspect the text rather than rely on an exception.
                if (e.Response != null)
                {
                    StreamReader reader = new StreamReader(e.Response.GetResponseStream(), System.Text.Encoding.UTF8);
                    using (var memstream = new MemoryStream())
                    {
                        reader.BaseStream.CopyTo(memstream);
                        responseBytes = memstream.ToArray();
                    }
                }
                if (responseBytes != null)
                {
                    bllBase.WriteLog("CibilHttpPost", "Cibil Return Message" + System.Text.Encoding.UTF8.GetString(responseBytes), "Data", true, true);
                    return System.Text.Encoding.UTF8.GetString(responseBytes);
                }
                bllBase.WriteLog("CibilHttpPost", "Cibil Return Error" + e.Message + "|" + e.StackTrace, "Data", true, true);
                // With no response at all, the message and stack are returned as text;
                // KSASADAuth's "error" check catches this because the text contains "Error".
                return @"Cibil Return Error" + e.Message + "|" + e.StackTrace;
            }
            catch (Exception ex)
            {
                bllBase.WriteLog("CibilHttpPost", ex.Message + "|" + ex.StackTrace, "Data", true, true);
                throw;
            }
        }

        /// <summary>
        /// lcADUsr stays empty unless the login path finds a matching modUser name. Any failure is
        /// logged and rethrown to the caller.
        /// </summary>
        public void KSASADAuth(out string lcADUsr, string OnBordUsr)
		{
            lcADUsr = string.Empty;
            try
			{
                // "SAMPLEPC" is the default computer ID; when cLoginComputer is set, its first
                // comma-separated part is used instead.
                string lComputerLoginID = "SAMPLEPC";
                if (!string.IsNullOrWhiteSpace(CurrentUser.cLoginComputer))
                {
                    lComputerLoginID = CurrentUser.cLoginComputer.Split(',')[0];
                }
                // Backslashes and double quotes in the user name and password are escaped so each
                // value stays inside its JSON string.
                string post_xml = @"{""ExcludedPersonLoginID"":""" + CurrentUser.UserName?.Replace("\\", "\\\\").Replace("\"", "\\\"") + @""",""Password"":""" + CurrentUser.Password?.Replace("\\", "\\\\").Replace("\"", "\\\"") + @""",""deviceId"":""" + bllBase.WebConfigDirectVal("KSASADAPPKEY") + @""",""ComputerLoginID"":""" + lComputerLoginID + @""",""appKey"":""""}";

                string Urlpath = bllBase.WebConfigDirectVal("KSASADSERVICEURL");
                string tResultVals = String.Empty;

                // When KSASADTOKENURL is set, a differently shaped body (appId with a nested Body)
                // is posted straight to that URL. Otherwise the first body goes to
                // /api/CheckADUserExists under KSASADSERVICEURL.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("KSASADTOKENURL")))
				{
                    post_xml = @"{""appId"":""" + bllBase.WebConfigDirectVal("KSASADAPPKEY") + @""",""Body"": {""appKey"":"""",""txnCoreelation"": """ +
                                CurrentUser.UserName?.Replace("\\", "\\\\").Replace("\"", "\\\"") + @""",""Password"": """ + CurrentUser.Password?.Replace("\\", "\\\\").Replace("\"", "\\\"") + @"""}}";

                    tResultVals = SendHttpPost(post_xml, "", bllBase.WebConfigDirectVal("KSASADTOKENURL"), "");
                }
                else
                    tResultVals = SendHttpPost(post_xml, "/api/CheckADUserExists", Urlpath, "");
                DataTable authdt = new bllPOAPayin(CurrentUser).JsonStringToDataTable(tResultVals);
                // Checked in order: any "error" in the reply throws the second column of the first
                // row. A non-empty table without "userdetails" throws that same column. An empty
                // reply or table throws "KSA SAD Service Down".
                if (tResultVals.ToLower().Contains("error"))
                    throw new Exception(Convert.ToString(authdt.Rows[0][1]));
                if (!tResultVals.ToLower().Contains("userdetails") && authdt != null && authdt.Rows.Count > 0)                
                    throw new Exception(Convert.ToString(authdt.Rows[0][1]));
                if (string.IsNullOrWhiteSpace(tResultVals) || authdt == null || authdt.Rows.Count == 0)
                    throw new Exception("KSA SAD Service Down");

                DataTable dtpr;
                // Onboarding path: calls CheckUser with the correlation value from the first reply
                // and saves that reply to DummyCRM\KSASADDTL.xml. It then calls UpdateUser to link
                // the service's person ID, with "KSASAD#" removed, to OnBordUsr. It returns
                // without touching modUser or lcADUsr.
                if (!string.IsNullOrWhiteSpace(OnBordUsr)) //if it is from on boarding user
                {
                    post_xml = @"{""appId"":""" + bllBase.WebConfigDirectVal("KSASADAPPKEY") + @""",""txnCoreelation"": """ +
                                authdt.Rows[0][1]?.ToString() + @""",""retryMode"": """ + bllBase.WebConfigDirectVal("KSASADRETRYDAYS") + @""",""appKey"":""""}";

                    tResultVals = SendHttpPost(post_xml, "/api/CheckUser", Urlpath, "");
                    if (tResultVals.ToLower().Contains("error"))
                    {
                        authdt = new bllPOAPayin(CurrentUser).JsonStringToDataTable(tResultVals);
                        throw new Exception(Convert.ToString(authdt.Rows[0][1]));
                    }
                    authdt = new bllPOAPayin(CurrentUser).JsonStringToDataTable(tResultVals);
                    XmlFileWriter.DataTableToXml(authdt, @"DummyCRM\KSASADDTL.xml", true);

                    post_xml = @"{""ExcludedPersonLoginID"":""" + Convert.ToString(authdt.Rows[0][0]).Replace("KSASAD#", "") +
                                @""",""ComputerLoginID"":""" + OnBordUsr + @""",""Password"":""" + bllBase.WebConfigDirectVal("KSASADAPPKEY") +
                                @""",""ADUser"":""" + CurrentUser.UserName + @""",""ADAuthProvider"":""ACTIVE"",""ComputerName"":""" + lComputerLoginID + @"""}";
                    bllBase.WriteLog("KSASADAuth", @"KSASADUPDATEUSERURL : " + OnBordUsr, "Data", true, true);
                    tResultVals = SendHttpPost(post_xml, "/api/UpdateUser", Urlpath, "");
                    bllBase.WriteLog("KSASADAuth", "KSASADUPDMTTN : " + tResultVals, "Data", true, true);
                    if (tResultVals.ToLower().Contains("error"))
                    {
                        authdt = new bllPOAPayin(CurrentUser).JsonStringToDataTable(tResultVals);
                        throw new Exception(Convert.ToString(authdt.Rows[0][1]));
                    }
                    return;
                }

                string KSASADSERVURL = "USP_LDsPRsUser";
                // KSASADSERVURL, when set, replaces the second LDDataTable argument.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("KSASADSERVURL"))) KSASADSERVURL = bllBase.WebConfigDirectVal("KSASADSERVURL");
                // Finds modUser names equal to the upper-cased user that logged in today with
                // ADGROUPTYPE 1 and that appear in that user's MODULENAME list or are the user
                // itself. Results are ordered by ADYN, then MODULEORDRESID descending.
                dtpr = LDDataTable("USP_LDsPRsUser", KSASADSERVURL, CurrentUser.DataString, @"DECLARE @FNAME VARCHAR(200) = '" + CurrentUser.UserName.ToUpper().Replace("'", "''") +
                                                                                    @"';
                                SELECT FNAME FROM modUser WHERE FNAME IN (SELECT FNAME FROM modUser WHERE UPPER(FNAME) = @FNAME
                                AND CONVERT(VARCHAR,CLOGINTIME,106) = CONVERT(VARCHAR,GETDATE(),106) 
                                AND ADGROUPTYPE = 1) AND FNAME IN(SELECT NN
                                FROM UFN_SPLIT((SELECT ISNULL((SELECT MODULENAME FROM modUser 
                                    WHERE FNAME = @FNAME),'DUMMMYSUER'),',')) 
                                    UNION ALL SELECT @FNAME)  
                                ORDER BY ADYN,MODULEORDRESID DESC");
                if (dtpr != null && dtpr.Rows.Count > 0)
                {
                    // The first match replaces CurrentUser.UserName; getFirmRights later connects
                    // with this name.
                    CurrentUser.UserName = Convert.ToString(dtpr.Rows[0][0]).Trim();
                    lcADUsr = CurrentUser.UserName;
                }

                // Stamps the login time and machine for the user, possibly renamed above; this is
                // the cLoginTime that EnforceLoginLimit counts.
                DataTable tminsttbl = LDDataTable("USP_LDsPRsUser", "USP_LDsPRsUser", CurrentUser.DataString, string.Format(@"UPDATE modUser SET cLoginTime = GETDATE(), cLoginMac='{1}' WHERE FNAME='{0}'", CurrentUser.UserName?.Replace("'", "''"), CurrentUser.cLoginComputer?.Replace("'", "''")));
            }
            catch (Exception ex)
            {
                bllBase.WriteLog("CibilHttpPost", ex.Message + "|" + ex.StackTrace, "Data", true, true);
                // throw ex starts a new stack trace, so only the log line above keeps the original
                // location.
                throw ex;
            }
        }
    }
    #endregion
}
