using System.Configuration;

namespace DAL
{
    /// <summary>
    /// The option number and the help code the account-opening letters log their use under. No file
    /// shows their values, so each is read from the host's appSettings entry of its own name, as the
    /// host names its connection-string entry (DALHelper.CUST_DB_NAME): a number parsed, 0 when the
    /// host gives none; a code "" when the host gives none.
    /// </summary>
    public static partial class Global
    {
        public static int LD_AD_Letters_Option
        {
            get
            {
                int lnOption;
                return int.TryParse(ConfigurationManager.AppSettings["LD_AD_Letters_Option"], out lnOption) ? lnOption : 0;
            }
        }

        public static string LD_AD_LETTERS_ID
        {
            get { return ConfigurationManager.AppSettings["LD_AD_LETTERS_ID"] ?? ""; }
        }
    }
}
