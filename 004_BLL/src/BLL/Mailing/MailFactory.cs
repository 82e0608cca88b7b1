/*
 * Builds plain-text mail messages, sends them through the SMTP host and port read from web.config,
 * and records each outcome through dalSendMail; it also resends stored messages through the
 * reflectively loaded LDUtils library. SendEmail and SendFIIEmail follow one path: copy the
 * incoming EmailLog, stamp it with a time-based transaction ID, fill subject and body
 * placeholders, add recipients, attach files singly or as one zip from createZip, save the message
 * to a .eml file whose bytes go into the log, send, then write success or failure rows with
 * InsertMailLog. Resendmail runs SaveCertificate first and, only when it returns an empty string,
 * reads stored mail bytes and passes each row to retrivemail. Temporary .eml and zip files sit in
 * the download folder and are deleted in finally blocks. The only state shared across instances is
 * the static lock that spaces out transaction IDs.
 */
using DAL;
using DAL.Report;
using MailMessageExtension;
using Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Net.Mail;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
namespace BLL.Mailing
{
    /// <summary>
    /// Holds an optional current user, which only Resendmail uses, and otherwise works from method
    /// arguments, web.config and the download folder.
    /// </summary>
    public class MailFactory : BllDisposable
    {
        /// <summary>
        /// Set only by the one-argument constructor; it stays null when the parameterless
        /// constructor is used, and that null is what Resendmail then passes to AuditReportDal.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;

        /// <summary>
        /// Static, so every MailFactory instance in the process serialises on the same lock inside
        /// getTransactionID.
        /// </summary>
        private static readonly object objLock = new object();
        /// <summary>
        /// Use this constructor when Resendmail will be called, because it is the only way
        /// CurrUserObj gets a value.
        /// </summary>
        public MailFactory(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Leaves CurrUserObj null; enough for sending, logging and zipping, which never read it.
        /// </summary>
        public MailFactory()
        {
        }

        private modUser CurrUserObj { get => _CurrUserObj; set => _CurrUserObj = value; }

        /// <summary>
        /// Sends one message and logs the result without returning it; callers learn the outcome
        /// only from the log rows. The message is sent and logged only when there is at least one
        /// recipient array entry and at least one attachment entry; with a null or empty MailTo, or
        /// no attachments, the method builds nothing or builds a message that is never sent or
        /// logged.
        /// </summary>
        public void SendEmail(string[] MailTo, string MailFrom, string MailSubject, string MailBody, string[] Attachments, EmailLog Log = null, string FinYear = " ", string[] mailCC = null, string[] mailBCC = null, bool IsFii = false, string StatementDate = "", List<string> lstContractnos = null, string FormatNo = "", List<EmailLog> lstmailog = null)
        {
            // Works on a copy made by the EmailLog constructor from Log, so the later edits to
            // TransactionID, Data, ErrorCode, ContractNo and FormatNo go to that copy.
            EmailLog emailLog = new EmailLog(Log);
            // The ID must be set before the .eml path and the zip name are built, since both are
            // named after it.
            emailLog.TransactionID = getTransactionID();
            // The .eml lives in bllBase's download path, while the zip uses this class's
            // getDownloadPath; the finally block deletes each from the same place it was made.
            string dataname = string.Format(@"{0}\{1}.eml", bllBase.getDownloadPath(), emailLog.TransactionID);
            // An empty sender ends the call after one note in MailLog.txt; nothing is sent or
            // logged to the database.
            if (String.IsNullOrEmpty(MailFrom)) {
                File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "From MailID is null");
                return;
            }

            // emailLog was just constructed, so this branch runs on every call that gets this far.
            if (emailLog != null)
            {
                MailSubject = MailSubject.Replace("##ClientCode##", emailLog.ClientCode);
                MailSubject = MailSubject.Replace("##MemberCode##", emailLog.FamilyCode);
                // The trade date replaces ##SystemDate## as day-month-year with dashes. Example:
                // subject "Ledger ##ClientCode##", ClientCode "C1", StatementDate "Q4" gives
                // "Ledger C1: Q4".
                MailSubject = MailSubject.Replace("##SystemDate##", emailLog.TradeDate.Date.ToString("dd-MM-yyyy"));
                // StatementDate is appended to the subject only, after a colon and space, and only
                // when it has non-whitespace text.
                if (!String.IsNullOrWhiteSpace(StatementDate))
                {
                    MailSubject = string.Format("{0}: {1}", MailSubject, StatementDate);
                }

                MailBody = MailBody.Replace("##ClientCode##", emailLog.ClientCode);
                MailBody = MailBody.Replace("##MemberCode##", emailLog.FamilyCode);
                MailBody = MailBody.Replace("##SystemDate##", emailLog.TradeDate.Date.ToString("dd-MM-yyyy"));
            }

            // Everything else, sending included, sits inside this check, so an empty recipient
            // list ends the call with no log row.
            if (MailTo != null && MailTo.Count() > 0)
            {
                // Opens the application's web.config through the ASP.NET configuration API, so
                // this needs a web hosting context.
                Configuration config = WebConfigurationManager.OpenWebConfiguration("~/web.config");
                // Takes the first section of the first group under system.net and casts it to
                // SmtpSection; if that layout changes, the cast throws before any mail is built.
                SmtpSection smtp = (SmtpSection)config.GetSectionGroup("system.net").SectionGroups[0].Sections[0];
                MailMessage emailMessage = new MailMessage();
                File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "From MailID : " + MailFrom + "\n");
                // A sender that is not a valid address makes MailAddress throw here, outside the
                // try block, so no failure row is logged.
                emailMessage.From = new MailAddress(MailFrom);
                if (MailTo != null)
                {
                    foreach (string item in MailTo)
                    {
                        // Blank entries are skipped; each accepted To address is also written to
                        // MailLog.txt, while CC and BCC addresses are not.
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "To MailID : " + item + "\n");
                            emailMessage.To.Add(new MailAddress(item));
                        }
                    }
                }

