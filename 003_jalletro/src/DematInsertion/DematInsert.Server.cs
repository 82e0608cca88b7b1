namespace DematInsertion
{
    public partial class DematInsert
    {
        /// <summary>
        /// Copies a payin or payout upload file to the database server's folder, from where the
        /// server loads it. False, with the reason in gcErrormessage, when the copy fails.
        /// </summary>
        private bool CopyFiletoServer(string tcFilename, Ldcommon.ldclasslibrary loLdcommon, int tnOption, string tcBentopooldelete)
        {
            return loLdcommon.CopyFiletoServer(tcFilename);
        }
    }
}
