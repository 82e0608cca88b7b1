/*
 * Runs a single branch-income query. The constructor binds the user, resolves its Database and
 * opens a connection on a new ldclasslibrary. getBranchIncome logs an option-history entry, runs
 * the query through that same instance, and turns any error text left on it into an exception.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;


namespace DAL
{
    public class DALNetIncome : DalDispose
    {
        #region "Global Variables"
        private Database edb;
        private modUser cUser;
        private String lcErrormessage;
        private DbCommand dbCmd = null;
        /// <summary>
        /// Created and connected in the constructor. The query helper signals failure by setting
        /// gcErrormessage on it rather than by throwing.
        /// </summary>
        private ldclasslibrary oLDClassLibrary = null;
        #endregion


        #region "CONSTRUCTOR"


        public DALNetIncome(modUser currUser)
        {
            cUser = currUser;
            edb = DBHelper.GetDatabase(cUser);
            oLDClassLibrary = new ldclasslibrary();
            DBConnection.Initconnection(cUser, oLDClassLibrary, "");
        }

        #endregion


        #region "Methods for the Form"

        public DataTable getBranchIncome(DateTime tdStartdate, DateTime tdEnddate, Int32 tnIgnorefirmnumber, Int32 tnAngleselection, Int32 tnDatasessionid
                                        , String tcBackend, String tcDbfalias, String tcMainstring, String tcSubstring, String tcFirmfilter)
        {
            var loObjGenericFunction = new genericfunctions.genfunction();
            try
            {
                // The control string places both dates, in the configured date format, between
                // three fixed fragments, so the history entry records the requested range.
                var loCntrlno = KeyConnectStrings.query_data_43 + tdStartdate.ToString(KeyConnectStrings.DateFormat_Eyyyy_MM_dd) + KeyConnectStrings.query_data_44 + tdEnddate.ToString(KeyConnectStrings.DateFormat_Eyyyy_MM_dd) + KeyConnectStrings.query_data_45;
                new dalLDClassLibrary(cUser).OptionHistory(KeyConnectStrings.get_gen_function_getBranchIncomedetails, loCntrlno, 1927, KeyConnectStrings.fillgrid, "", "", 0, true,1);
                DataTable loDatatable= new DataTable();
                loDatatable = loObjGenericFunction.getBranchIncome(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid
                                                    , tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, oLDClassLibrary);
                lcErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return loDatatable;
            }
            finally
            {
                // Releases the connection opened in the constructor once the query ends, whether
                // it succeeded or threw, then disposes the helper.
                DBConnection.Kill(oLDClassLibrary);
                loObjGenericFunction.Dispose(); loObjGenericFunction = null;
            }
        }

        #endregion
    }
}
