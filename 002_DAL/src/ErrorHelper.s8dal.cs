namespace DAL
{
    public partial class ErrorHelper
    {
        /// <summary>
        /// The success message a save hands back to the screen: a message text no file shows, so
        /// it holds no text, as Errors.ERR_NORECORD.
        /// </summary>
        public const string SCC = "";
    }
}
