/*
 * Deletes bank reconciliation details for one owner code and date range, after logging the request
 * to the option history. A flag chooses the route: a parameterized DELETE on the CMS tables
 * through the Enterprise Library database, or a call to a package stored procedure over the
 * library's own Oracle connection. The outcome is returned as a string rather than thrown, and the
 * library connection is closed once the call ends on either route.
 */
#region NameSpaces...
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType;

#endregion

namespace DAL
{
    /// <summary> Data Layer Class
    /// For Deleting Bank Reco Details  
    /// </summary>

    public partial class DALDeleteBankRecoDet
    {
        #region variable declaration
        Database gDatabase;
        private Model.modUser modUserObj;
        string gcError = string.Empty;
        DbCommand gcmd = null;
        /// <summary>
        /// Its gcConn carries the stored-procedure call and is closed in the finally block; its
        /// gcFirmnumber supplies the firm number on that route.
        /// </summary>
        Ldcommon.ldclasslibrary oClsLdclasslibrary = null;
        string gcQuery = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Resolves the Enterprise Library database and initializes the library connection for the
        /// user; the string returned by Initconnection is kept only in a local.
        /// </summary>
        public DALDeleteBankRecoDet(Model.modUser vCurrUserObj)
        {
           
            CurrUserObj = vCurrUserObj;
            gDatabase = DBHelper.GetDatabase(CurrUserObj);
            oClsLdclasslibrary = new Ldcommon.ldclasslibrary();
            string lError = DBConnection.Initconnection(CurrUserObj, oClsLdclasslibrary, "");
        }
        #endregion

        #region Variable Declaration
        private Model.modUser CurrUserObj
        {
            get { return modUserObj; }
            set { modUserObj = value; }
        }
        #endregion


        /// <summary>
        /// Function to Delete Bank Reco Details
        /// </summary>
        public string DeleteBankReco(bool  tlCMS, string tcFirmNumber, string tnOowncode,
            string tnTransactionType, DateTime tdStartDate, DateTime tdEndDate)
        {
            try
            {
                string tcParam = "";
                // The history text records owner code, transaction type and both dates as
                // dd/MM/yyyy.
                tcParam = "OwnCode : " + tnOowncode +
                    "\n Transaction Type : " + tnTransactionType +
                    "\n Start Date : " + tdStartDate.ToString("dd/MM/yyyy") +
                    "\n End Date : " + tdEndDate.ToString("dd/MM/yyyy") +
                    "\n";
                int tnEventNo = 1187;
                // Event 1187 is logged inside the try, so a logging failure is returned as the
                // result message like any other error.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Reports --->", tcParam, tnEventNo, "Pledge -- Client/Demat Pledge Reports", "", "", 0, true);

                if (tlCMS)
                {
                    gcmd = null;
                    gcQuery = null;
                    gcQuery = "DELETE FROM CMS_BANKRECODETAILS ";
                    gcQuery += " WHERE FIRMNUMBER = :pFirmNumber";
                    gcQuery += " and OWNCODE = :pOwnCode";
                    // The input is upper-cased before comparing, so "receipt" or "Receipt" also
                    // limit the delete to RR and RC modes; any other type deletes rows of every
                    // mode for that firm and owner.
                    if (tnTransactionType.ToUpper() == "RECEIPT")
                        gcQuery += " and TRNMODE IN ('RR','RC')";
                    // Rows are deleted only when their BANKEXCODE belongs to a CMS_BANK entry
                    // whose TRANSDATE lies in the range, both ends included.
                    gcQuery += " AND BANKEXCODE IN (SELECT BANKEXCODE FROM CMS_BANK WHERE TRANSDATE BETWEEN " +
                        ":pStartDate AND " +
                        ":pEndDate)";
                    gcmd = gDatabase.GetSqlStringCommand(gcQuery);
                    gDatabase.AddInParameter(gcmd, "pFirmNumber", DbType.String, tcFirmNumber);
                    gDatabase.AddInParameter(gcmd, "pOwnCode", DbType.String, tnOowncode);
                    // Taking .Date drops the time of day, so BETWEEN compares whole days.
                    gDatabase.AddInParameter(gcmd, "pStartDate", DbType.Date, tdStartDate.Date);
                    gDatabase.AddInParameter(gcmd, "pEndDate", DbType.Date, tdEndDate.Date);
                    gDatabase.ExecuteNonQuery(gcmd);

                    gcError = "Success";
                }
                else

                {
                    OracleCommand sqlCommand;
                    // The library connection is opened only when it is not already open.
                    if (oClsLdclasslibrary.gcConn.State != ConnectionState.Open)
                        oClsLdclasslibrary.gcConn.Open();
                    sqlCommand = oClsLdclasslibrary.gcConn.CreateCommand();
                    sqlCommand.CommandText = "PACK_BEN_BANKINTERFACE.FetchBankRecoDetails";
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    OracleParameter lcFirmnumber = new OracleParameter("pfirmnumber", OracleDbType.Char, 10);
                    // The firm number comes from the library, so the tcFirmNumber argument has no
                    // effect on this route.
                    lcFirmnumber.Value = oClsLdclasslibrary.gcFirmnumber;
                    sqlCommand.Parameters.Add(lcFirmnumber);
                    OracleParameter lcFinanceyear = new OracleParameter("pfinanceyear", OracleDbType.Char, 10);
                    lcFinanceyear.Value = CurrUserObj.FinancialYear;
                    sqlCommand.Parameters.Add(lcFinanceyear);
                    OracleParameter lnOcode = new OracleParameter("poowncode", OracleDbType.Char, 10);
                    lnOcode.Value = tnOowncode;
                    sqlCommand.Parameters.Add(lnOcode);
                    OracleParameter lnTransType = new OracleParameter("ptransactiontype", OracleDbType.Char, 25);
                    lnTransType.Value = tnTransactionType.ToUpper();
                    sqlCommand.Parameters.Add(lnTransType);
                    OracleParameter StartDate = new OracleParameter("pdstartdate", OracleDbType.Date);
                    // Formatting to dd-MMM-yyyy and parsing back drops the time of day, e.g. a
                    // start time of 14:30 becomes midnight of the same day.
                    StartDate.Value = Convert.ToDateTime(tdStartDate.ToString("dd-MMM-yyyy"));
                    sqlCommand.Parameters.Add(StartDate);
                    OracleParameter EndDate = new OracleParameter("pdenddate", OracleDbType.Date);
                    EndDate.Value = Convert.ToDateTime(tdEndDate.ToString("dd-MMM-yyyy"));
                    sqlCommand.Parameters.Add(EndDate);

                    sqlCommand.ExecuteNonQuery();
                    gcError = "Success";
                }
            }
            catch (Exception lxc)
            {
                // Callers must compare the result string: it is "Success" or the exception
                // message, including the NullReferenceException raised when tnTransactionType is
                // null.
                gcError = lxc.Message;
            }
            finally
            {
                // Runs on both routes and after failures, so every stored-procedure call reopens
                // the connection at the check above.
                if (oClsLdclasslibrary.gcConn != null)
                    oClsLdclasslibrary.gcConn.Close();
            }

            return gcError;

        }
    }
}
