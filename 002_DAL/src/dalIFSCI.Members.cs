using System;
using System.Data;
using Ldcommon;

namespace DAL
{
    namespace SystemSupport.ExportData
    {
        public partial class dalIFSCI
        {
            /// <summary>
            /// The IFSC details export: runs the database procedure of its name through the session
            /// with the selection and the opening/modified-date choices; the rows come back, and
            /// the export's file names in tblFilename.
            /// </summary>
            private DataTable getIFSCIDetails(ldclasslibrary loLdcommon, string tcSelectionCriteria, out DataTable tblFilename,
                string tcFilelocation, string tcMessage, bool tlOpeningDate, bool tlModifiedDate, DateTime tdStartdate,
                DateTime tdEnddate)
            {
                DataSet loResult = loLdcommon.Ld_Procedure("getIFSCIDetails", new string[0],
                    "tcSelectionCriteria", tcSelectionCriteria, "tcFilelocation", tcFilelocation, "tcMessage", tcMessage,
                    "tlOpeningDate", tlOpeningDate, "tlModifiedDate", tlModifiedDate, "tdStartdate", tdStartdate,
                    "tdEnddate", tdEnddate);
                tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
                return loResult.Tables[0];
            }
        }
    }
}
