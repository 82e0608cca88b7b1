using System;

namespace BLL
{
    // Values not in the source, written for this build: setting, column, menu and product names hold their
    // own name (RadManager is the ten-letter menu prefix the menu names are stripped of); the menu list is
    // read from the SP_MenuLevelSecurities table function for the user and firm; logs go under the
    // download folder named after the member, with the .log extension WriteLog takes by default; flags are
    // "true"/"false", the software list joined by "&"; messages hold no text. LINE, the menu's separator entry,
    // also stands between a mail job's error and its stack trace in its log. For the mail jobs: log names and
    // column names hold their own names; texts shown to the user hold none; separators, the UK date and the mail
    // settings' section are what their names give; the default sender is the host's setting of its own name.
    public static class Data
    {
        public const string SessionLimit = "SessionLimit";
        public const string falseConstant = "false";
        public const string trueConstant = "true";
        public const string BEGINSP = "SELECT * FROM TABLE(";
        public const string SP_MenuLevelSecurities = "SP_MenuLevelSecurities";
        public const string SPMENU_USERNAME = "(pUserName => '";
        public const string SPMENU_FIRMNO = "', pFirmNo => '";
        public const string SingleQuote = "'";
        public const string COMMA = ",";
        public const string NOLOCK = " pNoLock => 1))";
        public const string SQLSTRING = "SQLSTRING";
        public const string SQLString = ".log";
        public const string MenuUnidentified = "";
        public const string MENULOG = "MENULOG.log";
        public const string ErrMsg = "";
        public const string RadManager = "RadManager";
        public const string empty = "";
        public const string cmenuname = "cmenuname";
        public const string crestrict = "crestrict";
        public const string cmenuprompt = "cmenuprompt";
        public const string cmenupath = "cmenupath";
        public const string cmenuparprompt = "cmenuparprompt";
        public const string LINE = "LINE";
        public const string DMIPOPUPMENU = "DMIPOPUPMENU";
        public const string AllowAmiwebInWise = "AllowAmiwebInWise";
        public const string AllowInwebInWise = "AllowInwebInWise";
        public const string AllowAmiEJInWise = "AllowAmiEJInWise";
        public const string AmiWebMob = "AmiWebMob";
        public const string AmiWebDt = "AmiWebDt";
        public const string CustomerPortal = "CustomerPortal";
        public const string AddAnd = "&false";
        public const string And = "&true";

        // Log file names and the log's extension (bllBase.WriteLog's own default).
        public const string CPEmailIdTitle = "CPEmailIdTitle";
        public const string BLD_ERR = "BLD_ERR";
        public const string SmtpMail = "SmtpMail";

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
