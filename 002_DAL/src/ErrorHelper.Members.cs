namespace DAL
{
    public partial class ErrorHelper
    {
        /// <summary>
        /// The success message a save hands back to the screen: a message text no file shows, so
        /// it holds no text, as Errors.ERR_NORECORD.
        /// </summary>
        public const string SCC = "";

        // Values not in the source, written for this build: a good save's status is the data layer's own
        // success status; a failure's prefix, a message text, holds no text.
        public const string SUCCESS_RESPONSE = "00";
        public const string FAILURE_RESPONSE = "";
    }
}
