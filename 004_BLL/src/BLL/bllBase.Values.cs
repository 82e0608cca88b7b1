namespace BLL
{
    // Values not in the source, written for this build: formats, file names, paths, the blank-code character and the option-history menu name bllBase's callers use.
    public partial class bllBase
    {
        // The date format the given SQL beside it writes its date literals in.
        public const string SqlDateFormat = "dd-MMM-yyyy";

        // The report angles the cash segment screen compares its angle selection with: distinct numbers in the order declared.
        public enum tenrSelectAngle { rFYEAR, rBranch, rProduct }

        // The space character that stands for a blank account code.
        public const string SpaceChar = " ";

        // The main menu the finance screen's option history is written under: it holds its own name.
        public static string HistoryUIDMTWithAccess()
        {
            return "HistoryUIDMTWithAccess";
        }

        /// <summary>
        /// The folder, under the download folder, the exports' zips are written in (created when
        /// missing), as a path relative to the download folder, as Compressor.createZip takes it.
        /// </summary>
        public static string ExportPath
        {
            get
            {
                System.IO.Directory.CreateDirectory(getDownloadPath() + "ExportPath");
                return "ExportPath";
            }
        }
    }
}
