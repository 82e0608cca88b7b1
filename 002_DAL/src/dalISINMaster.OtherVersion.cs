/*
 * Wraps ISIN master data access for one user. The constructor stores the user and passes a shared
 * ldclasslibrary to DBConnection.Initconnection. Both lookup methods hand the real work to a fresh
 * ldclasslibrary but pass the shared one along, then read its gcErrormessage, throw on error and
 * call DBConnection.Kill on it in finally. ExProcISINMast takes a Database from DBHelper and runs
 * Proc_ISINMASTER. It reports success as the string PASS and failure as the exception message,
 * rather than by throwing.
 */
using System;

namespace DAL
{
    public class dalISINMaster
    {
        Microsoft.Practices.EnterpriseLibrary.Data.Database gDb; // use this objet for execluting command
        string gcErrormessage;
        Model.modUser mCurrUserObj;
        /// <summary>
        /// Created in the constructor and given to Initconnection; each lookup passes it into the
        /// library call, reads its gcErrormessage and hands it to Kill.
        /// </summary>
        Ldcommon.ldclasslibrary oObjldclasslibrary = null;
        #region "Constractors"

        public dalISINMaster(Model.modUser vCurrUserObj)
        {
            oObjldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string str = DBConnection.Initconnection(CurrUserObj, oObjldclasslibrary);

        }

        private Model.modUser CurrUserObj
        {
            get { return this.mCurrUserObj; }
            set { this.mCurrUserObj = value; }
        }

        #endregion
        #region "Method getIsinmaster"

        public System.Data.DataTable getIsinmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, int tnIndexOrder)
        {
            try
            {
                System.Data.DataTable dt = new System.Data.DataTable();

                // This local hides the field of the same name: the new instance runs the query,
                // while the field instance goes in as the last argument and is the one whose error
                // text is read below.
                Ldcommon.ldclasslibrary oObjldclasslibrary = new Ldcommon.ldclasslibrary();
                dt = oObjldclasslibrary.getIsinmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend, tnIndexOrder, this.oObjldclasslibrary);

                gcErrormessage = this.oObjldclasslibrary.gcErrormessage;

                // On error the exception reaches the caller, Kill still runs in finally, and the
                // history entry below is skipped.
                if (ErrorHelper.HasError(gcErrormessage))
                {    throw new System.Exception(gcErrormessage);  }
                dalLDClassLibrary dl = new dalLDClassLibrary(this.CurrUserObj);
                dl.OptionHistory("SYSCONFIG", "Search based on ISIN", 53, "E", "", "", 0);
                return dt;
            }
            finally
            {                DBConnection.Kill(this.oObjldclasslibrary);            }
        }
        #endregion

        #region "Method getcompanylisttable"

        public System.Data.DataTable getcompanylisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring)
        {
            try
            {


                System.Data.DataTable dt = new System.Data.DataTable();

                Ldcommon.ldclasslibrary oObjldclasslibrary = new Ldcommon.ldclasslibrary();
                dt = oObjldclasslibrary.getcompanylisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, this.oObjldclasslibrary);

                gcErrormessage = this.oObjldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                    throw new System.Exception(gcErrormessage);

                return dt;
            }
            finally
            {
                DBConnection.Kill(this.oObjldclasslibrary);
            }
        }

        #endregion

        #region "Method ExProcISINMast"

        public string ExProcISINMast(Model.ISINMasterParam vGetProcsISINMasterParamParam, string UserAction)
        {
            string gReturnString = null;
             gDb = DBHelper.GetDatabase(this.CurrUserObj);
            System.Data.Common.DbCommand gDbCmd = null;
            try
            {
                if (UserAction == "A" | UserAction == "E" | UserAction == "D")
                {
                    // UserAction is A, E or D here, so Substring(0, 1) passes it through unchanged
                    // as the history action code; the description says ADD for A and EDIT for the
                    // other two codes.
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SYSCONFIG", "DATA FOR ISINMASTER IS " + (UserAction == "A" ? "ADD" : "EDIT"), 53, UserAction.Substring(0, 1), "", "", 0);
                    gDbCmd = gDb.GetStoredProcCommand("Proc_ISINMASTER");
                    gDb.AddInParameter(gDbCmd, "icFirmNumber", System.Data.DbType.String, vGetProcsISINMasterParamParam.icfirmnumber);
                    gDb.AddInParameter(gDbCmd, "@icUserAction", System.Data.DbType.String, vGetProcsISINMasterParamParam.icuseraction);
                    gDb.AddInParameter(gDbCmd, "@icScripCode", System.Data.DbType.String, vGetProcsISINMasterParamParam.icscripcode);
                    gDb.AddInParameter(gDbCmd, "@icIsinCode", System.Data.DbType.String, vGetProcsISINMasterParamParam.icisincode);
                    gDb.AddInParameter(gDbCmd, "@icNewIsinCode", System.Data.DbType.String, vGetProcsISINMasterParamParam.icnewisincode);
                    gDb.AddInParameter(gDbCmd, "@icIsinType", System.Data.DbType.String, vGetProcsISINMasterParamParam.icisintype);
                    gDb.AddInParameter(gDbCmd, "@icIsinDefault", System.Data.DbType.String, vGetProcsISINMasterParamParam.icisindefault);
                }
                // The affected-row count is ignored, so any run that does not throw returns PASS.
                int inReturnValue = gDb.ExecuteNonQuery(gDbCmd);
                gReturnString = "PASS";
            }
            catch (System.Exception ex)
            {
                // Failures from history logging, command setup or execution all land here, and the
                // caller gets the message text instead of PASS.
                gReturnString = ex.Message;
            }
            finally
            {
                if (gDbCmd != null)
                {
                    gDbCmd.Dispose();
                }
            }
            return gReturnString;
        }

        #endregion
    }
}
