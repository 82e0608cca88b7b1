/*
 * Sends a notification email with a file attachment to a client. SendAccountEmail chooses the
 * subject and body text and gets the sender address from getFromEmailId, which reads it from the
 * database for the current firm and user. It then hands everything to SendSingleEmail.
 * SendSingleEmail loads the SMTP settings through GetSMTPConfig, builds the message from
 * "#-#"-separated recipient lists and sends it. Each stage logs failures and raises them to its
 * caller, so a failed send never returns normally.
 */
using System.Data;
using System.Net.Mail;
using System.Linq;
using Model;
using DAL;
using System.Collections.Generic;
using System;
using System.IO;
using System.Net;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web;
using Microsoft.Win32;
using System.Runtime.Remoting;
namespace BLL
{
    /// <summary>
    /// Each instance works for the one user passed to the constructor; firm number, user name and
    /// financial year all come from CurrentUser.
    /// </summary>
    public class bllContractEmail : BllDisposable
    {
        public bllContractEmail(Model.modUser vCurrentUser)
        {
            CurrentUser = vCurrentUser;
        }

        public modUser CurrentUser { get; set; }


        public string SendAccountEmail(string FileName, string tcClientcode, string mToEmailId, string tcmessage, string tcClientName, List<string> EmailDet = null, string EmailBC = "", string EmailCC = "", string lcMailBody = "")
        {
            double vamount = 0.0;
            string vAsOnDate = string.Empty;
            int vDays = 0;
            // A body such as "Text_1500.5_31/03_30" splits into four parts: text, amount 1500.5,
            // date "31/03" and days 30. Fewer than four parts leave these at their defaults. A
            // non-numeric amount or day count throws before the try block, so that error is not
            // logged here.
            string[] ArrMail = lcMailBody.Split(new string[] { "_" }, StringSplitOptions.None);
            if (ArrMail != null && ArrMail.Length >= (4))
            {
                lcMailBody = ArrMail[0];
                vamount = Convert.ToDouble(ArrMail[1]);
                vAsOnDate = ArrMail[2];
                vDays = Convert.ToInt32(ArrMail[3]);
            }

            string FileExt = ".pdf";
            DataTable dtSend = new DataTable();
            string lcFromEmailId = string.Empty;
            string lcSubject = string.Empty;
            string lcMessageBody = string.Empty;
            string[] tcAttachedFileWithPath = new string[1];
            string[] pAttachmentName = new string[1];
            string[] pSendEmail = new string[1];
            bool vIsEmailSend = false;
            // Takes the first four characters of the financial year and throws if the year is
            // shorter than four characters.
            string lcYear = CurrentUser.FinancialYear.Substring(0, 4);

            // A configured value, when present, replaces the caller's message text.
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "FullyDrawnLimitEmailSub")))
                tcmessage = bllBase.WebConfigVal(CurrentUser, "FullyDrawnLimitEmailSub");

            lcMessageBody = tcmessage;
            #region email sending
            tcAttachedFileWithPath[0] = FileName;
            try
            {
                // The subject is fixed, and the body is the configured text or the default
                // wording, whatever tcmessage held on entry.
                lcSubject = "Notation of Loan A/c Closure in Solvetix";
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "FullyDrawnLimitEmailSub")))
                    tcmessage = bllBase.WebConfigVal(CurrentUser, "FullyDrawnLimitEmailSub");
                else
                    tcmessage = "Intimation of Loan A/c Closure in Solvetix";

                lcMessageBody = tcmessage;
                // With a blank recipient nothing is sent, but ".pdf" is still returned.
                if (!string.IsNullOrWhiteSpace(mToEmailId))
                {
                    try
                    {
                        lcFromEmailId = getFromEmailId(tcClientcode);

                        bllBase.WriteLog("Main Service", "From Email -" + lcFromEmailId);
                        bllBase.WriteLog("Main Service", "To Email -" + mToEmailId);
                        bllBase.WriteLog("Main Service", "BC -" + EmailBC);
                        bllBase.WriteLog("Main Service", "CC -" + EmailCC);

                        // FileName goes in as a full-path attachment and lcHeader is empty, so no
                        // tracking header is added.
                        SendSingleEmail("", lcFromEmailId, mToEmailId, lcSubject, lcMessageBody
                                        , true, null, FileName, EmailBC, EmailCC, "", "", 0, "", "Solvetix Collateral Margin Statement");
                    }

                    catch (Exception ex)
                    {
                        // The invalid-address error is raised again with its fixed text. Any other
                        // failure from this block is raised as it is.
                        if (ex.Message.Contains("The specified string is not in the form required for an e-mail address"))
                            throw new Exception("The specified string is not in the form required for an e-mail address");
                        throw;
                    }
                }


            }
            catch (Exception ex)
            {
                bllBase.WriteLog("Email Notification", ex.Message + "\n" + ex.StackTrace);
                // The caller gets a plain Exception that carries only the message text, not the
                // original type or stack trace.
                throw new Exception(ex.Message);
            }
            #endregion email sending
            return FileExt;
        }
        /// <summary>
        /// File.AppendAllText creates the file in the download folder if it does not exist and adds
        /// one line per call.
        /// </summary>
        public static void WriteLog(string FileName, string Message, string FileExt = ".log")
        {
            File.AppendAllText(bllBase.getDownloadPath("") + FileName + FileExt, Message + Environment.NewLine);
        }
        /// <summary>
        /// Returns the first active, non-blank Email row that matches the current firm number and
        /// user name. If no row matches, it throws. The catch rethrows ex.ToString(), so the
        /// message also holds the exception type and stack text. That is why SendAccountEmail uses
        /// Contains rather than equality when it tests for the address error.
        /// </summary>
        public string getFromEmailId(string tcClientCode)
        {
            DataTable dtSend = new DataTable();
            string strSql = string.Empty;
            string lcFromEmailId = string.Empty;
            try
            {
                strSql = " SELECT TOP 1 Email From clmemail (NOLOCK)";
                strSql += " WHERE Status = 1 AND Email IS NOT NULL AND Email <> ''";
                // Single quotes are doubled before being placed in the SQL text. The user name is
                // compared with LIKE, so % or _ in it act as wildcards.
                strSql = strSql + " AND Firmno ='" + Convert.ToString(CurrentUser.FirmNumber).Replace("'", "''") + "'";
                strSql = strSql + " AND AccessName LIKE '" + Convert.ToString(CurrentUser.UserName).Replace("'", "''") + "'";
                dtSend = new DAL.dalLDClassLibrary(CurrentUser).LD_DataTable(strSql, true);
                if (dtSend != null && dtSend.Rows.Count > 0 && !string.IsNullOrWhiteSpace(Convert.ToString(dtSend.Rows[0]["email"])))
                    lcFromEmailId = dtSend.Rows[0]["email"].ToString();
                else
                {
                    lcFromEmailId = "The specified string is not in the form required for an e-mail address";
                    throw new Exception(lcFromEmailId);
                }
            }
            catch (Exception ex)
            {
                lcFromEmailId = ex.ToString();
                throw new Exception(lcFromEmailId);
            }
            finally
            {
            }
            return lcFromEmailId;


        }
        /// <summary>
        /// Reads only the first row of the SMTP details. A non-null smtphost overrides the stored
        /// host. Credentials are set only when the stored username is non-blank. With no rows it
        /// throws.
        /// </summary>
        private SmtpClient GetSMTPConfig(string smtphost = null)
        {
            SmtpClient smtp = new SmtpClient();
            DataTable dtconfig = new DAL.dalLDClassLibrary(CurrentUser).GetSMTPDetails();
            if (dtconfig != null && dtconfig.Rows.Count > 0)
            {
                if (smtphost != null)
                    smtp.Host = smtphost;
                else
                    smtp.Host = bllBase.String(dtconfig.Rows[0]["host"], true);
                if (!string.IsNullOrWhiteSpace(bllBase.String(dtconfig.Rows[0]["username"], true)))
                    smtp.Credentials = new NetworkCredential(bllBase.String(dtconfig.Rows[0]["username"], true), bllBase.String(dtconfig.Rows[0]["password"], true));
                smtp.Port = bllBase.Int32(dtconfig.Rows[0]["port"]);
                // Host, port and username are written to both the notification log and the service
                // log.
                bllBase.WriteLog("Email Notification", smtp.Host + ":" + smtp.Port.ToString() + ":" + dtconfig.Rows[0]["username"]?.ToString());
                bllBase.WriteLog("Main Service", smtp.Host + ":" + smtp.Port.ToString() + ":" + dtconfig.Rows[0]["username"]?.ToString());
            }
            else
                throw new Exception("SMTP Reconfigure the value");
            return smtp;
        }
        /// <summary>
        /// Recipient parameters take several addresses joined by "#-#". tcAttachedFile is a name
        /// relative to the download path, while tcAttachedFileWithPath is a full path. When both
        /// are given, both files are attached.
        /// </summary>
        public void SendSingleEmail(string SMTPID, string from, string to, string subject, string messageBody, bool html = false
                                    , string tcAttachedFile = null, string tcAttachedFileWithPath = null, string BCCEmail = "", string CCCEmail = "", string lcHeader = "", string tcClientCode = ""
                                    , int tnBouncedStatus = 0, string TranDate = "", string lcReportName = "MarginStmt")
        {
            try
            {
                bllBase.WriteLog("Main Service", "Send Single Emailservice");
                SmtpClient smtp = GetSMTPConfig();
                MailMessage mess = new MailMessage();
                mess.IsBodyHtml = html;

                foreach (string send in to.Split(new string[] { "#-#" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    mess.To.Add(send);
                }

                if (!string.IsNullOrWhiteSpace(BCCEmail))
                {
                    foreach (string sendBCC in BCCEmail.Split(new string[] { "#-#" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        mess.Bcc.Add(sendBCC);
                    }
                }
                if (!string.IsNullOrWhiteSpace(CCCEmail))
                {
                    foreach (string sendCCC in CCCEmail.Split(new string[] { "#-#" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        mess.CC.Add(sendCCC);
                    }
                }
                bllBase.WriteLog("Main Service", from + "-" + to);
                bllBase.WriteLog("Email Notification", from + "-" + to);
                mess.Subject = subject;
                // A blank sender is replaced with a fixed default address so that the MailAddress
                // constructor does not throw.
                if (string.IsNullOrWhiteSpace(from))
                    from = "noreply@mailhost.example";
                mess.From = new MailAddress(from);
                // The body is always wrapped in a Calibri div, even when html is false.
                mess.Body = @"<div style = 'font-family:Calibri'>" + messageBody + "</div>";
                if (tcAttachedFile != null)
                {
                    Attachment attachment = new Attachment(bllBase.getDownloadPath("") + tcAttachedFile);
                    mess.Attachments.Add(attachment);
                }
                if (tcAttachedFileWithPath != null)
                {
                    Attachment attachment = new Attachment(tcAttachedFileWithPath);
                    mess.Attachments.Add(attachment);

                }
                // The custom header is added only when lcHeader is non-blank.
                if (!string.IsNullOrWhiteSpace(lcHeader))
                {
                    List<string> LaEventDet = new List<string>();
                    if (!string.IsNullOrWhiteSpace(TranDate))
                        TranDate = DateTime.Today.ToString("dd/MM/yyyy");

                    LaEventDet.Add(TranDate);
                    // The yyyyMMddHHmmssfff timestamp is 17 digits, which fits in a long. The
                    // extra format arguments are ignored.
                    long ts = Convert.ToInt64(string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now, 1, 1));

                    // The header JSON tags the message with the timestamp and sets both
                    // click_tracking and open_tracking to the string "APIEmail".
                    mess.Headers.Add("X-MSYS-API", string.Format("{{\"tags\" : [\"{0}\"],\"options\" : {{ \"click_tracking\": {1}, \"open_tracking\": {1} }}}}", ts, "\"" + "APIEmail" + "\""));
                }
                // This line is logged before the send, so it appears in the log even when the send
                // then fails.
                bllBase.WriteLog("Main Service", "Send Single EmailCompleted");
                // Any failure, including a failed send, is logged and then raised to the
                // caller.
                smtp.Send(mess);
            }

            catch (Exception ex)
            {
                // The bare throw keeps the original exception type and stack trace for callers
                // such as SendAccountEmail.
                bllBase.WriteLog("Main Service", ex.Message + "\n" + ex.StackTrace);
                throw;
            }

        }
    }
}
