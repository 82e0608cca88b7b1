/*
 * Reads bounce notifications from a mailbox, stores each as a bounce record, and maps stored
 * records back into display rows. ReadEmail is the public entry point and hands off to
 * ReadAllMailContent. That method loads a popserver assembly from the site's bin folder by
 * reflection and initializes its popserver and EmailManagement types with keys. It then configures
 * the mailbox from web.config and the caller's credentials, retrieves the mail, parses each
 * message's status string and saves a BounceEmails row through AuditReportDal, logging progress to
 * text files under the download path. FillBounceEmailData reads those rows back, and Connect is a
 * separate OpenPop-based reader that fills ListMailSetting.
 */
using BLL.Helpers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web.Configuration;

namespace BLL.Mailing 
{
    /// <summary>
    /// Holds the current user, which is passed to every AuditReportDal instance and to each
    /// WebConfigVal lookup. The remaining fields are used only by Connect.
    /// </summary>
    public class MailReading : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// mailMessage, PopMailSetting, ListMailSetting and Count are written only by Connect and
        /// are overwritten on each pass of its loop.
        /// </summary>
        private OpenPop.Mime.Message mailMessage;
        private Model.POP3Setting PopMailSetting;
        private List<Model.POP3Setting> ListMailSetting;
        /// <summary>
        /// Created with the instance, so one client is shared by every Connect call on this object.
        /// </summary>
        private OpenPop.Pop3.Pop3Client pop3Client = new OpenPop.Pop3.Pop3Client();
        int Count = 0;
        public MailReading(Model.modUser vCurrUserObj) { CurrUserObj = vCurrUserObj; }
        /// <summary>
        /// Returns an empty Message unless ReadAllMailContent sets it; the only non-empty value it
        /// sets is "NO MAIL FOUND!".
        /// </summary>
        public void ReadEmail(string MailUserNam, string MailPassword, out string Message)
        {
            Message = string.Empty;
            // Any exception that escapes ReadAllMailContent, such as a failure writing the first
            // log lines, is swallowed here, so callers never see an exception from this method.
            try { ReadAllMailContent(MailUserNam, MailPassword, out Message); } catch (Exception) { }
        }
        /// <summary>
        /// Reads every message over POP3 with SSL on port 995 and records its number and headers in
        /// ListMailSetting. Nothing is done when the connection fails or the mailbox is empty.
        /// </summary>
        private void Connect()
        {   
            pop3Client.Connect("outlook.office365.com", 995, true); 
            if(pop3Client.Connected)
            {
                pop3Client.Authenticate("<POP3_USERNAME>", "<POP3_PASSWORD>");
                Count = pop3Client.GetMessageCount();
                if (Count != 0)
                {
                    ListMailSetting = new List<Model.POP3Setting>();
                    // Walks from the highest message number down to 1, because POP3 numbers
                    // messages from 1. For example, with Count = 3 it reads messages 3, 2 and 1,
                    // then stops when MessageItem reaches 0.
                    for (int MessageItem = Count - 0; MessageItem <= Count; MessageItem--)
                    {
                        if (MessageItem == 0) { break; }
                        mailMessage = pop3Client.GetMessage(MessageItem);
                        PopMailSetting = new Model.POP3Setting();
                        PopMailSetting.POPMessageNumber = MessageItem;
                        PopMailSetting.POPMessageSubject = mailMessage.Headers.Subject;
                        PopMailSetting.POP3MessageContentID = mailMessage.Headers.ContentId;
                        PopMailSetting.POP3MessageContentType = mailMessage.Headers.ContentType.ToString();
                        PopMailSetting.POP3MessageID = mailMessage.Headers.MessageId;

                        OpenPop.Mime.Header.RfcMailAddress From = mailMessage.Headers.ReplyTo;

                        string RawMessage = System.Text.Encoding.UTF8.GetString(mailMessage.RawMessage);
                        // These reads index parts 0 to 2, so a message with fewer than three MIME
                        // parts throws out of Connect, since no try surrounds them.
                        string message = System.Text.Encoding.UTF8.GetString(mailMessage.MessagePart.MessageParts[0].Body);
                        string attachments = System.Text.Encoding.UTF8.GetString(mailMessage.MessagePart.MessageParts[1].Body);
                        string txtfile = System.Text.Encoding.UTF8.GetString(mailMessage.MessagePart.MessageParts[2].Body);
                        List<string> lstheader = new List<string>();
                        // The X-Failed-Recipients lookup is wrapped in a try because the header
                        // can be absent; lstheader then stays empty.
                        try { lstheader = mailMessage.Headers.UnknownHeaders.GetValues("X-Failed-Recipients").ToList(); }
                        catch(Exception) { }
                        PopMailSetting.POP3MessageContentDescription = mailMessage.Headers.ContentDescription;
                        ListMailSetting.Add(PopMailSetting);
                    }
                    // Disconnect is reached only when there was at least one message; an empty
                    // mailbox leaves the client connected.
                    pop3Client.Disconnect();
                }
            }
        }
        /// <summary>
        /// Works as a chain of reflected calls in which each step needs the one before. First it
        /// initializes popserver, then it initializes and configures EmailManagement, then it
        /// retrieves mail, and finally it loads and saves each message. The first failure returns
        /// early. errormsg stays empty on every exit except the no-mail case, and the outer catch
        /// only logs.
        /// </summary>
        private void ReadAllMailContent(string MailUserName, string MailPassword, out string errormsg)
        {
            System.IO.File.AppendAllText(string.Format(@"{0}MailScheduler.Txt", bllBase.getDownloadPath("", false)), 
                string.Format("{0}====== Mail Reading start ======", System.Environment.NewLine));
            System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)),
                string.Format("{0}====== Mail Reading start ======", System.Environment.NewLine));
            errormsg = string.Empty;
            try
            {
                System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)),
                    string.Format("{0}====== Reading Mail Start ======", System.Environment.NewLine));

                string popserverfile = "popserver.server.dll";
                // The x64 build is used only when both the OS and the current process are 64-bit.
                // A 32-bit process on a 64-bit OS still loads popserver.server.dll.
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess) { popserverfile = "popserver.server.x64.dll"; }
                Assembly usingAssembly = Assembly.LoadFile(System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + @"bin\" + popserverfile);
                object popServerObj = Activator.CreateInstance(usingAssembly.GetType("popserver.server.popserver"));
                MethodInfo[] popMethodObj = popServerObj.GetType().GetMethods();
                PropertyInfo[] popPropertyObj = popServerObj.GetType().GetProperties();
                System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)), 
                    string.Format("{0}====== Calling Method popserver.server.popserver", System.Environment.NewLine));

                // A false result returns before any mailbox setup, leaving errormsg empty, so the
                // caller cannot tell this apart from success.
                bool IsSuccess = (bool)(Array.Find(popMethodObj, FindDataDelegator => FindDataDelegator.Name == "InitializePopServer").Invoke(popServerObj, new object[] { "<POPSERVER_KEY>" }));
                System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)), string.Format("-- Mail Method Popserver.InitializePopServer Calling : {0}", IsSuccess));
                if (!IsSuccess)
                {
                    System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)), string.Format("====== Method popserver.server.popserver returned : {0}", IsSuccess));
                    return;
                }
                else
                {
                    System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)), 
                        string.Format("{0}====== Method popserver.server.popserver returned : True", System.Environment.NewLine));
                }

                Object MailServerObj = Activator.CreateInstance(usingAssembly.GetType("popserver.server.EmailManagement"));
                MethodInfo[] MailMethodObj = MailServerObj.GetType().GetMethods();
                PropertyInfo[] mailserversetting = MailServerObj.GetType().GetProperties();
                System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)), string.Format("..... Method popserver.server.EmailManagement : Start ....."));
                IsSuccess = (bool)(Array.Find(MailMethodObj, FindDataDelegator => FindDataDelegator.Name == "InitializePopServer").Invoke(MailServerObj, new object[] { "<EMAIL_MANAGEMENT_KEY>" }));
                System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)),
                    string.Format("{0}====== Method EmailManagement.InitializePopServer Called", System.Environment.NewLine));
                if (!IsSuccess)
                {
                    System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)), string.Format("====== Method popserver.server.popserver returned : {0}", IsSuccess));
                    return;
                }
                System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)),
                    string.Format("{0}====== Method popserver.server.EmailManagement returned : True", System.Environment.NewLine));
                // The SMTP host is taken from the first section of the first group under
                // system.net in the root web.config. The cast to SmtpSection throws, and lands in
                // the outer catch, if that section is something else.
                System.Configuration.Configuration configuration = WebConfigurationManager.OpenWebConfiguration("~");
                System.Net.Configuration.SmtpSection sSection = (System.Net.Configuration.SmtpSection)configuration.GetSectionGroup("system.net").SectionGroups[0].Sections[0];
                Array.Find(mailserversetting, FindDataDelegator => FindDataDelegator.Name == "MailServer").SetValue(MailServerObj, sSection.Network.Host, null);
                Array.Find(mailserversetting, FindDataDelegator => FindDataDelegator.Name == "MailUserName").SetValue(MailServerObj, MailUserName, null);
                Array.Find(mailserversetting, FindDataDelegator => FindDataDelegator.Name == "MailPassword").SetValue(MailServerObj, MailPassword, null);

                // Only the user name is written to the log; the password is masked.
                System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)),
                    string.Format("{0}..... MailUserName: {1}//MailPassword: ********", System.Environment.NewLine, MailUserName));

                Array.Find(mailserversetting, FindDataDelegator => FindDataDelegator.Name == "UseSSL").SetValue(MailServerObj, Convert.ToBoolean(BLL.bllBase.WebConfigVal(this.CurrUserObj, "mail:SSLMail")), null);
                // int.Parse throws on a missing or non-numeric port value. The outer catch then
                // logs it and no mail is read.
                Array.Find(mailserversetting, FindDataDelegator => FindDataDelegator.Name == "Port").SetValue(MailServerObj, int.Parse(BLL.bllBase.WebConfigVal(this.CurrUserObj, "mail:SSLMailPort")), null);
                Array.Find(mailserversetting, FindDataDelegator => FindDataDelegator.Name == "UseSecuredConnection").SetValue(MailServerObj, Convert.ToBoolean(BLL.bllBase.WebConfigVal(this.CurrUserObj, "mail:SecuredConnection")), null);

                Object MailObj = Activator.CreateInstance(usingAssembly.GetType("popserver.server.Mail"));
                MethodInfo[] MailInformationObj = MailObj.GetType().GetMethods();
                PropertyInfo[] MailInformationPropertyObj = MailObj.GetType().GetProperties();

                // The Mail instance created above is used only to obtain its method and property
                // lists. The object that is actually read is the one returned by RetriveMail.
                MailObj = Array.Find(MailMethodObj, FindDataDelegator => FindDataDelegator.Name == "RetriveMail").Invoke(MailServerObj, new object[0]);
                if (MailObj == null)
                {
                    // The reason comes from the EmailManagement ErrorMessage property; the
                    // null-conditional keeps a null message from throwing here.
                    System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)), string.Format("{0}== NO MESSAGE FOUNDS :  {1}", System.Environment.NewLine, Array.Find(mailserversetting,
                        FindDataDelegator => FindDataDelegator.Name == "ErrorMessage").GetValue(MailServerObj, null)?.ToString()));
                    System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)), string.Format("{0}===== Mail Reading End ======", System.Environment.NewLine));
                    errormsg = "NO MAIL FOUND!";
                    return;
                }
                else
                {
                    int TotalMail;
                    Object MailInformationfObj = Activator.CreateInstance(usingAssembly.GetType("popserver.server.MailInformation"));
                    MethodInfo[] MailInformationMethodObj = MailInformationfObj.GetType().GetMethods();
                    TotalMail = (int)(Array.Find(MailInformationPropertyObj, FindDataDelegator => FindDataDelegator.Name == "TotalMessage").GetValue(MailObj, null));

                    System.IO.File.AppendAllText(string.Format(@"{0}{1}", bllBase.getDownloadPath("", false), "ReadAllMailContent.Txt"), 
                        "== TOTAL MAIL :  " + TotalMail);
                    System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)), "== TOTAL MAIL :  " + TotalMail);
                    // Messages are addressed by zero-based index from 0 to TotalMail - 1, so a
                    // TotalMessage of 0 skips the loop and goes straight to Dispose and Close.
                    for (int i = 0; i <= TotalMail - 1; i++)
                    {
                        MailInformationfObj = Array.Find(MailInformationObj, FindDataDelegator => FindDataDelegator.Name == "GetMailInformation").Invoke(MailObj, new object[] { i });
                        string MailStatus = (string)(Array.Find(MailInformationMethodObj, FindDataDelegator => FindDataDelegator.Name == "StatusInfoToString").Invoke(MailInformationfObj, new object[0]));
                        // LoadInfo must succeed before EmailBouncedReason and FailedTo are read
                        // from popServerObj, because those properties are read per message after
                        // this call. A false result stops the loop at once, and Dispose and
                        // Close still run.
                        IsSuccess = (bool)(Array.Find(popMethodObj, FindDataDelegator => FindDataDelegator.Name == "LoadInfo").Invoke(popServerObj, new object[] { MailInformationfObj }));
                        if (!IsSuccess) { break; }
                        System.IO.File.AppendAllText(string.Format(@"{0}{1}", bllBase.getDownloadPath("", false), "ReadAllMailContent.Txt"), "== MAILSTATUS :  " + MailStatus);
                        // The status string is split on "~" with empty pieces dropped. Piece 1
                        // holds the transaction id and piece 3 holds the subject, each as
                        // "label:value". For example, "a~Id:123~b~Subject:Hello" yields "123" and
                        // "Hello".
                        string[] MobjArr = MailStatus.Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);
                        try
                        {
                            // Only the text between the first and second colon is kept, so a
                            // subject "Subject:Re: x" is stored as "Re". A status with fewer than
                            // four pieces, or a piece without a colon, throws into the catch
                            // below, and that message is skipped.
                            string Transectionid = MobjArr[1].Split(':')[1].ToString();
                            string Mailsubject = MobjArr[3].Split(':')[1].ToString();
                            DAL.Report.AuditReportDal Objaudapt = new DAL.Report.AuditReportDal(CurrUserObj);
                            Model.BounceEmails ObjBounce = new Model.BounceEmails();
                            // Reason code and failed address come from popserver state filled by
                            // LoadInfo for this message. The code is stored as an int and turned
                            // into a name later by BounceTypeDesc.
                            ObjBounce.Bouncereason = (int)Array.Find(popPropertyObj, FindDataDelegator => FindDataDelegator.Name == "EmailBouncedReason").GetValue(popServerObj, null);
                            ObjBounce.Failedto = (string)Array.Find(popPropertyObj, FindDataDelegator => FindDataDelegator.Name == "FailedTo").GetValue(popServerObj, null);
                            ObjBounce.Mailsubject = Mailsubject;
                            ObjBounce.Status = "Inbox";
                            ObjBounce.Transectionid = Transectionid;
                            // Saved with status "Inbox" and mode 'I' before FetchMails runs. A
                            // failure in FetchMails therefore does not undo the saved row.
                            Objaudapt.seveBounceMail(ObjBounce, 'I');
                            Object MailFetchObj = Array.Find(MailMethodObj, FindDataDelegator => FindDataDelegator.Name == "FetchMails").Invoke(MailServerObj, new object[] { MailInformationfObj });
                        }
                        catch (Exception ex) { System.IO.File.AppendAllText(string.Format(@"{0}{1}", bllBase.getDownloadPath("", false), "ReadAllMailContent.Txt"), "== ReadAllMail.bll :  " + ex.InnerException); }
                    }
                    // Dispose and Close on the EmailManagement instance run after the loop ends or
                    // breaks. An exception outside the inner try skips them and goes to the outer
                    // catch.
                    Object MailDisposeobj = Array.Find(MailMethodObj, FindDataDelegator => FindDataDelegator.Name == "Dispose").Invoke(MailServerObj, new object[0]);
                    Array.Find(MailMethodObj, FindDataDelegator => FindDataDelegator.Name == "Close").Invoke(MailServerObj, new object[0]);
                    Object MailDisposeMethodObj = Array.Find(MailMethodObj, FindDataDelegator => FindDataDelegator.Name == "Close").Invoke(MailServerObj, new object[0]);
                }
            }
            catch (Exception ex)
            {
                // Any failure in loading, initializing or configuring is logged in full here, and
                // the method returns with errormsg still empty.
                System.IO.File.AppendAllText(string.Format(@"{0}ReadAllMailContent.Txt", bllBase.getDownloadPath("", false)),
                    string.Format("{0}== ERROR MESSAGE : {1}", System.Environment.NewLine, ex.ToString()));
            }
        }
        /// <summary>
        /// Casts the stored code to the BounceMessage enum and returns the member name. A code with
        /// no matching member comes back as its number, so 99 becomes "99".
        /// </summary>
        private string BounceTypeDesc(int BounceerrorType)
        {
            BLL.Helpers.BounceMessage BType = (BLL.Helpers.BounceMessage)BounceerrorType;
            return BType.ToString();
        }
        /// <summary>
        /// Builds one BounceEmailData per row returned by getBounceMails. An empty table gives an
        /// empty list, while any exception, such as a missing column or a failed query, returns
        /// null, so callers must handle null.
        /// </summary>
        public List<Model.BounceEmailData> FillBounceEmailData()
        {
            List<Model.BounceEmailData> returnData = null;
            try
            {
                DAL.Report.AuditReportDal Objaudapt = new DAL.Report.AuditReportDal(CurrUserObj);
                DataTable TENANT_TBL = Objaudapt.getBounceMails();
                returnData = (from reptObj in TENANT_TBL.Rows.Cast<DataRow>()
                              select new Model.BounceEmailData()
                              {
                                  // Each column is converted through the bllBase helpers, and the
                                  // bounce reason is turned from its stored int into a name by
                                  // BounceTypeDesc.
                                  Transectionid = bllBase.String(reptObj["transectionid"],true),
                                  Bouncereason = BounceTypeDesc(bllBase.Int32(reptObj["bouncereason"])),
                                  Failedto = bllBase.String(reptObj["failedto"],true),
                                  Mailsubject = bllBase.String(reptObj["mailsubject"],true),
                                  Jobtype = bllBase.String(reptObj["jobtype"],true),
                                  Jobname = bllBase.String(reptObj["jobname"],true),
                                  Emaildate = bllBase.DateTime(reptObj["emaildate"]),
                                  Recipient = bllBase.String(reptObj["recipient"],true),
                                  Tradedate = bllBase.DateTime(reptObj["tradedate"])
                              }).ToList();
            }
            catch (Exception) { }
            finally { }
            return returnData;
        }
    }
}
