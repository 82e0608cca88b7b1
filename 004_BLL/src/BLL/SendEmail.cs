/*
 * Sends e-mail through an SMTP server whose host, port and credentials are read from the database
 * by SMTPDetails, using the user context supplied to the constructor. The short SendSingleEmail
 * overload sends to one recipient, logs success and rethrows any failure. The long overload
 * accepts comma-separated To/CC/BCC lists and optional attachments. When a header value is given,
 * it also stores a tracking record and stamps the message with a matching id header. It never
 * throws for send failures: errors are appended to a file in the download folder, and the message
 * and client are always disposed.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Net.Mail;
using System.Web;
using System.Web.Configuration;

namespace BLL
{
    public class SendEmail : BllDisposable
    {
        /// <summary>
        /// User context handed to every DAL object created here (SMTP settings lookup, margin
        /// e-mail record, bounce records).
        /// </summary>
        Model.modUser currUser = null;

        public SendEmail(Model.modUser currUsr)
        {
            currUser = currUsr;
        }

        /// <summary>
        /// Sends to a single address. Failures are written to the log and rethrown, so callers must
        /// handle exceptions themselves.
        /// </summary>
        public void SendSingleEmail(string from, string to, string subject, string messageBody, bool html = false)
        {
            try
            {
                SmtpClient smtpclient = SMTPDetails();
                // Depends on an active HTTP request; outside one HttpContext.Current is null, so
                // this line throws and the error goes through the catch below.
                Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
                System.Net.Configuration.SmtpSection settings = (System.Net.Configuration.SmtpSection)config.GetSectionGroup(Data.MailSettings).SectionGroups[0].Sections[0];
                MailMessage message = new MailMessage();
                message.IsBodyHtml = html;
                message.To.Add(to);
                message.Subject = subject;
                // A null or blank sender falls back to the Data.SecureQueries address.
                if (string.IsNullOrWhiteSpace(from)) from = Data.SecureQueries;
                message.From = new MailAddress(from);
                message.Body = messageBody;
                Boolean ret26And587 = false;
                // Only ports 465 and 587 turn on SSL, for example port 25 sends with EnableSsl
                // false. ServicePointManager.SecurityProtocol is process-wide, so enabling TLS 1.0
                // to 1.2 here affects every later connection in the application.
                if (smtpclient.Port == 465 || smtpclient.Port == 587)
                {
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls |
                                              System.Net.SecurityProtocolType.Tls11 |
                                              System.Net.SecurityProtocolType.Tls12;
                    ret26And587 = true;
                }
                smtpclient.EnableSsl = ret26And587;
                smtpclient.Send(message);
                bllBase.WriteLog(Data.CPEmailIdTitle, Data.EmailSend, Data.SQLString, true, true);
            }
            catch (Exception Ex)
            {
                bllBase.WriteLog(Data.BLD_ERR, Ex.Message + Data.LINE + Ex.StackTrace, Data.SQLString, true, true);
                throw Ex;
            }
        }

        /// <summary>
        /// Recipient strings are split on Data.Comma1. Any exception, including a bad address, a
        /// missing attachment or a DAL failure, is caught and appended to the not-sent file instead
        /// of reaching the caller. Disposing the message in finally also releases the attachment
        /// file handles.
        /// </summary>
        public void SendSingleEmail(string SMTPID, string from, string to, string subject, string messageBody, bool html = false, string tcAttachedFile = null, string tcAttachedFileWithPath = null, string BCCEmail = "", string CCCEmail = "", string lcHeader = "", string tcClientCode = "", Int32 tnBouncedStatus = 0, string TranDate = "", string lcReportName = "MarginStmt")
        {
            SmtpClient smtpclient = null;
            System.Net.Mail.MailMessage message = null;
            try
            {
                smtpclient = SMTPDetails();
                message = new System.Net.Mail.MailMessage();
                message.IsBodyHtml = html;

                // A null 'to' throws here and ends in the catch; empty entries between separators
                // are skipped.
                foreach (string Address in to.Split(Data.Comma1, StringSplitOptions.RemoveEmptyEntries))
                {
                    message.To.Add(Address);
                }

                if (!string.IsNullOrWhiteSpace(BCCEmail))
                {
                    foreach (string Address in BCCEmail.Split(Data.Comma1, StringSplitOptions.RemoveEmptyEntries))
                    {
                        message.Bcc.Add(Address);
                    }
                }

                if (!string.IsNullOrWhiteSpace(CCCEmail))
                {
                    foreach (string Address in CCCEmail.Split(Data.Comma1, StringSplitOptions.RemoveEmptyEntries))
                    {
                        message.CC.Add(Address);
                    }
                }
                // Logged before the sender default is applied, so a blank sender is logged as
                // blank.
                bllBase.WriteLog(Data.SmtpMail, from + Data.ForwardSlash + to, Data.SQLString, true, true);

                message.Subject = subject;
                if (string.IsNullOrWhiteSpace(from))
                    from = Data.SecureQueries;
                message.From = new MailAddress(from);
                // The caller's body is wrapped between the Data.NOREPLY prefix and the
                // Data.html_end_replaced suffix.
                message.Body = Data.NOREPLY + messageBody + Data.html_end_replaced;
                if (tcAttachedFile != null)
                {
                    // tcAttachedFile is a name relative to the download folder, while
                    // tcAttachedFileWithPath is a full path; giving both adds two attachments.
                    System.Net.Mail.Attachment postedFile = new System.Net.Mail.Attachment(bllBase.getDownloadPath(string.Empty, false) + tcAttachedFile);
                    message.Attachments.Add(postedFile);
                }
                if (tcAttachedFileWithPath != null)
                {
                    System.Net.Mail.Attachment postedFile = new System.Net.Mail.Attachment(tcAttachedFileWithPath);
                    message.Attachments.Add(postedFile);
                }
                // A non-empty lcHeader turns on tracking. The margin e-mail record is stored
                // before sending, so it remains even if the send below fails.
                if (!string.IsNullOrWhiteSpace(lcHeader))
                {
                    List<string> lcEmailParams = new List<string>();
                    // A missing transaction date defaults to today in Data.UKDateFormat.
                    if (string.IsNullOrWhiteSpace(TranDate)) { TranDate = System.DateTime.Today.ToString(Data.UKDateFormat); }
                    lcEmailParams.Add(TranDate);
                    // The id is the current time formatted with Data.BLDEmailIDReplaced and parsed
                    // as a long. The same value goes into the stored record and the header, so the
                    // two can be matched later.
                    long lnEmailId = Convert.ToInt64(string.Format(Data.BLDEmailIDReplaced, DateTime.Now, 1, 1));
                    new DAL.dalMarginStatus(currUser).MarginEmailDetails(tcClientCode, tcAttachedFile, to, tnBouncedStatus, lcEmailParams, lcReportName, lnEmailId);
                    message.Headers.Add(Data.Header, string.Format(Data.OrgnlIDHeader, lnEmailId, Data.HeaderTag));
                }
                smtpclient.Send(message);
            }
            catch (Exception Ex)
            {
                WriteNotFoundEmailsToFile(Ex.Message + Data.SingleSpace + Ex.StackTrace);
            }
            finally
            {
                if (message != null) message.Dispose();
                if (smtpclient != null) smtpclient.Dispose();
            }
        }

        /// <summary>
        /// Delegates directly to the SMS data layer using the same user context.
        /// </summary>
        public void GetBounceRec(string EmailDate, string lcOption)
        {
            DAL.dalSendSMS objDal = new DAL.dalSendSMS(currUser);
            objDal.GetBounceRec(EmailDate, lcOption);
        }

        /// <summary>
        /// Opens the file in append mode, creating it if absent, so each failure adds one line.
        /// </summary>
        void WriteNotFoundEmailsToFile(string ErrorMsg)
        {
            string filepath = bllBase.getDownloadPath(string.Empty, false) + Data.EmailNotSentFile;

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(filepath, true))
            {
                file.WriteLine(ErrorMsg);
            }
        }

        /// <summary>
        /// Uses only the first settings row. SMTPHost, when given, overrides the stored host name.
        /// Credentials are set only when the stored user name is non-blank. An empty or null table
        /// throws Data.SMTPSettingsNotFound, which the callers' catch blocks handle.
        /// </summary>
        SmtpClient SMTPDetails(string SMTPHost = null)
        {
            SmtpClient client = new SmtpClient();
            DataTable dt = new DAL.dalLDClassLibrary(currUser).GetSMTPDetails();
            if (dt != null && dt.Rows.Count > 0)
            {
                if (SMTPHost != null) client.Host = SMTPHost;
                else client.Host = bllBase.String(dt.Rows[0][Data.ChostName], true);
                if (!string.IsNullOrWhiteSpace(bllBase.String(dt.Rows[0][Data.CUSERNAME], true)))
                    client.Credentials = new System.Net.NetworkCredential(bllBase.String(dt.Rows[0][Data.CUSERNAME], true), bllBase.String(dt.Rows[0][Data.CPASSWORD], true));
                client.Port = bllBase.Int32(dt.Rows[0][Data.PortSW]);
                bllBase.WriteLog(Data.SmtpMail, client.Host + Data.ForwardSlash + client.Port.ToString() + Data.ForwardSlash + dt.Rows[0][Data.CUSERNAME]?.ToString(), Data.SQLString, true, true);
            }
            else
                throw new Exception(Data.SMTPSettingsNotFound);

            return client;
        }
    }
}
