/*
 * Builds the query text that lists approved client accounts for the current user's firm, and runs
 * the add or edit stored procedure for one client record. The constructor stores the user, gets
 * the database handle from it and initialises the shared connection helper. Each public method
 * then writes a history entry through dalLDClassLibrary. The listing method returns SQL text for
 * the caller to run instead of executing it, and the procedure method reports its outcome as a
 * string.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq.Expressions;
using Ldcommon;



namespace DAL
{
    public class dalDirectClientMaster
    {
        /// <summary>
        /// Database handle resolved from the current user; ExProcDirectClientMast fetches it again
        /// at the start of each call.
        /// </summary>
        Database dbConApp;
        string gcBkOfficeErrormessage;
        /// <summary>
        /// User whose FirmNumber filters the listing and whose context is passed to the database,
        /// connection and history helpers.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        ldclasslibrary ldCommon = null;

        #region Constructor
        /// <summary>
        /// CurrUserObj must be set before GetDatabase and Initconnection, because both read it.
        /// </summary>
        public dalDirectClientMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            ldCommon = new ldclasslibrary();
            dbConApp = DBHelper.GetDatabase(CurrUserObj);
            string gcDacomment = DBConnection.Initconnection(CurrUserObj, ldCommon, "");
        }
        #endregion


        #region public methods
        /// <summary>
        /// Returns only the SELECT statement and executes nothing. The caller runs it and receives
        /// the trimmed acctno as IcClientCode and NAMELONG as IcClientName, ordered by the long
        /// name.
        /// </summary>
        public string getDirectClientMaster()
        {
            string lcGetDirectClientMaster = string.Empty;
            lcGetDirectClientMaster = lcGetDirectClientMaster + "Select ";
            lcGetDirectClientMaster = lcGetDirectClientMaster + " trim(Acctmast.acctno) as IcClientCode, ";
            lcGetDirectClientMaster = lcGetDirectClientMaster + " trim(Acctmast.NAMELONG) as IcClientName ";
            lcGetDirectClientMaster = lcGetDirectClientMaster + " From Acctmast ";
            // Prefixing an empty string turns a null FirmNumber into an empty string, and each
            // single quote is doubled so the value stays inside the literal; for example, O'Neil
            // becomes O''Neil.
            lcGetDirectClientMaster = lcGetDirectClientMaster + " Where trim(acctmast.Compcode) ='" + ("" + CurrUserObj.FirmNumber).Replace("'", "''") + "' ";
            lcGetDirectClientMaster = lcGetDirectClientMaster + " And acctmast.status='Approved' ";
            lcGetDirectClientMaster = lcGetDirectClientMaster + " Order by Acctmast.Namelong ";

            // The history entry is written each time the query text is built, whether or not the
            // caller ever runs it.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("History", "Get Direct Client Master", 54, "M");
            return lcGetDirectClientMaster;
        }



        /// <summary>
        /// Returns "Y" once the procedure has executed, or the exception message otherwise, so
        /// callers compare the result with "Y" instead of catching exceptions.
        /// </summary>
        public string ExProcDirectClientMast(Model.DirectClientMParam vGetProcsDirectclientParam, string UserAction)
        {
            string gcSPReturn = null;
            dbConApp = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommand = null;

            try
            {
                // The log text marks every action other than "E" as Add.
                String lcdesc = "In ExProcDirectClientMast," + "IcClientCode--" + vGetProcsDirectclientParam.icclientcode + "--IcClientName--" + vGetProcsDirectclientParam.icclientname + (UserAction == "E" ? "--UserAction--Edit" : "--UserAction--Add");
                String lcoptionname = "Procedure Executions";
                int  lncountbk = 54;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcoptionname, lcdesc, lncountbk, "M");

                // Both branches pass the same seven parameters and differ only in procedure name.
                // The UserAction argument chooses the procedure, while the procedure itself
                // receives icuseraction from the parameter object.
                if (UserAction == "E" || UserAction == "A")
                {
                    if (UserAction == "E")
                    {
                        dbCommand = dbConApp.GetStoredProcCommand("BPProcDirectClientMasUpdate ");
                        dbConApp.AddInParameter(dbCommand, "icfirmnumber", DbType.String, vGetProcsDirectclientParam.icfirmnumber);
                        dbConApp.AddInParameter(dbCommand, "icclientcode", DbType.String, vGetProcsDirectclientParam.icclientcode);
                        dbConApp.AddInParameter(dbCommand, "icclientname", DbType.String, vGetProcsDirectclientParam.icclientname);
                        dbConApp.AddInParameter(dbCommand, "icdpcode", DbType.String, vGetProcsDirectclientParam.icdpcode);
                        dbConApp.AddInParameter(dbCommand, "icdpid", DbType.String, vGetProcsDirectclientParam.icdpid);
                        dbConApp.AddInParameter(dbCommand, "icmainclientcode", DbType.String, vGetProcsDirectclientParam.icmainclientcode);
                        dbConApp.AddInParameter(dbCommand, "icuseraction", DbType.String, vGetProcsDirectclientParam.icuseraction);
                    }
                    else if (UserAction == "A")
                    {
                        dbCommand = dbConApp.GetStoredProcCommand("BPProcDirectClientMasAdd ");
                        dbConApp.AddInParameter(dbCommand, "icfirmnumber", DbType.String, vGetProcsDirectclientParam.icfirmnumber);
                        dbConApp.AddInParameter(dbCommand, "icclientcode", DbType.String, vGetProcsDirectclientParam.icclientcode);
                        dbConApp.AddInParameter(dbCommand, "icclientname", DbType.String, vGetProcsDirectclientParam.icclientname);
                        dbConApp.AddInParameter(dbCommand, "icdpcode", DbType.String, vGetProcsDirectclientParam.icdpcode);
                        dbConApp.AddInParameter(dbCommand, "icdpid", DbType.String, vGetProcsDirectclientParam.icdpid);
                        dbConApp.AddInParameter(dbCommand, "icmainclientcode", DbType.String, vGetProcsDirectclientParam.icmainclientcode);
                        dbConApp.AddInParameter(dbCommand, "icuseraction", DbType.String, vGetProcsDirectclientParam.icuseraction);
                    }


                }
                // The affected-row count is not checked; reaching the next line counts as success.
                int iAffectedRows = dbConApp.ExecuteNonQuery(dbCommand);
                gcSPReturn = "Y";
            }
            catch (Exception ex)
            {
                gcSPReturn = ex.Message;
            }
            finally
            {
                // The command is disposed on both paths; the null check covers an exception thrown
                // before the command was created.
                if (dbCommand != null)
                    dbCommand.Dispose();
            }

            return gcSPReturn;
        }
        #endregion

    }
}
