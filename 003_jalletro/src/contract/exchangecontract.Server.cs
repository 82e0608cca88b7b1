namespace contract
{
    public partial class exchangecontract
    {
        /// <summary>
        /// Copies a contract file of an exchange, book type and settlement to the database
        /// server's folder. False, with the reason in gcErrormessage, when the copy fails.
        /// </summary>
        private bool CopyFiletoServer(string tcFilename, Ldcommon.ldclasslibrary loLdcommon, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnVallan)
        {
            return loLdcommon.CopyFiletoServer(tcFilename);
        }
    }
}
