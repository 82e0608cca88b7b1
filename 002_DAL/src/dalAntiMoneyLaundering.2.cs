using commonregister;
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
    /// Runs the anti-money-laundering register for one transaction date and records the run in the
    /// audit history.
    /// </summary>
    public partial class dalAntiMoneyLaundering : DalDispose
    {
        private ldclasslibrary ld = null;
        private modUser currUser = null;

        public dalAntiMoneyLaundering(modUser currUser)
        {
            ld = new ldclasslibrary();
            this.currUser = currUser;
            DBConnection.Initconnection(currUser, ld, "");
        }

        public DataTable getAntiMoneyLaundering(DateTime tdTransactonDate)
        {
            DataTable dtRegster = new DataTable();
            Register objRegister = new Register();
            try
            {
                string lcErrorMessage = DBConnection.Initconnection(currUser, ld, "");

                // The ld library reports failure through gcErrormessage rather than by throwing,
                // so the message is read right after the call.
                dtRegster = objRegister.getAmlregister(1, tdTransactonDate, ld, 1, string.Empty, 1, string.Empty, 1, string.Empty);

                lcErrorMessage = ld.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }
                // Audit history receives the "databaseaudit" app setting as its query text, under
                // option id 1489.
                string databaseaudit = ConfigurationManager.AppSettings["databaseaudit"];

                dalLDClassLibrary _dalldc = new dalLDClassLibrary(currUser);
                _dalldc.OptionHistory(ConfigurationManager.AppSettings["LoginQuery"], databaseaudit, 1489, "SP", "", "", 0, true, 1);

                if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);
            }
            catch (Exception ex)
            {
                // Only the message is carried over; the original exception type and stack trace
                // are dropped.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The connection is killed on success and failure alike, so this instance's ld is
                // not meant to serve a later call.
                DBConnection.Kill(ld);
                objRegister.Dispose();
                objRegister = null;
            }
            return dtRegster;
        }
    }
}
