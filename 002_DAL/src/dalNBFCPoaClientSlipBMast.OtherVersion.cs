/*
 * Supports the NBFC POA slip book screen for one user. The constructor stores the user, creates an
 * ldclasslibrary, fetches a Database from DBHelper and passes the library object to
 * DBConnection.Initconnection. getNbfcpoaslipbook runs no query: it assembles a SELECT over
 * NBFCPOASLIPBOOK_BKP joined to Tblclientmaster for the user's firm, logs a view entry, calls
 * DBConnection.Kill in finally and returns the SQL text. ExProcNbfcpoaSlipMast logs the action and
 * runs ProcPoaSlipBook, returning PASS or the exception message.
 */
using System;

namespace DAL
{
    public class dalNBFCPoaClientSlipBMast
    {
        Microsoft.Practices.EnterpriseLibrary.Data.Database gDb; // use this objet for execluting command
        string gcErrormessage;
        Model.modUser mCurrUserObj;
        Ldcommon.ldclasslibrary oObjldclasslibrary = null;
        #region "Constractors"

        public dalNBFCPoaClientSlipBMast(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            oObjldclasslibrary = new Ldcommon.ldclasslibrary();
            gDb = DBHelper.GetDatabase(CurrUserObj);

            string str = DBConnection.Initconnection(CurrUserObj, oObjldclasslibrary);
        }

        private Model.modUser CurrUserObj
        {
            get { return this.mCurrUserObj; }
            set { this.mCurrUserObj = value; }
        }
        #endregion

        #region "Method getNbfcpoaslipbook"
        public string getNbfcpoaslipbook()
        {
            try
            {
                string QString = string.Empty;
                QString = "Select NBFCPOASLIPBOOK.icClientCode,";
                QString += "Tblclientmaster.ClientName1,";
                QString += "NBFCPOASLIPBOOK.icDepository,";
                QString += "NBFCPOASLIPBOOK.inBookNumber,";
                QString += "NBFCPOASLIPBOOK.inSartChqnumber,";
                QString += "NBFCPOASLIPBOOK.inEndChqnumber,";
                QString += "NBFCPOASLIPBOOK.inEntriesAllowed, ";
                QString += "NBFCPOASLIPBOOK.inTotalPages ";
                // The backup table is aliased as NBFCPOASLIPBOOK so the column references above
                // resolve against it; the join on client code below supplies ClientName1.
                QString += "from NBFCPOASLIPBOOK_BKP NBFCPOASLIPBOOK,Tblclientmaster ";
                QString += "Where NBFCPOASLIPBOOK.icFirmNumber =" + this.CurrUserObj.FirmNumber + " ";
                QString += " And NBFCPOASLIPBOOK.icClientCode = Tblclientmaster.ClientCode ";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SYSCONFIG", "View NBFC POASLIPBOOK ", 1438, "E", "", "", 0);
                return QString;
            }
            finally
            { 
                // Kill is applied to the constructor's library object after the text is built and
                // the history written, on every exit from this method.
                DBConnection.Kill(oObjldclasslibrary);
            }
        }
        #endregion

        #region "Method ExProcNbfcpoaSlipMast"

        public string ExProcNbfcpoaSlipMast(Model.getNBFCpoaslipParam vGetProcsNbfcpoaParam, string UserAction)
        {
            string gReturnString = null;
            // Replaces the handle fetched in the constructor with a fresh one from DBHelper.
            gDb = DBHelper.GetDatabase(this.CurrUserObj);
            System.Data.Common.DbCommand gDbCmd = null;
            try
            {
                // No action filter applies here, so every call logs and executes. The history text
                // combines client code, depository and UserAction; an empty or null UserAction
                // makes Substring throw, and the catch below returns that message.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SYSCONFIG", "NBFC POASLIPBOOK : " + vGetProcsNbfcpoaParam.icclientcode + " SLIPTYPE "  + vGetProcsNbfcpoaParam.icdepository + " _ " + UserAction, 1438, UserAction.Substring(0, 1), "", "", 0);
                gDbCmd = gDb.GetStoredProcCommand("ProcPoaSlipBook");
                gDb.AddInParameter(gDbCmd, "icFirmNumber", System.Data.DbType.String, vGetProcsNbfcpoaParam.icfirmnumber);
                gDb.AddInParameter(gDbCmd, "inFinancialYear", System.Data.DbType.String, vGetProcsNbfcpoaParam.infinancialyear);
                gDb.AddInParameter(gDbCmd, "icClientCode", System.Data.DbType.String, vGetProcsNbfcpoaParam.icclientcode);
                gDb.AddInParameter(gDbCmd, "icDepository", System.Data.DbType.String, vGetProcsNbfcpoaParam.icdepository);
                // Book number and cheque-range values are bound as Int64; firm, year, client,
                // depository and icuact are bound as strings.
                gDb.AddInParameter(gDbCmd, "@inBookNumber", System.Data.DbType.Int64, vGetProcsNbfcpoaParam.inbooknumber);
                gDb.AddInParameter(gDbCmd, "@inSartChqnumber", System.Data.DbType.Int64, vGetProcsNbfcpoaParam.instartchqnumber);
                gDb.AddInParameter(gDbCmd, "@inEndChqnumber", System.Data.DbType.Int64, vGetProcsNbfcpoaParam.inendchqnumber);
                gDb.AddInParameter(gDbCmd, "@inEntriesAllowed", System.Data.DbType.Int64, vGetProcsNbfcpoaParam.inentriesallowed);
                gDb.AddInParameter(gDbCmd, "@intotalpages", System.Data.DbType.Int64, vGetProcsNbfcpoaParam.intotalpages);
                gDb.AddInParameter(gDbCmd, "icUact", System.Data.DbType.String, vGetProcsNbfcpoaParam.icuact);
                // The row count is discarded; reaching this line yields PASS.
                int dtQuery = gDb.ExecuteNonQuery(gDbCmd);
                gReturnString = "PASS";
            }
            catch (System.Exception ex)
            {
                gReturnString = ex.Message;
            }
            finally
            {
                if (gDbCmd != null)
                {
                    gDbCmd.Dispose();
                }
            }
            return gReturnString;
        }
        #endregion
    }
}
