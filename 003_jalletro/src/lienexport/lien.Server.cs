using System;

namespace lienexport
{
    public partial class lien
    {
        /// <summary>
        /// Copies the lien file to the database server's folder, under tcServername when one is
        /// given.
        /// </summary>
        private bool CopyFiletoServer(DateTime tdTodaydate, string tcFilename, string tcServername, Ldcommon.ldclasslibrary loLdcommon)
        {
            return loLdcommon.CopyFiletoServer(tcFilename, tcServername);
        }
    }
}
