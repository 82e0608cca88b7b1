/*
 * Sends one SMS through an HTTP gateway chosen from company setup data, then records the outcome.
 * SendSms reads the gateway code from the setup parameters and loads the provider row and a
 * licence value. It builds a query-string URL whose layout depends on that code and issues one GET
 * request per chunk of text. Each reply is matched against provider-specific tokens to get a
 * status text and number, which are appended to a semicolon-separated log string. After the loop
 * that string is written to a file under the download path, and the file goes to WriteSmsLog with
 * the licence value. The final return value is also passed to WriteToErrorLog.
 */
using DAL;
using Model;
using Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace BLL
{
 
    public partial class BLLIequateScheduler : BllDisposable
    {
        /// <summary>
        /// Sends spSMSText to spPhoneNumber through the gateway configured for the company, one
        /// HTTP request per chunk. It returns an INVALID or EXPIRED licence status name, the
        /// no-provider message, "(Accepted)" when the delivery log is stored ("Saved"), or an
        /// empty string otherwise. GetResponse throws on a non-success HTTP status, so a failed
        /// chunk stops the loop; later chunks are not sent and no log file is written.
        /// </summary>
        private string SendSms(string spPhoneNumber, string spSMSText)
        {
            // stReturn starts empty and stays empty unless one of the branches below assigns it,
            // so an empty result means the log was not accepted.
            string stReturn = string.Empty;
            string urlString = string.Empty;
            string strResponse = string.Empty;
            // IsOk is the gate for the whole sending block; it starts false and is only set by the
            // flag test further down.
            bool IsOk = false;
            // mintStatus is the numeric status written into each log entry. It is reassigned for
            // every chunk, so each entry carries the value from its own reply.
            int mintStatus = 0;
            string strProViderStatus = String.Empty;
            // The log file name is "LTD" followed by whatever getFileName returns, with the
            // ".debugger" extension. The same bare name is passed to WriteSmsLog later, next to
            // the full path.
            string lstrFileName = "LTD" + bllBase.getFileName() + ".debugger";
            // The directory and the file name are joined by plain concatenation, so any path
            // separator has to come from the value getDownloadPath returns.
            string lcFile = bllBase.getDownloadPath("", false) + lstrFileName;
            StreamWriter wtr = null;
            string smslogdetail = string.Empty;
            // _details is declared here and not touched again in this method.
            List<Model.SMSSEND> _details = new List<Model.SMSSEND>();
            //--get SMS provider details--
            DataTable dtLicense = new DAL.dalLDClassLibrary(CurrUserObj).getsetupparameters(0, 1);
            // The gateway code comes from the first row of the setup parameters. It drives both
            // the URL layout switch and the reply-parsing switch below. An empty table or a
            // non-numeric value makes this line throw before anything is sent.
            int nSmsCode = Convert.ToInt32(dtLicense.Rows[0]["nSmscode"].ToString());
            
            // The provider call is expected to return two tables: table 0 with the provider
            // settings and table 1 whose first cell is the licence value read next.
            DataSet dsProvider = new dalSendSMS(CurrUserObj).SMSProvider(nSmsCode);
            DataTable dtProvider = dsProvider.Tables[0];
            
            // The licence value is kept as text because it is passed on to WriteSmsLog unchanged
            // once the messages have been sent.
            string result = dsProvider.Tables[1].Rows[0][0].ToString();
            if (result == null || result == "")
            {
                stReturn = Enum.GetName(typeof(ApplicationType.LICENCE_STATUS), ApplicationType.LICENCE_STATUS.INVALID);
                return stReturn;
            }
            else
            {

                // With a valid licence but no provider row, the method returns the fixed message
                // at once, without logging and without any HTTP call.
                if (dtProvider == null || dtProvider.Rows.Count <= 0)
                {
                    stReturn = "No SMS Provider Found for this Company";
                    return stReturn;
                }
                if (dtProvider != null && dtProvider.Rows.Count > 0)
                {
                    // Only the first converted provider is used; any further rows are ignored by
                    // every line below.
                    List<SMSModel> smsProvider = ConvertToSmsModels(dtProvider);


                    // Each flag holds the upper-cased result of a Contains test on the provider
                    // link, so its text is "TRUE" or "FALSE", for example "TRUE" when the link
                    // contains the globalsmssolution name.
                    string isResult1 = smsProvider[0].cSmsproviderlink.Contains(Enum.GetName(typeof(SMSClass.SMSProvider), SMSClass.SMSProvider.globalsmssolution)).ToString().ToUpper();
                    string isResult = smsProvider[0].cSmsproviderlink.Contains(Enum.GetName(typeof(SMSClass.SMSProvider), SMSClass.SMSProvider.smart)).ToString().ToUpper();
                    string isResult2 = smsProvider[0].cSmsproviderlink.Contains(Enum.GetName(typeof(SMSClass.SMSProvider), SMSClass.SMSProvider.theteller)).ToString().ToUpper();
                    string isResult3 = smsProvider[0].cSmsproviderlink.Contains(Enum.GetName(typeof(SMSClass.SMSProvider), SMSClass.SMSProvider.mnotify)).ToString().ToUpper();
                    string isResult4 = smsProvider[0].cSmsproviderlink.Contains(Enum.GetName(typeof(SMSClass.SMSProvider), SMSClass.SMSProvider.cellcast)).ToString().ToUpper();
                    string isResult5 = smsProvider[0].cSmsproviderlink.Contains(Enum.GetName(typeof(SMSClass.SMSProvider), SMSClass.SMSProvider.mobitech)).ToString().ToUpper();
                    string isResult6 = smsProvider[0].cSmsproviderlink.Contains(Enum.GetName(typeof(SMSClass.SMSProvider), SMSClass.SMSProvider.morefunorg)).ToString().ToUpper();
                    string isResult7 = smsProvider[0].cSmsproviderlink.Contains(Enum.GetName(typeof(SMSClass.SMSProvider), SMSClass.SMSProvider.africastalking)).ToString().ToUpper();
                    string isResult8 = smsProvider[0].cSmsproviderlink.Contains(Enum.GetName(typeof(SMSClass.SMSProvider), SMSClass.SMSProvider.ubiquity)).ToString().ToUpper();
                    string isResult9 = smsProvider[0].cSmsproviderlink.Contains(Enum.GetName(typeof(SMSClass.SMSProvider), SMSClass.SMSProvider.ubiquity2)).ToString().ToUpper();
                    // When isResult4 is not "NONE", it is recomputed by testing the link against a
                    // string-table entry instead of the cellcast name.
                    if (isResult4 != Convert.ToString("NONE"))
                        isResult4 = smsProvider[0].cSmsproviderlink.Contains(StringTable.Get(703790)).ToString().ToUpper();

                    // IsOk becomes true only when at least one of the ten flag strings equals
                    // "NONE". Otherwise control goes to the else branch near the end, which
                    // returns the EXPIRED status name.
                    if ((isResult1 == Convert.ToString("NONE") || (isResult == Convert.ToString("NONE") || isResult2 == Convert.ToString("NONE") || 
                        isResult3 == Convert.ToString("NONE") || isResult4 == Convert.ToString("NONE") || isResult5 == Convert.ToString("NONE") || 
                        isResult6 == Convert.ToString("NONE") || isResult7 == Convert.ToString("NONE") || isResult8 == Convert.ToString("NONE") || isResult9 == Convert.ToString("NONE"))))
                        IsOk = true;

                    // All key names and values are trimmed copies from the first provider row. Of
                    // these, only the phone number and the message text are URL-escaped later;
                    // user id, password and sender are inserted as they stand.
                    string baseUrl = smsProvider[0].cSmsproviderlink.Trim();
                    string userIdKeyName = smsProvider[0].cSmsuseridcaption.Trim();
                    string userIdKeyValue = smsProvider[0].cSmsuserid.Trim();
                    string userPwdKeyName = smsProvider[0].cSmsuserpwdcaption.Trim();
                    string userPwdKeyValue = smsProvider[0].cSmsuserpwd.Trim();
                    string phoneNoKeyName = smsProvider[0].cPhonenocaption.Trim();
                    string textKeyName = smsProvider[0].cTextcaption.Trim();
                    string messageSender = smsProvider[0].cMessagesender.Trim();
                    // nFeedid is turned into text and used as a value, not as a key name, although
                    // the variable is called a key name; only case 2 uses it.
                    string feedidKeyName = smsProvider[0].nFeedid.ToString().Trim();
                    string getCurrentDate = string.Empty;
                    int  smsStatus = 0;
                    DateTime _today = DateTime.Today;  //takes today's date
                    // The date is formatted as month/day/year and is used only by the case 2 URL.
                    getCurrentDate = _today.ToString("MM/dd/yyyy");

                    #region
                    if (IsOk == true)
                    {
                        
                        // The text is split with a chunk size of 2000. Each returned piece becomes
                        // its own request and its own log entry, so one long message can produce
                        // several gateway calls.
                        string[] detail = SplitIntoChunks(spSMSText, 2000);

                        //--build URL for sending SMS...
                        foreach (var item in detail)
                        {
                            // The phone number is escaped again for every chunk. For example,
                            // "+233 20" becomes "%2B233%2020", so a plus sign or space survives as
                            // data and does not act as query syntax.
                            string phoneValue = Uri.EscapeDataString(spPhoneNumber);
                            // Each "&" in the chunk is replaced with "|" before escaping, so "A&B"
                            // is sent as "A%7CB". The log entry still records the original chunk
                            // with its "&".
                            string textValue = Uri.EscapeDataString(item.Replace("&", "|"));
                            // The gateway code chooses the URL layout. Most cases join baseUrl, a
                            // string-table separator and key=value pairs; they differ in the
                            // parameter name used for the sender and in its position.
                            switch (nSmsCode)
                            {

                                case 2:
                                    {
                                        // After the feed id comes the text, the current date, and
                                        // then the hour and minute with no zero padding. At 9:05
                                        // this appends "95"; at 19:45 it appends "1945".
                                        urlString = baseUrl + StringTable.Get(703828) + feedidKeyName + "&" + userIdKeyName + "=" + userIdKeyValue + "&" + userPwdKeyName +
                                                    "=" + userPwdKeyValue + "&" + phoneNoKeyName + StringTable.Get(703848) + phoneValue + "&" +
                                                    textKeyName + "=" + textValue + StringTable.Get(703862) + getCurrentDate +
                                                    DateTime.Now.TimeOfDay.Hours.ToString() + DateTime.Now.TimeOfDay.Minutes.ToString() +
                                                    StringTable.Get(703875) + messageSender;
                                }
                                    break;
                                case 3:
                                    urlString = baseUrl + StringTable.Get(703896) + userIdKeyName + "=" + userIdKeyValue + "&" + userPwdKeyName +
                                                "=" + userPwdKeyValue + "&" + phoneNoKeyName + "=" + phoneValue + "&" +
                                                textKeyName + "=" + textValue + "&senderId=" + messageSender;
                                    break;
                                // Case 4 does not use textValue. It escapes the raw chunk again
                                // after replacing a string-table entry, instead of "&", with "|".
                                case 4:
                                    urlString = baseUrl + StringTable.Get(703896) + userIdKeyName + "=" + userIdKeyValue + "&" + userPwdKeyName +
                                                "=" + userPwdKeyValue + "&" + phoneNoKeyName + "=" + phoneValue + "&" +
                                                textKeyName + "=" + Uri.EscapeDataString(item.Replace(StringTable.Get(703912), "|")) + "&senderId=" + messageSender;
                                    break;
                                // Cases 6 and 7 build identical URLs, passing the sender under
                                // "standard" before the text parameter.
                                case 6:
                                    urlString = baseUrl + StringTable.Get(703896) + userIdKeyName + "=" + userIdKeyValue + "&" + userPwdKeyName + "=" + userPwdKeyValue + "&" + phoneNoKeyName + "=" + phoneValue + "&standard=" + messageSender + "&" + textKeyName + "=" + textValue;
                                    break;
                                case 7:
                                    urlString = baseUrl + StringTable.Get(703896) + userIdKeyName + "=" + userIdKeyValue + "&" + userPwdKeyName + "=" + userPwdKeyValue + "&" + phoneNoKeyName + "=" + phoneValue + "&standard=" + messageSender + "&" + textKeyName + "=" + textValue;
                                    break;
                                // Code 9 joins the phone key and value with one string-table entry
                                // and puts the sender after another one, before the text.
                                case 9:  //ExpressPay
                                    {
                                        urlString = baseUrl + StringTable.Get(703896) + userIdKeyName + "=" + userIdKeyValue + "&" + userPwdKeyName + "=" + userPwdKeyValue + "&" + phoneNoKeyName + StringTable.Get(703848) + phoneValue + StringTable.Get(703934) + messageSender + "&" + textKeyName + "=" + textValue;
                                    }
                                    break;
                                // Code 8 sends the sender as "from", placed between the phone
                                // number and the text.
                                case 8:  //AccessCorps
                                    {
                                        urlString = baseUrl + StringTable.Get(703896) + userIdKeyName + "=" + userIdKeyValue + "&" + userPwdKeyName + "=" + userPwdKeyValue + "&" + phoneNoKeyName + "=" + phoneValue + "&from=" + messageSender + "&" + textKeyName + "=" + textValue;
                                    }
                                    break;
                                // Code 10 is the only layout that appends the user id key directly
                                // to baseUrl with no separator from the string table, so any
                                // separator must already be part of the stored link.
                                case 10:  //Amarys
                                    {
                                        urlString = baseUrl + userIdKeyName + "=" + userIdKeyValue + "&" + userPwdKeyName + "=" + userPwdKeyValue + "&" + phoneNoKeyName + "=" + phoneValue + StringTable.Get(703875) + messageSender + "&" + textKeyName + "=" + textValue;
                                    }
                                    break;
                                // Code 11 puts a string-table entry between the phone value and
                                // the text key and sends no sender value.
                                case 11:  //Alert_Africa
                                    {
                                        urlString = baseUrl + StringTable.Get(703896) + userIdKeyName + "=" + userIdKeyValue + "&" + userPwdKeyName + "=" + userPwdKeyValue + "&" + phoneNoKeyName + "=" + phoneValue + StringTable.Get(704020) + textKeyName + "=" + textValue;
                                    }
                                    break;
                                // Codes not listed above, including 5, use the default layout: the
                                // fixed "pe(text)=1" parameter and the sender, followed by a
                                // string-table suffix.
                                default:
                                    urlString = baseUrl + StringTable.Get(703896) + userIdKeyName + "=" + userIdKeyValue + "&" + userPwdKeyName +
                                                "=" + userPwdKeyValue + "&" + phoneNoKeyName + "=" + phoneValue + "&" +
                                                textKeyName + "=" + textValue + "&pe(text)=1&senderId="
                                                + messageSender + StringTable.Get(704072);
                                    break;
                            }
                            
                            // WebRequest.Create with an http or https URL returns an
                            // HttpWebRequest, and with no method set it sends a GET, so every
                            // parameter travels in the query string.
                            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(urlString);
                            HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();

                            // The whole reply body is read as text, because each case below only
                            // searches it for substrings.
                            StreamReader strm = new StreamReader(httpResponse.GetResponseStream());
                            strResponse = strm.ReadToEnd();

                            string ActualStatusResult;
                            // The same gateway code now decides how the reply is read. Each case
                            // sets the status text, mintStatus and smsStatus. The checks use
                            // ordinal, case-sensitive Contains unless the reply is upper-cased
                            // first.
                            switch (nSmsCode)
                            {
                                #region AccessCorps SMS   
                                case 2:
                                    // Case 2 counts as sent when the reply contains "1701" or
                                    // "1000" anywhere. Its success path sets smsStatus to 200,
                                    // while the other named cases set 0.
                                    if (strResponse.Contains("1701") || strResponse.Contains("1000"))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 0;
                                        smsStatus = 200;
                                    }
                                    else
                                    {
                                        string lstrStatus = string.Empty;
                                        if (strResponse.Length > 50)
                                        {
                                            lstrStatus = strResponse.Substring(0, 50);
                                        }
                                        else
                                        {
                                            lstrStatus = strResponse;
                                        }
                                        strProViderStatus = "Send Error:" + strResponse;
                                        mintStatus = 1;
                                        smsStatus = 1;
                                    }


                                    break;
                                #endregion
                                #region Hubtel
                                // Case 3 needs the exact word "Successful" with that
                                // capitalisation somewhere in the reply.
                                case 3:
                                    if (strResponse.Contains("Successful"))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 0;
                                        smsStatus = 0;
                                    }
                                    else
                                    {
                                        string lstrStatus = string.Empty;
                                        // On failure only the first 50 characters of the reply are
                                        // kept for the status text. A 120-character reply is
                                        // reduced to its first 50, and a 30-character reply is
                                        // kept whole.
                                        if (strResponse.Length > 50)
                                        {
                                            lstrStatus = strResponse.Substring(0, 50);
                                        }
                                        else
                                        {
                                            lstrStatus = strResponse;
                                        }
                                        strProViderStatus = "Send Error:" + lstrStatus;
                                        mintStatus = 1;
                                        smsStatus = 1;
                                    }
                                    break;
                                #endregion
                                #region More Fun
                                // Case 4 success is decided by a string-table entry found anywhere
                                // in the reply.
                                case 4:
                                    if (strResponse.Contains(StringTable.Get(704197)))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 0;
                                        smsStatus = 0;
                                    }
                                    else
                                    {
                                        string lstrStatus = string.Empty;
                                        if (strResponse.Length > 50)
                                        {
                                            lstrStatus = strResponse.Substring(0, 50);
                                        }
                                        else
                                        {
                                            lstrStatus = strResponse;
                                        }
                                        strProViderStatus = "Send Error:" + lstrStatus;
                                        mintStatus = 1;
                                        smsStatus = 1;
                                    }
                                    break;
                                #endregion
                                #region Mnotify
                                case 6:
                                    // Only lower-case "success" matches here, so a reply reading
                                    // "Success" falls into the error branch.
                                    if ((strResponse.Contains("success")))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 0;
                                        smsStatus = 0;
                                    }
                                    else
                                    {
                                        string lstrStatus = string.Empty;
                                        if (strResponse.Length > 50)
                                        {
                                            lstrStatus = strResponse.Substring(0, 50);
                                        }
                                        else
                                        {
                                            lstrStatus = strResponse;
                                        }
                                        strProViderStatus = "Send Error:" + lstrStatus;
                                        mintStatus = 1;
                                        smsStatus = 1;
                                    }
                                    break;
                                #endregion
                                #region Cellcast
                                case 7:
                                    // Case 7 accepts any of three tokens: "1TG", "TQ7" or a
                                    // string-table entry.
                                    if ((strResponse.Contains("1TG") || strResponse.Contains("TQ7") || strResponse.Contains(StringTable.Get(704291))))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 0;
                                        smsStatus = 0;
                                    }
                                    else
                                    {
                                        string lstrStatus = string.Empty;
                                        if (strResponse.Length > 50)
                                        {
                                            lstrStatus = strResponse.Substring(0, 50);
                                        }
                                        else
                                        {
                                            lstrStatus = strResponse;
                                        }
                                        strProViderStatus = "Send Error:" + lstrStatus;
                                        mintStatus = 1;
                                        smsStatus = 1;
                                    }
                                    break;
                                #endregion
                                #region Express Pay
                                case 9:
                                    // Case 9 accepts "Y00" or "TQ7" anywhere in the reply.
                                    if (strResponse.Contains("Y00") || strResponse.Contains("TQ7"))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 0;
                                        smsStatus = 0;
                                    }
                                    else
                                    {
                                        string lstrStatus = string.Empty;
                                        if (strResponse.Length > 50)
                                        {
                                            lstrStatus = strResponse.Substring(0, 50);
                                        }
                                        else
                                        {
                                            lstrStatus = strResponse;
                                        }
                                        strProViderStatus = "Send Error:" + lstrStatus;
                                        mintStatus = 1;
                                        smsStatus = 1;
                                    }
                                    break;
                                #endregion
                                #region AccessCorps
                                case 8:
                                    // Case 8 treats any reply containing "OK" as sent.
                                    if (strResponse.Contains("OK"))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 0;
                                        smsStatus = 0;
                                    }
                                    else
                                    {
                                        string lstrStatus = string.Empty;
                                        if (strResponse.Length > 50)
                                        {
                                            lstrStatus = strResponse.Substring(0, 50);
                                        }
                                        else
                                        {
                                            lstrStatus = strResponse;
                                        }
                                        strProViderStatus = "Send Error:" + lstrStatus;
                                        mintStatus = 1;
                                        smsStatus = 1;
                                    }
                                    break;
                                #endregion
                                #region Amarys
                                case 10:
                                    // The reply is upper-cased first, so "Sent successfully" and
                                    // "SUCCESSFULLY" both match.
                                    if (strResponse.ToUpper().Contains("SUCCESSFULLY"))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 0;
                                        smsStatus = 0;
                                    }
                                    else
                                    {
                                        string lstrStatus = string.Empty;
                                        if (strResponse.Length > 50)
                                        {
                                            lstrStatus = strResponse.Substring(0, 50);
                                        }
                                        else
                                        {
                                            lstrStatus = strResponse;
                                        }
                                        strProViderStatus = "Send Error:" + lstrStatus;
                                        mintStatus = 1;
                                        smsStatus = 1;
                                    }
                                    break;
                                #endregion
                                #region Alert_Africa
                                case 11:
                                    // For code 11 the upper-cased reply is compared with a
                                    // string-table entry, so the match only works if that entry is
                                    // upper case.
                                    if (strResponse.ToUpper().Contains(StringTable.Get(704407)))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 0;
                                        smsStatus = 0;
                                    }
                                    else
                                    {
                                        string lstrStatus = string.Empty;
                                        if (strResponse.Length > 50)
                                        {
                                            lstrStatus = strResponse.Substring(0, 50);
                                        }
                                        else
                                        {
                                            lstrStatus = strResponse;
                                        }
                                        strProViderStatus = "Send Error:" + lstrStatus;
                                        mintStatus = 1;
                                        smsStatus = 1;
                                    }
                                    break;
                                #endregion
                                default:
                                    // The default parser tries three string-table tokens in order
                                    // and the first match wins. Two of them mean sent, with codes
                                    // 50 and 200, and the third is a failure with code 400.
                                    // smsStatus is left unchanged on this path.
                                    if (strResponse.Contains(StringTable.Get(704426)))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 50;
                                    }
                                    else if (strResponse.Contains(StringTable.Get(704445)))
                                    {
                                        strProViderStatus = "Message successfully sent";
                                        mintStatus = 200;
                                    }
                                    else if (strResponse.Contains(StringTable.Get(704466)))
                                    {
                                        strProViderStatus = "Send Error: MESSAGE_FAILED";
                                        mintStatus = 400;
                                    }
                                    else
                                    {
                                        // The reply is cut to at most 32 characters. A reply that
                                        // parses as an integer becomes the status code; any other
                                        // reply gives the failure code 1.
                                        strProViderStatus = "Send Error:" + (strResponse.Length > 32 ? strResponse.Substring(0, 32) : strResponse);
                                        if (!int.TryParse(strResponse, out mintStatus))
                                            mintStatus = 1;
                                    }
                                    break;
                            }

                            ActualStatusResult = strProViderStatus;
                            // One entry is added per chunk in the form "phone, chunk, code,
                            // status;". For example, "5550100, Hello, 0, Message successfully
                            // sent;" records a sent chunk. The chunk is logged unescaped.
                            smslogdetail = smslogdetail + spPhoneNumber + ", " + item + ", " + mintStatus.ToString() + ", " + strProViderStatus + ";";
                        }
                        // The log file is written once, after every chunk has been sent. The
                        // StreamWriter(string) constructor creates the file or overwrites it, and
                        // writes UTF-8.
                        wtr = new StreamWriter(lcFile);

                        byte[]
                        message = Encoding.UTF8.GetBytes(smslogdetail);
                        wtr.Write(smslogdetail);
                        // Closing the writer flushes the text to disk before WriteSmsLog is handed
                        // the path.
                        wtr.Close();

                        if (lcFile != null && lcFile.Trim().Length > 0)
                        {
                            // "(Accepted)" is returned when the log is stored ("Saved", the data
                            // layer's answer); any other reply leaves stReturn empty, even though the
                            // messages were already sent.
                            string retMsg = WriteSmsLog(nSmsCode, lcFile, lstrFileName, result);
                            // Either "Saved" or "SUCCESS" counts as stored; the comparison is
                            // exact and case-sensitive, so "saved" would leave stReturn empty.
                            if(retMsg == "Saved" || retMsg == Convert.ToString("SUCCESS"))
                            {
                                stReturn = Convert.ToString("(Accepted)");
                            }
                        }
                    }
                    else
                        stReturn = Enum.GetName(typeof(ApplicationType.LICENCE_STATUS), ApplicationType.LICENCE_STATUS.EXPIRED);
                    #endregion
                }
                // Every path that reaches this point is logged with the full original text,
                // including "(Accepted)", an empty result and EXPIRED. The INVALID and no-provider
                // returns above skip this call.
                WriteToErrorLog(stReturn, "", "Send SMS Error", "", Convert.ToString(spSMSText));
                return stReturn;
            }
        }
    }
}
