using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using Model;
using System;
using System.Windows;
using System.Data;
using System.Diagnostics;
using Model.SystemSupport;
using Ldcommon;

namespace DAL.SystemSupport
{
    /// <summary>
    /// Opens a financial year through a stored procedure and checks whether a year already has a
    /// row in FINANCIAL_ADMIN.
    /// </summary>
    public partial class dalCreateNewFinancialYear : DalDispose
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser gcUserObj;
        private string gcErrormessage;
        private ldclasslibrary _ld_Class = null;
        public dalCreateNewFinancialYear(modUser vCurrUserObj)
        {
            _ld_Class = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string cErrormsg = DBConnection.Initconnection(CurrUserObj, _ld_Class, "");
        }

        private modUser CurrUserObj
        {
            get { return gcUserObj; }
            set { gcUserObj = value; }
        }

        /// <summary>
        /// CFAYEAR must hold at least two parts split by "-"; otherwise nothing runs and an empty
        /// string is returned.
        /// </summary>
        public string CreateNewFinancialYear(modCreateNewFinancialYear vCreateNewFinancialYear)
        {
            DataTable loDt = new DataTable();
            StringBuilder loSBQuery = new StringBuilder();
            string lcRetval = string.Empty;
            // With "2024-2025" the parts are "2024" and "2025".
            string[] lcRetVal = vCreateNewFinancialYear.CFAYEAR.Split(new string[] { "-" }, StringSplitOptions.None);
            if (lcRetVal != null && lcRetVal.Length > 1)
            {
                // These dates come to "01-APR-2024" and "31-MAR-2025" for that example, but only
                // CFAYEAR reaches the procedure.
                String lcFromDate = "01-APR-" + lcRetVal[0];
                String lcToDate = "31-MAR-" + lcRetVal[1];
                Model.modUser objUser = new Model.modUser();
                objUser.UserName = vCreateNewFinancialYear.CUSERNAME;
                objUser.Password = vCreateNewFinancialYear.CPASSWORD;
                objUser.DataString = vCreateNewFinancialYear.CSERVICENAME;
                // Connects with the credentials given in the request, not the user passed to the
                // constructor.
                Database loDB = DBHelper.GetDatabase(objUser);
                DbCommand loCmd = null;
                try
                {
                    loCmd = loDB.GetStoredProcCommand("ERPLDFIN.PKG_FIN_ADMINISTRATION.SP_CREATE_NEW_YEAR");
                    loDB.AddInParameter(loCmd, "PFAYEAR", DbType.String, vCreateNewFinancialYear.CFAYEAR);
                    int lnRetVal = loDB.ExecuteNonQuery(loCmd);
                    // The affected-row count is not checked; reaching this line counts as success.
                    gcErrormessage = "Success";
                }
                catch (Exception ex)
                {
                    // Errors are returned as text rather than thrown, so callers must compare the
                    // result with "Success".
                    gcErrormessage = ex.Message;
                }
                finally
                {
                    DBConnection.Kill(_ld_Class);
                }
                return gcErrormessage;
            }
            return lcRetval;
        }

        public bool CheckNewFinancialYearExist(string vFinancialYear)
        {
            bool lRetval = false;
            DataTable loDt = new DataTable();
            StringBuilder loSBQuery = new StringBuilder();
            try
            {
                // Single quotes are doubled so a year with a quote stays inside the literal; a
                // null year leaves the quotes empty.
                loSBQuery.AppendFormat("SELECT 1 FROM " + CurrUserObj.COMDBNAME + "." + CurrUserObj.COMDBSCHEMA + ".FINANCIAL_ADMIN WHERE FAYEAR = '{0}'", vFinancialYear == null ? null : vFinancialYear.Replace("'", "''"));
                // Reconnects each call because the finally block kills the connection the
                // constructor opened.
                string cErrormsg = DBConnection.Initconnection(CurrUserObj, _ld_Class, "");
                loDt = _ld_Class.Ld_Datatable(loSBQuery.ToString());
                gcErrormessage = _ld_Class.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                // Returns true only when at least one row matches; any failure yields false, with
                // the text kept in gcErrormessage.
                if (loDt != null && loDt.Rows.Count > 0)
                    lRetval = true;
            }
            catch (Exception ex)
            {
                gcErrormessage = ex.Message;
            }
            finally
            {
                DBConnection.Kill(_ld_Class);
            }
            return lRetval;
        }
    }
}
