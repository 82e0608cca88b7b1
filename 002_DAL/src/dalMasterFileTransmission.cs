/*
 * Runs the master file transmission stored procedure inside an Oracle transaction and reads back
 * the transmission status rows. The constructor binds a database handle and an ldclasslibrary
 * instance to the current user. GetMasterFileTransmissionUpdate then opens its own Oracle
 * connection, calls the procedure, fills the status table with the query from
 * GetMasterFileTransmissionResult and commits. It also leaves an export adapter on the
 * ldclasslibrary instance. Progress and errors go to a text log, and a failure comes back as a
 * returned message rather than an exception.
 */
using System;

using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;


using Model;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class dalMasterFileTransmission
    {
        
        private Database mDBdatabase;

        private modUser CurrUserobj;

        /// <summary>
        /// This instance is set up with the connection in the constructor. The update method
        /// replaces its moDataadapter, which ends up holding the export query adapter on both the
        /// success and failure paths.
        /// </summary>
        ldclasslibrary objLDClassLibrary = null;
             
        public dalMasterFileTransmission(modUser vCurrUserObj)
        {
            objLDClassLibrary = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            mDBdatabase = DBHelper.GetDatabase(CurrUserObj);
            string strReturn = DBConnection.Initconnection(CurrUserObj, objLDClassLibrary, "");
        }

        private modUser CurrUserObj
        {
            get { return CurrUserobj; }
            set { CurrUserobj = value; }
        }

        public String GetMasterFileTransmissionResult()
        {
            // Each fragment starts with spaces so the joined pieces stay separate SQL tokens; the
            // rows come back ordered by transmit id.
            string result = string.Empty;
            result = "";
            result = result + "  SELECT NETTRF.IC_RDM_MONEYTRANSMIN.IN_TRANSMITID," ;
            result = result + "         NETTRF.IC_RDM_MONEYTRANSMIN.IN_SERIALNO,";
            result = result + "         NETTRF.IC_RDM_MONEYTRANSMIN.IN_APPLICANTNO,";
            result = result + "         NETTRF.IC_RDM_MONEYTRANSMIN.IC_PANNO,";
            result = result + "         TO_DATE (NETTRF.IC_RDM_MONEYTRANSMIN.ID_BALDATE) AS ID_BALDATE,";
            result = result + "         NETTRF.IC_RDM_MONEYTRANSMIN.IC_REMARK";
            result = result + "    FROM NETTRF.IC_RDM_MONEYTRANSMIN";
            result = result + " ORDER BY in_transmitid"; 

            return result;
        }


        /// <summary>
        /// The status table is created before any database work, so the out value is never null,
        /// even when the connection cannot be opened.
        /// </summary>
        public String GetMasterFileTransmissionUpdate(MasterFileTransmissionPara vMasterFileTransmissionPara, out DataTable tbltempJourImportStatus)
        {
            string sErrorMsg = LDLinkValueClass.ProcedureRunSuccessfully;
            string UserCode = "PORTFOLIOPOSITION";
            int ChoiceNo = 1481;
            dalLDClassLibrary dalobject = new dalLDClassLibrary(CurrUserObj);
            // Records the run in option history, with choice number 1481, before any transmission
            // work starts.
            dalobject.OptionHistory(UserCode, sErrorMsg, ChoiceNo,LDLinkValueClass.ICModuleCode, "", "", 0, true);

            tbltempJourImportStatus = new DataTable();
            DbCommand dCommand = null;
            OracleConnection conn = null;
            bllBase.FileWrite("100-CountGlobal.txt", "Processing Date:" + System.DateTime.Now.ToString());
            string strQryExport = LDLinkValueClass.DALPORTFOLIOTRANSFER_QRYEXPORTTOCSVOFTRANSACTION;
            try
            {

                string strOradb = String.Empty;
                strOradb = String.Empty;

                strOradb = DBHelper.GetMyconn(CurrUserObj);
                conn = new OracleConnection(strOradb);
                conn.Open();

                OracleTransaction oraTx = null;

                // The procedure call and the status query both run on this one connection, and
                // Commit happens only after both succeed.
                oraTx = conn.BeginTransaction();

                OracleCommand cmd = conn.CreateCommand();
                cmd.CommandText = LDLinkValueClass.DALMASTERFILETRANSMISSION_SPMASTERFILETRANSMIT;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = oraTx;      // Assign Oracle Transaction

                #region 1. InParameter

                //declare input parameter for the procedure
                OracleParameter inp_firmNumber = new OracleParameter("ICFIRMNUMBER", OracleDbType.Char, 10);
                // ODP.NET binds parameters by position unless BindByName is set, so these three
                // must be added in the order the procedure declares them; the Char sizes are 10, 9
                // and 1.
                inp_firmNumber.Value = vMasterFileTransmissionPara.icfirmnumber;
                cmd.Parameters.Add(inp_firmNumber);


                OracleParameter inpFinancialyear = new OracleParameter("ICFINANCIALYEAR",OracleDbType.Char,9);
                inpFinancialyear.Value = vMasterFileTransmissionPara.icfinancialyear;
                cmd.Parameters.Add(inpFinancialyear);

                OracleParameter inpcheckTrasmission = new OracleParameter("icchecktransmission", OracleDbType.Char, 1);
                inpcheckTrasmission.Value = vMasterFileTransmissionPara.icchecktransmission;

                cmd.Parameters.Add(inpcheckTrasmission);


                #endregion




                int i = cmd.ExecuteNonQuery();
                bllBase.FileWrite("100-CountGlobal.txt", "DB End Date:" + System.DateTime.Now.ToString());

                string strTempJourImport = GetMasterFileTransmissionResult();

                OracleDataAdapter dbDataAdapter = new OracleDataAdapter(strTempJourImport, conn);

                objLDClassLibrary.moDataadapter = dbDataAdapter;

                // Fill runs before Commit on the same connection, so the query reads in the
                // session that holds the procedure's still uncommitted changes.
                int j = dbDataAdapter.Fill( tbltempJourImportStatus);

                oraTx.Commit();

                // The log line carries the row count when status rows exist and a plain end time
                // otherwise.
                if (tbltempJourImportStatus != null && tbltempJourImportStatus.Rows.Count > 0)
                {
                    bllBase.FileWrite("100-CountGlobal.txt", "IC_JOURIMPORT :" + tbltempJourImportStatus.Rows.Count + " -- " + System.DateTime.Now.ToString());
                }
                else
                {
                    bllBase.FileWrite("100-CountGlobal.txt", "End Date:" + System.DateTime.Now.ToString());
                }
                string strQryExportToCSVOfTransaction = strQryExport;

                // Replaces the status adapter with one for the export query, and this adapter
                // stays on objLDClassLibrary after the method returns.
                objLDClassLibrary.moDataadapter = new OracleDataAdapter(strQryExportToCSVOfTransaction, conn);
            }
            catch (Exception loException)
            {
                
                // On failure the status rows are still read, where the connection is open, and the
                // export adapter still prepared.
                // The message is returned, not thrown.
                bllBase.FileWrite("100-CountGlobal.txt", "Error Date:" + loException.Message + " -- " + System.DateTime.Now.ToString());
                string strTempJourImport = GetMasterFileTransmissionResult();

                OracleDataAdapter dbDataAdapter = new OracleDataAdapter(strTempJourImport, conn);

                objLDClassLibrary.moDataadapter = dbDataAdapter;

                // Filling is skipped when the failure came before the connection opened, which
                // leaves the out table empty.
                if (conn != null && conn.State == ConnectionState.Open)
                {
                    dbDataAdapter.Fill(tbltempJourImportStatus);
                }

                string strQryExportToCSVOfTransaction = strQryExport;

                objLDClassLibrary.moDataadapter = new OracleDataAdapter(strQryExportToCSVOfTransaction, conn);
                return loException.Message;
            }
            finally
            {
                if (dCommand != null) dCommand.Dispose();
            }

            return LDLinkValueClass.ProcedureRunSuccessfully;
        }

    }

}
