/*
 * SMS usage charges: this class builds SQL text for a charge lookup, uploads a file to a server,
 * runs the SP_CAL_SMSUSED stored procedure and updates tax flags on SMSUSEDNEW rows. The
 * constructor gets an Enterprise Library Database and opens an Oracle connection held in
 * gobj_DBHelper. The stored-procedure call goes through the Database, while updateChargesLookup
 * uses the helper's connection directly and passes the helper to DBConnection.Kill when done.
 * ExProcSMSusedMast and updateChargesLookup return error text as a string, whereas
 * UploadDataServer throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.VisualBasic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Model;
using Oracle.ManagedDataAccess.Client;

using Ildms;

using OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType;
using OracleParameter = Oracle.ManagedDataAccess.Client.OracleParameter;

namespace DAL
{
    public class dalSMSuseddefindmessage
    {
        /// <summary>
        /// Database for the current user; ExProcSMSusedMast fetches it again before each use.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        String lsSQL;
        Model.modUser currUserObj;
        /// <summary>
        /// Holds the Oracle connection opened in the constructor and the error message set by the
        /// upload helper; UploadDataServer and updateChargesLookup both use it.
        /// </summary>
        private Ldcommon.ldclasslibrary gobj_DBHelper = null;
        public dalSMSuseddefindmessage(Model.modUser vCurrUserObj)
        {
            // The user must be set first, because GetDatabase and Initconnection both read
            // CurrUserObj.
            CurrUserObj = vCurrUserObj;
            gobj_DBHelper = new Ldcommon.ldclasslibrary();
            db = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, gobj_DBHelper, "");
        }
        private modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        #region  'Unit Used'
        /// <summary>
        /// Option "1" gives the SMS80 service list and option "2" gives charge details. Any other
        /// value returns String.Empty and logs nothing, and a null argument throws
        /// NullReferenceException.
        /// </summary>
        public String getSMSuseddefinedmegqury(String Optiontyp)
        {
            String cSQL = String.Empty;

            if (Optiontyp.Equals("1"))
            {
                #region  'SMS80'
                // The display column joins code and name, e.g. code S1 and name Alerts give 'S1  -
                // Alerts'; NVL turns a null invoice type into 'N'.
                cSQL = "SELECT LCCODE,LCCODE||'  -  '||LCSERVNAME LCSERVNAME,LAMOUNT,LTAX,LTOTAMT,NVL(LCINVTYP,'N') LCINVTYP,LNSERVICEAPPLY LNAPPLY " +
                       "FROM SMS80 ";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("100041", "SMS80", 1551, "SELECT", "", "", 0, true);

                #endregion
            }
            else
                if (Optiontyp.Equals("2"))
            {
                // The inner select keeps only detail rows whose firm number and date match an
                // approved header (LAPPROVED=1); a missing service-apply value becomes 0.
                cSQL = "SELECT LCCODE,LCCODE||'  -  '||LDTLDESC LCSERVNAME,LDTLRATE LAMOUNT,LDTLTAX LTAX,LDTLTOTAMT LTOTAMT,NVL(LCINVTYP,'N') LCINVTYP,NVL(LNSERVICEAPPLY,0) LNAPPLY  " +
                     "FROM (SELECT DLDTL.* FROM DLDTL,ACHD WHERE DLDTL.CFRMNO=ACHD.CFRMNO AND DLDTL.LDATE=ACHD.LDATE AND ACHD.LAPPROVED=1) " +
                     "ORDER BY LENTDATE ";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("100041", "DLDTL", 2474, "SELECT", "", "", 0, true);
            }
            return cSQL;

        }
        #endregion

        #region  '2017-May-09'
        public void UploadDataServer(String tcOutputlocation, String tcSourcefile, String tcFilename)
        {
            try
            {
                // The upload helper reports failure through gobj_DBHelper.gcErrormessage rather
                // than by throwing, so that message is checked and rethrown here.
                ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, gobj_DBHelper);
                string lcError = gobj_DBHelper.gcErrormessage;
                if (ErrorHelper.HasError(lcError))
                    throw new Exception(lcError);
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message text, not the original exception type or stack
                // trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Passes firm number, export directory and SMS-used file name as strings. Returns "OK" on
        /// success or the exception message, so callers must compare the result with "OK".
        /// </summary>
        public String ExProcSMSusedMast(SMSuseddefinedmesParam vGetProcsSMSusedParam)
        {
            String lcRetVal = null;
            db = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dCmd = null;
            try
            {
                dCmd = db.GetStoredProcCommand("SP_CAL_SMSUSED");
                db.AddInParameter(dCmd, "PNFIRMNO", DbType.String, vGetProcsSMSusedParam.icfirmnumber);
                db.AddInParameter(dCmd, "PCEXPORTFILE", DbType.String, vGetProcsSMSusedParam.icFileDirectory);
                db.AddInParameter(dCmd, "PCMSSUSEDFILE", DbType.String, vGetProcsSMSusedParam.icsmsusedfile);
                db.ExecuteNonQuery(dCmd);
                lcRetVal = "OK";


                // If logging throws, the catch replaces "OK" with that error even though the
                // procedure has already run.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("100041", "SP_CAL_SMSUSED", 1551, "Execute", "", "", 0, true);


            }
            catch (Exception ex)
            {
                lcRetVal = ex.Message;
            }
            finally
            {
                if (dCmd != null)
                {
                    dCmd.Dispose();
                }

            }
            return lcRetVal;
        }

        /// <summary>
        /// Sets the service and group tax flags of each listed SMS charge in one transaction and returns
        /// ErrorHelper.ER_SVSUCCESS, or the exception text on failure instead of throwing.
        /// </summary>
        public String updateChargesLookup(List<SMSuseddefinedmessageSC> _Charge)
        {
            String lcRetVal = ErrorHelper.ER_SUCESS;
            string _strSQL = string.Empty;

            Oracle.ManagedDataAccess.Client.OracleTransaction dbTrans = null;
            // The transaction and command are created outside the try, so a failure here goes
            // straight to the caller and the finally block does not run.
            dbTrans = gobj_DBHelper.gcConn.BeginTransaction();

            OracleCommand ldbTransCmd = gobj_DBHelper.gcConn.CreateCommand();
            ldbTransCmd.CommandType = CommandType.Text;
            ldbTransCmd.Transaction = dbTrans;
            ldbTransCmd.BindByName = true;
            try
            {

                // Three parallel arrays in list order: element i of each array belongs to the same
                // charge and the same execution.
                var paramCREPORTNAME = _Charge.Select(x => x.CREPORTNAME).ToArray();
                var paramNSERVICETAXAPPLY = _Charge.Select(x => x.NSERVICETAXAPPLY).ToArray();
                var paramNGROUPTAXAPPLY = _Charge.Select(x => x.NGROUPTAXAPPLY).ToArray();
                _strSQL = "UPDATE SMSUSEDNEW ";
                _strSQL += " SET NSERVICETAXAPPLY = :Param2 ";
                _strSQL += ",NGROUPTAXAPPLY = :Param3 ";
                _strSQL += "WHERE lccode like 'SMS%' ";
                _strSQL += "AND  CREPORTNAME in(:Param1) ";

                ldbTransCmd.CommandText = _strSQL;
                ldbTransCmd.CommandType = CommandType.Text;
                ldbTransCmd.BindByName = true;
                // Array binding runs the statement once per element in a single call, e.g. 3
                // charges give 3 executions.
                ldbTransCmd.ArrayBindCount = Convert.ToInt32(paramCREPORTNAME.Count());
                // The report name is bound as a 5-character CHAR and the two flags as Int32.
                OracleParameter param1 = new OracleParameter("Param1", OracleDbType.Char, 5, System.Data.ParameterDirection.Input);
                OracleParameter param2 = new OracleParameter("Param2", OracleDbType.Int32, 1, System.Data.ParameterDirection.Input);
                OracleParameter param3 = new OracleParameter("Param3", OracleDbType.Int32, 1, System.Data.ParameterDirection.Input);

                param1.Value = paramCREPORTNAME;
                param2.Value = paramNSERVICETAXAPPLY;
                param3.Value = paramNGROUPTAXAPPLY;

                OracleParameter param1Add = ldbTransCmd.Parameters.Add(param1);
                OracleParameter param2Add = ldbTransCmd.Parameters.Add(param2);
                OracleParameter param3Add = ldbTransCmd.Parameters.Add(param3);

                int affectedRows = ldbTransCmd.ExecuteNonQuery();

                // Every element's update commits together, and an exception from ExecuteNonQuery
                // reaches the catch, which rolls all of them back.
                dbTrans.Commit();
                paramCREPORTNAME = null;
                paramNSERVICETAXAPPLY = null;
                paramNGROUPTAXAPPLY = null;
                ldbTransCmd.Parameters.Clear();
                ldbTransCmd.Dispose();
                ldbTransCmd = null;

                new dalLDClassLibrary(CurrUserObj).OptionHistory("100041", "SMS80", 2474, "INSERT", "", "", 0, true);

                lcRetVal = ErrorHelper.ER_SVSUCCESS;
            }
            catch (Exception ex)
            {
                // Returns the exception message instead of throwing.
                dbTrans.Rollback();
                ldbTransCmd.Dispose();
                ldbTransCmd = null;
                lcRetVal = ex.Message;
            }
            finally
            {
                // Hands the shared helper to DBConnection.Kill on both the success and the error
                // path.
                DBConnection.Kill(gobj_DBHelper);
            }
            return lcRetVal;
        }
        #endregion
    }
}
