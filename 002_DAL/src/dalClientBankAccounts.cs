/*
 * Reads bank masters, client bank rows and client master data for the current user's firm, and
 * saves a client's bank details through a stored procedure. The constructor resolves the Database
 * and a dalLDClassLibrary from the same user. The two select methods pass raw SQL text to that
 * library, while getClientDetails and UpdateBankDetails build commands on the Database directly.
 * The save reports its outcome as a string: savedsuccessfully on success, otherwise the exception
 * message.
 */
using System;
using System.Linq;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

using Model;

namespace DAL
{
    public class dalClientBankAccounts
    {
        private Database Db;
        private Model.modUser _CurrentUser;
        dalLDClassLibrary obrdalLDClassLibrary = null;
        public dalClientBankAccounts(Model.modUser vCurrUserObj)
        {
            this._CurrentUser = vCurrUserObj;
            this.Db = DBHelper.GetDatabase(this._CurrentUser);
            obrdalLDClassLibrary = new dalLDClassLibrary(this._CurrentUser);
        }
        public DataTable getBankMaster()
        {
            DataTable dt = null;
            string strQry = string.Empty;
            try
            {

                // The firm number goes in unquoted as a number. NOLOCK reads without taking shared
                // locks.
                strQry = string.Format("Select * from tabar_Bankmaster (NOLOCK) where firmnumber={0}", this._CurrentUser.FirmNumber);
                dt = obrdalLDClassLibrary.getBankmaster(1, 1, "id", strQry, "", 2);
                return dt;
            }
            finally
            {
            }
        }



        public System.Data.DataTable getClientBankDetails(string strClientCode)
        {

            DataTable dt = null;
            string strQry = string.Empty;

            try
            {

                // A null client code is treated as empty, and quotes are doubled, so a'b is sent
                // as a''b.
                strQry = "Select * from TabLD_ClientBankDetails (NoLock) where clientcode='" + (strClientCode ?? string.Empty).Replace("'", "''") + "'";
                dt = obrdalLDClassLibrary.getClientBankDetails(1, 0, "0", strQry, "0");


                return dt;

            }
            finally
            {
            }
        }



        /// <summary>
        /// Returns the data set from Procld_getLDClientMaster for the firm. The result is narrowed
        /// by the operator filter and, when strClientCode is non-empty, by that client. TotalCount
        /// is set to zero and not changed afterwards.
        /// </summary>
        public DataSet getClientDetails(int? vRecordnumber, string strClientCode, out int TotalCount)
        {
            DataSet ds = new DataSet();
            DbCommand DbCmd = null;
            string strQry = string.Empty;
            Ldcommon.ldclasslibrary obrdal = new Ldcommon.ldclasslibrary();
            // The helper library is initialised with the user's connection before
            // Loginoperatorfilter builds the filter fragment that is appended to the call text.
            DBConnection.Initconnection(this._CurrentUser, obrdal, "");
            string strwheup = string.Empty;
            try
            {
                TotalCount = 0;
                strQry = "Procld_getLDClientMaster ";
                strQry = strQry + "@pnApplicationRecord=0,@pcFirmNumber=" + this._CurrentUser.FirmNumber + ",";
                // The fragment is appended right after the trailing comma, which is why the client
                // filter below starts with its own comma.
                strQry = strQry + obrdal.Loginoperatorfilter("ldcm", "clientcode", 1, true);


                if (!string.IsNullOrEmpty(strClientCode))
                {
                    strQry = strQry + ",@pcFilterClientcode='" + strClientCode.Replace("'", "''") + "'";
                }
                DbCmd = this.Db.GetSqlStringCommand(strQry);
                // Registers an output cursor named cursorout on the command before it is executed.
                DBHelper.AddCursor(ref DbCmd, "cursorout");

                ds = this.Db.ExecuteDataSet(DbCmd);
            }
            finally
            {
                if (DbCmd != null)
                {
                    DbCmd.Dispose();
                }
            }
            return ds;
        }


        /// <summary>
        /// Saves one client's bank details through Procld_Insupd_Ld_ClientBankDetails using typed
        /// parameters. Any exception, including a bad financial year, is caught, and its message is
        /// returned instead of savedsuccessfully, so callers must compare the result text.
        /// </summary>
        public string UpdateBankDetails(Model.ClientBankDetails o, string strGridRows)
        {
            string strResult = null;
            DbCommand dbCommand = null;

            try
            {
                dbCommand = this.Db.GetStoredProcCommand("Procld_Insupd_Ld_ClientBankDetails");
                this.Db.AddOutParameter(dbCommand, "pcResult", System.Data.DbType.String, 100);
                // The first four characters of the financial year must parse as an integer. A
                // shorter string or non-digits throw, and the error ends up as the returned
                // message.
                this.Db.AddInParameter(dbCommand, "@pnFinyear", DbType.Int32, Convert.ToInt32(this._CurrentUser.FinancialYear.Substring(0, 4)));
                this.Db.AddInParameter(dbCommand, "@pcClientCode", DbType.String, o.ClientCode);
                this.Db.AddInParameter(dbCommand, "@pcBankCode", DbType.String, o.BankCode);
                this.Db.AddInParameter(dbCommand, "@pcBankACType", DbType.String, o.BankACNo);
                this.Db.AddInParameter(dbCommand, "@pcAccountType", DbType.String, o.AccountType);
                this.Db.AddInParameter(dbCommand, "@pcBankName", DbType.String, o.BankName);
                // Only an exact empty string is turned into null for these optional fields;
                // whitespace is sent as is.
                this.Db.AddInParameter(dbCommand, "@pcMICR", DbType.String, (o.MICR == string.Empty) ? null : o.MICR);
                this.Db.AddInParameter(dbCommand, "@pcPOA", DbType.String, o.POA);
                this.Db.AddInParameter(dbCommand, "@pcBranchCode", DbType.String, (o.BranchCode == string.Empty) ? null : o.BranchCode);
                this.Db.AddInParameter(dbCommand, "@pcChequeName", DbType.String, (o.ChequeName == string.Empty) ? null : o.ChequeName);
                this.Db.AddInParameter(dbCommand, "@pcIFSCCode", DbType.String, (o.IFSCCode == string.Empty) ? null : o.IFSCCode);
                this.Db.AddInParameter(dbCommand, "@pnProductCode", DbType.Int32, o.ProductCode);
                // Mode defaults to Insert when it is null or empty.
                this.Db.AddInParameter(dbCommand, "@pcMode", DbType.String, (string.IsNullOrEmpty(o.Mode) ? "Insert" : o.Mode));
                this.Db.AddInParameter(dbCommand, "@pcSlipNo", DbType.String, null);
                this.Db.AddInParameter(dbCommand, "@pcFirmNumber", DbType.String, this._CurrentUser.FirmNumber);
                this.Db.AddInParameter(dbCommand, "@pcUserAction", DbType.String, o.UserAction);
                // strGridRows is passed as the client bank code parameter.
                this.Db.AddInParameter(dbCommand, "@pcClientBankCode", DbType.String, strGridRows);
                this.Db.ExecuteNonQuery(dbCommand);
                strResult = "savedsuccessfully";
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            finally
            {
                // The command is disposed whether the save succeeded or its exception was turned
                // into the result.
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }
            return strResult;
        }
    }
}
