namespace BLL
{
    // Values not in the source, written for this build: formats, file names and paths bllBase's callers use.
    public partial class bllBase
    {
        // The date format the given SQL beside it writes its date literals in.
        public const string SqlDateFormat = "dd-MMM-yyyy";
    }
}
