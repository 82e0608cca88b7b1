namespace sebimtf
{
    public partial class Sebimtfdetails
    {
        /// <summary>
        /// Copies the square-off file written for the exchange, book type and settlement to the
        /// database server's folder, from where the server loads it.
        /// </summary>
        private bool CopyFiletoServer(string tcFilename, Ldcommon.ldclasslibrary loLdcommon, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement)
        {
            return loLdcommon.CopyFiletoServer(tcFilename);
        }
    }
}
