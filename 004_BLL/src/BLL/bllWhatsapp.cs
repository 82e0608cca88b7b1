/*
 * Sends WhatsApp messages through HTTP gateways for the user passed to the constructor, whose
 * settings are read through bllBase.WebConfigVal. SendWhatsApp posts a JSON payload (text, or a
 * file's bytes as Base64 for images and documents) and returns the gateway's reply or error body.
 * SendwhatsApp1 builds a report-link message. It either calls a hub URL by GET when the licence
 * value is "DC" or posts hand-built JSON to the configured WhatsAppUrl. It then writes a
 * pipe-delimited result record to a text file and passes that file to the upload and log methods
 * in DAL. JsonStringToDataTable turns the flat JSON reply into rows so the "status" field can be
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Web.Script.Serialization;
using Model;
using System.Data;
using System.Net.Mail;
using System.Net.Mime;
using System.ComponentModel;

namespace BLL
{
    /// <summary>
    /// Holds the current user, whose values select configuration, licence behaviour and the data
    /// access context for every call.
    /// </summary>
    public class bllWhatsapp : BllDisposable
    {
        /// <summary>
        /// Replaced by the constructor argument; SendwhatsApp1 returns an empty string when this
        /// ends up null.
        /// </summary>
        Model.modUser mlog = new modUser();
        public bllWhatsapp(modUser CurrentUser)
        {
            mlog = CurrentUser;
        }

        /// <summary>
        /// Chooses the payload shape in SendWhatsApp. Image and Document both read the file named
        /// by FileName; Text sends MessageContent as given.
        /// </summary>
        public enum WhatsAppMessageType
        {
            Text,
            Image,
            Document
        }

        /// <summary>
        /// Reads the whole file into memory and encodes it, so the encoded string is about four
        /// thirds the file's size.
        /// </summary>
        private string GetBase64String(string FileName)
        {
            var imageArray = File.ReadAllBytes(FileName);
            var base64ImageRepresentation = Convert.ToBase64String(imageArray);
            return base64ImageRepresentation;
        }

        /// <summary>
        ///  FUNCTION ADDED TO SEND MESSAGE THROUGH WHATSAPP WEB API
        /// </summary>
        /// <param name="WhatsAppUrl">Whatsapp api url</param>
        /// <param name="CLIENT_ID">WhatsApp Client ID</param>
        /// <param name="CLIENT_SECRET">WhatsApp Client Secret</param>
        /// <param name="MobileNumber">To Mobile Number of Recepient</param>
        /// <param name="MessageContent">Message COntent or Image To Be Sent</param>
        /// <param name="FileName">Name of file number which image is to be sent</param>
        /// <returns>Response from Whatsapp Web API</returns>
        public string SendWhatsApp(WhatsAppMessageType whatsappmessagetype,
            string WhatsAppUrl,
            string CLIENT_ID,
            string CLIENT_SECRET,
            string MobileNumber,
            string MessageContent,
            string FileName = "")
        {
            string sResult = string.Empty;
            try
            {
                // For Image and Document, the caller's MessageContent is discarded and replaced by
                // the encoded file, so FileName must point to a readable file.
                if (whatsappmessagetype != WhatsAppMessageType.Text)
                {
                    //Get Base64 String From File
                    MessageContent = GetBase64String(FileName);
                }

                using (var webclient = new WebClient())
                {

                    // A proxy is used only when both proxy_ip and proxy_port are non-blank; the
                    // port must parse as an integer or Convert.ToInt32 throws.
                    if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(mlog, "proxy_ip")) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(mlog, "proxy_port")))
                    {
                        webclient.Proxy = new WebProxy(bllBase.WebConfigVal(mlog, "proxy_ip"), Convert.ToInt32(bllBase.WebConfigVal(mlog, "proxy_port")));
                    }
                    webclient.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // The gateway credentials travel as custom headers, not in the JSON body.
                    webclient.Headers["client-id"] = CLIENT_ID;
                    webclient.Headers["client-secret"] = CLIENT_SECRET;

                    object payload = null;
                    if (whatsappmessagetype == WhatsAppMessageType.Document)
                        payload = new SingleDocPayload
                        {
                            number = MobileNumber,
                            document = MessageContent,
                            filename = Path.GetFileName(FileName)
                        };

                    if (whatsappmessagetype == WhatsAppMessageType.Image)
                        payload = new SingleImagePayload
                        {
                            number = MobileNumber,
                            image = MessageContent
                        };

                    if (whatsappmessagetype == WhatsAppMessageType.Text)
                        payload = new Payload
                        {
                            number = MobileNumber,
                            message = MessageContent
                        };


                    // JavaScriptSerializer uses the payload's property names as JSON keys, so
                    // renaming properties in the payload classes changes the wire format.
                    var serializer = new JavaScriptSerializer().Serialize(payload);

                    webclient.Encoding = Encoding.UTF8;
                    // UploadString sends a POST by default and returns the response body as the
                    // result.
                    var resp = webclient.UploadString(WhatsAppUrl, serializer);
                    sResult = resp;
                }
            }
            catch (WebException ex)
            {
                // An HTTP error status still carries a response. Its body is returned so the
                // caller sees the gateway's own error text; a failure with no response, such as a
                // connection error, returns only the exception message.
                var resp = (HttpWebResponse)ex.Response;
                if (resp == null) return ex.Message;
                var stream = resp.GetResponseStream();
                var streamReader = new StreamReader(stream);

                var serverResponse = streamReader.ReadToEnd();

                sResult = serverResponse;
            }

            return sResult;
        }

        /// <summary>
        /// Runs the send synchronously and returns the gateway status, an empty string, or
        /// "Whatsapp Error" when an exception escapes. tdTransDate and CLIENT_ID are placed into
        /// both the message body and the result record.
        /// </summary>
        public string SendwhatsApp1(string p_ClientMobile, string FileName, string lcMessage, string CLIENT_ID, DateTime tdTransDate, string CCLIENTNAME)
        {
            string returnvalue = string.Empty;
            // Returns before any configuration is read, so nothing is sent or logged for a null
            // user.
            if (mlog == null) return "";

            string WhatsAppUrl = bllBase.WebConfigVal(mlog, "WhatsAppUrl");

            try
            {
                BackgroundWorker bw = new BackgroundWorker();
                DoWorkEventHandler loSend = (sender, e) =>
                {
                    string lcMessagePay = string.Empty;
                    string lcClientId = string.Empty;
                    string lcActType = string.Empty;
                    string lcFileUrl = string.Empty;
                    string lcMobileNumber = string.Empty;
                    string lcApiURL = string.Empty;
                    string lcType = "SmsDown";
                    string lcBody = string.Empty;
                    string SMSFileDownPath = "SmsDown";
                    // The result record goes to SmsDown/<generated name>.txt under the download
                    // path; FilePath stays relative because it is later passed on to the upload
                    // and log calls.
                    string FilePath = SMSFileDownPath + @"/" + bllBase.getFileName() + ".txt";
                    string WriteDownloadPath = bllBase.getDownloadPath("") + FilePath;

                    StreamWriter SMSSW = null;

                    int accYear = 1;
                    string lcMessageString = string.Empty;

                    string LicVal = "";
                    // LicVal prefixes lcBody, so for "DC" a body starts "5|" and otherwise starts
                    // with "|".
                    if (mlog.lcLicVal == "DC") LicVal = "5";

                    // Each known message key fixes the report code placed in lcBody and the
                    // msg_type. For "WhatsApp_Pl" with LicVal "5" and client "C1", the body is
                    // "5|C1|PL_CARN_ESINUMENT|" followed by the date as dd-MMM-yyyy. An unknown
                    // key leaves lcType "SmsDown" and lcBody empty.
                    switch (lcMessage)
                    {
                        case "WhatsApp_BalanceSheet":
                            {
                                lcType = "ReptEsinument";
                                // Firm number "0" switches the balance sheet message type from
                                // "ReptEsinument" to "BalanceSheet".
                                if (mlog != null && mlog.FirmNumber == "0") lcType = "BalanceSheet";
                                lcBody = LicVal + "|" + CLIENT_ID + "|BalanceSheet|" + tdTransDate.ToString("dd-MMM-yyyy");
                            }
                            break;
                        case "WhatsApp_Pl":
                            {
                                lcType = "PL_CARN_ESINUMENT";
                                lcBody = LicVal + "|" + CLIENT_ID + "|PL_CARN_ESINUMENT|" + tdTransDate.ToString("dd-MMM-yyyy");
                                break;
                            }
                        case "WhatsApp_Estatement":
                            {
                                lcBody = LicVal + "|" + CLIENT_ID + "|ACCST_ESINUMENT1|" + tdTransDate.ToString("dd-MMM-yyyy");
                                break;
                            }
                        case "WhatsApp_LedgerAcc":
                            {
                                lcBody = LicVal + "|" + CLIENT_ID + "|ACCST_LDGRACC_ESINUMENT1|" + tdTransDate.ToString("dd-MMM-yyyy");
                                break;
                            }

                        case "WhatsAppGst_E_Statement":
                            {
                                lcType = "";
                                // This body carries no date, unlike the other cases.
                                lcBody = LicVal + "|" + CLIENT_ID + "|GstAccST_ESINUMENT";
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    lcClientId = bllBase.WebConfigVal(mlog, "whatsapp_clientid");
                    lcActType = "\"04\"";

                    // Copies the profit and loss file into a second folder, derived by swapping
                    // the WAWeb\ segment of the download path for eLDFinServer\. The target is
                    // deleted first because File.Copy without overwrite throws when it exists;
                    // File.Delete does nothing if the file is absent.
                    if (lcMessage == "WhatsApp_Pl")
                    {
                        string FileToCopy = bllBase.getDownloadPath("") + @"LDDownload\" + Path.GetFileName(FileName);
                        string NewFile = bllBase.getDownloadPath("").Replace(@"WAWeb\", @"eLDFinServer\") + Path.GetFileName(FileName);
                        File.Delete(NewFile);
                        File.Copy(FileToCopy, NewFile);
                    }
                    if (mlog != null && !string.IsNullOrWhiteSpace(mlog.MyUri))
                        lcFileUrl = mlog.MyUri.Replace(@"/LdReports", @"") + @"/LDDownload/" + Path.GetFileName(FileName);

                    // A non-blank lcPath setting overrides the URL built from MyUri.
                    if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(mlog, "lcPath")))
                        lcFileUrl = bllBase.WebConfigVal(mlog, "lcPath") + @"/LDDownload/" + Path.GetFileName(FileName);

                    // Keeps the last ten digits after left-padding with zeros, then adds the +91
                    // prefix. For example, "09876543210" gives "+919876543210" and "12345" gives
                    // "+910000012345".
                    lcMobileNumber = "+91" + p_ClientMobile.PadLeft(10, '0').Substring(p_ClientMobile.PadLeft(10, '0').Length - 10, 10);

                    // The JSON is concatenated by hand, so values containing quotes or backslashes
                    // are inserted unescaped.
                    lcMessagePay = "{";
                    lcMessagePay = lcMessagePay + "\"client_id\":" + "\"" + lcClientId + "\",";
                    lcMessagePay = lcMessagePay + "\"act_type\":" + lcActType + ",";
                    lcMessagePay = lcMessagePay + "\"msg_type\":" + "\"" + lcType + "\",";
                    lcMessagePay = lcMessagePay + "\"file_data\":\"\",";
                    lcMessagePay = lcMessagePay + "\"file_name\":\"MyReport.pdf\",";
                    lcMessagePay = lcMessagePay + "\"mobile\":" + "\"" + lcMobileNumber + "\",";
                    lcMessagePay = lcMessagePay + "\"SCREENTEXT\":\"\",";
                    lcMessagePay = lcMessagePay + "\"body\":" + "\"" + CLIENT_ID.Trim() + "\",";
                    lcMessagePay = lcMessagePay + "\"body1\":" + "\"" + tdTransDate.ToString("yyyy-MM-dd HH:mm:tt") + "\"";
                    lcMessagePay = lcMessagePay + ",\"body2\":\" \"";
                    lcMessagePay = lcMessagePay + ",\"body3\":\" \"";
                    lcMessagePay = lcMessagePay + ",\"urls\":" + "\"" + lcFileUrl + "\"";
                    lcMessagePay = lcMessagePay + ",\"body4\":\" \"";
                    lcMessagePay = lcMessagePay + ",\"hsm_id\":\"\"";
                    lcMessagePay = lcMessagePay + "}";

                    bllBase.WriteLog("SendWhatsApp", lcMessagePay);

                    string jsonStr = string.Empty;
                    int inResult = 0;

                    // These bytes are used only by the POST branch, where ContentLength is set
                    // from their count.
                    byte[] data = System.Text.Encoding.ASCII.GetBytes(lcMessagePay);


                    // "DC" licences call the hub by GET, with every field in the query string and
                    // the file name followed by "|". Other licences POST the JSON built above.
                    if (mlog.lcLicVal == "DC")
                    {
                        lcApiURL = "http://" + bllBase.WebConfigVal(mlog, "whatsapp_ip") + @"/HUB/LD?act_type=" + bllBase.WebConfigVal(mlog, "whatsapp_act_type") +
                            "&mobile_number=" + lcMobileNumber +
                            "&message_type=W&SCREENTEXT=&hsm_id=YOUR_HSM_ID&urlfilepath=" + lcFileUrl +
                            "&body=" + lcBody +
                            "&filename=" + Path.GetFileName(FileName) + "|";

                        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(lcApiURL);
                        try
                        {
                            bllBase.WriteLog("SendWhatsApp", DateTime.Now.ToString() + ":" + lcApiURL);
                            // ServicePointManager settings are static and process-wide, so once
                            // set here they also apply to later requests made elsewhere in the
                            // process.
                            if (lcApiURL.Contains(@"https://") == true)
                            {
                                webRequest.Method = WebRequestMethods.Http.Get;
                                ServicePointManager.ServerCertificateValidationCallback =
                                    new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);
                                ServicePointManager.Expect100Continue = true;
                                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                            }

                            WebProxy myProxy = null;
                            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(mlog, "proxy_ip")) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(mlog, "proxy_port")))
                            {
                                myProxy = new WebProxy(bllBase.WebConfigVal(mlog, "proxy_ip"), Convert.ToInt32(bllBase.WebConfigVal(mlog, "proxy_port")))
                                {
                                    UseDefaultCredentials = true
                                };
                                // Logs the proxy address and user name; the password is only used
                                // for the credential below.
                                bllBase.WriteLog("SendWhatsApp", bllBase.WebConfigVal(mlog, "proxy_ip") + " Port " + bllBase.WebConfigVal(mlog, "proxy_port") + " ProxyUsername " + bllBase.WebConfigVal(mlog, "proxy_username"));
                                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(mlog, "proxy_username")) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(mlog, "proxy_password")))
                                {
                                    myProxy.Credentials = new NetworkCredential(bllBase.WebConfigVal(mlog, "proxy_username"), bllBase.WebConfigVal(mlog, "proxy_password"));
                                }
                                webRequest.Proxy = myProxy;
                            }
                            HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                            using (StreamReader responseReader = new StreamReader(webResponse.GetResponseStream()))
                            {
                                returnvalue = responseReader.ReadToEnd();
                                bllBase.WriteLog("SendWhatsApp", DateTime.Now.ToString() + ":" + returnvalue);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors in the hub call are logged and swallowed, leaving returnvalue
                            // empty so the record below is still written with result 1.
                            bllBase.WriteLog("SendWhatsApp", ex.Message + " Stack: " + ex.StackTrace);
                        }
                    }
                    else
                    {
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(WhatsAppUrl);
                        request.Method = "POST";
                        request.ContentType = "application/json";
                        request.ContentLength = data.Length;
                        // Each call to GetRequestStream returns the same request stream, so the
                        // second call closes the stream the body was written to.
                        request.GetRequestStream().Write(data, 0, data.Length);
                        request.GetRequestStream().Close();

                        //' Send the Request to the Server and retrieve the Response
                        WebResponse response = request.GetResponse();
                        Stream stream = response.GetResponseStream();

                        StreamReader streamReader = new StreamReader(stream, Encoding.UTF8);
                        //' Extract the JSON Data in a String
                        jsonStr = streamReader.ReadToEnd();
                        inResult = 0;

                        // Each JSON object becomes a row, and the last row's trimmed "status"
                        // value is what is returned. The Field call throws if the reply has no
                        // "status" column.
                        DataTable dtJsonResult = JsonStringToDataTable(jsonStr);

                        foreach (DataRow dr in dtJsonResult.Rows)
                        {
                            returnvalue = dr.Field<string>("status").Trim();

                            if (!string.IsNullOrWhiteSpace(returnvalue))
                                File.AppendAllText(bllBase.getDownloadPath("") + @"\SmsDown\MyLog.txt", returnvalue);
                        }
                    }

                    DataTable dtSetupParam = new DataTable();

                    // With a firm number the setup parameters come from getsetupparameters;
                    // otherwise the YMCUST row for the financial year is read, with single quotes
                    // doubled.
                    if (!string.IsNullOrWhiteSpace(mlog.FirmNumber))
                        dtSetupParam = new DAL.dalLDClassLibrary(mlog).getsetupparameters(0, 1);
                    else
                        dtSetupParam = new DAL.dalLDClassLibrary(mlog).LD_DataTable("select * from YMCUST where YMCODE = '" + (mlog.FinancialYear ?? string.Empty).Replace("'", "''") + "'", true);

                    // Only the first row is read; an empty table throws here, and the outer catch
                    // returns "Whatsapp Error".
                    int inServerType = Convert.ToInt32(dtSetupParam.Rows[0]["SMSSERVERYPE"].ToString());

                    // Only the exact string "Success" counts as delivered. It maps to 200 when the
                    // server type is 2 and 0 otherwise, while any other status maps to 1.
                    if (returnvalue == "Success")
                    {
                        if (inServerType == 2)
                            inResult = 200;
                        else
                            inResult = 0;
                    }
                    else
                    {
                        inResult = 1;
                    }

                    // Fields are separated by "||"; accYear is always 1 here, and the record ends
                    // with fixed trailing values.
                    lcMessageString = CLIENT_ID + "||" + CCLIENTNAME + "||" + accYear + "||" + p_ClientMobile + "||" + lcBody + "||" + returnvalue + "||" + inResult + "||" + "0|0||||0";

                    // StreamWriter overwrites any existing file at this path.
                    using (SMSSW = new StreamWriter(WriteDownloadPath))
                    {
                        SMSSW.Write(lcMessageString);

                        SMSSW.Close();
                    }

                    Model.GetDirPath dirPath = bllCommon.filedirectory(mlog);

                    // The record file is uploaded before the log entry is written, and both calls
                    // use the same relative FilePath.
                    new DAL.dalSendSMS(mlog).dalUploadDataServer("", WriteDownloadPath, FilePath);

                    bllBase.WriteLog("SEND_API_RESULT", string.Format("Acc_Year {0} FileName {1} Result {2} DirPath {3}", inServerType, FilePath, inResult, dirPath.DirPath));
                    object sendSmsZZQLD = new DAL.dalSendSMS(mlog).SMSLogWrite(inServerType, FilePath, inResult, dirPath.DirPath);
                };
                // The send runs here, so the caller gets the gateway's status, and an exception
                // thrown while sending reaches the catch below.
                loSend(bw, new DoWorkEventArgs(null));

            }
            catch (Exception ex)
            {
                bllBase.WriteLog("Exception_SendWhatsApp", ex.Message + "Stack: " + ex.StackTrace);
                return "Whatsapp Error";
            }
            // The gateway's status, as written to the log and transfer record.
            return returnvalue;
        }

        /// <summary>
        /// Text payload, serialized to {"number":...,"message":...}.
        /// </summary>
        public class Payload
        {
            public string number
            {
                get;
                set;
            }

            public string message
            {
                get;
                set;
            }


        }

        /// <summary>
        /// Document payload; filename carries only the file name part, with no directory.
        /// </summary>
        public class SingleDocPayload
        {
            public string number
            {
                get;
                set;
            }

            public string document
            {
                get;
                set;
            }

            public string filename
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Image payload; image holds the Base64 of the file.
        /// </summary>
        public class SingleImagePayload
        {
            public string number
            {
                get;
                set;
            }

            public string image
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Used as the TLS validation callback for hub calls over https. It returns true only when
        /// the certificate check reported no policy errors.
        /// </summary>
        public bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }


        /// <summary>
        /// Parses a flat JSON array of objects by string splitting rather than full JSON parsing.
        /// Nested objects, and values containing commas or braces, are split apart.
        /// </summary>
        public DataTable JsonStringToDataTable(string jsonString)
        {

            DataTable dt = new DataTable();
            // Brackets are removed and objects are split on "},{". For [{"status":"Success"}] this
            // leaves the single piece {"status":"Success"}.
            string[] jsonStringArray = System.Text.RegularExpressions.Regex.Split(jsonString.Replace("[", "").Replace("]", ""), "},{");
            List<string> ColumnsName = new List<string>();
            foreach (string jSA in jsonStringArray)
            {
                string[] jsonStringData = System.Text.RegularExpressions.Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",");
                foreach (string ColumnsNameData in jsonStringData)
                {
                    try
                    {
                        int idx = ColumnsNameData.IndexOf(":");
                        // idx - 1 drops the closing quote before the colon. In "status":"Success"
                        // the colon is at 8, so Substring(0,7) gives "status, which becomes status
                        // after the quotes are removed. A piece starting with a colon gives length
                        // -1 and throws, and that error is rethrown with the piece's text.
                        string ColumnsNameString = ColumnsNameData.Substring(0, idx - 1).Replace("\"", "");
                        if (!ColumnsName.Contains(ColumnsNameString))
                        {
                            ColumnsName.Add(ColumnsNameString);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format("Error Parsing Column Name : {0}", ColumnsNameData));
                    }
                }
                // Column names come only from the first object, so keys that appear only in later
                // objects raise errors that are skipped in the row loop.
                break;
            }
            foreach (string AddColumnName in ColumnsName)
            {
                DataColumn dc = dt.Columns.Add(AddColumnName.Trim());
            }
            foreach (string jSA in jsonStringArray)
            {
                string[] RowData = System.Text.RegularExpressions.Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",");
                DataRow nr = dt.NewRow();
                foreach (string rowData in RowData)
                {
                    try
                    {
                        int idx = rowData.IndexOf(":");
                        string RowColumns = rowData.Substring(0, idx - 1).Replace("\"", "");
                        // Everything after the first colon, with quotes removed, becomes the
                        // value; for the example above this is Success. The value is not trimmed.
                        string RowDataString = rowData.Substring(idx + 1).Replace("\"", "");
                        nr[RowColumns.Trim()] = RowDataString;
                    }
                    catch (Exception ex)
                    {
                        // Pieces that fail to parse, or whose key is not a column, are skipped, so
                        // the row keeps null in those columns.
                        continue;
                    }
                }
                dt.Rows.Add(nr);
            }
            return dt;
        }

    }
}
