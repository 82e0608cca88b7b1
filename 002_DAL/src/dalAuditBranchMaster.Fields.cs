/*
 * Declares private state that the other parts of the partial dalAuditBranchMaster data access
 * class share: an Enterprise Library database handle, error message text, and module and program
 * identifiers.
 */
using System;
using System.Data;
using Ldcommon;
using Model;
using Auditreports;


namespace DAL
{
    public partial class dalAuditBranchMaster : DalDispose
    {
        #region Private members
        private Microsoft.Practices.EnterpriseLibrary.Data.Database lDatabaseServer;
        private string gcErrormessage;
        private string gcModuleName = string.Empty;
        private string gcProgramName = string.Empty;
        private int gnModCode = 0;
        #endregion
 
    }
}
