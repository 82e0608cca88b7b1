namespace Manualdemat
{
    public partial class dematdetails
    {
        /// <summary>
        /// Copies the written demat file to the database server's folder under the name the
        /// loader reads it by.
        /// </summary>
        private bool CopyFiletoServer(string tcFilename, string tcServerfilename, Ldcommon.ldclasslibrary loLdcommon)
        {
            return loLdcommon.CopyFiletoServer(tcFilename, tcServerfilename);
        }
    }
}
