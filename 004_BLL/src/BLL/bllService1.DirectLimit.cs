/*
 * Sets a client's limit on a remote service and checks request tokens for report access.
 * SetDirectLimit makes two POST calls in sequence: it logs in with credentials decrypted from
 * configuration to obtain a token, then, only if a token came back, posts the client code and
 * amount with that token in the Authorization header, and returns the outcome as a message string.
 * VerifyRequestToken uses FindRequestToken, which reads through GetRequestTokenTable, to load the
 * stored token for the caller's report name, firm, client and software type. It compares that
 * token with the supplied one and deletes the stored row when they match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Model;
using System.Net;
using System.IO;
using DAL;
using System.IO.Pipes;
using Microsoft.VisualBasic.CompilerServices;



using System.Diagnostics;
using Model.Encryption;

namespace BLL
{
    public partial class bllService1 : BllDisposable
    {
        /// <summary>
        /// Returns an empty string when the limit was accepted, or when no login token was obtained
        /// and the second call was skipped. On a failed status it returns "Limit Set Failed : "
        /// plus the status. On an HTTP error with a body it returns that body unchanged, otherwise
        /// a fixed or exception-based message.
        /// </summary>
        public string SetDirectLimit(string tcClientcode, double tnAmount)
        {
            string lcBody = "";
            string lcToken = "";
            string lcContent = "";
            string lcErrorMsg = "";

            // The user id and password are held encrypted in configuration, while the login URL is
            // used as it stands.
            string lcUserId = bllBase.WebConfigVal(null, "BGSUSERID");
            string lcPassword = bllBase.WebConfigVal(null, "BGSPASS");
            string lcPayOutURL = bllBase.WebConfigVal(null, "BGSAPP_URL");

            try
            {

                bllBase.WriteLog("SetDirectLimit", "" + lcUserId, true, true);         //Bgs userId 
                bllBase.WriteLog("SetDirectLimit", "" + "****", true, true);       //Bgs Password

                // Decryption comes after the first pair of log lines, so the log shows the user id
                // both before and after decryption, and the password only as a mask.
                lcUserId = Model.Encryption.EncryptionAlgorithm.Decrypt<System.Security.Cryptography.AesManaged>(lcUserId);
                lcPassword = Model.Encryption.EncryptionAlgorithm.Decrypt<System.Security.Cryptography.AesManaged>(lcPassword);

                bllBase.WriteLog("SetDirectLimit", "" + lcUserId, true, true);         //Bgs userId 
                bllBase.WriteLog("SetDirectLimit", "" + "****", true, true);       //Bgs Password


                // Enables TLS 1.0, 1.1 and 1.2 for the whole process through the static
                // ServicePointManager before either request is created.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;


                HttpWebRequest lcRequest = (HttpWebRequest)WebRequest.Create(lcPayOutURL);
                lcRequest.Proxy.Credentials = CredentialCache.DefaultCredentials;
                lcRequest.ContentType = "text/json";

                // The JSON is built by string concatenation, so a quote or backslash in the
                // decrypted credentials would end up in the body unescaped.
                lcBody = @"{
                         ""UserId"": """ + lcUserId + @""",
                         ""Password"": """ + lcPassword + @"""
                        }";

                bllBase.WriteLog("SetDirectLimit", "tcUrl :-" + lcPayOutURL + ".", true, true);
                bllBase.WriteLog("SetDirectLimit", "Request :->" + "UserId " + lcUserId, true, true);


                byte[] data = Encoding.UTF8.GetBytes(lcBody);

                lcRequest.Method = "POST";
                // The body has to be written and the stream closed before GetResponse is called,
                // because GetResponse sends the request.
                Stream dataStream = lcRequest.GetRequestStream();
                dataStream.Write(data, 0, data.Length);
                dataStream.Close();
                lcRequest.KeepAlive = true;
                DataTable lcDT = new DataTable();
                HttpWebResponse lcResponse = (HttpWebResponse)lcRequest.GetResponse();
                StreamReader lcReader = new StreamReader(lcResponse.GetResponseStream(), Encoding.UTF8);

                lcContent = lcReader.ReadToEnd().ToString();
                bllBase.WriteLog("SetDirectLimit", "Response :->" + lcContent, true, true);

                // The reply is turned into a DataTable, and only its first row is read. A missing
                // status, description or token column makes the DataRow indexer throw, which the
                // general catch reports.
                lcDT = new bllPOAPayin(CurrentUser).JsonStringToDataTable(lcContent);

                if (lcDT.Rows.Count > 0)
                {

                    // The decrypted user id must appear in the description at an index greater
                    // than zero. For example, "Login OK for U1" passes for user U1, but "U1 logged
                    // in" gives index 0 and yields no token.
                    if ((Convert.ToString(lcDT.Rows[0]["status"]).Trim().ToUpper() == "SUCCESS") && ((Convert.ToString(lcDT.Rows[0]["description"]).Trim().ToUpper().IndexOf(lcUserId.Trim().ToUpper())) > 0))
                    {
                        lcToken = Convert.ToString(lcDT.Rows[0]["token"]); 
                    }

                }



                // Without a token the limit request is never sent, and lcErrorMsg is still empty
                // when it is returned.
                if (string.IsNullOrWhiteSpace(lcToken) == false)
                {

                    lcPayOutURL = bllBase.WebConfigDirectVal("SetDirectLimitRequestURL");
                    lcRequest = (HttpWebRequest)WebRequest.Create(lcPayOutURL);
                    lcRequest.ContentType = "text/json";
                    // The token is sent as the raw Authorization value, without a scheme prefix.
                    lcRequest.Headers.Add("Authorization", lcToken);

                    // The limit goes as a JSON string made with Convert.ToString, which uses the
                    // current culture. For example, 1500.5 may become "1500.5" or "1500,5"
                    // depending on the culture.
                    lcBody = @"{ 
                         ""ClientCode"": """ + tcClientcode + @""", 
                         ""Limit"": """ + Convert.ToString(tnAmount) + @""" ";

                    lcBody += @"}";


                    bllBase.WriteLog("SetDirectLimit", "tcUrl :-" + lcPayOutURL + ".", true, true);
                    bllBase.WriteLog("SetDirectLimit", "Request :->" + lcBody, true, true);



                    data = Encoding.UTF8.GetBytes(lcBody);


                    lcRequest.Method = "POST";

                    dataStream = lcRequest.GetRequestStream();
                    dataStream.Write(data, 0, data.Length);
                    dataStream.Close();

                    lcRequest.KeepAlive = true;
                    lcResponse = (HttpWebResponse)lcRequest.GetResponse();
                    lcReader = new StreamReader(lcResponse.GetResponseStream(), Encoding.UTF8);

                    lcContent = lcReader.ReadToEnd().ToString();
                    lcDT = new bllPOAPayin(CurrentUser).JsonStringToDataTable(lcContent);

                    bllBase.WriteLog("SetDirectLimit", "Response :->" + lcContent, true, true);

                    // Only the first row's status decides the result, compared after trimming and
                    // upper-casing, so "success " also counts.
                    if (lcDT.Rows.Count > 0)
                    {
                        bllBase.WriteLog("SetDirectLimit", "(lcDT.Rows[0][status]).Trim().ToUpper() :->" + Convert.ToString(lcDT.Rows[0]["status"]).Trim().ToUpper(), true, true);



                        // Only a SUCCESS status leaves the message empty. Any other status is
                        // logged and returned as an error message.
                        if (Convert.ToString(lcDT.Rows[0]["status"]).Trim().ToUpper() == "SUCCESS")
                        {
                            lcErrorMsg = "";
                        }
                        else
                        {
                            bllBase.WriteLog("SetDirectLimit", "(lcDT.Rows[0][status]).Trim().ToUpper() :->" + Convert.ToString(lcDT.Rows[0]["status"]).Trim().ToUpper(), true, true);
                            lcErrorMsg = "Limit Set Failed : " + Convert.ToString(lcDT.Rows[0]["status"]).Trim();
                        }


                    }
                    else
                    {
                        // An empty table is only logged, so this path also returns an empty
                        // message.
                        bllBase.WriteLog("SetDirectLimit", "lcResult :->" + lcContent, true, true);
                    }




                }






            }
            catch (WebException web1)
            {
                // A WebException can carry the server's error response, for example on a 4xx or
                // 5xx status. Its body is copied out through a MemoryStream so it can be both
                // logged and returned.
                Byte[] lcResposneContent = null;
                if (web1.Response != null)
                {
                    StreamReader reader = new StreamReader(web1.Response.GetResponseStream(), Encoding.UTF8);
                    using (MemoryStream ms = new MemoryStream())
                    {
                        reader.BaseStream.CopyTo(ms);
                        lcResposneContent = ms.ToArray();
                    }
                }

                if (lcResposneContent != null)
                {
                    bllBase.WriteLog("SetDirectLimit", "web1 :->" + Encoding.UTF8.GetString(lcResposneContent), true, true);
                    // The remote error body becomes the method's return value, so callers receive
                    // the service's own text rather than a prefixed message.
                    return System.Text.Encoding.UTF8.GetString(lcResposneContent);
                }
                else
                {
                    bllBase.WriteLog("SetDirectLimit", "web1 :->" + web1.Message + " StackTrace :->" + web1.StackTrace, true, true);
                    // This message covers transport failures that have no response, such as a
                    // timeout or a refused connection.
                    lcErrorMsg = "Limit Set Request Not Found!!!";
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged with its stack trace and reported through the return
                // value, so the method does not rethrow.
                bllBase.WriteLog("SetDirectLimit", ex.Message + "." + ex.StackTrace, true, true);
                lcErrorMsg = "Exception Error : " + ex.Message;
            }

            return lcErrorMsg;

        }


        /// <summary>
        /// Looks up stored tokens by the five key fields of CurrentToken. CurrentToken must be
        /// non-null, which VerifyRequestToken checks before it calls in.
        /// </summary>
        private static DataTable GetRequestTokenTable(Model.modUser CurrentUser, Model.modReportToken CurrentToken)
        {
            DataTable dtTemp = new DataTable();

            dtTemp = new DAL.dalService1(CurrentUser).GetRequestToken(CurrentToken.cReportName,CurrentToken.cRequestToken,CurrentToken.cFirmNumber,CurrentToken.cClientCode,CurrentToken.cSoftwareType);

            return dtTemp;
        }

        /// <summary>
        /// Returns null when the lookup gives no rows. Otherwise it maps the first row's columns
        /// into a new modReportToken, whose cToken holds the stored token value.
        /// </summary>
        private static Model.modReportToken FindRequestToken(Model.modUser CurrentUser, Model.modReportToken CurrentToken)
        {
            Model.modReportToken ReportToken = null;

            DataTable dtTemp = GetRequestTokenTable(CurrentUser, CurrentToken);

            // A null table and an empty table are both treated as no stored token.
            if (dtTemp != null && dtTemp.Rows.Count > 0)
            {
                ReportToken = new Model.modReportToken();

                ReportToken.cSoftwareType = Convert.ToString(dtTemp.Rows[0]["cSoftwareType"]);
                ReportToken.cClientCode = Convert.ToString(dtTemp.Rows[0]["cClientCode"]);
                ReportToken.cFirmNumber = Convert.ToString(dtTemp.Rows[0]["cFirmNumber"]);
                ReportToken.cReportName = Convert.ToString(dtTemp.Rows[0]["cReportName"]);
                ReportToken.cToken = Convert.ToString(dtTemp.Rows[0]["cToken"]);

                bllBase.WriteLog("GeReportToken", "Client code :-" + ReportToken.cClientCode + " Firm Number :-" + ReportToken.cFirmNumber + " Report name :-" + ReportToken.cReportName + " Software Type :-" + ReportToken.cSoftwareType + " Token :-" + "****", true, true);

            }


            return ReportToken;
        }




        /// <summary>
        /// Verify login Request Token for ReportService 
        /// </summary>
        public static bool VerifyRequestToken(Model.modUser CurrentUser, Model.modReportToken CurrentToken)
        {
            // Starts as true and is set to false at each failed check. It stays true only if every
            // check passes and the tokens match.
            bool lbResult = true;

            if (CurrentToken == null || CurrentUser == null)
                lbResult = false;
            else
            {
                //if CurrentToken token is empty return false 
                if (CurrentToken != null)
                {
                    // A blank request token is rejected before any database call.
                    if (string.IsNullOrWhiteSpace(CurrentToken.cRequestToken))
                    {
                        lbResult = false;
                    }
                }

                if (lbResult == true)
                {
                    // Reaches the database only after both arguments are non-null and the request
                    // token is non-blank.
                    Model.modReportToken hDBToken = FindRequestToken(CurrentUser, CurrentToken);

                    if (hDBToken != null)
                    {
                        // A stored row with a blank token is rejected even if the request token is
                        // also blank.
                        if (string.IsNullOrWhiteSpace(hDBToken.cToken) == false)
                        {
                            bllBase.WriteLog("VerifyRequestToken", "Client code :-" + hDBToken.cClientCode + " Firm Number :-" + hDBToken.cFirmNumber + " Report name :-" + hDBToken.cReportName + " Software Type :-" + hDBToken.cSoftwareType + " Request Token :-" + "****" + " Token :-" + "****", true, true);

                            // The comparison is ordinal and case-sensitive.
                            if (hDBToken.cToken == CurrentToken.cRequestToken)
                            {
                                // The matched row is deleted using the caller's key fields before
                                // true is returned, so a later call with the same values finds no
                                // row and fails.
                                int lnResult = new DAL.dalService1(CurrentUser).DeleteRequestToken(CurrentToken.cReportName,CurrentToken.cRequestToken,CurrentToken.cFirmNumber,CurrentToken.cClientCode,CurrentToken.cSoftwareType);
                                
                                lbResult = true;
                            }
                            else
                                lbResult = false;
                        }
                        else
                            lbResult = false;
                    }
                    else
                        lbResult = false;
                }
            }

            return lbResult;
        }
  
    }
}
