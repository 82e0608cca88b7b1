/*
 * Provides ISIN master reads and writes for one user on top of DalDispose. Construction stores the
 * user and initialises a shared ldclasslibrary through DBConnection.Initconnection with an empty
 * third argument. Both lookups let a new ldclasslibrary run the query while passing the shared
 * one, read the shared one's gcErrormessage, throw on error and call DBConnection.Kill on it in
 * finally. ExProcISINMast binds an ISINMasterParam to the ExProcISINMast stored procedure and
 * returns the string true or the caught exception's message.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Sql;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalISINMaster : DalDispose
    {

        /// <summary>
        /// Reassigned from DBHelper at the start of every ExProcISINMast call.
        /// </summary>
        private Database DatabaseOne;

        private modUser _CurrUserObj;

        private String MyErrorMsg;

        Ldcommon.ldclasslibrary objldclasslibrary = null;

        public dalISINMaster(modUser vCurrUserObj)
        {
            objldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            dynamic resultDbStatus = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
        }

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }




        #region  isin master

        public DataTable getIsinmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias,
        string tcMainstring, string tcSubstring, string tcBackend, int tnIndexOrder)
        {
            DataTable IsinmasterTable = new DataTable();
            try
            {
                Ldcommon.ldclasslibrary objldmasters = new Ldcommon.ldclasslibrary();

                // The local instance does the query; objldclasslibrary, the constructor's
                // instance, is its last argument and is where the error text is read.
                var table = objldmasters.getIsinmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring,
                               tcSubstring, tcBackend, tnIndexOrder, objldclasslibrary);

                MyErrorMsg = objldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(MyErrorMsg))
                {
                    throw new Exception(MyErrorMsg);
                }
                else
                {
                    // History is written only after the error check passes, so a failed search
                    // throws without logging.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("ISIN Master", "getIsinmaster", 53, "", "", "", 0, true, 1);

                    IsinmasterTable = table;
                }

                return IsinmasterTable;
            }
            finally
            {
                DBConnection.Kill(objldclasslibrary);
            }

        }

        public DataTable getcompanylisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias,
                                                string tcOrdercriteria, string tcMainstring, string tcSubstring)
        {



            try
            {
                DataTable CompanyTable = new DataTable();
                Ldcommon.ldclasslibrary objCompany = new Ldcommon.ldclasslibrary();
                // Same delegation as getIsinmaster, but no history entry is recorded for company
                // lookups.
                CompanyTable = objCompany.getcompanylisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, objldclasslibrary);

                MyErrorMsg = objldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(MyErrorMsg))
                {
                    throw new Exception(MyErrorMsg);
                }

                return CompanyTable;
            }
            finally
            {
                DBConnection.Kill(objldclasslibrary);
            }
        }


        public String ExProcISINMast(ISINMasterParam vGetProcsISINMasterParamParam, string UserAction)
        {
            String retStatus = null;
            DatabaseOne = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommand = null;

            try
            {
                // Only the three Actions values lead to a command; the non-short-circuit |
                // evaluates all three comparisons.
                if ((UserAction == Actions.Edit | UserAction == Actions.Add | UserAction == Actions.Delete))
                {
                    // Edit gives the (EDIT) label; Add and Delete both give (ADD).
                    string hist = "FIRM NO " + (UserAction == Actions.Edit ? "(EDIT) " : "(ADD) ");
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("ISIN Master", hist, 53, UserAction.Substring(0, 1), "", "", 0, true, 1);
                    dbCommand = this.DatabaseOne.GetStoredProcCommand("ExProcISINMast");

                    DatabaseOne.AddInParameter(dbCommand, "icfirmnumber", DbType.String, vGetProcsISINMasterParamParam.icfirmnumber);
                    DatabaseOne.AddInParameter(dbCommand, "icuseraction", DbType.String, vGetProcsISINMasterParamParam.icuseraction);
                    DatabaseOne.AddInParameter(dbCommand, "icscripcode", DbType.String, vGetProcsISINMasterParamParam.icscripcode);
                    DatabaseOne.AddInParameter(dbCommand, "icisincode", DbType.String, vGetProcsISINMasterParamParam.icisincode);
                    DatabaseOne.AddInParameter(dbCommand, "icnewisincode", DbType.String, vGetProcsISINMasterParamParam.icnewisincode);
                    DatabaseOne.AddInParameter(dbCommand, "icisintype", DbType.String, vGetProcsISINMasterParamParam.icisintype);
                    DatabaseOne.AddInParameter(dbCommand, "icisindefault", DbType.String, vGetProcsISINMasterParamParam.icisindefault);

                    // ICINSTRUMENTTYPE is sent in addition to the seven lower-case ic fields.
                    DatabaseOne.AddInParameter(dbCommand, "ICINSTRUMENTTYPE", DbType.String, vGetProcsISINMasterParamParam.ICINSTRUMENTTYPE);
                }

                // Affected rows are not checked; success is the literal string true, which callers
                // compare against.
                DatabaseOne.ExecuteNonQuery(dbCommand);

                retStatus = "true";
            }
            catch (Exception e)
            {
                // Any exception from logging, command setup or execution becomes its message
                // instead of propagating.
                retStatus = e.Message;
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return retStatus;
        }
        #endregion
    }
}
