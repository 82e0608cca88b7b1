namespace BLL.clsCodeReUse
{
    // Values not in the source, written for this build: the zip the close-out hands back when it wrote no file (bllImportExchange.FoCloseout), named after the member.
    public static class Constants
    {
        public const string FileNotPresent = "FileNotPresent";
    }
}
