/*
 * Sends bulk SMS, one-time passwords and e-mails on behalf of the user given to the constructor.
 * bllSMSSENDZIP takes messages from a caller list or a gzip-packed file and reads the provider
 * setup. It builds one query URL per message part and fires them in parallel batches of ten
 * through sendImeiRequest and CallSMSUrl. It then turns replies into statuses with
 * ParseSMSResponse and CreateLog before handing the log file to the data layer. SendLoginOTP
 * either makes an OTP and routes it back through bllSMSSENDZIP or posts XML to a configured API.
 * SendEmailBll mails through the configured SMTP host and records the outcome with
 * InsertEmailLogDtls.
 */
using System;
using System.IO;
using System.Xml;
using System.Net;
using System.Linq;
using System.Web;
using System.Text;
using System.Net.Mail;
using DAL;
using System.Data;
using System.Web.Configuration;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Threading.Tasks;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace BLL
{
    /// <summary>
    /// Business-layer service whose queries, configuration lookups and data-layer calls are all
    /// scoped by the user passed to its constructor; it keeps no other state between calls.
    /// </summary>
    public class bllSMS : BllDisposable
    {
        /// <summary>
        /// Stores the user without checking it, so a null user only fails later, when a method
        /// reads UserName, FirmNumber or FinancialYear.
        /// </summary>
        public bllSMS(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Private, so the user can only be set through the constructor; SendLoginOTP passes the
        /// same user on when it builds a second bllSMS.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Reads the whole file at path into memory. The read buffer is sized to the file length,
        /// and each read is copied into a MemoryStream whose buffer becomes the result. A missing
        /// file or denied access throws from the FileStream constructor and reaches the caller
        /// through the catch.
        /// </summary>
        public byte[] ConvertFileToByteArr(string path)
        {
            try
            {
                    Stream s;
                    s = new FileStream(path, FileMode.Open, FileAccess.Read);
                    byte[] bytArr = new byte[s.Length];
                    using (MemoryStream ms = new MemoryStream())
                    {
                    int read;
                        // Loops until Read returns 0, so a short read is followed by further reads
                        // instead of being taken as the whole file.
                        while ((read = s.Read(bytArr, 0, bytArr.Length)) > 0)
                            ms.Write(bytArr, 0, read);

                        bytArr = ms.GetBuffer();
                    }

                    // The file handle is released only here, after copying; the using block covers
                    // just the MemoryStream.
                    s.Dispose();
                    return bytArr;
                
            }
            catch (Exception ex)
            {           
                throw ex;
            }
           
        }
        /// <summary>
        /// Looks up the mobile number of the client linked to the logged-in user and sends a login
        /// OTP to it. User master CCLIENTCODE is joined to account master CFILEID, and only the
        /// first row is used. A missing row or a blank number throws "Mobile number not found". The
        /// user id is upper-cased and its single quotes are doubled before it goes into the SQL
        /// text.
        /// </summary>
        public  List<Model.ChargeLabelPair> SendOTP()
        {
            DataTable Mobdt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(@"SELECT A.CMOBILE FROM ASP.ACNTMST A WITH(NOLOCK) INNER JOIN ASP.USERMST B WITH(NOLOCK) ON A.CFILEID = B.CCLIENTCODE WHERE B.CUSERID = '" + CurrUserObj.UserName.ToUpper().Replace("'", "''") + @"'", true);
            if (Mobdt != null && Mobdt.Rows.Count > 0 && !string.IsNullOrWhiteSpace(Convert.ToString(Mobdt.Rows[0]["CMOBILE"])))
            {
                // Passes TransType "SendOTP", an empty message and request type OTP. On the OTP
                // path SendLoginOTP builds its request from the number and a configured header
                // instead of the message.
                return  SendLoginOTP("SendOTP", Convert.ToString(Mobdt.Rows[0]["CMOBILE"]), "", "OTP");
            }
            else
                throw new Exception("Mobile number not found");
        }

        /// <summary>
        /// Returns basePath + fileName, the plain concatenation callers use. It first resolves that
        /// combination to an absolute path and rejects it with "Invalid file name" when the result
        /// falls outside the download folder, for example a name holding .. segments.
        /// </summary>
        private string GetDownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath("");
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // Appending x lets GetDirectoryName and GetFileName split the base the same way with
            // or without a trailing separator. With base C:\dl\ the pieces are C:\dl and x,
            // trimmed to empty, giving C:\dl\name. With base C:\dl\out they are C:\dl and outx,
            // trimmed to out, giving C:\dl\outname, which matches the concatenation returned
            // below.
            string fullPath = Path.GetFullPath(Path.Combine(string.IsNullOrEmpty(basePath) ? "." : Path.GetDirectoryName(fullBase + "x"), Path.GetFileName(fullBase + "x").TrimEnd('x') + fileName));
            // The prefix test ignores case; a name such as ..\other.zip resolves into the parent
            // folder and so no longer starts with fullBase.
            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid file name");
            return basePath + fileName;
        }

        /// <summary>
        /// Cuts the text into pieces of chunkSize characters, with the last piece holding the
        /// remainder. It always returns Length / chunkSize + 1 pieces, so a text that is an exact
        /// multiple ends in an empty piece, which bllSMSSENDZIP skips as blank. chunkSize must be
        /// above zero.
        /// </summary>
        private string[] SplitCharacters(string MessageText, int chunkSize)
        {
            int NoOfLines = MessageText.Length / chunkSize;
            int LastLineLength = chunkSize;
            string[] chunks = new string[NoOfLines + 1];
            for (int i = 0; i <= NoOfLines; i++)
            {
                // Only the final piece can overrun, and at that point LastLineLength still equals
                // chunkSize, so the formula reduces to Length - i * chunkSize. For 5000 characters
                // and 2000: pieces start at 0, 2000 and 4000, and the last gets 5000 - (2000 +
                // 2000) = 1000. For 300 characters: one piece, 300 - (-2000 + 2000) = 300.
                if (i * chunkSize + LastLineLength > MessageText.Length)
                    LastLineLength = MessageText.Length - ((i - 1) * chunkSize + LastLineLength);
                chunks[i] = MessageText.Substring(i * chunkSize, LastLineLength);
            }
            return chunks;
        }
        /// <summary>
        /// Loads fund-advice records from the zip that sits beside the given .dat name and e-mails
        /// each client through bllAccountOpeningLetter. Every record is reported back in
        /// Updatelist: NSelect is true when the mail call answered "Success" and false otherwise.
        /// The return value lists every client code handled, in file order, duplicates included.
        /// </summary>
        public List<string> SendEmailEPIFunds(string _EFileName, string tcExch,int tnSettle, out List<Model.EPIlstSC> Updatelist)
        {
            List<Model.EPIlstSC> ListSMS = new List<Model.EPIlstSC>();
            Updatelist = new List<Model.EPIlstSC>();
            byte[] conSMSbyt = ConvertFileToByteArr(GetDownloadFilePath(_EFileName.Replace(".dat", ".zip")));
            // The file holds a gzip-compressed serialized List<byte[]>, and each element is itself
            // a gzip-compressed serialized List<Model.EPIlstSC>, so two rounds of unzip and
            // deserialize are needed. Null or empty inner lists are skipped.
            byte[] Decmpr = Compressor.GunUnZipByte(conSMSbyt);
            List<byte[]> Unziped = (List<byte[]>)Serialization.Server.Deserialize(Decmpr);
            string Message = string.Empty;
            foreach (var item in Unziped)
            {
                byte[] Thread = Compressor.GunUnZipByte(item);
                List<Model.EPIlstSC> ThreadUnzip = (List<Model.EPIlstSC>)Serialization.Server.Deserialize(Thread);
                if (ThreadUnzip != null && ThreadUnzip.Count > 0)
                    ListSMS.AddRange(ThreadUnzip);

            }
            List<string> Clt = new List<string>();
            for (int i = 0; i < ListSMS.Count; i++)
            {
                string clcode = ListSMS[i].CCLIENTCODE;
                string clname = ListSMS[i].CCLIENTNAME;
                double Amt = Convert.ToDouble(ListSMS[i].NEDITABLEAMOUNT);
                // The attachment name joins amount, exchange and settlement: amount 1500.5, tcExch
                // "A" and tnSettle 12 give ScripBaseFundAdvice_1500.5_A_12. The amount is
                // formatted with the current culture.
                string Filename = "ScripBaseFundAdvice_" + Amt.ToString() + "_" + tcExch + "_" + tnSettle.ToString();
                // The same Clt list is used for the whole loop and passed to every mail call, so
                // the n-th call receives all client codes up to and including its own.
                Clt.Add(clcode);
                Message = new bllAccountOpeningLetter(CurrUserObj).SendAccountEmail("", clcode, ListSMS[i].CEMAILID, "ScripBaseFundAdvice", clname, Clt,  ListSMS[i].CEMAILBC, ListSMS[i].CEMAILCC, Filename);
                // Any reply other than the exact text "Success" counts as a failure. Both outcomes
                // still go into Updatelist so the caller can write back every row.
                if (Message == "Success")
                {
                    ListSMS[i].NSelect = true;
                    Updatelist.Add(ListSMS[i]);
                }
                else
                {
                    ListSMS[i].NSelect = false;
                    Updatelist.Add(ListSMS[i]);
                }
            }
            return Clt;
        }
        /// <summary>
        /// Sends the selected SMS messages through the provider named in the control parameters and
        /// returns an error text, empty on success. Messages come from ListSMS when it has rows,
        /// otherwise from SMSFileName's zip. Only entries with NSelect true are sent. Updatelist
        /// returns those entries with CSTATUS filled and NSelect cleared, followed by the unsent
        /// entries. Report code 777 skips everything except the final log append. Setup problems
        /// come back as text, while unexpected exceptions are logged under SMSLog and rethrown.
        /// </summary>
        public string bllSMSSENDZIP(int nReportCode, string SMSFileName, out List<Model.SMSSEND> Updatelist, out string ErrorMsg, List<Model.SMSSEND> ListSMS = null)
        {
            string SMSLogList = string.Empty;
            ErrorMsg = string.Empty;
            Updatelist = new List<Model.SMSSEND>();
            try
            {

                if (nReportCode != 777)
                {
                    List<Model.SMSSEND> ListSMS1 = new List<Model.SMSSEND>();
                    // The pending-row query (CSTATUS empty) only decides whether there is anything
                    // to do; its rows are not sent here. With no caller list and no pending rows
                    // the method throws instead of returning an error text.
                    DataTable dtdata = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(@"SELECT A.CMOBILE,A.CCLIENTCODE,A.CMESSAGE,A.CMESSAGE1 FROM ASP.SMSSEND A WITH(NOLOCK) WHERE A.CSTATUS='' ", true);
                    if ((ListSMS == null || ListSMS.Count == 0) && (dtdata == null || dtdata.Rows.Count == 0))
                        throw new Exception("No data available to send SMS");
                    if (ListSMS != null && ListSMS.Count > 0)
                    {
                        ListSMS1 = ListSMS;
                    }
                    else
                    {
                        // The .dat name is swapped for its .zip sibling, which must resolve inside
                        // the download folder.
                        string SMSFile = GetDownloadFilePath(SMSFileName.Replace(".dat", ".zip"));

                        byte[] bytFile = ConvertFileToByteArr(SMSFile);
                        byte[] Decmpr = Compressor.GunUnZipByte(bytFile);
                        // Same two-level layout as in SendEmailEPIFunds: an outer gzip list of
                        // blocks, each block a gzip-compressed serialized list of SMSSEND rows.
                        List<byte[]> Unziped = (List<byte[]>)Serialization.Server.Deserialize(Decmpr);
                        foreach (var item in Unziped)
                        {
                            byte[] Thread = Compressor.GunUnZipByte(item);
                            List<Model.SMSSEND> ThreadUnzip = (List<Model.SMSSEND>)Serialization.Server.Deserialize(Thread);
                            if (ThreadUnzip != null && ThreadUnzip.Count > 0)
                                ListSMS1.AddRange(ThreadUnzip);

                        }
                        // A copy of the merged rows is written as XML under the file name without
                        // its extension; this happens only when the rows came from the file.
                        XmlFileWriter.ListToXml(ListSMS1, SMSFileName.Remove(SMSFileName.LastIndexOf('.')));


                    }

                    bool Sms = false;
                    int nErrNumber = 0;
                    string cLogStatus = string.Empty;
                    string SmsLog = "";
                    string SmsLogFileName = @"\SMS" + bllBase.getFileName() + ".txt";
                    string FilePath = bllBase.getDownloadPath("") + SmsLogFileName;
                    String cLogImeno = String.Empty;
                    int nSmsorder = 0;

                    int idelcomma = 0;
                    List<Model.SMSSEND> LstSmsmatch = new List<Model.SMSSEND>();
                    List<string> SMSLog = new List<string>();
                    List<string> logImeno = new List<string>();
                    List<int> lstdcnt = new List<int>();
                    List<string> lstMSG = new List<string>();
                    // Batch size: ten URLs are collected before sendImeiRequest fires them
                    // together.
                    int lstlogcnt = 10;
                    // Selection keeps list order. The positions in LstSmsmatch are what lstdcnt
                    // records and what CreateLog writes statuses back to.
                    List<Model.SMSSEND> SelectedSms = ListSMS1.Where(e => e.NSelect.Equals(true)).ToList();
                    if (SelectedSms.Count > 0)
                    {
                        LstSmsmatch = SelectedSms;
                        nSmsorder = LstSmsmatch.Count;
                    }
                    DataTable dtSMsDelComma = new DataTable();
                    // With a firm number the SMS settings come from the setup parameters. Without
                    // one they are read from the CONTROLPARAMS table of the user's financial-year
                    // schema. Either way row 0 must exist, or the indexing below throws.
                    if (!string.IsNullOrWhiteSpace(CurrUserObj.FirmNumber))
                        dtSMsDelComma = new DAL.dalLDClassLibrary(CurrUserObj).getsetupparameters(0, 1);
                    else
                        dtSMsDelComma = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(@"SELECT A.NPARAMVALUE,A.CSMSPROVIDER FROM " + CurrUserObj.FinancialYear + @".CONTROLPARAMS A WITH(NOLOCK) WHERE A.CMNUNQID='SMS'", true);
                    // CSMSPROVIDER becomes the provider code (idelcomma), which drives chunk size,
                    // URL layout and reply parsing; it must parse as an integer.
                    idelcomma = Convert.ToInt32(dtSMsDelComma.Rows[0]["CSMSPROVIDER"].ToString());
                    int smstype = Convert.ToInt32(dtSMsDelComma.Rows[0]["NPARAMVALUE"].ToString());

                    // Table 0 holds the provider settings. Table 1 row 0 holds a value that must
                    // be non-blank and is passed on to SMSLogUpload. Table 1 is checked first, so
                    // a missing table or row there throws before table 0 is looked at.
                    DataSet DsSMSProvider = new DAL.dalSendSMS(CurrUserObj).SMSProvider(idelcomma);

                    DataTable dtSMSProvider = DsSMSProvider.Tables[0];
                    // The control parameters are saved as XML before any of the provider checks
                    // run.
                    XmlFileWriter.DataTableToXml(dtSMsDelComma, "CONTROLPARAMS", true);


                    string sLexErrorMessage = DsSMSProvider.Tables[1].Rows[0][0].ToString();
                    if (sLexErrorMessage == null || sLexErrorMessage == "")
                    {
                        ErrorMsg = "Invalid SMS Provider Setup. Please Check..!";
                        return ErrorMsg;
                    }
                    if (dtSMSProvider == null || dtSMSProvider.Rows.Count <= 0)
                    {
                        ErrorMsg = "SMS is not configured with selected provider,Please Check..!";
                        return ErrorMsg;
                    }
                    else
                    {
                        // Proxy address and port are read once and reused for every request of the
                        // run. SMSDELIMITER sets the group size for formatted master-firm
                        // messages.
                        string proxyserver = bllBase.WebConfigVal(CurrUserObj, "ProxyBaseAddress");
                        string proxyport = bllBase.WebConfigVal(CurrUserObj, "ProxyPort");
                        string DelimiterComma = bllBase.WebConfigVal(CurrUserObj, "SMSDELIMITER");
                        // The same getFileName value names the thread logs written by CreateLog
                        // and sendImeiRequest.
                        string modifiedby = bllBase.getFileName();
                        if (dtSMSProvider != null && dtSMSProvider.Rows.Count > 0)
                        {
                            // Only row 0 of the provider table is used from here on.
                            List<Model.SMSModel> ListSMSProvider = DataTableToStringList(dtSMSProvider);


                            // Sending is allowed only when the provider link contains one of a
                            // fixed list of markers. Each check is kept as the text TRUE or FALSE
                            // and compared below.
                            string IsProxyLinkExist = ListSMSProvider[0].cSmsproviderlink.Contains("clikatell").ToString().ToUpper();
                            string IsProxyLinkExist1 = ListSMSProvider[0].cSmsproviderlink.Contains("mailerq").ToString().ToUpper();
                            string IsProxyLinkExist2 = ListSMSProvider[0].cSmsproviderlink.Contains("textit").ToString().ToUpper();
                            string IsProxyLinkExist3 = ListSMSProvider[0].cSmsproviderlink.Contains("cwcong").ToString().ToUpper();
                            string IsProxyLinkExist4 = ListSMSProvider[0].cSmsproviderlink.Contains("smsstaging").ToString().ToUpper();
                            string IsProxyLinkExist5 = ListSMSProvider[0].cSmsproviderlink.Contains("alerts.sms-gateway.example").ToString().ToUpper();
                            string IsProxyLinkExist6 = ListSMSProvider[0].cSmsproviderlink.Contains("203.0.113.35  ").ToString().ToUpper();
                            string IsProxyLinkExist7 = ListSMSProvider[0].cSmsproviderlink.Contains("unicel").ToString().ToUpper();
                            string IsProxyLinkExist8 = ListSMSProvider[0].cSmsproviderlink.Contains("pushsms").ToString().ToUpper();
                            string IsProxyLinkExist9 = ListSMSProvider[0].cSmsproviderlink.Contains("push.nu").ToString().ToUpper();
                            string IsProxyLinkExist10 = ListSMSProvider[0].cSmsproviderlink.Contains("indiatext").ToString().ToUpper();
                            string IsProxyLinkExist11 = ListSMSProvider[0].cSmsproviderlink.Contains("smslane").ToString().ToUpper();
                            string IsProxyLinkExist12 = ListSMSProvider[0].cSmsproviderlink.Contains("creativecomsoltns").ToString().ToUpper();
                            string IsProxyLinkExist13 = ListSMSProvider[0].cSmsproviderlink.Contains("smsportal").ToString().ToUpper();
                            string IsProxyLinkExist14 = Convert.ToString(ListSMSProvider[0].cSmsproviderlink.Contains("smsjust")).ToUpper();
                            string IsProxyLinkExist15 = Convert.ToString(ListSMSProvider[0].cSmsproviderlink.Contains("message24")).ToUpper();
                            if (IsProxyLinkExist15 == "NONE")
                                IsProxyLinkExist15 = Convert.ToString(ListSMSProvider[0].cSmsproviderlink.Contains("00000000-0000-0000-0000-000000000000")).ToUpper();
                            string IsProxyLinkExist16 = ListSMSProvider[0].cSmsproviderlink.Contains("sms-auth").ToString().ToUpper();
                            string IsProxyLinkExist17 = ListSMSProvider[0].cSmsproviderlink.Contains("enterprise.smsgupshup").ToString().ToUpper();
                            string IsProxyLinkExist18 = ListSMSProvider[0].cSmsproviderlink.Contains("msgclub").ToString().ToUpper();
                            // This marker has a second accepted substring, which is tried only
                            // when the first is absent.
                            if (IsProxyLinkExist4 != "TRUE")
                                IsProxyLinkExist4 = ListSMSProvider[0].cSmsproviderlink.Contains("smsheader").ToString().ToUpper();
                            if (IsProxyLinkExist == "TRUE" || IsProxyLinkExist1 == "TRUE" || IsProxyLinkExist2 == "TRUE" || IsProxyLinkExist3 == "TRUE"
                                || IsProxyLinkExist4 == "TRUE" || IsProxyLinkExist5 == "TRUE" || IsProxyLinkExist6 == "TRUE" || IsProxyLinkExist7 == "TRUE"
                                || IsProxyLinkExist8 == "TRUE" || IsProxyLinkExist9 == "TRUE" || IsProxyLinkExist10 == "TRUE" || IsProxyLinkExist11 == "TRUE"
                                || IsProxyLinkExist12 == "TRUE" || IsProxyLinkExist13 == "TRUE" || IsProxyLinkExist14 == "TRUE" || IsProxyLinkExist15 == "TRUE"
                                || IsProxyLinkExist16 == "TRUE" || IsProxyLinkExist17 == "TRUE" || IsProxyLinkExist18 == "TRUE")
                                Sms = true;
                            // Provider fields are the link, the user id caption and value, the
                            // password caption and value, the phone caption, the text caption, the
                            // sender and the feed id. They are trimmed once and pasted into every
                            // URL below.
                            string SendingSms = ListSMSProvider[0].cSmsproviderlink.Trim();
                            string SendingSms1 = ListSMSProvider[0].cSmsuseridcaption.Trim();
                            string SendingSms2 = ListSMSProvider[0].cSmsuserid.Trim();
                            string SendingSms3 = ListSMSProvider[0].cSmsuserpwdcaption.Trim();
                            string SendingSms4 = ListSMSProvider[0].cSmsuserpwd.Trim();
                            string SendingSms5 = ListSMSProvider[0].cPhonenocaption.Trim();
                            string SendingSms6 = ListSMSProvider[0].cTextcaption.Trim();
                            string SendingSms7 = ListSMSProvider[0].cMessagesender.Trim();
                            string SendingSms8 = ListSMSProvider[0].nFeedid.ToString().Trim();
                            // Set to 1 when a batch send throws and passed on to SMSLogUpload; it
                            // is never reset within the run.
                            int IsAssumedSuccess = 0;
                            string smsHeader = string.Empty;
                            // CDELIMITER is optional in the provider table. When present, it
                            // becomes the content type for requests whose URL contains one
                            // particular marker (see CallSMSUrl).
                            if (dtSMSProvider.Columns.Contains("CDELIMITER"))
                                smsHeader = Convert.ToString(dtSMSProvider.Rows[0]["CDELIMITER"]);
                            // The master firm may send even when no marker matched.
                            if (Sms || CurrUserObj.FirmNumber == "MASTER")
                            {
                                if (nSmsorder > 0)
                                {
                                    for (int cnt = 0; cnt < nSmsorder; cnt++)
                                    {
                                        // Maximum characters per SMS part: 450 for provider 8,
                                        // 1500 for provider 10 and 2000 otherwise. A
                                        // 1000-character text to provider 8 becomes parts of 450,
                                        // 450 and 100, each sent as its own URL.
                                        int nCount = 2000;
                                        if (idelcomma == 8)
                                        {
                                            nCount = 450;
                                        }
                                        else if (idelcomma == 10)
                                            nCount = 1500;
                                        // CMESSAGE1 is an optional continuation appended after
                                        // both halves are trimmed; CMESSAGE itself must not be
                                        // null.
                                        string[] Msgs = SplitCharacters(LstSmsmatch[cnt].CMESSAGE.Trim() + (string.IsNullOrWhiteSpace(LstSmsmatch[cnt].CMESSAGE1) ? "" : LstSmsmatch[cnt].CMESSAGE1.Trim()), nCount);
                                        string[] MsgsArray = Msgs;
                                        string cmd1 = string.Empty;
                                        bool Url = false;
                                        int nLoopCount = 1;
                                        // Formatted master-firm messages are not cut by length.
                                        // CMESSAGE alone is split at <br /> tags, and the pieces
                                        // are grouped nLoopCount at a time, SMSDELIMITER or 5 by
                                        // default. CMESSAGE1 is not used on this path.
                                        if (CurrUserObj.FirmNumber == "MASTER" && LstSmsmatch[cnt].CMESSAGE.Contains("{SMSFORMAT}"))
                                        {
                                            MsgsArray = LstSmsmatch[cnt].CMESSAGE.Split(new string[] { "<br />" }, StringSplitOptions.None);
                                            nLoopCount = !string.IsNullOrWhiteSpace(DelimiterComma) ? Convert.ToInt16(DelimiterComma) : 5;
                                        }
                                        // x jumps a whole group at a time. With 12 pieces and
                                        // groups of 5, the groups start at 0, 5 and 10, and the
                                        // last holds pieces 10 and 11. For length-split parts the
                                        // step is 1.
                                        for (int x = 0; x < MsgsArray.Count(); x = x + nLoopCount)
                                        {
                                            string MultipartStr = MsgsArray[x];
                                            // Once the first piece of a group carries the marker,
                                            // Url stays true for the rest of this message.
                                            if (MultipartStr.Contains("{SMSFORMAT}"))
                                                Url = true;
                                            if (CurrUserObj.FirmNumber == "MASTER" && Url)
                                            {
                                                MultipartStr = "";
                                                // Rebuilds the group with <br /> between pieces. The
                                                // bound on k stops at the array end, so a short last
                                                // group works.
                                                for (int k = x; k < x + nLoopCount; k++)
                                                {
                                                    if (k < MsgsArray.Count())
                                                    {
                                                        MultipartStr = MultipartStr + (k != 0 ? "<br />" : "") + MsgsArray[k];
                                                    }
                                                }
                                                // In the first group, the text before the marker
                                                // plus TYPE=3 is saved in cmd1 as a prefix, and the
                                                // marker is moved to the end of the part. Every
                                                // later group starts with that prefix and also ends
                                                // with the marker, so each part carries the same
                                                // leading command.
                                                if (x == 0)
                                                {
                                                    int index = MultipartStr.IndexOf("{SMSFORMAT}");
                                                    cmd1 = MultipartStr.Substring(0, index) + "TYPE=3";
                                                    MultipartStr = MultipartStr.Replace("{SMSFORMAT}", "").Trim() + "{SMSFORMAT}";

                                                }
                                                else
                                                {
                                                    string holdcmd1 = cmd1 + MultipartStr.Replace("{SMSFORMAT}", "").Trim() + "{SMSFORMAT}";
                                                    MultipartStr = holdcmd1;
                                                }
                                            }
                                            MultipartStr = MultipartStr.Trim();
                                            // Empty parts, such as the trailing piece
                                            // SplitCharacters yields for an exact multiple of the
                                            // chunk size, send nothing and are not logged.
                                            if (string.IsNullOrWhiteSpace(MultipartStr))
                                                continue;
                                            // For the master firm each part is URL-decoded,
                                            // appended to MsgLog.txt and sent through
                                            // SendLoginOTP. cLogStatus keeps the returned Str2 or
                                            // a failure note. The provider URL is still built and
                                            // queued below as well.
                                            if (CurrUserObj.FirmNumber == "MASTER")
                                            {
                                                string _Message = HttpUtility.UrlDecode(MultipartStr);
                                                File.AppendAllText(bllBase.getDownloadPath("") + @"/MsgLog.txt", _Message + Environment.NewLine);
                                                List<Model.ChargeLabelPair> lstTblld = SendLoginOTP("SendOTP" + cnt.ToString(), LstSmsmatch[cnt].CMOBILE.Trim(), _Message);
                                                if (lstTblld != null && lstTblld.Count > 0)
                                                    cLogStatus = lstTblld[0].Str2;
                                                else
                                                    cLogStatus = "OTP sent fail";
                                            }
                                            // Each provider code has its own query layout. Most
                                            // join link, credentials, number, text and sender with
                                            // &, and escape & inside the text as %26 so it cannot
                                            // start a new parameter. Codes 10, 13, 14 and 16 to 22
                                            // append the first parameter straight to the link,
                                            // without a leading &.
                                            switch (idelcomma)
                                            {
                                                case 2:
                                                    SmsLog = SendingSms + "&tracking_id=" + SendingSms8 + "&" + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26") + "&sender=" + SendingSms7;
                                                    break;
                                                case 3:
                                                    SmsLog = SendingSms + "&" + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26") + "&senderid=" + SendingSms7;
                                                    break;
                                                // Provider 4 escapes only the entity text &amp;, and
                                                // a bare & in the text is left as it is.
                                                case 4:
                                                    SmsLog = SendingSms + "&" + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr.Replace("&amp;", "%26") + "&senderid=" + SendingSms7;
                                                    break;
                                                case 6:
                                                case 7:
                                                    SmsLog = SendingSms + "&" + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&sender=" + SendingSms7 + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26");
                                                    break;
                                                case 9:
                                                    SmsLog = SendingSms + "&" + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&from=" + SendingSms7 + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26");
                                                    break;
                                                case 8:
                                                    SmsLog = SendingSms + "&" + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&source=" + SendingSms7 + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26");
                                                    break;
                                                // Provider 10 escapes apostrophes across the whole
                                                // URL here. The shared step below then turns those
                                                // %27 into %2527, so an apostrophe reaches this
                                                // provider as %2527.
                                                case 10:
                                                    SmsLog = SendingSms + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4
                                                             + "&" + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&coding=2&sender=" + SendingSms7
                                                             + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26");
                                                    SmsLog = SmsLog.Replace("\'", "%27");
                                                    break;
                                                case 11:
                                                    SmsLog = SendingSms + "&" + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&" + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&coding=0&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26");
                                                    break;
                                                case 12:
                                                    SmsLog = SendingSms + "&" + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26") + "&coding=3&sender=" + SendingSms7 + "&route=1";
                                                    break;
                                                case 13:
                                                    // Provider 13 escapes the text itself. Together with
                                                    // the shared step below, "It's #1" becomes It%27s
                                                    // %231 here and It%2527s %231 after that step.
                                                    SmsLog = SendingSms + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26").Replace("%27", "%2527").Replace("#", "%23").Replace("'", "%27") + "&sender=" + SendingSms7;
                                                    break;
                                                // Provider 14 places the user id, the password value
                                                // and the password caption side by side with no = or
                                                // & between them, then adds fixed campaign, route
                                                // and long-SMS settings.
                                                case 14:
                                                    SmsLog = SendingSms + SendingSms1 + "=" + SendingSms2 + SendingSms4 + SendingSms3 + "&" + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&"
                                                        + SendingSms6 + "=" + MultipartStr.Replace("&", "%26") + "&campaign=0&routeid=6&type=longsms&senderid=" + SendingSms7;
                                                    break;
                                                case 15:
                                                    SmsLog = SendingSms + "&tracking_id=" + SendingSms8 + "&" + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26") + "&coding=2&sender=" + SendingSms7;
                                                    break;
                                                case 16:
                                                    SmsLog = SendingSms + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&msgtype=1&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26") + "&dlr=1";
                                                    break;
                                                case 17:
                                                    SmsLog = SendingSms + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26") + "&senderid=" + SendingSms7;
                                                    break;
                                                case 18:
                                                    SmsLog = SendingSms + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&coding=2&sender=" + SendingSms7 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&type=0&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26").Replace("%27", "%2527").Replace("#", "%23").Replace("'", "%27");
                                                    break;
                                                // Providers 19 to 22 pass the text without escaping
                                                // &. Provider 19 also repeats the user id value as
                                                // messagedata.
                                                case 19:
                                                    SmsLog = SendingSms + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4
                                                        + "&messagedata=" + SendingSms2 + "&" + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&senderid=" + SendingSms7 + "&" + SendingSms6 + "=" + MultipartStr + "&sendfail=1";
                                                    break;
                                                case 20:
                                                    SmsLog = SendingSms + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                       + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr + "&msgid=0&sendfail=1&sender=" + SendingSms7;
                                                    break;
                                                case 21:
                                                    SmsLog = SendingSms + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr + "&sender=" + SendingSms7;
                                                    break;
                                                case 22:
                                                    SmsLog = SendingSms + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr + "&sender=" + SendingSms7 + "&content_type=1";
                                                    break;
                                                // Provider codes without a case of their own use
                                                // this layout, which ends in type=0.
                                                default:
                                                    SmsLog = SendingSms + "&" + SendingSms1 + "=" + SendingSms2 + "&" + SendingSms3 + "=" + SendingSms4 + "&"
                                                        + SendingSms5 + "=" + LstSmsmatch[cnt].CMOBILE.Trim() + "&" + SendingSms6 + "=" + MultipartStr.Replace("&", "%26") + "&sender=" + SendingSms7 + "&type=0";
                                                    break;
                                            }

                                            // Shared escaping runs over the whole URL, not just
                                            // the text. Existing %27 becomes %2527 before raw
                                            // apostrophes become %27, so pre-escaped apostrophes
                                            // end up double-escaped while raw ones are escaped
                                            // once. Providers 12, 13 and 21 also escape #,
                                            // provider 16 turns # into &, and all others drop the
                                            // words Testmail and TestMessage anywhere in the URL.
                                            if (!string.IsNullOrWhiteSpace(SmsLog))
                                            {
                                                if (idelcomma == 12 || idelcomma == 13 || idelcomma == 21)
                                                    SmsLog = SmsLog.Replace("%27", "%2527").Replace("#", "%23").Replace("'", "%27");
                                                else if (idelcomma == 16)
                                                    SmsLog = SmsLog.Replace("%27", "%2527").Replace("#", "&").Replace("'", "%27");
                                                else
                                                    SmsLog = SmsLog.Replace("%27", "%2527").Replace("Testmail", "").Replace("TestMessage", "").Replace("'", "%27");
                                            }
                                            // The run summary written at the end masks the
                                            // password wherever its value appears in the URL; with
                                            // an empty password the URL is kept as it is.
                                            SMSLogList = SMSLogList + (string.IsNullOrEmpty(SendingSms4) ? SmsLog : SmsLog.Replace(SendingSms4, "*****")) + Environment.NewLine;
                                            try
                                            {
                                                // SMSLog, lstdcnt and lstMSG grow together, so
                                                // position i in a batch reply maps to the right
                                                // message index and part text in CreateLog.
                                                SMSLog.Add(SmsLog);
                                                lstdcnt.Add(cnt);
                                                lstMSG.Add(MultipartStr);
                                                // A batch is sent only when it reaches ten URLs.
                                                // Otherwise continue skips the logging below and
                                                // moves on to the next part, so CreateLog runs once
                                                // per full batch or after a failed send.
                                                if (lstlogcnt == SMSLog.Count())
                                                {
                                                    logImeno = sendImeiRequest(SMSLog, modifiedby, proxyserver, proxyport, smsHeader);
                                                    SMSLog = new List<string>();
                                                }
                                                else
                                                    continue;


                                            }
                                            catch (Exception ex)
                                            {
                                                // The exception text is kept in cLogStatus, and the
                                                // run goes on with the next part instead of
                                                // stopping.
                                                cLogStatus = "Exception:" + ex.Message;
                                                nErrNumber = 1;
                                                IsAssumedSuccess = 1;
                                            }

                                            // Writes the statuses back into LstSmsmatch and
                                            // appends one tilde-separated line per URL to the run
                                            // file, then starts fresh lists for the next batch.
                                            cLogImeno = CreateLog(logImeno, modifiedby, idelcomma, lstdcnt, nReportCode, lstMSG, ref LstSmsmatch);
                                            File.AppendAllText(FilePath, cLogImeno);
                                            SMSLog = new List<string>();
                                            lstdcnt = new List<int>();
                                            lstMSG = new List<string>();
                                        }
                                    }


                                    // Sends the last partial batch of fewer than ten URLs left
                                    // over after the loops.
                                    if (SMSLog.Count() > 0)
                                    {

                                        logImeno = sendImeiRequest(SMSLog, modifiedby, proxyserver, proxyport, smsHeader);
                                        cLogImeno = CreateLog(logImeno, modifiedby, idelcomma, lstdcnt, nReportCode, lstMSG, ref LstSmsmatch);
                                        File.AppendAllText(FilePath, cLogImeno);
                                        SMSLog = new List<string>();
                                        lstMSG = new List<string>();
                                    }

                                    // FilePath is built from a fixed name, so this test passes and
                                    // the upload runs whenever messages were attempted. Only the
                                    // exact reply Failure is reported to the caller.
                                    if (!string.IsNullOrWhiteSpace(FilePath))
                                    {
                                        string ReturnError = SMSLogUpload(idelcomma, FilePath, SmsLogFileName, sLexErrorMessage, IsAssumedSuccess);

                                        if (ReturnError == "Failure")
                                        {
                                            ErrorMsg = "SMS sending failed";
                                        }
                                    }
                                    // Unsent rows are appended after the sent ones, matched with
                                    // List.Contains, so Updatelist covers every input row.
                                    foreach (var item in ListSMS1)
                                    {
                                        if (!LstSmsmatch.Contains(item))
                                        {
                                            LstSmsmatch.Add(item);
                                        }
                                    }
                                    Updatelist = LstSmsmatch;
                                }
                                else
                                {
                                    ErrorMsg = "No data available to send SMS";
                                }
                            }
                            else
                            {
                                ErrorMsg = "SMS RESOURCES ARE NOT AVAILABLE.....UNABLE TO SEND SMS";
                            }

                        }
                    }
                }
                // Also reached for report code 777, which appends an empty text. The
                // provider-setup returns leave the method before this line.
                File.AppendAllText(bllBase.getDownloadPath("") + "/SMSLog/SMSLogList" + bllBase.getFileName() + ".txt", SMSLogList);

                return ErrorMsg;
            }
            catch (Exception EX)
            {
                // On any failure, the message and stack trace go to the same run file before the
                // exception is rethrown.
                string errpath = bllBase.getDownloadPath("") + "/SMSLog/SMSLogList" + bllBase.getFileName() + ".txt";
                File.AppendAllText(errpath, Environment.NewLine + "Error:" + EX.Message + Environment.NewLine + EX.StackTrace);
                throw EX;
            }
        }

        /// <summary>
        /// Turns a batch of raw provider replies into statuses. Results[i], lstdcnt[i] and
        /// lstMSG[i] describe the same URL, so the three lists must match in length and order. Each
        /// reply is logged with a timestamp and parsed. The message at lstdcnt[i] gets CSTATUS set
        /// and NSelect cleared. A tilde-separated line records client code, name, report code,
        /// mobile, part text, response code, status and voucher number. A message sent in several
        /// parts is updated once per part, so the last part's status stays.
        /// </summary>
        private string CreateLog(List<string> Results, string LogFile, int idelcomma, List<int> lstdcnt, int nReportCode, List<string> lstMSG, ref List<Model.SMSSEND> LstSmsmatch)
        {
            string LogText = string.Empty;
            for (int i = 0; i < Results.Count(); i++)
            {
                string cStatus = string.Empty;
                int nErrNumber = 0;
                int nResponseCode = 0;
                string LogName = "SMSThreadLog" + LogFile;
                bllBase.WriteLog(LogName, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " SMS Response : " + Results[i]);
                string Response = ParseSMSResponse(idelcomma, Results[i]);
                // ParseSMSResponse strips | from its status and joins three fields with it, so the
                // split yields three parts. For example, Submitted|0|200 gives status Submitted
                // and response code 200.
                if (Response.Contains("|"))
                {
                    string[] Parts = Response.Split('|');
                    cStatus = Parts[0];
                    nErrNumber = Convert.ToInt32(Parts[1]);
                    nResponseCode = Convert.ToInt32(Parts[2]);
                }
                LstSmsmatch[lstdcnt[i]].CSTATUS = cStatus;
                LstSmsmatch[lstdcnt[i]].NSelect = false;
                LogText = LogText + LstSmsmatch[lstdcnt[i]].CCLIENTCODE + "~" + LstSmsmatch[lstdcnt[i]].CCLIENTNAME + "~" + nReportCode.ToString() + "~"
                    + LstSmsmatch[lstdcnt[i]].CMOBILE + "~" + lstMSG[i] + "~" + nResponseCode.ToString() + "~" + cStatus + "~"
                    + LstSmsmatch[lstdcnt[i]].CVOUCHERNUMBER + Environment.NewLine;
            }
            return LogText;
        }

        /// <summary>
        /// Sends every URL in SMSLog at once, each on its own task, and waits for all of them.
        /// Replies are returned in URL order, with an empty string reserved for each slot before
        /// its task starts. If any task throws, all inner messages are joined, written over the
        /// thread log file and rethrown as one exception.
        /// </summary>
        private List<string> sendImeiRequest(List<string> SMSLog, string modifiedby, string proxyserver, string proxyport, string smsHeader)
        {
            List<Task> tasklags = new List<Task>();
            List<string> logImeno = new List<string>();
            for (int i = 0; i < SMSLog.Count(); i++)
            {
                logImeno.Add("");

                bllBase.WriteLog("SMSThreadLog" + modifiedby, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " New SMS Thread Started" + SMSLog[i]);

                // The index is passed as the task state instead of capturing i, so each task reads
                // its own position; a captured for-loop variable would be shared by all the tasks.
                tasklags.Add(Task.Factory.StartNew(index =>
                {
                    try
                    {
                        logImeno[(int)index] = CallSMSUrl(SMSLog[(int)index], modifiedby, proxyserver, proxyport, smsHeader);
                    }
                    catch (Exception ex)
                    {

                        // The failure is appended to the thread log and rethrown, so Task.WaitAll
                        // reports it inside its AggregateException.
                        File.AppendAllText(string.Format("{0}SMSLog/SMSThreadLog{1}.txt", bllBase.getDownloadPath(""), bllBase.getFileName()), string.Format("{0} : {1}", (char)(int)index, ex.Message));
                        throw ex;
                    }
                }, i));

            }

            try
            {
                // Blocks until every request has finished, whether it succeeded or not.
                Task.WaitAll(tasklags.ToArray());
                SMSLog = new List<string>();
            }

            catch (AggregateException e)
            {
                String Message = String.Empty;
                foreach (var item in e.InnerExceptions)
                {
                    Message = Message + item.Message + "|" + item.StackTrace;
                }
                // WriteAllText replaces the thread log file with the joined messages instead of
                // appending to it.
                File.WriteAllText(string.Format("{0}SMSLog/SMSThreadLog{1}.txt", bllBase.getDownloadPath(""), bllBase.getFileName()), string.Format("{0} : \n{1}", " Thread Exception", Message));
                throw new Exception(Message);

            }

            return logImeno;


        }


        /// <summary>
        /// Sends one provider URL and returns the reply body with line breaks removed. Requests are
        /// GET unless the URL contains https:, which switches to POST with the query still in the
        /// URL. An error reply with a body returns that body as UTF-8; other web errors return an
        /// empty string. Any other exception returns Exception: plus its message. Only creating the
        /// request from a malformed URL throws.
        /// </summary>
        public string CallSMSUrl(string lcSend, string lcSmslogFile, string lcProxyServer, string lcProxyPort, string smsHeader)
        {
            string LogStatus = string.Empty;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(lcSend);
            try
            {
                if (lcSend.Contains("https:"))
                {
                    request.Method = "POST";
                    // ServicePointManager settings are process-wide, so they apply to every later
                    // request in the application, not just this one.
                    ServicePointManager.ServerCertificateValidationCallback = AcceptAllCertifications;
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                }
                // For URLs containing this marker, the provider's CDELIMITER value is sent as the
                // content type.
                if (lcSend.Contains("textit"))
                    request.ContentType = smsHeader;
                // A proxy is used only when both address and port are configured. The port must
                // parse as an integer, or the error comes back as Exception text.
                if (!string.IsNullOrWhiteSpace(lcProxyServer) && !string.IsNullOrWhiteSpace(lcProxyPort))
                {
                    request.UseDefaultCredentials = true;
                    request.Proxy = new WebProxy(lcProxyServer, Convert.ToInt32(lcProxyPort));
                    request.Proxy.Credentials = CredentialCache.DefaultCredentials;
                }
                HttpWebResponse resp = (HttpWebResponse)request.GetResponse();
                StreamReader sr = new StreamReader(resp.GetResponseStream());
                // Both \n and the platform newline are removed so the reply fits on a single log
                // line.
                LogStatus = sr.ReadToEnd().Replace("\n", "").Replace(Environment.NewLine, "");
            }
            catch (WebException ex)
            {

                byte[] responseData = null;

                // Error replies such as HTTP 4xx or 5xx still carry a body in ex.Response, and
                // that body is what ParseSMSResponse receives.
                if (ex.Response != null)
                {
                    StreamReader reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8);

                    using (MemoryStream ms = new MemoryStream())
                    {
                        reader.BaseStream.CopyTo(ms);
                        responseData = ms.ToArray();
                    }
                }

                return responseData != null ? Encoding.UTF8.GetString(responseData) : "";
            }
            catch (Exception ex)
            {
                return "Exception:" + ex.Message;
            }
            return LogStatus;
        }

        /// <summary>
        /// Maps a provider reply to status|errorNumber|responseCode. Each provider code has its own
        /// success test, mostly a substring match. Success gives Submitted, and failure gives
        /// Exception: plus the start of the reply. Codes 2 to 12 and 16 cut the quoted reply to 50
        /// characters, the other codes up to 22 keep it whole, and the default cuts it to 32.
        /// Provider 3 with reply OK:123 gives Submitted|0|0; any other reply gives
        /// Exception:...|1|1.
        /// </summary>
        private string ParseSMSResponse(int idelcomma, string Response)
        {
            string cStatus = string.Empty;
            int nErrNumber = 0;
            int nResponseCode = 0;
            string Detail = Response.Length > 50 ? Response.Substring(0, 50) : Response;
            switch (idelcomma)
            {
                // Provider 2 is the only code that reports response code 200 on success; the other
                // codes leave it at 0.
                case 2:
                    if (Response.Contains("SUCCESS") || Response.Contains("Accepted"))
                    {
                        cStatus = "Submitted";
                        nErrNumber = 0;
                        nResponseCode = 200;
                    }
                    else
                    {
                        cStatus = "Exception:" + Detail;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 3:
                    if (Response.Contains("OK"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Detail;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 4:
                    if (Response.Contains("Sent"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Detail;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 6:
                    if (Response.Contains("MessageId"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Detail;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                // Providers 7 and 16 share one test that accepts three spellings of success.
                case 7:
                case 16:
                    if (Response.Contains("success") || Response.Contains("Success") || Response.Contains("SUBMITTED"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Detail;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 9:
                    if (Response.Contains("ACCEPTED") || Response.Contains("Success"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Detail;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 8:
                    if (Response.Contains("Message Sent"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Detail;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                // Providers 10 and 11 compare without regard to case by upper-casing the reply
                // first.
                case 10:
                    if (Response.ToUpper().Contains("SUCCESS"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Detail;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 11:
                    if (Response.ToUpper().Contains("SENT"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Detail;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 12:
                    if (Response.Contains("ACCEPTED") || Response.Contains("submitted"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Detail;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                // StartsWith rather than Contains, so a reply with OK later in the text counts as
                // a failure.
                case 13:
                    if (Response.StartsWith("OK"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Response;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 14:
                    if (Response.Contains("Campaign"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Response;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 15:
                    if (Response.Contains("status=0"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Response;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 17:
                    if (Response.Contains("Sent"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Response;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                // Success means the reply ends with today's date written as day/month/year, so a
                // reply carrying any other date fails.
                case 18:
                    if (Response.EndsWith(string.Format("{0:dd/MM/yyyy}", DateTime.Today)))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Response;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 19:
                    if (Response.Contains("Message Queued"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Response;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 20:
                    if (Response.Contains("msgid"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        cStatus = "Exception:" + Response;
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                // Providers 21 and 22 reply in JSON. On failure, the message field is quoted when
                // the reply parses to an object that has one; otherwise the whole reply is quoted.
                case 21:
                    if (Response.Contains("\"status\":\"success\""))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        IDictionary<string, object> Result = GetResponseDictionary(serializer, Response);
                        cStatus = "Exception:" + (Result != null && Result.ContainsKey("message") ? Convert.ToString(Result["message"]) : Response);
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                case 22:
                    // Provider 22 counts any reply without the word error as success, an empty
                    // reply included.
                    if (!Response.Contains("error"))
                    {
                        cStatus = "Submitted";
                    }
                    else
                    {
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        IDictionary<string, object> Result = GetResponseDictionary(serializer, Response);
                        cStatus = "Exception:" + (Result != null && Result.ContainsKey("message") ? Convert.ToString(Result["message"]) : Response);
                        nErrNumber = 1;
                        nResponseCode = 1;
                    }
                    break;
                // The default keeps response code 0 and uses error number 50, 200 or 400 to tell
                // the outcomes apart. An unrecognised reply that is a plain integer, such as 17,
                // becomes error number 17; anything else becomes 0.
                default:
                    if (Response.Contains("Message Accepted"))
                    {
                        cStatus = "Submitted";
                        nErrNumber = 50;
                    }
                    else if (Response.Contains("Queued"))
                    {
                        cStatus = "Submitted";
                        nErrNumber = 200;
                    }
                    else if (Response.Contains("Invalid"))
                    {
                        cStatus = "Failure";
                        nErrNumber = 400;
                    }
                    else
                    {
                        cStatus = "Exception:" + (Response.Length > 32 ? Response.Substring(0, 32) : Response);
                        int.TryParse(Response, out nErrNumber);
                    }
                    break;
            }
            // Pipes are removed from the status so the reply text cannot add fields to the
            // three-part split in CreateLog.
            return cStatus.Replace("|", "") + "|" + nErrNumber.ToString() + "|" + nResponseCode.ToString();
        }

        /// <summary>
        /// Returns the parsed JSON object. It returns null when the reply is not valid JSON or
        /// parses to something other than an object, such as an array or a number.
        /// </summary>
        private IDictionary<string, object> GetResponseDictionary(JavaScriptSerializer serializer, string Response)
        {
            try
            {
                return serializer.DeserializeObject(Response) as IDictionary<string, object>;
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Used as the certificate callback. It returns true only when the platform found no policy
        /// errors, so certificates that fail the normal checks are still refused.
        /// </summary>
        public bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Posts an XML body to the configured SMS API and returns the reply text. cRequesttype is
        /// the body itself and must be well-formed XML. The OTP request type goes to SMSAPIURL,
        /// every other type to SMSAPIURL_STG. Any failure, XML parsing included, is logged to
        /// SMSLOG and returned as text starting with Exception: - instead of being thrown.
        /// </summary>
        private string PostSMSRequest(string requestType, string cRequesttype)
        {
            string LogStatus = string.Empty;
            try
            {
                string URLPath = string.Empty;
                if (requestType != "OTP")
                    URLPath = bllBase.WebConfigVal(CurrUserObj, "SMSAPIURL_STG");
                else
                    URLPath = bllBase.WebConfigVal(CurrUserObj, "SMSAPIURL");

                string ap = "YOUR_API_KEY";
                XmlDocument xmlDoc = LogReadToXML(cRequesttype);
                HttpWebRequest request = getApiResult(URLPath, ap);
                // Sets the same process-wide certificate callback as CallSMSUrl.
                ServicePointManager.ServerCertificateValidationCallback = AcceptAllCertifications;
                request.Credentials = CredentialCache.DefaultCredentials;

                // The proxy is set only when both address and port are configured. Proxy
                // credentials, when both id and password are configured, are applied to whatever
                // proxy the request holds at that point.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "ProxyBaseAddress")) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "ProxyPort")))
                    request.Proxy = new System.Net.WebProxy(bllBase.WebConfigVal(CurrUserObj, "ProxyBaseAddress"), Convert.ToInt32(bllBase.WebConfigVal(CurrUserObj, "ProxyPort"))) { UseDefaultCredentials = true };
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "ProxyUserID")) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "ProxyPassword")))
                    request.Proxy.Credentials = new NetworkCredential(bllBase.WebConfigVal(CurrUserObj, "ProxyUserID"), bllBase.WebConfigVal(CurrUserObj, "ProxyPassword"));

                PostXMLToRequest(xmlDoc, request);
                // BeginGetResponse followed by WaitOne blocks this thread until the reply arrives,
                // so the call is synchronous in effect.
                IAsyncResult iar = request.BeginGetResponse(null, null);
                var waitHandle = iar.AsyncWaitHandle.WaitOne();
                using (WebResponse response = request.EndGetResponse(iar))

                using (StreamReader responseReader = new StreamReader(response.GetResponseStream()))
                {
                    LogStatus = responseReader.ReadToEnd();
                }

            }

            catch (Exception ex)
            {

                LogStatus = "Exception: -" + ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine;

                if (ex.InnerException != null)
                    LogStatus = LogStatus + ex.InnerException.Message + Environment.NewLine + ex.InnerException.StackTrace;
                bllBase.WriteLog("SMSLOG", LogStatus);
            }

            return LogStatus;
        }

        /// <summary>
        /// Creates the POST request with the api-key header and XML content and accept types; the
        /// body has to be written before the response is requested.
        /// </summary>
        private HttpWebRequest getApiResult(string URLPath, string ap)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URLPath);
            request.Headers.Add("api-key", ap);
            request.ContentType = "application/xml";
            request.Accept = "application/xml";
            request.Method = "POST";
            return request;
        }

        /// <summary>
        /// Serializes the document into the request body. Disposing the stream completes the body,
        /// which must happen before BeginGetResponse.
        /// </summary>
        private void PostXMLToRequest(XmlDocument xmlDoc, HttpWebRequest request)
        {
            using (Stream stream = request.GetRequestStream())
            {
                xmlDoc.Save(stream);
            }
        }

        /// <summary>
        /// Parses the given text as XML; malformed text throws XmlException to the caller.
        /// </summary>
        private XmlDocument LogReadToXML(string SmsLogFile)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(SmsLogFile);
            return xmlDoc;
        }


        /// <summary>
        /// Sends an OTP or a free-text SMS and returns one ChargeLabelPair describing the result.
        /// With ConnectionMode INHOUSE it creates the OTP itself, sends it through bllSMSSENDZIP
        /// and returns it in Str2. Otherwise it posts to the external API. For request type OTP,
        /// the reply fields batchNumber, transactionId and transactionDecription fill Str1 to Str3;
        /// for other types, batchNumber and transactionId fill Str1 and Str2. Errors are appended
        /// to MsgLog.txt and rethrown with the message only.
        /// </summary>
        private List<Model.ChargeLabelPair> SendLoginOTP(string TransType, string mobNo, string message, string requestType = "")
        {
            List<Model.ChargeLabelPair> Modeltble = new List<Model.ChargeLabelPair>();
            try
            {
                string Data = "";

                // TransType and message are not used in this mode; the SMS text is always the
                // login OTP message.
                if(bllBase.WebConfigVal(CurrUserObj, "ConnectionMode") == "INHOUSE")
                {
                    string OTP;
                    using (RNGCryptoServiceProvider rnn = new RNGCryptoServiceProvider())
                    {
                        byte[] OtpBytes = new byte[4];
                        rnn.GetBytes(OtpBytes);
                        // Four random bytes form an unsigned number, reduced modulo 999999 and
                        // raised by 1, which gives 1 to 999999 with no leading zeros. For example,
                        // 123456789 % 999999 = 456912, so the OTP is 456913.
                        OTP = Convert.ToString(1 + (int)(BitConverter.ToUInt32(OtpBytes, 0) % 999999));
                    }
                    Data = "Dear client, " + OTP + " is the one-time password (OTP) to login, Do not share this OTP with anyone.";
                    List<Model.SMSSEND> UpdateSMS = null;
                    string ErrorMsg = string.Empty;
                    List<Model.SMSSEND> smssend = new List<Model.SMSSEND>();
                    // The master firm's send hands each message back to SendLoginOTP, so its entry stays
                    // unselected rather than going round without end.
                    smssend.Add(new Model.SMSSEND { CMOBILE = mobNo, CCLIENTCODE = CurrUserObj.UserName, CMESSAGE = Data, NSelect = CurrUserObj.FirmNumber != "MASTER" });

                    // Report code 1 and the one-item list make bllSMSSENDZIP skip its file path.
                    // Any error text it returns becomes an exception here.
                    new bllSMS(CurrUserObj).bllSMSSENDZIP(1, string.Empty, out UpdateSMS, out ErrorMsg, smssend);
                    if (!string.IsNullOrEmpty(ErrorMsg))
                        throw new Exception(ErrorMsg);

                    Modeltble.Add(new Model.ChargeLabelPair() { Str2 = OTP });
                    return Modeltble;
                }
                else
                {
                    // The OTP request body is a slash-separated path. Other types get the XML
                    // document from BuildSMSRequestXml.
                    if (requestType == "OTP")
                    {
                        Data = "userId/" + mobNo + "/sourceMobileNumber/" + bllBase.WebConfigVal(CurrUserObj, "OTPSMSIMESSAGE") + "/transactionTypeId/EXE_LOGIN_OTP";
                    }
                    else
                        Data = BuildSMSRequestXml(TransType, mobNo, message);

                    string LogStatus = PostSMSRequest(requestType, Data);
                    // The raw reply, or the exception text from PostSMSRequest, is always logged
                    // before parsing.
                    bllBase.WriteLog("SMSLOG", LogStatus);

                    XmlDocument Output = new XmlDocument();
                    Modeltble = new List<Model.ChargeLabelPair>();
                    if (requestType == "OTP")
                    {
                        Modeltble.Add(new Model.ChargeLabelPair());
                        string _NodeName = string.Empty;
                        string _nodeText = string.Empty;
                        // Each text node of the reply is read again as XML, so fields nested as
                        // escaped XML inside text are found. _NodeName keeps the last element name
                        // seen by either reader. XmlResolver is null so neither reader fetches
                        // external resources.
                        XmlTextReader reader = new XmlTextReader(new StringReader(LogStatus));
                        reader.XmlResolver = null;
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    _NodeName = reader.Name;
                                    break;
                                case XmlNodeType.Text:
                                    _nodeText = reader.Value;
                                    XmlTextReader Inreader = new XmlTextReader(new StringReader(_nodeText));
                                    Inreader.XmlResolver = null;
                                    while (Inreader.Read())
                                    {
                                        switch (Inreader.NodeType)
                                        {
                                            case XmlNodeType.Element:
                                                _NodeName = Inreader.Name;
                                                break;
                                            case XmlNodeType.Text:
                                                _nodeText = Inreader.Value;
                                                if (_NodeName == "batchNumber")
                                                {
                                                    // Literal /n sequences, line breaks and the element
                                                    // name itself are stripped from each value.
                                                    Modeltble[0].Str1 = _nodeText.Replace("/n", "").Replace("\n", "").Replace(Environment.NewLine, "").Replace("batchNumber", "");
                                                    bllBase.WriteLog("SMSLOG", "_nodeTextBatchNum" + _nodeText);
                                                }
                                                if (_NodeName == "transactionId")
                                                    Modeltble[0].Str2 = _nodeText.Replace("/n", "").Replace("\n", "").Replace(Environment.NewLine, "").Replace("transactionId", "");
                                                if (_NodeName == "transactionDecription")
                                                    Modeltble[0].Str3 = _nodeText.Replace("/n", "").Replace("\n", "").Replace(Environment.NewLine, "").Replace("transactionDecription", "");
                                                bllBase.WriteLog("SMSLOG", "_nodeTextTxcndes" + _nodeText + "|");
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // The reply must contain batchNumber and transactionId nodes; if one is
                        // missing, SelectSingleNode returns null and the call fails into the catch
                        // below.
                        Output.LoadXml(LogStatus);
                        Modeltble.Add(new Model.ChargeLabelPair { Str1 = Output.SelectSingleNode("//batchNumber").InnerText, Str2 = Output.SelectSingleNode("//transactionId").InnerText });
                    }
                }


            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(bllBase.getDownloadPath("") + "/MsgLog.txt", ex.Message + "\n" + ex.StackTrace + Environment.NewLine);
                throw new Exception(ex.Message);
            }
            return Modeltble;
        }

        /// <summary>
        /// Builds the request document: requests holds apID and messageHeader from configuration,
        /// then one request with transactionType, mobileNumber and messageData. The writer escapes
        /// text, so &amp; or &lt; in the message does not break the document.
        /// </summary>
        private string BuildSMSRequestXml(string TransType, string mobNo, string message)
        {
            string MessageHeader = bllBase.WebConfigVal(CurrUserObj, "OTPSMSIMESSAGE");
            string ApId = bllBase.WebConfigVal(CurrUserObj, "SMSAPID");
            MemoryStream ms = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(ms, Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement("requests");
            writer.WriteStartElement("apID");
            writer.WriteString(ApId);
            writer.WriteEndElement();
            writer.WriteStartElement("messageHeader");
            writer.WriteString(MessageHeader);
            writer.WriteEndElement();
            writer.WriteStartElement("request");
            writer.WriteStartElement("transactionType");
            writer.WriteString(TransType);
            writer.WriteEndElement();
            writer.WriteStartElement("mobileNumber");
            writer.WriteString(mobNo);
            writer.WriteEndElement();
            writer.WriteStartElement("messageData");
            writer.WriteValue(message);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
            return Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF');
        }

        /// <summary>
        /// Uploads the run's log file through the data layer, then asks it to record the log for
        /// the provider code. The returned text is passed back unchanged, and the caller treats
        /// Failure as a send failure. cLogMessageFile receives the full log path and FilePath the
        /// bare file name.
        /// </summary>
        private string SMSLogUpload(int idelcomma, string cLogMessageFile, string FilePath, string cfieldcontent3, int IsAssumedSuccess)
        {
            try
            {
                Model.GetDirPath dirpath = bllCommon.filedirectory(CurrUserObj);
                new DAL.dalSendSMS(CurrUserObj).dalUploadDataServer("", cLogMessageFile, FilePath);
                string FunReturn = new DAL.dalSendSMS(CurrUserObj).SMSLogWrite(idelcomma, FilePath, IsAssumedSuccess, dirpath.DirPath);
                return FunReturn;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Maps each provider row to SMSModel. Link, user id, password and sender come from the
        /// NOM_ columns; the query captions and feed id come from the other columns.
        /// </summary>
        private List<Model.SMSModel> DataTableToStringList(System.Data.DataTable dtData)
        {
            List<Model.SMSModel> ListData = null;
            try
            {
                ListData = dtData.Rows.Cast<DataRow>().Select(e => new Model.SMSModel
                {
                    cSmsproviderlink = bllBase.String(e["NOM_URL"], true),
                    cSmsuseridcaption = BLLConverter.GetString(e, "CSMSUSERIDCAPTION"),
                    cSmsuserid = bllBase.String(e["NOM_USERID"], true),
                    cSmsuserpwdcaption = BLLConverter.GetString(e, "CSMSUSERPWDCAPTION"),
                    cSmsuserpwd = bllBase.String(e["NOM_PWD"], true),
                    cPhonenocaption = BLLConverter.GetString(e, "CPHONENOCAPTION"),
                    cTextcaption = BLLConverter.GetString(e, "CTEXTCAPTION"),
                    cMessagesender = bllBase.String(e["NOM_MASTERCODE"], true),
                    nFeedid = BLLConverter.GetInt32(e, "NFEEDID"),

                }).ToList<Model.SMSModel>();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ListData;
        }
        /// <summary>
        /// Finds the reply address configured for the user's source under module BEM and type
        /// REPEMAIL, matching both user id and firm number. With several rows the last one wins. No
        /// row or a blank value throws, so SendEmailBll cannot build its sender without it.
        /// </summary>
        public string getReplEmail()
        {
            string sqlselect = "SELECT CVALUE FROM ASP.OPTIONSHD A WITH(NOLOCK) INNER JOIN ASP.OPTIONSDT B WITH(NOLOCK) ON A.NOPTIONSID=B.NOPTIONSID AND A.CMODULEID='BEM' INNER JOIN ASP.USERMST C WITH(NOLOCK) ON C.CSOURCE = A.CSOURCECODE  WHERE C.CUSERID ='" + Convert.ToString(CurrUserObj.UserName).Replace("'", "''") + "' AND C.CFIRMNO = '" + Convert.ToString(CurrUserObj.FirmNumber).Replace("'", "''") + "' AND A.CMODULEID='BEM' AND CTYPE = 'REPEMAIL'";
            DataTable dtReplyEmail = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlselect, true);
            string ReplyEmail = string.Empty;
            foreach (DataRow dr in dtReplyEmail.Rows)
            {
                ReplyEmail = Convert.ToString(dr[0]);
            }
            if (string.IsNullOrEmpty(ReplyEmail))
            {
                throw new Exception("Not able to get your email ID. Please check with support");
            }
            return ReplyEmail;
        }
        /// <summary>
        /// Sends one plain-text e-mail through the SMTP host and port from the application's
        /// configuration, from the user's reply address. Semicolon-separated To, Cc and Bcc lists
        /// are split and blank entries skipped. When ReportCode is set, the outcome is logged
        /// through InsertEmailLogDtls as Success or Exception. On failure the error is rethrown
        /// with its message only.
        /// </summary>
        public void SendEmailBll(Model.EmailParameter _EmailParam)
        {
            try
            {
                SmtpClient client = new SmtpClient();
                // Needs an active web request: the configuration is opened from
                // HttpContext.Current's application path. The SMTP section is taken by position,
                // as the first section of the first group under system.net.
                System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
                System.Net.Configuration.SmtpSection mailSettings = (System.Net.Configuration.SmtpSection)config.GetSectionGroup("system.net").SectionGroups[0].Sections[0];
                MailMessage mail = new MailMessage();
                // Asks the server for a delivery notice only when delivery fails.
                mail.DeliveryNotificationOptions = System.Net.Mail.DeliveryNotificationOptions.OnFailure;
                mail.From = new MailAddress(getReplEmail(), CurrUserObj.FromEmailDisplayName);

                if (_EmailParam.ToAddress != null)
                {
                    if (_EmailParam.ToAddress.Contains(';'))
                    {
                        string[] emailTo = _EmailParam.ToAddress.Split(';');
                        foreach (var str in emailTo)
                        {
                            if (!string.IsNullOrWhiteSpace(str))
                                mail.To.Add(new MailAddress(str));
                        }
                    }
                    else
                        mail.To.Add(new MailAddress(_EmailParam.ToAddress));
                }
                // Cc and Bcc follow the same split rule; a single Cc value is added only when it
                // is non-blank.
                if (_EmailParam.CcAddress != null)
                    if (_EmailParam.CcAddress.Contains(';'))
                    {
                        string[] EmailCC = _EmailParam.CcAddress.Split(';');
                        foreach (var str in EmailCC)
                        {
                            if (!string.IsNullOrWhiteSpace(str))
                                mail.CC.Add(new MailAddress(str));
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(_EmailParam.CcAddress))
                            mail.CC.Add(new MailAddress(_EmailParam.CcAddress));
                    }

                if (_EmailParam.BccAddress != null)
                    if (_EmailParam.BccAddress.Contains(';'))
                    {
                        string[] Bcc = _EmailParam.BccAddress.Split(';');
                        foreach (var str in Bcc)
                        {
                            if (!string.IsNullOrWhiteSpace(str))
                                mail.Bcc.Add(new MailAddress(str));
                        }
                    }
                    else
                    {
                        mail.Bcc.Add(new MailAddress(_EmailParam.BccAddress));
                    }
                mail.Priority = MailPriority.High;
                mail.Subject = _EmailParam.Subject;
                // The fixed footer from EmailNotes is appended to every message body.
                mail.Body = _EmailParam.Message + EmailNotes();
                mail.IsBodyHtml = false;
                client.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                client.Host = mailSettings.Network.Host;
                client.Port = mailSettings.Network.Port;
                bool enableSsl = false;

                // When SSL is enabled, the allowed protocols are widened for the whole process
                // before sending.
                if (mailSettings.Network.EnableSsl)
                {
                    System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    enableSsl = true;
                }
                client.EnableSsl = enableSsl;
                if (!string.IsNullOrWhiteSpace(_EmailParam.AttachmentPath))
                {
                    // The attachment file is opened from the given path. A missing file throws
                    // and, for report mails, is logged as Exception.
                    Attachment attachment = new Attachment(_EmailParam.AttachmentPath);

                    mail.Attachments.Add(attachment);
                }

                client.Send(mail);

                // Logging happens only for report mails. A failure inside the success logging
                // falls into the catch and logs again as Exception.
                if (!string.IsNullOrWhiteSpace(_EmailParam.ReportCode))
                {
                    _EmailParam.SendStatus = "Success";
                    InsertEmailLogDtls(_EmailParam);
                }

            }
            catch (Exception ex)
            {
                if (!string.IsNullOrWhiteSpace(_EmailParam.ReportCode))
                {
                    _EmailParam.SendStatus = "Exception";
                    InsertEmailLogDtls(_EmailParam);
                }
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Appends one tilde-separated record to a text file in the download folder and has the
        /// data layer load that file; returns the data layer's result. Fields are today,
        /// transaction date, user, client code, report code, attachment path, category, status,
        /// today again, To, Cc and Bcc, ending in a tilde.
        /// </summary>
        public string InsertEmailLogDtls(Model.EmailParameter mList)
        {
            DAL.dalLDClassLibrary dal = new DAL.dalLDClassLibrary(CurrUserObj);
            Model.GetDirPath dirpath = bllCommon.filedirectory(CurrUserObj);
            string DirPath = dirpath.DirPath;
            string EmailTransDetails = string.Empty;
            string cfilename = bllBase.getFileName() + ".txt";
            // Only the attachment's file name is kept and placed under the directory from
            // filedirectory, so the record names that location rather than the local path.
            EmailTransDetails = DateTime.Today.ToString("dd/MM/yyyy") + '~' + mList.TransactionDate.ToString("dd/MM/yyyy") + '~' + CurrUserObj.UserName + '~' +
                                mList.ClientCode + '~' + mList.ReportCode + '~' + DirPath + @"\" + Path.GetFileName(mList.AttachmentPath) + '~' + mList.Category + '~' +
                                mList.SendStatus + '~' + DateTime.Today.ToString("dd/MM/yyyy") + '~' + mList.ToAddress + '~' + mList.CcAddress + '~' + mList.BccAddress + '~';
            using (StreamWriter SmsLogFile = new StreamWriter(bllBase.getDownloadPath("") + cfilename, true))
            {
                SmsLogFile.WriteLine(EmailTransDetails);
            }


            return dal.InsertEmailLog(bllBase.getDownloadPath(""), cfilename, dirpath);
        }

        /// <summary>
        /// Returns the fixed footer: four blank lines, a greeting, and notices about the unattended
        /// mailbox, change-of-details requests and online scams.
        /// </summary>
        private string EmailNotes()
        {
            string Email = Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine;
            Email = Email + "Dear Sir/Madam," + Environment.NewLine;
            Email = Email + "Greetings from Obritia..." + Environment.NewLine;
            Email = Email + "Please note, this Email is meant to send information only. Please do not reply to this mail box. Replies to this Email are not processed and will go only to the co-ordinator who has sent you the mails." + Environment.NewLine;
            Email = Email + "We do not send mails intimating change in E-mail ID, Address, Phone Number and Bank Detail, we update these details based on request received from you." + Environment.NewLine;
            Email = Email + "If any such request are received then please notify us immediately." + Environment.NewLine;
            Email = Email + "Please be knowledgeable about \"online investment scams\" and always protect sensitive personal information to avoid identity theft.";
            return Email;
        }
    }
}
