using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using cashandjournal;
namespace DAL
{
    /// <summary>
    /// Data access for the logistic cash/bank register, bank-reconciliation update statements,
    /// receipt imports and file uploads.
    /// </summary>
    public partial class dalCashBankLOGreg
    {
        #region Member variables
        private Database db;
        private string errstr;
        private Model.modUser CurrUserObj;
        Ldcommon.ldclasslibrary objldclass = null;
        #endregion

        #region constructor
        /// <summary>
        /// Only getcashbankLOGregdetails ends this connection state with DBConnection.Kill.
        /// UploadDataServer uses the same objldclass.
        /// </summary>
        public dalCashBankLOGreg(modUser vCurrUserObj)
        {
            objldclass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string ErrorMessage = DBConnection.Initconnection(CurrUserObj, objldclass);
        }
        #endregion

        public DataSet getcashbankLOGregdetails(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, string tcStartchequeno, string tcEndchequeno, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,string PreFinancialYear="")
        {
            DataSet DataynNumVal = null;
            try {
            //Save options chosen.
            {
                // This is logged before the year swap, so the entry is recorded under the current
                // year. tcCashbankcode must not be null, because Trim on null throws.
                string q1 = Environment.NewLine + "bank: " + tcCashbankcode.Trim() + Environment.NewLine + "Start date: " + tdStartdate.ToString("dd/MM/yyyy") + Environment.NewLine + "End date: " + tdEnddate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Logistic Cash Bank Register", q1, 1725, "Report", "", "", 0);
            }
            AldeRia.ldclasslibrary objaddonlibrary = new AldeRia.ldclasslibrary();
            cashjournal objldclasslibrary = new cashjournal();
            string tempFinancialYear = CurrUserObj.FinancialYear;
            // CurrUserObj is the caller's object, so the changed year is visible to it until
            // restored below. A blank value or the current year leaves the connection as it is.
            if (!string.IsNullOrWhiteSpace(PreFinancialYear) && (PreFinancialYear != CurrUserObj.FinancialYear))
            {
                //swap the financial year to get records and then swap back to pass the correct financial year to method.
                string DataString = CurrUserObj.DataString;
                CurrUserObj.FinancialYear = PreFinancialYear;
                string ErrorMessage = DBConnection.Initconnection(CurrUserObj, objldclass);
            }
        DataynNumVal = objldclasslibrary.getcashbankdetails(tcCashbankcode, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tcStartchequeno, tcEndchequeno, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, objldclass, 1);

            // Both years are restored before the error check, so a reported error does not leave
            // the caller on the earlier year.
            objldclass.gcFinancialyear = tempFinancialYear;
            //swap back to current financial year
            CurrUserObj.FinancialYear = tempFinancialYear;

            errstr = objldclass.gcErrormessage;

            if (ErrorHelper.HasError(errstr))
            {
                throw new Exception(errstr);
            }
            return DataynNumVal;
            }
            finally {
            DBConnection.Kill(objldclass);
            }
        }

        /// <summary>
        /// Doubles single quotes so the text stays inside one SQL string literal: A'B becomes A''B.
        /// Null stays null and concatenates as nothing.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region UpdateCashrpmainLedger
        /// <summary>
        /// Builds the update text without running it. Only rows whose ENTRYTYPE equals lnBankreco
        /// get 'X'; other rows of the document keep their BANKRECON.
        /// </summary>
        public string UpdateCashrpmainLedger(string lnBankreco, string Jvnumchk)
        {
            string updateRecdetail = string.Empty;
            updateRecdetail += " UPDATE CASHRPMAIN SET ";
            updateRecdetail += " BANKRECON=";
            updateRecdetail = updateRecdetail + " CASE WHEN CASHRPMAIN.ENTRYTYPE='" + SqlValue(lnBankreco) + "' THEN 'X' ELSE BANKRECON END";
            // FirmNumber is inserted without SqlValue, so it must not contain a single quote.
            updateRecdetail =updateRecdetail+" WHERE FIRMNUMBER='" + CurrUserObj.FirmNumber + "' AND DOCUMENTNUMBER='" +SqlValue(Jvnumchk) + "' ";
            // Only the first four characters of FinancialYear are matched, and a shorter value
            // throws ArgumentOutOfRangeException. The trailing semicolon stays in the returned
            // text.
            updateRecdetail = updateRecdetail + " AND FINANCIALYEAR='" + CurrUserObj.FinancialYear.Substring(0, 4) +  "';";
            return updateRecdetail;
        }
        #endregion
        #region UpdateLager
        /// <summary>
        /// Same rule as UpdateCashrpmainLedger, applied to LEDGERMAIN.
        /// </summary>
        public string UpdateLager(string lnBankreco, string Jvnumchk)
        {
            string updateLedgerdetail = string.Empty;
           
            updateLedgerdetail+=" UPDATE LEDGERMAIN SET ";
            updateLedgerdetail=updateLedgerdetail+" BANKRECON=";
            updateLedgerdetail = updateLedgerdetail + " CASE WHEN LEDGERMAIN.ENTRYTYPE='" + SqlValue(lnBankreco) + "' THEN 'X' ELSE BANKRECON END";
            updateLedgerdetail = updateLedgerdetail + " WHERE FIRMNUMBER='" + CurrUserObj.FirmNumber + "' AND DOCUMENTNUMBER='" + SqlValue(Jvnumchk) + "' ";
            updateLedgerdetail = updateLedgerdetail + " AND FINANCIALYEAR='" + CurrUserObj.FinancialYear.Substring(0, 4) + "';";
            return updateLedgerdetail;
        }
        #endregion