                if (mailBCC != null)
                {
                    foreach (string item in mailBCC)
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            emailMessage.Bcc.Add(new MailAddress(item));
                        }
                    }
                }

                if (mailCC != null)
                {
                    foreach (string item in mailCC)
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            emailMessage.CC.Add(new MailAddress(item));
                        }
                    }
                }

                emailMessage.Subject = MailSubject;
                emailMessage.Body = MailBody;

                // The transaction ID with the fixed RC011 suffix goes into the X-Entity-Ref-ID
                // header.
                emailMessage.Headers.Add("X-Entity-Ref-ID", string.Format("{0}{1}", emailLog.TransactionID, "RC011"));
                // Message-ID is built from the filled-in subject plus RC011, so two sends with the
                // same subject carry the same Message-ID.
                emailMessage.Headers.Add("Message-ID", string.Format("{0}{1}", MailSubject, "RC011"));

                emailMessage.IsBodyHtml = false;
                // Send and log live inside this block; a message with no attachment paths ends
                // here with the MailMessage built and never sent.
                if (Attachments != null && Attachments.Count() > 0)
                {
                    // With IsFii set, each non-blank path is attached as its own file; otherwise
                    // all paths are packed into a single zip.
                    if (IsFii)
                    {
                        foreach (string item in Attachments)
                        {
                            if (!string.IsNullOrWhiteSpace(item))
                            {
                                emailMessage.Attachments.Add(new Attachment(item));
                            }
                        }

                    }
                    else
                    {
                        // The zip is named after the transaction ID in the download folder and is
                        // attached as mail.zip, so each send builds its own file.
                        var zippath = createZip(Attachments, "mail" + emailLog.TransactionID);
                        File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "Attach File : " + zippath + "\n");
                        // The Attachment opens the zip from disk, which is why the zip can only be
                        // deleted after the message is disposed in the finally block.
                        emailMessage.Attachments.Add(new Attachment(zippath) { Name = "mail.zip" });
                    }
                    // Asks the server for a delivery status notification only when delivery fails.
                    emailMessage.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;

                    // Host and port come from the configured SMTP section; SSL is turned off here
                    // whatever the configuration says.
                    SmtpClient smtpClient = new SmtpClient()
                    {
                        EnableSsl = false,
                        Host = smtp.Network.Host,
                        Port = smtp.Network.Port
                    };
                    try
                    {
                        // Save first writes the full message to the .eml file; its bytes go into
                        // emailLog.Data before Send, so the logged data matches what was handed to
                        // the SMTP client.
                        if (emailMessage.To.Count > 0)
                        {
                            emailMessage.Save(dataname);
                            emailLog.Data = GetBytesFromFile(dataname);
                            smtpClient.Send(emailMessage);
                        }
                        // This success row is written even when To ended up empty and nothing was
                        // sent, because it sits outside the To.Count check.
                        if (emailLog != null)
                        {
                            InsertMailLog(true, emailLog, FinYear);
                            // For contract jobs, one more row per contract number follows the base
                            // row, reusing the same log object with ContractNo and FormatNo
                            // overwritten each pass. Example: lstContractnos ["A","B"] gives three
                            // rows: the base row, then A, then B. When lstContractnos is null,
                            // each lstmailog entry is logged as its own row instead.
                            if (emailLog.JobType.Equals("EMAILCONTRACT") && lstContractnos != null)
                            {
                                foreach (var item in lstContractnos)
                                {
                                    string ContractNo = item;
                                    emailLog.ContractNo = ContractNo;
                                    emailLog.FormatNo = FormatNo;
                                    InsertMailLog(true, emailLog, FinYear);
                                }
                            }
                            else if (emailLog.JobType.Equals("EMAILCONTRACT") && lstmailog != null)
                            {
                                foreach (var item in lstmailog)
                                {
                                    InsertMailLog(true, item, FinYear);
                                }
                            }
                        }


                    }
                    catch (SmtpFailedRecipientsException ex)
                    {
                        // SmtpFailedRecipientsException derives from SmtpException, so this
                        // handler has to come before the SmtpException one to be reached.
                        File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "SmtpFailedRecipientsException : " + ex.InnerExceptions?.ToString());

                        if (emailLog != null)
                        {
                            //Log Object Updation   
                            if (ex.InnerExceptions != null)
                            {
                                if (ex.InnerExceptions.Count() > 0)
                                {
                                    // Only the first failed recipient's status code is kept as the
                                    // error code, even when several recipients failed.
                                    emailLog.ErrorCode = ex.InnerExceptions[0].StatusCode.ToString();
                                }
                            }

                            InsertMailLog(false, emailLog, FinYear);

                            if (emailLog.JobType.Equals("EMAILCONTRACT") && lstContractnos != null)
                            {
                                foreach (var item in lstContractnos)
                                {
                                    string ContractNo = item;
                                    emailLog.ContractNo = ContractNo;
                                    emailLog.FormatNo = FormatNo;
                                    InsertMailLog(false, emailLog, FinYear);
                                }
                            }
                            else if (emailLog.JobType.Equals("EMAILCONTRACT") && lstmailog != null)
                            {
                                foreach (var item in lstmailog)
                                {
                                    InsertMailLog(false, item, FinYear);
                                }
                            }
                        }
                    }
                    catch (SmtpException ex)
                    {
                        // Catches the remaining SMTP failures and records the exception's own
                        // status code on the log object before writing the failure rows.
                        File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "SmtpException : " + ex.StatusCode.ToString());

                        if (emailLog != null)
                        {
                            emailLog.ErrorCode = ex.StatusCode.ToString();
                            InsertMailLog(false, emailLog, FinYear);

                            if (emailLog.JobType.Equals("EMAILCONTRACT") && lstContractnos != null)
                            {
                                foreach (var item in lstContractnos)
                                {
                                    string ContractNo = item;
                                    emailLog.ContractNo = ContractNo;
                                    emailLog.FormatNo = FormatNo;
                                    InsertMailLog(false, emailLog, FinYear);
                                }
                            }
                            else if (emailLog.JobType.Equals("EMAILCONTRACT") && lstmailog != null)
                            {
                                foreach (var item in lstmailog)
                                {
                                    InsertMailLog(false, item, FinYear);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is written to the log file with the same
                        // "SmtpException" label; ErrorCode is not set here, so it keeps whatever
                        // value came over from the Log copy.
                        File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "SmtpException : " + ex.InnerException?.ToString());

                        if (emailLog != null)
                            InsertMailLog(false, emailLog, FinYear);

                        if (emailLog.JobType.Equals("EMAILCONTRACT") && lstContractnos != null)
                        {
                            foreach (var item in lstContractnos)
                            {
                                string ContractNo = item;
                                emailLog.ContractNo = ContractNo;
                                emailLog.FormatNo = FormatNo;
                                InsertMailLog(false, emailLog, FinYear);
                            }
                        }
                        else if (emailLog.JobType.Equals("EMAILCONTRACT") && lstmailog != null)
                        {
                            foreach (var item in lstmailog)
                            {
                                InsertMailLog(false, item, FinYear);
                            }
                        }
                    }
                    finally
                    {
                        // Disposing the message releases the attachment streams, which has to
                        // happen before the zip can be deleted below.
                        emailMessage.Dispose();
                        if (File.Exists(dataname))
                            File.Delete(dataname);
                        // Forces a collection and waits for finalizers to finish before the zip
                        // file is deleted.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        // Rebuilds the zip path that createZip produced for "mail" plus the
                        // transaction ID, so the two formats must stay in step.
                        if (File.Exists(string.Format(@"{0}\mail{1}.zip", getDownloadPath(), emailLog.TransactionID)))
                            File.Delete(string.Format(@"{0}\mail{1}.zip", getDownloadPath(), emailLog.TransactionID));
                    }

                }
            }
        }
        /// <summary>
        /// Same steps as SendEmail, but it reports the outcome: false for an empty sender, a null
        /// MailTo or any caught exception, and true otherwise, including when MailTo is empty or
        /// there are no attachments and nothing was sent.
        /// </summary>
        public bool SendFIIEmail(string[] MailTo, string MailFrom, string MailSubject, string MailBody, string[] Attachments, EmailLog Log = null, string FinYear = " ", string[] mailCC = null, string[] mailBCC = null, bool IsFii = false, string StatementDate = "", List<string> lstContractnos = null, string FormatNo = "", List<EmailLog> lstmailog = null)
        {
            EmailLog emailLog = new EmailLog(Log);
            emailLog.TransactionID = getTransactionID();
            string dataname = string.Format(@"{0}\{1}.eml", bllBase.getDownloadPath(), emailLog.TransactionID);
            if (String.IsNullOrEmpty(MailFrom))
            {
                File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "From MailID is null");
                // Unlike SendEmail, this empty-sender path reports failure to the caller.
                return false;
            }
            else
            {
                if (emailLog != null)
                {
                    MailSubject = MailSubject.Replace("##ClientCode##", emailLog.ClientCode);
                    MailSubject = MailSubject.Replace("##MemberCode##", emailLog.FamilyCode);
                    MailSubject = MailSubject.Replace("##SystemDate##", emailLog.TradeDate.Date.ToString("dd-MM-yyyy"));
                    if (!String.IsNullOrWhiteSpace(StatementDate))
                    {
                        MailSubject = string.Format("{0}: {1}", MailSubject, StatementDate);
                    }

                    MailBody = MailBody.Replace("##ClientCode##", emailLog.ClientCode);
                    MailBody = MailBody.Replace("##MemberCode##", emailLog.FamilyCode);
                    MailBody = MailBody.Replace("##SystemDate##", emailLog.TradeDate.Date.ToString("dd-MM-yyyy"));
                }

                // A null MailTo returns false, while an empty array falls through to the final
                // return true.
                if (MailTo == null)
                {
                    return false;
                }

                if (MailTo != null && MailTo.Count() > 0)
                {
                    Configuration config = WebConfigurationManager.OpenWebConfiguration("~/web.config");
                    SmtpSection smtp = (SmtpSection)config.GetSectionGroup("system.net").SectionGroups[0].Sections[0];
                    MailMessage emailMessage = new MailMessage();
                    File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "From MailID : " + MailFrom + "\n");
                    emailMessage.From = new MailAddress(MailFrom);
                    if (MailTo != null)
                    {
                        foreach (string item in MailTo)
                        {
                            if (!string.IsNullOrWhiteSpace(item))
                            {
                                File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "To MailID : " + item + "\n");
                                emailMessage.To.Add(new MailAddress(item));
                            }
                        }
                    }

                    if (mailBCC != null)
                    {
                        foreach (string item in mailBCC)
                        {
                            if (!string.IsNullOrWhiteSpace(item))
                            {
                                emailMessage.Bcc.Add(new MailAddress(item));
                            }
                        }
                    }

                    if (mailCC != null)
                    {
                        foreach (string item in mailCC)
                        {
                            if (!string.IsNullOrWhiteSpace(item))
                            {
                                emailMessage.CC.Add(new MailAddress(item));
                            }
                        }
                    }

                    emailMessage.Subject = MailSubject;
                    emailMessage.Body = MailBody;

                    emailMessage.Headers.Add("X-Entity-Ref-ID", string.Format("{0}{1}", emailLog.TransactionID, "RC011"));
                    emailMessage.Headers.Add("Message-ID", string.Format("{0}{1}", MailSubject, "RC011"));

                    emailMessage.IsBodyHtml = false;
                    if (Attachments != null && Attachments.Count() > 0)
                    {
                        if (IsFii)
                        {
                            foreach (string item in Attachments)
                            {
                                if (!string.IsNullOrWhiteSpace(item))
                                {
                                    emailMessage.Attachments.Add(new Attachment(item));
                                }
                            }

                        }
                        else
                        {
                            var zippath = createZip(Attachments, "mail" + emailLog.TransactionID);
                            File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "Attach File : " + zippath + "\n");
                            emailMessage.Attachments.Add(new Attachment(zippath) { Name = "mail.zip" });
                        }
                        emailMessage.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;

                        SmtpClient smtpClient = new SmtpClient()
                        {
                            EnableSsl = false,
                            Host = smtp.Network.Host,
                            Port = smtp.Network.Port
                        };

                        try
                        {
                            // If To is empty after blank entries are skipped, nothing is sent, yet
                            // the success rows below are still written and the method returns
                            // true.
                            if (emailMessage.To.Count > 0)
                            {
                                emailMessage.Save(dataname);
                                emailLog.Data = GetBytesFromFile(dataname);
                                smtpClient.Send(emailMessage);
                            }
                            if (emailLog != null)
                            {
                                InsertMailLog(true, emailLog, FinYear);
                                if (emailLog.JobType.Equals("EMAILCONTRACT") && lstContractnos != null)
                                {
                                    foreach (var item in lstContractnos)
                                    {
                                        string ContractNo = item;
                                        emailLog.ContractNo = ContractNo;
                                        emailLog.FormatNo = FormatNo;
                                        InsertMailLog(true, emailLog, FinYear);
                                    }
                                }
                                else if (emailLog.JobType.Equals("EMAILCONTRACT") && lstmailog != null)
                                {
                                    foreach (var item in lstmailog)
                                    {
                                        InsertMailLog(true, item, FinYear);
                                    }
                                }
                            }


                        }
                        catch (SmtpFailedRecipientsException ex)
                        {
                            File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "SmtpFailedRecipientsException : " + ex.InnerExceptions?.ToString());

                            if (emailLog != null)
                            {
                                //Log Object Updation   
                                if (ex.InnerExceptions != null)
                                {
                                    if (ex.InnerExceptions.Count() > 0)
                                    {
                                        emailLog.ErrorCode = ex.InnerExceptions[0].StatusCode.ToString();
                                    }
                                }

                                InsertMailLog(false, emailLog, FinYear);

                                if (emailLog.JobType.Equals("EMAILCONTRACT") && lstContractnos != null)
                                {
                                    foreach (var item in lstContractnos)
                                    {
                                        string ContractNo = item;
                                        emailLog.ContractNo = ContractNo;
                                        emailLog.FormatNo = FormatNo;
                                        InsertMailLog(false, emailLog, FinYear);
                                    }
                                }
                                else if (emailLog.JobType.Equals("EMAILCONTRACT") && lstmailog != null)
                                {
                                    foreach (var item in lstmailog)
                                    {
                                        InsertMailLog(false, item, FinYear);
                                    }
                                }
                            }

                            // Each failure handler writes its log rows first and then returns
                            // false; the finally block still deletes the .eml and zip files.
                            return false;
                        }
                        catch (SmtpException ex)
                        {
                            File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "SmtpException : " + ex.StatusCode.ToString());

                            if (emailLog != null)
                            {
                                emailLog.ErrorCode = ex.StatusCode.ToString();
                                InsertMailLog(false, emailLog, FinYear);

                                if (emailLog.JobType.Equals("EMAILCONTRACT") && lstContractnos != null)
                                {
                                    foreach (var item in lstContractnos)
                                    {
                                        string ContractNo = item;
                                        emailLog.ContractNo = ContractNo;
                                        emailLog.FormatNo = FormatNo;
                                        InsertMailLog(false, emailLog, FinYear);
                                    }
                                }
                                else if (emailLog.JobType.Equals("EMAILCONTRACT") && lstmailog != null)
                                {
                                    foreach (var item in lstmailog)
                                    {
                                        InsertMailLog(false, item, FinYear);
                                    }
                                }
                            }

                            return false;
                        }
                        catch (Exception ex)
                        {
                            File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "SmtpException : " + ex.InnerException?.ToString());

                            if (emailLog != null)
                                InsertMailLog(false, emailLog, FinYear);

                            if (emailLog.JobType.Equals("EMAILCONTRACT") && lstContractnos != null)
                            {
                                foreach (var item in lstContractnos)
                                {
                                    string ContractNo = item;
                                    emailLog.ContractNo = ContractNo;
                                    emailLog.FormatNo = FormatNo;
                                    InsertMailLog(false, emailLog, FinYear);
                                }
                            }
                            else if (emailLog.JobType.Equals("EMAILCONTRACT") && lstmailog != null)
                            {
                                foreach (var item in lstmailog)
                                {
                                    InsertMailLog(false, item, FinYear);
                                }
                            }

                            return false;
                        }
                        finally
                        {
                            emailMessage.Dispose();
                            if (File.Exists(dataname))
                                File.Delete(dataname);
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            if (File.Exists(string.Format(@"{0}\mail{1}.zip", getDownloadPath(), emailLog.TransactionID)))
                                File.Delete(string.Format(@"{0}\mail{1}.zip", getDownloadPath(), emailLog.TransactionID));
                        }

                    }
                }
                // Reached after a successful send, and also when MailTo is empty or there are no
                // attachments.
                return true;
            }


        }
        /// <summary>
        /// Sends a fixed test message with a fixed attachment path; SmtpClient's parameterless
        /// constructor takes its host from the application's mail settings, and the SMTP section
        /// read below is not used.
        /// </summary>
        public void sendMail()
        {
            try
            {
                SmtpClient smtpClient = new SmtpClient();
                try
                {
                    Configuration config = WebConfigurationManager.OpenWebConfiguration("~/web.config");
                    SmtpSection smtp = (SmtpSection)config.GetSectionGroup("system.net").SectionGroups[0].Sections[0];
                    MailMessage msg = new MailMessage();
                    msg.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
                    msg.From = new MailAddress("sender@mail.example", "Sender");
                    msg.To.Add(new MailAddress("recipient1@mail.example"));
                    msg.To.Add(new MailAddress("recipient2@mail.example"));
                    msg.To.Add(new MailAddress("recipient3@mail.example"));
                    msg.To.Add(new MailAddress("recipient4@mail.example"));
                    msg.ReplyToList.Add("sender@mail.example");
                    msg.Subject = "Test Mail";

                    msg.Headers.Add("X-Entity-Ref-ID", string.Format("{0}{1}", "Test", "RC011"));

                    msg.Headers.Add("Message-ID", string.Format("{0}{1}", "Test Mail", "RC011"));


                    msg.Body = "This is a sample mail.";
                    msg.IsBodyHtml = false;
                    // Delivery goes straight over the network to the configured host, not to a
                    // pickup directory.
                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                    Attachment att = new Attachment(@"C:\Users\SampleUser\Documents\Visual Studio 2013\Demo\Demo\efc757f1-3c83-46d0-b88c-572fffef5974.doc");
                    msg.Attachments.Add(att);
                    smtpClient.Send(msg);
                }
                catch (SmtpFailedRecipientsException ex)
                {
                    // Walks every failed recipient; busy or unavailable mailboxes cost a console
                    // note and a 5-second pause each, and the others a console line naming the
                    // recipient. The message is not sent again in this loop.
                    for (int i = 0; i < ex.InnerExceptions.Length; i++)
                    {
                        SmtpStatusCode status = ex.InnerExceptions[i].StatusCode;
                        if (status == SmtpStatusCode.MailboxBusy || status == SmtpStatusCode.MailboxUnavailable)
                        {
                            Console.WriteLine("Delivery failed - retrying in 5 seconds.");
                            System.Threading.Thread.Sleep(5000);
                        }
                        else
                        {
                            Console.WriteLine("Failed to deliver message to {0}",
                                ex.InnerExceptions[i].FailedRecipient);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns an empty string on success and a non-empty message otherwise; Resendmail relies
        /// on exactly that contract to decide whether to continue.
        /// </summary>
        private string SaveCertificate(string UserName, string Password)
        {
            string dllName = "";
            // The library name is set only for a 64-bit process on a 64-bit OS; any other case
            // leaves dllName empty, so the path below ends at the Bin folder.
            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                dllName = "LDUtils.dll"; //64-bit
            // LDUtils is loaded by reflection from the application's Bin folder, so every member
            // below is looked up by name and a rename in that library breaks these calls at run
            // time.
            Assembly DLL = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + @"Bin\" + dllName);

            //Create Instance
            object objCertificateUtils = Activator.CreateInstance(DLL.GetType("LDUtils.CertificatePFX"));
            try
            {
                // A false result from ListCertificates ends the method with "Certificate not
                // Found." before any SMTP settings are passed on.
                bool CertificateListValue = (bool)objCertificateUtils.GetType().GetMethod("ListCertificates").Invoke(objCertificateUtils, new object[] { "MY" });
                if (!CertificateListValue)
                {
                    return "Certificate not Found.";
                }
                else
                {
                    Configuration config = WebConfigurationManager.OpenWebConfiguration("~/web.config");
                    SmtpSection smtp = (SmtpSection)config.GetSectionGroup("system.net").SectionGroups[0].Sections[0];

                    //Authentication
                    objCertificateUtils.GetType().GetProperty("SmtpHost").SetValue(objCertificateUtils, smtp.Network.Host, null);
                    objCertificateUtils.GetType().GetProperty("SmtpPort").SetValue(objCertificateUtils, smtp.Network.Port, null);
                    objCertificateUtils.GetType().GetProperty("UserName").SetValue(objCertificateUtils, UserName, null);
                    objCertificateUtils.GetType().GetProperty("PassWord").SetValue(objCertificateUtils, Password, null);
                    bool SendResult = Convert.ToBoolean(objCertificateUtils.GetType().GetMethod("SendMail").Invoke(objCertificateUtils, new object[] { }));
                    if (!SendResult)
                    {
                        return "Certificate Sending Error...";
                    }
                    // Success is signalled by an empty string.
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // ReleaseObj and Save run on every path, success, error or exception, and Save's
                // result is discarded.
                objCertificateUtils.GetType().GetMethod("ReleaseObj").Invoke(objCertificateUtils, new object[] { });

                object retrivedStatus = objCertificateUtils.GetType().GetMethod("Save").Invoke(objCertificateUtils, new object[] { });
            }
        }
        /// <summary>
        /// Writes the stored message bytes to a temporary .eml, passes that path to LDUtils, then
        /// runs the library's retrivemail call on a separate thread and waits for it; exceptions
        /// are rethrown to the caller.
        /// </summary>
        public void retrivemail(string UserName, string Passwod, byte[] data, string TransactionID)
        {
            // The temporary file is named after the transaction ID, in the same folder the send
            // methods use for their .eml files.
            string dataname = string.Format(@"{0}\{1}.eml", bllBase.getDownloadPath(), TransactionID);
            string dllName = "";
            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                dllName = "LDUtils.dll"; //64-bit
            Assembly DLL = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + @"Bin\" + dllName);

            //Create Instance
            object objCertificateUtils = Activator.CreateInstance(DLL.GetType("LDUtils.CertificatePFX"));
            try
            {

                bool CertificateListValue = (bool)objCertificateUtils.GetType().GetMethod("ListCertificates").Invoke(objCertificateUtils, new object[] { "MY" });
                if (!CertificateListValue)
                {
                    return;
                }

                Configuration config = WebConfigurationManager.OpenWebConfiguration("~/web.config");
                SmtpSection smtp = (SmtpSection)config.GetSectionGroup("system.net").SectionGroups[0].Sections[0];

                //Authentication
                objCertificateUtils.GetType().GetProperty("SmtpHost").SetValue(objCertificateUtils, smtp.Network.Host, null);
                objCertificateUtils.GetType().GetProperty("SmtpPort").SetValue(objCertificateUtils, smtp.Network.Port, null);
                objCertificateUtils.GetType().GetProperty("UserName").SetValue(objCertificateUtils, UserName, null);
                objCertificateUtils.GetType().GetProperty("PassWord").SetValue(objCertificateUtils, Passwod, null);
                object ObjLibUtils = Activator.CreateInstance(DLL.GetType("LDUtils.LibUtils"));
                MemoryStream ms = new MemoryStream(data);
                // CreateNew throws if a file with this transaction ID already exists; that
                // exception propagates, and the finally block then deletes the existing file.
                FileStream fs = System.IO.File.Open(dataname, System.IO.FileMode.CreateNew);
                ms.WriteTo(fs);
                fs.Close();
                // The library gets the .eml path here, before the background call below reads from
                // it.
                bool AddFileStatus = Convert.ToBoolean(ObjLibUtils.GetType().GetMethod("AddThumbPrintReg").Invoke(ObjLibUtils, new object[] { dataname }));

                // The thread is joined before the finally block below deletes the .eml file.
                Thread oThread = new Thread(new ThreadStart(delegate ()
                {

                    // Passes the LibUtils instance that was just given the .eml path to the
                    // CertificatePFX retrivemail method, then releases the CertificatePFX object
                    // on the same thread.
                    object retrivedStatus = objCertificateUtils.GetType().GetMethod("retrivemail").Invoke(objCertificateUtils, new object[] { ObjLibUtils });
                    object retrivedStatus2 = objCertificateUtils.GetType().GetMethod("ReleaseObj").Invoke(objCertificateUtils, new object[] { });
                }));
                oThread.Priority = ThreadPriority.Normal;
                oThread.Start();
                oThread.Join();


                // Returns in both cases; the status only decides which return is taken.
                if (!AddFileStatus)
                {
                    return;
                }
            }
            catch (Exception)
            {
                // Exceptions are rethrown unchanged, so callers see the original failure after the
                // finally block cleans up.
                throw;
            }
            finally
            {
                // The temporary .eml is removed on every path, including early returns and
                // exceptions.
                if (File.Exists(dataname))
                    File.Delete(dataname);
            }
        }

        /// <summary>
        /// Sets Status on the object passed in, so the caller's log object keeps the new status
        /// after the call; the table returned by the data layer is discarded.
        /// </summary>
        public void InsertMailLog(bool Status, EmailLog emailLog, string FinYear)
        {
            dalSendMail dalSendMail = new dalSendMail();
            // Status is set before the insert so the stored row carries the success or failure
            // flag.
            emailLog.Status = Status;
            // The log's UserName, Password and Datastring go to the data layer as separate
            // arguments alongside the whole log object and the financial year.
            DataTable dt = dalSendMail.InsertMailLog(emailLog.UserName, emailLog.Password, emailLog.Datastring, emailLog, FinYear);
        }

        /// <summary>
        /// Packs the given paths into one zip named FileName plus ".zip" in getDownloadPath and
        /// returns that path. Example: FileName "mail" plus an ID gives the download folder, a
        /// backslash, then "mail&lt;ID&gt;.zip".
        /// </summary>
        public string createZip(string[] mString, string FileName)
        {

            // An older zip with the same name is deleted first so the new one starts empty.
            if (System.IO.File.Exists(string.Format(@"{0}\{1}", getDownloadPath(), string.Format("{0}.zip", FileName))))
            {
                System.IO.File.Delete(string.Format(@"{0}\{1}", getDownloadPath(), string.Format("{0}.zip", FileName)));
            }

            string dllName = "";
            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                dllName = "LDUtils.dll"; //64-bit
            Assembly DLL = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + @"Bin\" + dllName);

            object objLibUtils = Activator.CreateInstance(DLL.GetType("LDUtils.LibUtils"));
            // ListCertificates is called with a fixed argument and its result is not used; the zip
            // is built whatever it returns.
            bool RegValidate = (bool)objLibUtils.GetType().GetMethod("ListCertificates").Invoke(objLibUtils, new object[] { "SampleUser" });

            // The library's download path is set before InitiateZip, to the same folder the zip is
            // written to.
            objLibUtils.GetType().GetProperty("DownLoadPath").SetValue(objLibUtils, getDownloadPath(), null);

            string zippath = string.Format(@"{0}\{1}", getDownloadPath(), string.Format("{0}.zip", FileName));

            // The LDUtils calls must run in order: InitiateZip with the target path,
            // AppendfiletoZip for each file, then EndZip to finish.
            object IsSuccess = objLibUtils.GetType().GetMethod("InitiateZip").Invoke(objLibUtils, new object[] { zippath });
            int count = 0;
            foreach (var item in mString)
            {
                // Every entry is logged with its zero-based index, blank ones included, though
                // only non-empty paths are added.
                File.AppendAllText(string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath()), "Ecode : " + count + "; Path : " + item + "\n");
                if (!string.IsNullOrEmpty(item))
                {
                    // Each non-empty path is appended with the flag set to true; the per-file
                    // result is ignored.
                    object IsExtracted = objLibUtils.GetType().GetMethod("AppendfiletoZip").Invoke(objLibUtils, new object[] { item, true });
                }
                count++;
            }

            // Finishes the archive; the zip file is built only after this call.
            objLibUtils.GetType().GetMethod("EndZip").Invoke(objLibUtils, new object[] { });

            // Same string as zippath, which is what the send methods attach and later delete.
            return string.Format(@"{0}\{1}", getDownloadPath(), string.Format("{0}.zip", FileName));

        }

        /// <summary>
        /// Reads the whole file into one byte array sized from the stream length; Convert.ToInt32
        /// throws OverflowException for files larger than int.MaxValue bytes.
        /// </summary>
        public byte[] GetBytesFromFile(string fullFilePath)
        {
            FileStream fs = File.OpenRead(fullFilePath);
            try
            {
                byte[] bytes = new byte[fs.Length];
                // The array and the read count both come from fs.Length, so the buffer has room
                // for the whole file.
                int numBytesToRead = Convert.ToInt32(fs.Length);
                int numBytesRead = fs.Read(bytes, 0, numBytesToRead);
                fs.Close();

                return bytes;
            }
            finally
            {
                fs.Close();
            }

        }

        /// <summary>
        /// Returns the application base directory followed by Upload\Download\, with a trailing
        /// backslash, so paths built with an extra backslash get two separators.
        /// </summary>
        public string getDownloadPath()
        {
            return string.Format("{0}Upload\\Download\\", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Message is empty unless SaveCertificate reports a problem; failures while reading or
        /// resending rows are caught and dropped, so they leave Message empty.
        /// </summary>
        public void Resendmail(string UserName, string Password, List<string> lstTransection, out string Message)
        {
            Message = string.Empty;
            // Any non-empty result stops the resend before the database is queried.
            Message = SaveCertificate(UserName, Password);
            if (Message != string.Empty)
            {
                return;
            }

            // Built with CurrUserObj, which is null if this factory came from the parameterless
            // constructor.
            AuditReportDal Obj = new AuditReportDal(CurrUserObj);
            try
            {
                // No matching rows means there is nothing to resend and the method returns
                // quietly.
                DataTable dtEmailFile = Obj.getMailFiles(lstTransection);
                if (dtEmailFile.Rows.Count == 0)
                {
                    return;
                }
                foreach (DataRow item in dtEmailFile.Rows)
                {

                    // Column 0 holds the transaction ID, which names the temporary .eml file in
                    // retrivemail.
                    string TransactionID = bllBase.String(item[0], true);
                    byte[] ContractData = (byte[])item[1];
                    // Column 1 must hold a byte array, or the cast above throws and the catch ends
                    // the loop for the remaining rows.
                    retrivemail(UserName, Password, ContractData, TransactionID);
                }

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds a 17-character ID: two digits each for day and month, four for year, then 12-hour
        /// hour, minutes and seconds at two digits each, then three digits of milliseconds.
        /// </summary>
        private static string getTransactionID()
        {
            lock (objLock)
            {
                // Sleeping while holding the static lock keeps callers in this process at least
                // 100 ms apart, so their timestamps differ in the time part.
                System.Threading.Thread.Sleep(100);
                DateTime tempTime = DateTime.Now;
                // "hh" is the 12-hour clock and the string has no AM/PM marker.
                return tempTime.ToString("ddMMyyyyhhmmssfff");
            }
        }
    }
}
