/*
 * Both methods follow the same two-step pattern: getBranchlimit reads through a separate library
 * object using ClsLdComm, the library connection opened in the constructor, checks ClsLdComm's
 * error text, logs, and kills the connection in its finally. ExProcBenchCTCLimt maps "Insert" and
 * "Update" to BENCH_CTCLIMIT_INS and BENCH_CTCLIMIT_UPD with all eight fields, and "Delete" to
 * BENCH_CTCLIMIT_DEL with the four key fields. It logs twice before execution and returns "Y", or
 * the exception message on failure.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace DAL
{
    /// <summary>
    /// Loads branch ELTALIO limits through the addon library and changes them through stored
    /// procedures on the database from DBHelper.
    /// </summary>
    public class dalBranchCTCLlimit : DalDispose
    {
        #region Variables
        private Model.modUser CurrUserObj { get; set; }
        #endregion

        #region COMMON PROPERTIES

        Database OPT_DB;
        /// <summary>
        /// Used only by getBranchlimit; ExProcBenchCTCLimt declares its own local of the same name,
        /// which hides this field.
        /// </summary>
        string lcResult = "";
        /// <summary>
        /// Opened by Initconnection in the constructor and killed after each getBranchlimit,
        /// whether the read succeeds or throws.
        /// </summary>
        Ldcommon.ldclasslibrary ClsLdComm = null;
        #endregion

        #region Methods
        public dalBranchCTCLlimit(Model.modUser vCurrUserObj)
        {
            ClsLdComm = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            // The connection result is kept in a local and never checked.
            string lcInitResult = DBConnection.Initconnection(CurrUserObj, ClsLdComm, "");
        }

        /// <summary>
        /// This Method used to get list of Branch eltalio limit.
        /// </summary>
        public DataTable getBranchlimit(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            try
            {
                DataTable dt = new DataTable();
                Ldcommon.ldclasslibrary clsobject = new Ldcommon.ldclasslibrary();
                dt = clsobject.getBranchlimit(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, ClsLdComm);

                // Errors come back as text on ClsLdComm rather than as exceptions, so they are
                // turned into an exception here.
                lcResult = ClsLdComm.gcErrormessage;

                if (ErrorHelper.HasError(lcResult))
                    throw new Exception(lcResult);

                // Logged only after a successful read, under option code 1846.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("getBranchlimit", "", 1846, "", "", "", 0, true, 1);
                return dt;
            }
            finally
            {
                DBConnection.Kill(ClsLdComm);
            }
        }
        public string ExProcBenchCTCLimt(Model.BranchCTCLimitParam vGetProcBranchCTCLimitParam, string UserAction)
        {
            string lcResult = null;
            OPT_DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand OPT_CMD = null;
            try
            {
                // Any action other than "Insert", including "Delete", is labelled Update; branch
                // "B01", product 5 and "Delete" give "icbranchcode = 'B01' inproductcode = 5 Type
                // = 'Update'".
                string cvar = "icbranchcode = " + "'" + vGetProcBranchCTCLimitParam.icbranchcode + "'" + " " + "inproductcode = " + vGetProcBranchCTCLimitParam.inproductcode.ToString().Trim() + " " + "Type = " + (UserAction == "Insert" ? "'Insert'" : "'Update'");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("InsertBenchCTCLimit", cvar, 1846, "", "", "", 0, true, 1);

                if (UserAction == "Insert" || UserAction == "Update")

                {
                    if (UserAction == "Insert")
                    {
                        OPT_CMD = OPT_DB.GetStoredProcCommand("BENCH_CTCLIMIT_INS");
                    }
                    else if (UserAction == "Update")
                    {
                        OPT_CMD = OPT_DB.GetStoredProcCommand("BENCH_CTCLIMIT_UPD");
                    }

                    // Parameter names carry no prefix and go to the procedure under these exact
                    // names, so they must match its argument names.
                    OPT_DB.AddInParameter(OPT_CMD, "icfirmnumber", DbType.String, vGetProcBranchCTCLimitParam.icfirmnumber);
                    OPT_DB.AddInParameter(OPT_CMD, "icfinancialyear", DbType.String, vGetProcBranchCTCLimitParam.icfinancialyear);
                    OPT_DB.AddInParameter(OPT_CMD, "icbranchcode", DbType.String, vGetProcBranchCTCLimitParam.icbranchcode);
                    OPT_DB.AddInParameter(OPT_CMD, "inproductcode", DbType.Int32, vGetProcBranchCTCLimitParam.inproductcode);
                    OPT_DB.AddInParameter(OPT_CMD, "indebitupto", DbType.Int64, vGetProcBranchCTCLimitParam.indebitupto);
                    OPT_DB.AddInParameter(OPT_CMD, "indrnetavailablemargin", DbType.Decimal, vGetProcBranchCTCLimitParam.indrnetavailablemargin);
                    OPT_DB.AddInParameter(OPT_CMD, "increditupto", DbType.Int64, vGetProcBranchCTCLimitParam.increditupto);
                    OPT_DB.AddInParameter(OPT_CMD, "incrnetavailablemargin", DbType.Decimal, vGetProcBranchCTCLimitParam.incrnetavailablemargin);
                }
                else if (UserAction == "Delete")
                {
                    // Delete sends only the four key fields that identify the limit row.
                    OPT_CMD = OPT_DB.GetStoredProcCommand("BENCH_CTCLIMIT_DEL");
                    OPT_DB.AddInParameter(OPT_CMD, "icfirmnumber", DbType.String, vGetProcBranchCTCLimitParam.icfirmnumber);
                    OPT_DB.AddInParameter(OPT_CMD, "icfinancialyear", DbType.String, vGetProcBranchCTCLimitParam.icfinancialyear);
                    OPT_DB.AddInParameter(OPT_CMD, "icbranchcode", DbType.String, vGetProcBranchCTCLimitParam.icbranchcode);
                    OPT_DB.AddInParameter(OPT_CMD, "inproductcode", DbType.Int32, vGetProcBranchCTCLimitParam.inproductcode);
                }

                // The type code is the action's first letter (I, U or D); an empty action makes
                // Substring throw, and the catch returns that message.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("getBranchlimit", "", 1846, UserAction.Substring(0, 1), "", "", 0, true, 1);
                int i = OPT_DB.ExecuteNonQuery(OPT_CMD);
                lcResult = "Y";
            }
            catch (Exception ex)
            {
                // Failures are returned as message text rather than thrown, so callers must
                // compare the result with "Y".
                lcResult = ex.Message;
            }
            finally
            {
                if (OPT_CMD != null)
                    OPT_CMD.Dispose();
            }
            return lcResult;
        }
        #endregion

    }
}
