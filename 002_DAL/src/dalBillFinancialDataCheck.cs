using DAL;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
    /// <summary>
    /// Checks bill data against financial data over a date range and logs the run under option 572.
    /// </summary>
    public partial class dalBillFinancialDataCheck : DalDispose
    {
        string lcErrorMessage;
        private ldclasslibrary ld = null;
        private modUser currUser = null;

        public dalBillFinancialDataCheck(modUser currUser)
        {
            ld = new ldclasslibrary();
            this.currUser = currUser;
            string lcErrorMessage = DBConnection.Initconnection(currUser, ld, "");
        }

        public DataTable billplusfinance(DateTime dtStartDate, DateTime dtEndDate, int AngleSeletion)
        {
            DataTable dtBillplusfinan = new DataTable();
            billfintran objBillplusfinan = new billfintran();
            try
            {
                dalLDClassLibrary _dalldc = new dalLDClassLibrary(currUser);
                // This reads the "Login query" key, with a space, while the other reports read
                // "LoginQuery", so the two keys can give different values.
                _dalldc.OptionHistory(ConfigurationManager.AppSettings["Login query"], "select * from ctavals where dvalue between " + " ' " + dtStartDate.ToString("dd-MMM-yyyy") + "' " + " and " + "' " + dtEndDate.ToString("dd-MMM-yyyy") + "' " + " ", 572, "SP", "", "", 0, true, 1);
                // The range is passed as given; the start is not checked to be before the end.
                dtBillplusfinan = objBillplusfinan.billplusfinance(AngleSeletion, dtStartDate, dtEndDate, ld);

                lcErrorMessage = ld.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message and drops the inner exception.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The connection ends here whatever the outcome, so a second call on the same
                // instance reuses a killed ld.
                DBConnection.Kill(ld);
                objBillplusfinan.Dispose();
                objBillplusfinan = null;
            }
            return dtBillplusfinan;
        }
    }
}
