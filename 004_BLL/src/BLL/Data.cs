using System;

namespace BLL
{
    // Values not in the source, written for this build: the mail job's log names and column names hold their own names; texts shown to the user hold none; separators, the UK date and the mail settings' section are what their names give; the default sender is the host's setting of its own name.
    public static class Data
    {
        // Log file names and the log's extension (bllBase.WriteLog's own default).
        public const string CPEmailIdTitle = "CPEmailIdTitle";
        public const string BLD_ERR = "BLD_ERR";
        public const string SmtpMail = "SmtpMail";
        public const string SQLString = ".log";

        // The file, under the download folder, the mails that could not be sent are listed in.
        public const string EmailNotSentFile = "EmailNotSentFile.txt";

        // The columns of the firm's SMTP settings.
        public const string ChostName = "ChostName";
        public const string CUSERNAME = "CUSERNAME";
        public const string CPASSWORD = "CPASSWORD";
        public const string PortSW = "PortSW";

        // Texts shown or sent to the user, which no file shows.
        public const string EmailSend = "";
        public const string NOREPLY = "";
        public const string html_end_replaced = "";
        public const string SMTPSettingsNotFound = "";

        // Separators and formats.
        public static readonly char[] Comma1 = { ',' };
        public const string ForwardSlash = "/";
        public const string SingleSpace = " ";
        public static readonly string LINE = Environment.NewLine;
        public const string UKDateFormat = "dd/MM/yyyy";
        public const string MailSettings = "system.net/mailSettings";

        // The mail's id (the time to the second, then the two numbers given) and its header.
        public const string BLDEmailIDReplaced = "{0:yyyyMMddHHmmss}{1}{2}";
        public const string Header = "Header";
        public const string HeaderTag = "HeaderTag";
        public const string OrgnlIDHeader = "{0}{1}";

        /// <summary>The sender used when none is given: the host's setting of this name.</summary>
        public static string SecureQueries
        {
            get { return ConfigurationManager.AppSettings["SecureQueries"]; }
        }
    }
}
