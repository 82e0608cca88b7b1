/*
 * Reads and updates client bank account data for the user passed to the constructor. The bank
 * master and client bank lookups pass XML WHERE fragments to dalLDClassLibrary and return its
 * DataTable. getClientDetails builds a CLIENT2 query filtered by firm, by the login operator
 * filter and optionally by one client code. UpdateBankDetails sends one bank record plus grid rows
 * to a stored procedure.
 */
using System;
using System.Data;
using Model;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Diagnostics;
using System.Security;

namespace DAL
{
    public class dalClientBankAccounts : DalDispose
    {
        Database db;
        dalLDClassLibrary objLDClassLibrary = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      
        private modUser _CurrentUser {get;set;}
        
         //this is the Constructor declarion
        public dalClientBankAccounts(modUser vCurrUserObj)
        {
            // The database and the helper library are both created from _CurrentUser below, so
            // this assignment must come first.
            _CurrentUser = vCurrUserObj;

            db = DBHelper.GetDatabase(_CurrentUser);
            objLDClassLibrary = new dalLDClassLibrary(_CurrentUser);
         }

        #region getBankMaster
        public DataTable getBankMaster()
        {
            DataTable dtexe = null;
            string strxml;
            try
            {
                // Firm-only WHERE fragment for the bank master search.
                strxml = string.Format("<WHERE><PARAM Name=\"FIRMNO\" Value=\"{0}\" Datatype=\"string\" Qual=\"=\" />" , _CurrentUser.FirmNumber );


                dtexe = objLDClassLibrary.getBankmaster(1,1, Ledger.BankSearch, strxml, "", 2);
                return dtexe;
            }
            finally
            {
            }
        }


        #endregion

        #region getClientBankDetails
        public DataTable getClientBankDetails(string strClientCode)
        {
            DataTable dtexe = null;
            string strxml;
            try
            {
                // The client code is XML-escaped before it goes into the attribute, so a code such
                // as A&B becomes A&amp;B.
                strxml = "<WHERE><PARAM Name=\"CLIENT2.CLTCODE\" Value=\"" + SecurityElement.Escape(strClientCode) + "\" Qual=\"=\" Datatype=\"String\" />";

                dtexe = objLDClassLibrary.getClientBankDetails(1,0, "Bank Search", strxml,"Bank Search");
                return dtexe;
            }
            finally
            {
            }
        }


        #endregion

        /// <summary>
        /// Returns CLIENT2 data for the firm, narrowed by the login operator filter on operator and
        /// branch codes. It is narrowed to one client only when strClientCode is not null or empty;
        /// with an empty code, every client passing the other filters is returned. TotalCount is
        /// only set to 0.
        /// </summary>
        public DataSet getClientDetails(int? vRecordnumber, string strClientCode, out int TotalCount)
        {
            DataSet dsResult = new DataSet();
            System.Data.Common.DbCommand dbCmd = null;
            string SqlString = string.Empty;
            ldclasslibrary objldcls = new ldclasslibrary();
            // objldcls is passed to Initconnection here, before its Loginoperatorfilter is called
            // below.
            var startup = DBConnection.Initconnection(_CurrentUser, objldcls, "");

            string strorderby=string.Empty;
            try
            {
                TotalCount = 0;
                SqlString = "<TABLE schema=\"signature\" override_table=\"CLIENT2\">";


                SqlString = SqlString + "</TABLE>";
                SqlString = SqlString + "<WHERE><PARAM Name=\"FIRMNO\" Value=\"" + _CurrentUser.FirmNumber + "\" Datatype=\"String\" Qual=\"=\"/>";
                SqlString = SqlString + objldcls.Loginoperatorfilter("CLIENT2.OPERATORCODE", "CLIENT2.BRANCHCODE", 1, true);
                if (!string.IsNullOrEmpty(strClientCode))
                    SqlString = SqlString + "<PARAM Name=\"CLTCODE\" Value=\"" + SecurityElement.Escape(strClientCode) + "\" Datatype=\"String\" Qual=\"=\"/>";

                dbCmd = db.GetSqlStringCommand(SqlString);
                DBHelper.AddCursor(ref dbCmd, RecordCursor);
              
                dsResult = db.ExecuteDataSet(dbCmd);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }
            return dsResult;
        }

