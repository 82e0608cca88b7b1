/*
 * Region master data access with literal procedure and parameter names. getRegionmaster reads
 * regions through the ldclasslibrary helper set up in the constructor, throws when that helper's
 * gcErrormessage carries an error, and passes the helper to DBConnection.Kill on leaving.
 * ExProcRegionalMast saves or deletes one region through a stored procedure on a Database from
 * DBHelper; it never throws and returns "1" on success or the exception text otherwise. Actions
 * are the single letters A, E and D.
 */
using System;
using Model;
using System.Data;
using Ldcommon;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalRegionalMaster : DalDispose
    {
        private Database db;
        private modUser CurrUserObj { get; set; }
        private String vmLastError;
        /// <summary>
        /// Shared helper: connected in the constructor, passed into the read and checked afterwards
        /// for gcErrormessage.
        /// </summary>
        Ldcommon.ldclasslibrary loLdclasslibrary = null;
        public dalRegionalMaster(modUser vCurrUserObj)
        {
            loLdclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // Database initializing
            string logMsg = DBConnection.Initconnection(CurrUserObj, loLdclasslibrary, "");
        }


        public DataTable getRegionmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {

            try
            {


                DataTable dt_rtn = new DataTable();
                // The call is made on a fresh ldclasslibrary, but the connected loLdclasslibrary
                // is passed in and is the object whose gcErrormessage is checked.
                Ldcommon.ldclasslibrary objldmaster = new Ldcommon.ldclasslibrary();
                dt_rtn = objldmaster.getRegionmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, loLdclasslibrary);
                vmLastError = loLdclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(vmLastError))
                {
                    throw new Exception(vmLastError);
                }

                dalLDClassLibrary DALLdobject = new dalLDClassLibrary(CurrUserObj);
                // Reached only when the read reported no error.
                DALLdobject.OptionHistory("351495", "3554949", 1318, "13356", "", "", 0, true, 1);
                return dt_rtn;
            }
            finally
            {
                // Closing database connection
                DBConnection.Kill(loLdclasslibrary);
            }
        }

        public string ExProcRegionalMast(RegionalMasterParam vGetProcRegionalParam, string UserAction)
        {
            string vReturnString = null;
            db = DBHelper.GetDatabase(this.CurrUserObj);
            DbCommand dbCommand = null;
            try
            {

                #region --Audit Trail Start--
                // History text has three lines: code, name and an action label. A maps to ADD, D
                // stays D, and every other value, E included, becomes CHANGE.
                string msg = ("Code : " + vGetProcRegionalParam.icregioncode + Environment.NewLine +
                              "Description : " + vGetProcRegionalParam.icregionname + Environment.NewLine +
                              "Act : " + (UserAction == "A" ? "ADD" : (UserAction == "D" ? "D" : "CHANGE")));

                dalLDClassLibrary DALLdobject = new dalLDClassLibrary(CurrUserObj);
                // Substring(0, 1) throws on an empty action, which the catch turns into the
                // returned message. The history call is made before the procedure, so it happens
                // even when the procedure later fails.
                DALLdobject.OptionHistory("115", msg, 1318, UserAction.Substring(0, 1), "", "", 0, true, 1);
                #endregion

                //below if part is used for save and edit
                if (UserAction == "A" | UserAction == "E")
                {
                    // A and E share spregionmaster, which receives the whole record plus
                    // icuseraction.
                    dbCommand = db.GetStoredProcCommand("spregionmaster");
                    db.AddInParameter(dbCommand, "@cdatabasecode", DbType.String, vGetProcRegionalParam.icfirmnumber);
                    db.AddInParameter(dbCommand, "@cfinancialyear", DbType.String, vGetProcRegionalParam.infinancialyear);
                    db.AddInParameter(dbCommand, "@cRegioncode", DbType.String, vGetProcRegionalParam.icregioncode);
                    db.AddInParameter(dbCommand, "@cRegionname", DbType.String, vGetProcRegionalParam.icregionname);
                    db.AddInParameter(dbCommand, "@cRegionaddress1", DbType.String, vGetProcRegionalParam.icregionaddress1);
                    db.AddInParameter(dbCommand, "@cRegionaddress2", DbType.String, vGetProcRegionalParam.icregionaddress2);
                    db.AddInParameter(dbCommand, "@cRegionaddress3", DbType.String, vGetProcRegionalParam.icregionaddress3);
                    // Blank or whitespace zone codes are sent as the literal none.
                    db.AddInParameter(dbCommand, "@czone", DbType.String, (String.IsNullOrWhiteSpace(vGetProcRegionalParam.iczocode) ? "none" : vGetProcRegionalParam.iczocode));
                    db.AddInParameter(dbCommand, "@cUserAction", DbType.String, vGetProcRegionalParam.icuseraction);

                }
                //below if part is used for delete
                else if (UserAction == "D")
                {
                    // Delete needs only firm, financial year and region code.
                    dbCommand = db.GetStoredProcCommand("spRegionmasterDelete");
                    db.AddInParameter(dbCommand, "@cdatabasecode", DbType.String, vGetProcRegionalParam.icfirmnumber);
                    db.AddInParameter(dbCommand, "@cfinancialyear", DbType.String, vGetProcRegionalParam.infinancialyear);
                    db.AddInParameter(dbCommand, "@cRegioncode", DbType.String, vGetProcRegionalParam.icregioncode);
                }

                int rowsAffected = db.ExecuteNonQuery(dbCommand);
                // The row count is ignored: any execution that does not throw returns "1".
                vReturnString = "1";

            }

            catch (Exception exc)
            {
                // An exception's message replaces "1", so only the exact string "1" means success
                // to a caller.
                vReturnString = exc.Message;
            }

            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return vReturnString;

        }
    }
}
