namespace DAL
{
    /// <summary>
    /// Values not in the source, written for this build. OutPutPath, the folder the bank MICR
    /// import reads from: under the download folder, named after its member.
    /// </summary>
    public static class RENVARIX
    {
        public static string OutPutPath
        {
            get { return bllBase.getDownloadPath() + "OutPutPath"; }
        }
    }
}
