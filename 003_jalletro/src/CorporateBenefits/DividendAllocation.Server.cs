namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        /// <summary>Copies a written allocation file to the database server's folder.</summary>
        private bool CopyFiletoServer(string tcFilename, Ldcommon.ldclasslibrary loLdcommon)
        {
            return loLdcommon.CopyFiletoServer(tcFilename);
        }
    }
}
