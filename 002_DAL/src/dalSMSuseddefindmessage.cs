/*
 * Message templates in FMESSAGE: this class builds SQL for the current firm's SMS or e-mail
 * templates, uploads a file through the FTP helper, runs LD_PROC_SMSUSEDMAST and updates service
 * and group tax flags per report name. The constructor sets the user first, then gets an
 * Enterprise Library Database and opens an Oracle connection into gcLib. The procedure call uses
 * the Database, while updateChargesLookup uses gcLib.gcConn directly and passes gcLib to
 * DBConnection.Kill when done. Successful operations log an OptionHistory entry keyed by user
 * code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Microsoft.VisualBasic.FileIO;
using Microsoft.VisualBasic;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class dalSMSuseddefindmessage : DalDispose
    {
        /// <summary>
        /// The Database fetched in the constructor is fetched again by ExProcSMSusedMast before
        /// each call.
        /// </summary>
        Database vDb;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        modUser mUser;
        string mErrorStr;
        /// <summary>
        /// Holds the Oracle connection and the upload error message; UploadDataServer and
        /// updateChargesLookup share it.
        /// </summary>
        Ldcommon.ldclasslibrary gcLib = null;

        /// <summary>
        /// Constructor to Initiatize the database connection
        /// </summary>
        public dalSMSuseddefindmessage(modUser vCurrUserObj)
        {
            // Set before GetDatabase and Initconnection, which both read CurrUserObj.
            this.CurrUserObj = vCurrUserObj;
            gcLib = new Ldcommon.ldclasslibrary();
            vDb = DBHelper.GetDatabase(CurrUserObj);
            string tcErrormsg = DBConnection.Initconnection(CurrUserObj, gcLib, "");
        }
        #region Properties
        modUser CurrUserObj
        {
            get { return mUser; }
            set { mUser = value; }
        }
        /// <summary>
        /// "TXT" and "EMAIL" give the same column list and differ only in the CMODULETYPE filter
        /// and the logged text. Any other value returns an empty string without logging, and a null
        /// argument throws.
        /// </summary>
        public string getSMSuseddefinedmegqury(string Optiontyp)
        {
            string vresult = string.Empty;
            if (Optiontyp.Equals("TXT"))
            {
                vresult = "SELECT A.CFIRMNUMBER ICFIRMNUMBER,A.CREPORTNAME,A.CMESSAGEID,A.CTITLE,A.CSERVERNAME,A.LD_CLIENTGROUP,A.CMESSAGENUMBER,A.CMESSAGE,A.CEMAIL,A.CEMAILFILE,A.CDIRECTORYNAME,A.CHEADERDEFINITION,A.NSERVICERATE,A.NSERVICETAXAPPLY,A.NGROUPTAXAPPLY FROM FMESSAGE A";
                vresult = vresult + " WHERE A.CMODULETYPE = 'TXT'";
                // The firm number is placed inside quotes in the SQL text, e.g. FirmNo 01 yields
                // AND A.CFIRMNUMBER='01'.
                vresult = vresult + " AND A.CFIRMNUMBER='" + CurrUserObj.FirmNo + "'";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UserCode, "WHERE CLAUSE FOR Sms Favourite Requested", 1551, "", "", "", 0, true, 1);
            }
            else if (Optiontyp.Equals("EMAIL"))
            {
                vresult = "SELECT A.CFIRMNUMBER ICFIRMNUMBER,A.CREPORTNAME,A.CMESSAGEID,A.CTITLE,A.CSERVERNAME,A.LD_CLIENTGROUP,A.CMESSAGENUMBER,A.CMESSAGE,A.CEMAIL,A.CEMAILFILE,A.CDIRECTORYNAME,A.CHEADERDEFINITION,A.NSERVICERATE,A.NSERVICETAXAPPLY,A.NGROUPTAXAPPLY FROM FMESSAGE A";
                vresult = vresult + " WHERE A.CMODULETYPE = 'EMAIL'";
                vresult = vresult + " AND A.CFIRMNUMBER='" + CurrUserObj.FirmNo + "'";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UserCode, "WHERE CLAUSE FOR Email Favourite Requested", 2474, "", "", "", 0, true, 1);
            }
            return vresult;
        }

        public void UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {
                // The helper signals failure through gcLib.gcErrormessage rather than by throwing;
                // a flagged message is rethrown and then wrapped again, keeping only its text.
                ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, gcLib);

                var tcErrormsg = gcLib.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormsg))
                    throw new Exception(tcErrormsg);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns "SUCCESS" on success or the exception message, so callers must compare the
        /// result with "SUCCESS".
        /// </summary>
        public string ExProcSMSusedMast(SMSuseddefinedmesParam vGetProcsSMSusedParam)
        {
            string vresult = null;
            vDb = DBHelper.GetDatabase(CurrUserObj);
            DbCommand vDbcmd = null;
            try
            {
                vDbcmd = vDb.GetStoredProcCommand("LD_PROC_SMSUSEDMAST");
                vDb.AddInParameter(vDbcmd, "PFIRMNUMBER", DbType.String, vGetProcsSMSusedParam.icfirmnumber);
                vDb.AddInParameter(vDbcmd, "PFILEDIRECTORY", DbType.String, vGetProcsSMSusedParam.icFileDirectory);
                vDb.AddInParameter(vDbcmd, "PSMSUSEDFILE", DbType.String, vGetProcsSMSusedParam.icsmsusedfile);

                // The row count is not used; success means only that no exception was raised.
                int imnoofrecords = vDb.ExecuteNonQuery(vDbcmd);
                vresult = "SUCCESS";
                // If logging throws, the catch replaces "SUCCESS" with that error even though the
                // procedure has already run.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UserCode, "Exec Proc ProcSMSUsedMast Requested", 1551, "LD_CLIENTGROUP", "", "", 0, true, 1);
            }
            catch (Exception ex)
            {
                vresult = ex.Message;

            }
            finally
            {
                if (vDbcmd != null)
                {
                    vDbcmd.Dispose();
                }
            }
            return vresult;
        }


        /// <summary>
        /// The initial "FAILED" is replaced on both the success and the error path, so the result
        /// is either "SUCCESS" or an exception message.
        /// </summary>
        public string updateChargesLookup(List<SMSuseddefinedmessageSC> _Charge)
        {
            string vresult = "FAILED";
            string vSelectQry = string.Empty;
            OracleTransaction vTrans = null;

            // These calls sit outside the try, so their failures reach the caller without rollback
            // or Kill.
            vTrans = gcLib.gcConn.BeginTransaction();
            OracleCommand oraCommand = gcLib.gcConn.CreateCommand();
            oraCommand.CommandType = CommandType.Text;
            oraCommand.Transaction = vTrans;
            oraCommand.BindByName = true;

            try
            {
                // Parallel arrays in list order: element i of each array belongs to the same
                // charge.
                string[] pReportName = _Charge.Select(vdm => vdm.CREPORTNAME).ToArray();
                int[] pTaxApply = _Charge.Select(vdm => vdm.NSERVICETAXAPPLY).ToArray();
                int[] pGroupYN = _Charge.Select(vdm => vdm.NGROUPTAXAPPLY).ToArray();

                vSelectQry = "UPDATE FMESSAGE ";
                vSelectQry = vSelectQry + "SET NSERVICETAXAPPLY = :NSERVICETAXAPPLY, ";
                vSelectQry = vSelectQry + " NGROUPTAXAPPLY = :NGROUPTAXAPPLY ";
                // Each array element updates the rows whose CREPORTNAME equals that element, e.g.
                // names [R1,R2], service [1,0] and group [0,1] set R1 to 1/0 and R2 to 0/1.
                vSelectQry = vSelectQry + " WHERE CREPORTNAME = :CREPORTNAME ";
                oraCommand.CommandText = vSelectQry;
                oraCommand.CommandType = CommandType.Text;
                oraCommand.BindByName = true;

                // The statement runs once per element in a single call; an empty list gives a
                // count of 0.
                oraCommand.ArrayBindCount = Convert.ToInt32(pReportName.Length);
                // The report name is bound as a 5-character CHAR and the two flags as Int32.
                OracleParameter pREPORTNAME = new OracleParameter("CREPORTNAME", OracleDbType.Char, 5, ParameterDirection.Input);
                OracleParameter pNSERVICETAXAPPLY = new OracleParameter("NSERVICETAXAPPLY", OracleDbType.Int32, 1, ParameterDirection.Input);
                OracleParameter pNGROUPTAXAPPLY = new OracleParameter("NGROUPTAXAPPLY", OracleDbType.Int32, 1, ParameterDirection.Input);

                pREPORTNAME.Value = pReportName;
                pNSERVICETAXAPPLY.Value = pTaxApply;
                pNGROUPTAXAPPLY.Value = pGroupYN;

                // With BindByName, parameters match placeholders by name, so their order in the
                // collection does not matter.
                oraCommand.Parameters.Add(pREPORTNAME);
                OracleParameter pSERVICETAXAPPLY = oraCommand.Parameters.Add(pNSERVICETAXAPPLY);
                OracleParameter pSTAXONBROKER = oraCommand.Parameters.Add(pNGROUPTAXAPPLY);

                int imnoofrecords = oraCommand.ExecuteNonQuery();
                // All element updates commit together, and an exception from ExecuteNonQuery rolls
                // all of them back.
                vTrans.Commit();
                pReportName = null;
                pTaxApply = null;
                pGroupYN = null;
                oraCommand.Parameters.Clear();
                oraCommand.Dispose();
                oraCommand = null;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UserCode, "Message Master charges Selected", 2474, "updateChargesLookup", "", "", 0, true, 1);
                vresult = "SUCCESS";
            }
            catch (Exception ex)
            {
                vTrans.Rollback();
                oraCommand.Dispose();
                oraCommand = null;
                vresult = ex.Message;
            }
            finally
            {
                // Hands gcLib to DBConnection.Kill on both the success and the error path.
                DBConnection.Kill(gcLib);
            }
            return vresult;
        }
        #endregion
    }
}