        #region ExeProcRecipImport
        /// <summary>
        /// Runs the receipt import procedure. It returns "" on success or the exception message on
        /// failure; errors raised inside the try are never thrown to the caller.
        /// </summary>
        public string ExeProcRecipImport(ReciptImportExcParam vReciptImportExcParam, string EntryType)
        {
            string ErrString = null;
            db = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dcmd = null;
            try {
                // Only the exact, case-sensitive value "Lr" selects SP_RECIP_IMPORT_MAIN. Any
                // other value, null included, selects the single variant.
                if (EntryType == "Lr") {
                    dcmd = db.GetStoredProcCommand("SP_RECIP_IMPORT_MAIN");
                }
                else {
                    dcmd = db.GetStoredProcCommand("SP_RECIP_IMPORT_MAIN_SINGLE");
                }
                //INPUT PARAMETERS.
                db.AddInParameter(dcmd, "icfirmnumber", DbType.String, vReciptImportExcParam.ICFIRMNUMBER);
                db.AddInParameter(dcmd, "icfinancialyear", DbType.String, vReciptImportExcParam.ICFINANCIALYEAR);
                db.AddInParameter(dcmd, "icimportfile", DbType.String, vReciptImportExcParam.ICIMPORTFILE);
                db.AddInParameter(dcmd, "icmainfilename", DbType.String, vReciptImportExcParam.icmainfilename);
                db.AddInParameter(dcmd, "ICFILEDIRECTORY", DbType.String, vReciptImportExcParam.ICFILEDIRECTORY);
                int i = db.ExecuteNonQuery(dcmd);
                //CURSORS.
                string SqlQuery = string.Empty;
                // TEMPIMPORTCHKORDR is read after the procedure has run, through the same Database
                // object.
                SqlQuery += "      SELECT BANK, BANKNAME, NAME, EMAILID, BANKRECON, SEENBY, ISSUEDON, ACKNOWLEDGE_RCPT, ENTRYF, JOURNALVNO, DOCUMENTDATE";
                SqlQuery += "       ,HONOUREDBY, AMOUNT, PARTICULAR1, PARTICULAR2, PARTICULAR3, PARTICULAR4, PARTICULAR5, PARTICULAR6, POSTDBY, USERNAME, USERDATETIME";
                SqlQuery += "       ,LEDGERCAT, RPTYPE, RC, TEMP, USERACCESSCODE, FINANCIALYR, STATUS, CHAMELEON";
                SqlQuery += "   FROM TEMPIMPORTCHKORDR";
                dcmd = db.GetSqlStringCommand(SqlQuery);
                DBHelper.AddCursor(ref dcmd, "Cursor");
                DataSet DataSetRecp = db.ExecuteDataSet(dcmd);
                //READ ERRORS.
                dcmd = db.GetSqlStringCommand("SELECT MESSAGETYPE, MESSAGE FROM TEMPIMPORTLOGREDMESSAGES");
                int j = db.ExecuteNonQuery(dcmd);

                if (DataSetRecp.Tables[0].Rows.Count > 0)
                {
                    throw (new Exception("" + DataSetRecp.Tables[0].Rows[0][1].ToString() + "" + Environment.NewLine + DataSetRecp.Tables[0].Rows[0][1].ToString()));
                }
                // History is recorded only when every earlier step finished without an exception.
                string loguserperfo = "Cash Book Excel Import";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Cash Bank Import", loguserperfo, 1725, "Save", "", "", 0);
                ErrString = "";
            }
            catch (Exception ex) {
                ErrString = ex.Message;
            }
            finally {
                if (dcmd != null) {
                    dcmd.Dispose();
                }
            }
            return ErrString;
        }
        #endregion

        #region UpdateCashpmainElsePart
        /// <summary>
        /// Copies RCBANKRECON into BANKRECON for the document and turns 'X' into an empty string,
        /// which Oracle stores as NULL.
        /// </summary>
        public string UpdateCashpmainElsePart(string Jvnumchk)
        {

            string updateRecdetail  =string.Empty;
            updateRecdetail+=" UPDATE CASHRPMAIN SET ";
            updateRecdetail=updateRecdetail+" BANKRECON=";
            updateRecdetail=updateRecdetail+" (CASE WHEN RCBANKRECON='X' THEN '' ELSE RCBANKRECON END)" ;
            updateRecdetail=updateRecdetail+" WHERE FIRMNUMBER='" + CurrUserObj.FirmNumber + "' AND DOCUMENTNUMBER='"+ SqlValue(Jvnumchk) + "' ";
            updateRecdetail = updateRecdetail + " AND FINANCIALYEAR='" + CurrUserObj.FinancialYear.Substring(0, 4) + "';";
            return updateRecdetail;
        }
        #endregion
        #region UploadDataServer
        /// <summary>
        /// An upload failure reported through gcErrormessage is raised the same way as a thrown
        /// one. Either way the caller gets a plain Exception carrying only the message.
        /// </summary>
        public void UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try {
                WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, objldclass);
                errstr = objldclass.gcErrormessage;
                if (ErrorHelper.HasError(errstr)) {
                    throw new Exception(errstr);
                }
            }
            catch (Exception ex)  {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
