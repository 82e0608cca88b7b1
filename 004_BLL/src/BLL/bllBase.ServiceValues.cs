namespace BLL
{
    // Values not in the source, written for this build: the host domain name's setting (read under its own name), the position export's date format and its routines' success status.
    public partial class bllBase
    {
        /// <summary>
        /// The host's domain name that the front end puts before the names of the files it asks
        /// for (BLLFTOdinMarginUpload.getOdinGridData takes it out again): the host's setting of
        /// that name, which the front end fills.
        /// </summary>
        public static string HostDomainName
        {
            get { return WebConfigDirectVal("HostDomainName"); }
        }

        /// <summary>The POA date as the position export's filters compare it (DATE_FORMAT(PERIOD_DATE,'%d%b%Y')).</summary>
        public const string DATE_FORMAT_DDMMMYYYY = "ddMMMyyyy";

        /// <summary>The status a position export routine's message starts with when it succeeded: the data layer's own "00".</summary>
        public const string RETURN_SUCCESS = "00";
    }
}