        /// <summary>
        /// Writes one client's bank details through USP_SYS_UPDATEBANKDETAIL, with strGridRows
        /// passed as XMLDATA. It returns "Success" or the exception message, so unlike
        /// dalAccountGroup, success is not signalled by null. The ERRORMSG output parameter is
        /// declared but never read back here.
        /// </summary>
        public string UpdateBankDetails(ClientBankDetails o, string strGridRows)
        {
            string ErrMsg = null;
            System.Data.Common.DbCommand Cmd = null;
            try
            {
                    Cmd = db.GetStoredProcCommand("USP_SYS_UPDATEBANKDETAIL");
                    db.AddOutParameter(Cmd, "ERRORMSG", DbType.String, 100);
                    // The year code is the first four characters of FinancialYear read as an
                    // integer, e.g. a value starting "1234" gives 1234. A shorter string or
                    // non-numeric start throws, and that message is returned.
                    db.AddInParameter(Cmd, "YEARCODE", DbType.Int32, Convert.ToInt32(_CurrentUser.FinancialYear.Substring(0, 4)));
                    db.AddInParameter(Cmd, "CLTCODE", DbType.String, o.ClientCode);
                    db.AddInParameter(Cmd, "BANKCODE", DbType.String, o.BankCode);
                    db.AddInParameter(Cmd, "BANKACCNO", DbType.String, o.BankACNo);
                    db.AddInParameter(Cmd, "BANKACCTYPE", DbType.String, o.AccountType);
                    db.AddInParameter(Cmd, "BANKNAME", DbType.String, o.BankName);
                    // MICR, branch, cheque name and IFSC fall back to "NONE" when null or empty,
                    // and Mode falls back to "SINGLE".
                    db.AddInParameter(Cmd, "BANKMICR", DbType.String, o.MICR==string.Empty || o.MICR==null ? "NONE" : o.MICR);
                    db.AddInParameter(Cmd, "BANKPOA", DbType.String, o.POA);
                    db.AddInParameter(Cmd, "BANKBRANCH", DbType.String, o.BranchCode == string.Empty || o.BranchCode == null ? "NONE" : o.BranchCode);
                    db.AddInParameter(Cmd, "CHEQUENAME", DbType.String, o.ChequeName==string.Empty|| o.ChequeName==null ? "NONE" : o.ChequeName);
                    db.AddInParameter(Cmd, "IFSCCODE", DbType.String, o.IFSCCode == string.Empty || o.IFSCCode == null ? "NONE" : o.IFSCCode);
                    db.AddInParameter(Cmd, "PRODUCTCODE", DbType.Int32, o.ProductCode);
                    db.AddInParameter(Cmd, "UPDATEMODE", DbType.String, (string.IsNullOrEmpty(o.Mode))?"SINGLE":o.Mode);
                    db.AddInParameter(Cmd, "USERBRANCH", DbType.String, "NONE");
                    db.AddInParameter(Cmd, "OPERATORCODE", DbType.String, _CurrentUser.FirmNumber);
                    db.AddInParameter(Cmd, "USERACTION", DbType.String, o.UserAction);
                    db.AddInParameter(Cmd, "XMLDATA", DbType.String, strGridRows);
                    // The row count is ignored; reaching the next line without an exception is
                    // what counts as success.
                    db.ExecuteNonQuery(Cmd);
                    ErrMsg = "Success";                       
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
            }
            finally
            {
                if (Cmd != null) Cmd.Dispose();
            }
            return ErrMsg;
        }
    }
}
