using System;
using System.Data;
using Ldcommon;
using Model;
using Auditreports;


namespace DAL
{
    /// <summary>
    /// Data access for three audit reports. Each call logs an access-history entry, runs the
    /// report, raises any error the report library left behind, then closes the connection.
    /// </summary>
    public partial class dalAuditBranchMaster : DalDispose
    {
        #region Private members
        private Microsoft.Practices.EnterpriseLibrary.Data.Database lDatabaseServer;
        private string gcErrormessage;
        private ldclasslibrary vVBTroubleShootObj = null;
        private modUser trnUser = null;
        private string gcModuleName = string.Empty;
        private string gcProgramName = string.Empty;
        private int gnModCode = 0;
        #endregion
 
        public dalAuditBranchMaster(modUser currUser)
        {
            vVBTroubleShootObj = new ldclasslibrary();
            trnUser = currUser;
            // The connection opened here is closed in each report method's finally block, so an
            // instance serves one report call unless the connection is opened again.
            DBConnection.Initconnection(trnUser, vVBTroubleShootObj, "");
        }
        public DataTable getAuditBranchMaster(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnSelectioncriteria)
        {

            DataTable dtChanges = new DataTable();
            try
            {
                gcModuleName = "Audit";
                gcProgramName = "Audit Branch Master";
                gnModCode = 2061;
                dalLDClassLibrary objDALLD = new dalLDClassLibrary(trnUser);
                // The history entry is written before the report runs, so an access is logged even
                // when the report later fails.
                objDALLD.OptionHistory(gcModuleName, gcProgramName, gnModCode, "Account opening audit report accessed", "", "", 0, true, 1);
                Auditreports.Audit oChanges = new Auditreports.Audit();
                dtChanges = oChanges.AuditBranch(tdStartdate, tdEnddate, tnSelectioncriteria, tcOperator, vVBTroubleShootObj); 
                // The report library records failures in this message rather than throwing, so it
                // must be read after every call.
                gcErrormessage = vVBTroubleShootObj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    // Throwing inside the try still lets the finally close the connection. The
                    // caller gets no partial table.
                    throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                // This runs on success and on failure, including a failure while writing the
                // history entry.
                DBConnection.Kill(vVBTroubleShootObj);
            }            
            return dtChanges;
        }
        public DataTable getAuditReceiptRequest(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnEntireOperator)
        {
            DataTable dtChanges = new DataTable();
            try
            {
                gcModuleName = "Audit";
                gcProgramName = "Audit of Receipt Request";
                gnModCode = 2219;
                dalLDClassLibrary objDALLD = new dalLDClassLibrary(trnUser);
                objDALLD.OptionHistory(gcModuleName, gcProgramName, gnModCode, "Account opening audit report accessed", "", "", 0, true, 1);
                Auditreports.Audit oChanges = new Auditreports.Audit();
                dtChanges = oChanges.AuditReceiptRequest(vVBTroubleShootObj, tdStartdate, tdEnddate, tcOperator, tnEntireOperator); 
                gcErrormessage = vVBTroubleShootObj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(vVBTroubleShootObj);
            }
            return dtChanges;
        }
        public DataSet getAuditTransactionChanges(DateTime vAuditStartDate, DateTime vAuditEndDate, int vOperator, string vAccountFilter, int vIgnoreAcctOpnName, int vAcctorOperator, string vExchangeFilter, string vBookTypeFilter, string vSettlementFilter, string vOperation)
        {

            DataSet oDS = new DataSet();
            try
            {
                gcModuleName = "Audit";
                gcProgramName = "Audit Transation";
                gnModCode = 595;
                dalLDClassLibrary objDALLD = new dalLDClassLibrary(trnUser);
                objDALLD.OptionHistory(gcModuleName, gcProgramName, gnModCode, "Account opening audit report accessed", "", "", 0, true, 1);
                Auditreports.Audit oChanges = new Auditreports.Audit();
                // This report returns a DataSet rather than a single table, so callers may receive
                // several result tables.
                oDS = oChanges.getAuditTransaction(vVBTroubleShootObj, vAuditStartDate, vAuditEndDate, vOperator, vAccountFilter, vIgnoreAcctOpnName, vAcctorOperator, vExchangeFilter, vBookTypeFilter, vSettlementFilter, vOperation);
                gcErrormessage = vVBTroubleShootObj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(vVBTroubleShootObj);
            }            
            return oDS;
        }
    }
}
