namespace DAL
{
    using System.Data.Common;
    using System;
    using System.Data;
    using System.Reflection;
    using System.Text;
    using Ldcommon;
    using Model;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Oracle.ManagedDataAccess.Client;
    using global::Pritalixbank;
    using DAL = global::DAL;

    public partial class dalExportToPMS : DAL.DalDispose
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Model.modUser CurrUserObj_PrivateMemberVariable = null;
        private Database mobjDatabase = null;
        private ldclasslibrary objLDCM = null;
        public dalExportToPMS(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objLDCM = new ldclasslibrary();
            mobjDatabase = DBHelper.GetDatabase(CurrUserObj);
            string lcErrorMsg = DBConnection.Initconnection(CurrUserObj, objLDCM, "");
        }
        public Model.modUser CurrUserObj
        {
            get
            {
                return CurrUserObj_PrivateMemberVariable;
            }
            set
            {
                CurrUserObj_PrivateMemberVariable = value;
            }
        }
        public DataTable GetBorrowedFund(DateTime tdTranDate)
        {
            DataSet lodDataset = new DataSet();
            DbCommand lodbcommand = null;
            string lcSQLStr = string.Empty;
            try
            {
                int pcOptId = 2784;
                string pcOptName = "Borrowed Fund Details";
                dalLDClassLibrary lodalambit = new dalLDClassLibrary(CurrUserObj);
                lodalambit.OptionHistory("SELECT", pcOptName, pcOptId, "Form Start", "", "", 0, true, 1);
                lcSQLStr = "SELECT VALUE1 FROM AMBIT_PROP WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                // The table read depends on the date: a trade date before GETUSERDATE reads the
                // BORROWEDFUND_BACKUP row, any other date reads BORROWEDFUND. UpdateBorrowedFund
                // uses the same CASE, so a read and an update for one date touch the same row.
                lcSQLStr += " AND APT_ID = 'APT_TRAN'  AND APT_NAME = CASE WHEN to_date('" + tdTranDate.ToString("dd/MM/yyyy") + "', 'dd/mm/yyyy') < GETUSERDATE THEN 'BORROWEDFUND_BACKUP' ELSE 'BORROWEDFUND' END ";
                lodbcommand = mobjDatabase.GetSqlStringCommand(lcSQLStr);
                // The cursor is added even though this is plain SQL text, which keeps the same
                // call pattern used by the other reads.
                DBHelper.AddCursor(ref lodbcommand, gcFinYear);
                lodDataset = mobjDatabase.ExecuteDataSet(lodbcommand);
            }
            finally
            {
                if (lodbcommand != null) { lodbcommand.Dispose(); }
            }
            // Tables[0] is present whenever the query ran; if it fails, the exception leaves the
            // method before this line.
            return lodDataset.Tables[0];
        }
        public DataSet SelectInvestorGroup()
        {
            DataSet lodDataset = new DataSet();
            DbCommand lodbcommand = null;
            StringBuilder lsbSelect = new StringBuilder();
            try
            {
                // The UNION adds an empty row for a blank choice; UNION also removes duplicate
                // groups and sorts the result.
                lsbSelect.Append(" Select '' InvestorGroup , '' as Descp  From Dual UNION ");
                lsbSelect.Append(" SELECT IG.INVESTMENTGROUP InvestorGroup , IG.IGDESC Descp FROM INVGROUP_PARA IG WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "'");
                lodbcommand = mobjDatabase.GetSqlStringCommand(lsbSelect.ToString());
                DBHelper.AddCursor(ref lodbcommand, gcFinYear);
                lodDataset = mobjDatabase.ExecuteDataSet(lodbcommand);
            }
            finally
            {
                if (lodbcommand != null) { lodbcommand.Dispose(); }
            }
            return lodDataset;
        }
        public string UpExportToPMS(string InvestorGroup, string Exchange, string Segment, string FromDate, string ToDate, out string ocResult, out string ocFilename)
        {
            string lcErrorR = null;
            ocResult = ocFilename = string.Empty;
            DbCommand lodbcommand = null;
            try
            {
                int pcOptId = 2181;
                string pcOptName = "Export To PMS";
                dalLDClassLibrary lodalambit = new dalLDClassLibrary(CurrUserObj);
                lodalambit.OptionHistory("SELECT", pcOptName, pcOptId, "Form Start", "", "", 0, true, 1);
                string pcProcName = string.Empty;
                // Segment picks the procedure: EQU and DER have their own, and any other value,
                // including null or empty, falls through to the series export.
                if (Segment == "EQU") pcProcName = "UsEqCmPmsExport";
                else if (Segment == "DER") pcProcName = "UsDerPmsExport";
                else pcProcName = "USERIES_PMS_EXPORT";
                lodbcommand = mobjDatabase.GetStoredProcCommand(pcProcName);
                mobjDatabase.AddInParameter(lodbcommand, "PFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                mobjDatabase.AddInParameter(lodbcommand, "PACNAME", DbType.String, InvestorGroup);
                mobjDatabase.AddInParameter(lodbcommand, "PEXCHCODE", DbType.String, Exchange);
                mobjDatabase.AddInParameter(lodbcommand, "PSEGMENT", DbType.String, Segment);
                // The DER procedure takes no date range, so the date parameters are added only for
                // the other segments; adding them for DER would send parameters the procedure is
                // not given.
                if (Segment != "DER")
                {
                    mobjDatabase.AddInParameter(lodbcommand, "PEXPFROMDATE", DbType.String, FromDate);
                    mobjDatabase.AddInParameter(lodbcommand, "PEXPTODATE", DbType.String, ToDate);
                }
                mobjDatabase.AddOutParameter(lodbcommand, "pRESULTSET", DbType.String, 500);
                mobjDatabase.AddOutParameter(lodbcommand, "PFILENAME", DbType.String, 500);
                // The returned row count is not used; the outcome comes back only through
                // pRESULTSET and PFILENAME.
                int lnExcTime = mobjDatabase.ExecuteNonQuery(lodbcommand);
                ocResult = Convert.ToString(mobjDatabase.GetParameterValue(lodbcommand, "pRESULTSET"));
                ocFilename = Convert.ToString(mobjDatabase.GetParameterValue(lodbcommand, "PFILENAME"));
                objLDCM.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, " Total Procedure Execution time (sec) ", ocResult, "", ocFilename, "");
            }
            catch (Exception err)
            {
                // Errors are returned as the message text rather than thrown; null means the call
                // succeeded, and the out values stay empty on failure.
                lcErrorR = err.Message;
            }
            finally
            {
                if (lodbcommand != null) { lodbcommand.Dispose(); }
            }
            return lcErrorR;
        }
        public string UpExportFinacle(string Exchange, string TranDate, string ExpTranDate, string tcIgnoreOwnClient, string tcIgnoreExpiry, out string ocResult, out string ocFilename1, out string ocFilename2)
        {
            string lcErrorR = null;
            ocResult = ocFilename1 = ocFilename2 = string.Empty;
            DbCommand lodbcommand = null;
            try
            {
                dalLDClassLibrary lodalambit = new dalLDClassLibrary(CurrUserObj);
                lodalambit.OptionHistory("SELECT", "Export To Bank-Finacle", 2649, "Form Start", "", "", 0, true, 1);
                string pcProcName = "FinacleFundExport_NSE_BSE_V2";
                lodbcommand = mobjDatabase.GetStoredProcCommand(pcProcName);
                mobjDatabase.AddInParameter(lodbcommand, "PFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                mobjDatabase.AddInParameter(lodbcommand, "PFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                mobjDatabase.AddInParameter(lodbcommand, "PEXCHCODE", DbType.String, Exchange);
                mobjDatabase.AddInParameter(lodbcommand, "PTRANDATE", DbType.String, TranDate);
                // Parameters are added out of signature order, with the outputs before the last
                // three inputs; if the command binds by position rather than by name, this order
                // has to match the procedure.
                mobjDatabase.AddOutParameter(lodbcommand, "PRESULT", DbType.String, 500);
                mobjDatabase.AddOutParameter(lodbcommand, "POUTFILENAME1", DbType.String, 500);
                mobjDatabase.AddOutParameter(lodbcommand, "POUTFILENAME2", DbType.String, 500);
                mobjDatabase.AddInParameter(lodbcommand, "IGNOREOWNCLIENT", DbType.String, tcIgnoreOwnClient);
                mobjDatabase.AddInParameter(lodbcommand, "EXPTRANSDATE", DbType.String, ExpTranDate);
                mobjDatabase.AddInParameter(lodbcommand, "IGNOREEXCHANGE", DbType.String, tcIgnoreExpiry);
                objLDCM.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, "", "Execute:" + pcProcName + ":Run For:" + Exchange + ":" + TranDate, objLDCM.gcFirmnumber, "", "");
                // The procedure writes up to two file names; either can come back empty, so
                // callers should check each one.
                int i = mobjDatabase.ExecuteNonQuery(lodbcommand);
                ocResult = Convert.ToString(mobjDatabase.GetParameterValue(lodbcommand, "PRESULT"));
                ocFilename1 = Convert.ToString(mobjDatabase.GetParameterValue(lodbcommand, "POUTFILENAME1"));
                ocFilename2 = Convert.ToString(mobjDatabase.GetParameterValue(lodbcommand, "POUTFILENAME2"));
                objLDCM.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, " Total Procedure Execution time (sec) ", ocResult, "", ocFilename1, "");
            }
            catch (Exception err)
            {
                lcErrorR = err.Message;
            }
            finally
            {
                if (lodbcommand != null) { lodbcommand.Dispose(); }
            }
            return lcErrorR;
        }
        public DataSet UpGetFinacle(string Exchange, string TranDate, string ExpTranDate, string tcIgnoreOwnClient, string tcIgnoreExpiry, out string ocResult)
        {
            ocResult = string.Empty;
            string lcErrorR = string.Empty;
            DbCommand lodbcommand = null;
            try
            {
                dalLDClassLibrary lodalambit = new dalLDClassLibrary(CurrUserObj);
                lodalambit.OptionHistory("SELECT", "DAL_GetFinacle", 2649, "Form Start", "", "", 0, true, 1);
                DataSet lodDataSet = new DataSet();
                string pcProcName = "FinacleFundExport_NSE_BSE_V3";
                lodbcommand = mobjDatabase.GetStoredProcCommand(pcProcName);
                mobjDatabase.AddInParameter(lodbcommand, "PFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                mobjDatabase.AddInParameter(lodbcommand, "PFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                mobjDatabase.AddInParameter(lodbcommand, "PEXCHCODE", DbType.String, Exchange);
                mobjDatabase.AddInParameter(lodbcommand, "PTRANDATE", DbType.String, TranDate);
                // Four result cursors are declared, so the returned DataSet holds their tables in
                // this order: security obligation, cash obligation, other, estimate.
                DBHelper.AddOutCursor(mobjDatabase, lodbcommand, "POUTPUTSECULT");
                DBHelper.AddOutCursor(mobjDatabase, lodbcommand, "POUTPUTCASHULT");
                DBHelper.AddOutCursor(mobjDatabase, lodbcommand, "POUTPUTOTHER");
                DBHelper.AddOutCursor(mobjDatabase, lodbcommand, "POUTPUTESTIMATE");
                mobjDatabase.AddOutParameter(lodbcommand, "PRESULT", DbType.String, 500);
                mobjDatabase.AddInParameter(lodbcommand, "IGNOREOWNCLIENT", DbType.String, tcIgnoreOwnClient);
                mobjDatabase.AddInParameter(lodbcommand, "EXPTRANSDATE", DbType.String, ExpTranDate);
                mobjDatabase.AddInParameter(lodbcommand, "IGNOREEXCHANGE", DbType.String, tcIgnoreExpiry);
                objLDCM.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, "", "Execute:" + pcProcName + ":Run For:" + Exchange + ":" + TranDate, objLDCM.gcFirmnumber, "", "");
                lodDataSet = mobjDatabase.ExecuteDataSet(lodbcommand);
                ocResult = Convert.ToString(mobjDatabase.GetParameterValue(lodbcommand, "PRESULT"));
                // Errors reported through objLDCM.gcErrormessage are raised as exceptions, so a
                // failed run never returns a DataSet.
                lcErrorR = objLDCM.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorR)) { throw new Exception(lcErrorR); }
                return lodDataSet;
            }
            catch (Exception err)
            {
                // Only the message is kept when rethrowing; the original exception type and stack
                // trace are lost.
                throw new Exception(err.Message);
            }
        }
        public DataSet ImportFinacleResponce(string tcDebitfile, string tcCreditfile, string tcRecSeriescode, string tcPayseriescode, string tcExchange)
        {
            DataSet ldsResult = new DataSet();
            PritaLix lodImpdta = new PritaLix();
            try
            {
                ldsResult = lodImpdta.ImportPritalixbankresponse(objLDCM, tcDebitfile, tcCreditfile, tcRecSeriescode, tcPayseriescode, tcExchange);
                string lcErrorMsg = objLDCM.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg)) { throw new Exception(lcErrorMsg); }
                return ldsResult;
            }
            finally
            {
                // The connection is killed and the importer disposed on every path, including when
                // the error message is raised above.
                DBConnection.Kill(objLDCM);
                lodImpdta.Dispose();
                lodImpdta = null;
            }
        }
        public string Filecopy(string tcfilename, string tcJustfilename)
        {
            try
            {
                // The uploaded name is the fixed prefix plus tcJustfilename, while tcfilename is
                // the local source; the empty first argument is passed through as it is.
                ftpservertransfer.WebRequestput.Serverfileupload("", tcfilename, "finacle ledger data_Pritalix_hdft " + tcJustfilename, objLDCM);
                // RecordFound is returned whenever the upload call returns without throwing.
                return ErrorHelper.RecordFound;
            }
            finally
            {
                DBConnection.Kill(objLDCM);
            }
        }
        /// <summary>
        /// With tbInsert true, a row is recorded for tcFilename and RecordSaved is returned; with
        /// false, the file name is looked up and returned if it was already recorded, or an empty
        /// string otherwise.
        /// </summary>
        public string InsertFinrespfilerecord(string tcFilename, bool tbInsert)
        {
            string lcErrMsg = string.Empty, lcResultStr = string.Empty;
            DataTable ldt = new DataTable();
            try
            {
                string lcErrorR;
                if (tbInsert)
                {
                    OracleCommand cmd = objLDCM.gcConn.CreateCommand();
                    OracleTransaction st = null;
                    st = objLDCM.gcConn.BeginTransaction();
                    cmd.Transaction = st;
                    cmd.CommandText = " INSERT INTO finresponse(responsedate,  ";
                    cmd.CommandText += " firmnumber, filename, insertdate , insertuser)  ";
                    cmd.CommandText += " VALUES ( SYSDATE ";
                    cmd.CommandText += " , :pFirmnumber, :pFilename, getlogindate, getloginuser)";
                    cmd.CommandType = CommandType.Text;
                    cmd.BindByName = true;
                    // Array binding with a count of 1 makes each parameter value a one-element
                    // array, which is why the values below are wrapped in string arrays.
                    cmd.ArrayBindCount = 1;
                    cmd.Parameters.Add("pFirmnumber", OracleDbType.Varchar2).Value = new string[] { objLDCM.gcFirmnumber };
                    cmd.Parameters.Add("pFilename", OracleDbType.Varchar2).Value = new string[] { tcFilename };
                    Int32 result = cmd.ExecuteNonQuery();
                    // Commit happens before gcErrormessage is checked, so the row stays saved even
                    // if an error is raised after it.
                    st.Commit();
                    lcResultStr = ErrorHelper.RecordSaved;
                }
                else
                {
                    // The lookup matches on filename alone, not on firm number, so a file recorded
                    // under any firm counts as already processed.
                    lcErrMsg = " Select filename from finresponse";
                    lcErrMsg = lcErrMsg + " WHERE filename = :pFilename" + "  ";
                    OracleCommand lodSelect = new OracleCommand(lcErrMsg, objLDCM.gcConn);
                    lodSelect.BindByName = true;
                    lodSelect.Parameters.Add("pFilename", OracleDbType.Varchar2).Value = tcFilename;
                    objLDCM.moDataadapter = new OracleDataAdapter(lodSelect);
                    Int32 noofrecs = objLDCM.moDataadapter.Fill(ldt);
                    // Only the first matching row is read; duplicate rows for the same file give
                    // the same result.
                    if (ldt.Rows.Count > 0)
                    {
                        lcResultStr = Convert.ToString(ldt.Rows[0]["filename"]);
                    }
                }
                lcErrorR = objLDCM.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorR)) throw new Exception(lcErrorR);
            }
            finally
            {
                DBConnection.Kill(objLDCM);
            }
            return lcResultStr;
        }
        public string UpdateBorrowedFund(double tnBorrowFund, DateTime tdTranDate)
        {
            int pcOptId = 2784;
            string pcOptName = "DAL_UpdateBorrowedFund";
            dalLDClassLibrary lodalambit = new dalLDClassLibrary(CurrUserObj);
            lodalambit.OptionHistory("SELECT", pcOptName, pcOptId, "Form Start", "", "", 0, true, 1);
            OracleCommand cmd = objLDCM.gcConn.CreateCommand();
            OracleTransaction st = null;
            string lcResultStr = string.Empty;
            try
            {
                string lcErrorMsg = string.Empty;
                DataTable ldt = new DataTable();
                st = objLDCM.gcConn.BeginTransaction();
                cmd.Transaction = st;
                cmd.CommandText = " UPDATE AMBIT_PROP";
                // The amount goes into the SQL text through double.ToString(), so it follows the
                // current culture; where the decimal separator is a comma, a value such as 1234.5
                // becomes 1234,5 and the statement no longer parses.
                cmd.CommandText = cmd.CommandText + " SET VALUE1=" + tnBorrowFund.ToString();
                cmd.CommandText += " WHERE apt_id = 'APT_TRAN'";
                cmd.CommandText = cmd.CommandText + "   AND firmnumber = '" + CurrUserObj.FirmNumber + "'";
                // Must stay identical to the CASE in GetBorrowedFund; if the two differ, a value
                // saved for a past date would not be the one read back.
                cmd.CommandText = cmd.CommandText + "   AND APT_NAME = CASE WHEN to_date('" + tdTranDate.ToString("dd/MM/yyyy") + "', 'dd/mm/yyyy') < GETUSERDATE THEN 'BORROWEDFUND_BACKUP' ELSE 'BORROWEDFUND' END ";
                cmd.CommandType = CommandType.Text;
                cmd.BindByName = true;
                cmd.ArrayBindCount = 1;
                // No row matches if the property row for this firm and name is absent; the update
                // then changes nothing and the method still reports RecordSaved.
                Int32 result = cmd.ExecuteNonQuery();
                st.Commit();
                lcResultStr = ErrorHelper.RecordSaved;
                lcErrorMsg = objLDCM.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg)) { throw new Exception(lcErrorMsg); }
                return lcResultStr;
            }
            catch (Exception err)
            {
                // st is assigned only inside the try, so a failure in BeginTransaction leaves it
                // null and this call throws instead of the message below.
                st.Rollback();
                lcResultStr = "Error : DAL_UpdateBorrowedFund : " + err.Message;
                // ORA-00001 is Oracle's unique-constraint error; it is turned into a user-facing
                // message, and every other error is rethrown with its message only.
                if (err.Message.StartsWith("ORA-00001:"))
                {
                    throw new Exception("Record for the same Calendar already exists for the selected Exchange");
                }
                else
                {
                    throw new Exception(err.Message);
                }
            }
            finally
            {
                // The connection is killed on both success and failure, so each call on this
                // object relies on objLDCM's connection being usable again before the next call.
                DBConnection.Kill(objLDCM);
            }
        }
    }
}
