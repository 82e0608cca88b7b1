/*
 * Reads and writes the region master for the user given to the constructor, taking procedure and
 * parameter names from Resources.AppMessage. The constructor builds one ldclasslibrary and passes
 * it to DBConnection.Initconnection. getRegionmaster reads through that object, turns any message
 * left in its gcErrormessage into an Exception, and passes it to DBConnection.Kill on every way
 * out. ExProcRegionalMast works apart from that object: it takes a Database from DBHelper and runs
 * one stored procedure chosen by the action, returning a status string instead of throwing.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public class dalRegionalMaster
    {
        #region Variable Decleration
        /// <summary>
        /// Set only inside ExProcRegionalMast, from DBHelper.GetDatabase, each time that method
        /// runs; getRegionmaster does not touch it.
        /// </summary>
        Database _database;
        string gcErrorMessage;
        private modUser _currUserObj;
        /// <summary>
        /// Shared helper object: created and passed to Initconnection in the constructor, handed to
        /// the read call, read back for gcErrormessage, and passed to DBConnection.Kill when
        /// getRegionmaster ends.
        /// </summary>
        ldclasslibrary ldobj = null;
        public dalRegionalMaster(modUser vCurrUserObj)
        {
            ldobj = new ldclasslibrary();
            // The string Initconnection returns is kept in a local and not examined, so the
            // constructor does not react to it.
            this.CurrUserObj = vCurrUserObj;string sRetVal = DBConnection.Initconnection(this.CurrUserObj, ldobj, "");
        }
        private modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }
        #endregion

        #region Get Region
        public DataTable getRegionmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            try
            {
                DataTable dt = new DataTable();
                // A second ldclasslibrary makes the call, but the connected ldobj goes in as the
                // last argument and is the object whose gcErrormessage is checked.
                Ldcommon.ldclasslibrary DALMaster = new Ldcommon.ldclasslibrary();
                dt = DALMaster.getRegionmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, ldobj);
                gcErrorMessage = ldobj.gcErrormessage;
                // A message accepted by ErrorHelper.HasError becomes an Exception with that text;
                // the table read so far is then dropped and the OptionHistory call below is
                // skipped.
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                // Reached only after a read with no reported error, with
                // Resources.AppMessage.SelectQuery as the action argument.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Resources.AppMessage.Opton_Master, Resources.AppMessage.Opton_Master_Region, 1318, Resources.AppMessage.SelectQuery, "", "", 0, true);
                return dt;
            }
            finally
            {
                // Runs on both the return and the throw path, so ldobj goes to Kill once on every
                // exit from getRegionmaster.
                DBConnection.Kill(ldobj);
            }
        }
        #endregion

        #region SP
        public string ExProcRegionalMast(RegionalMasterParam vGetProcRegionalParam, string UserAction)
        {
            string lsDALmessage = null;
            _database = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {
                // History text is region code and zone code, then a label from the action: Edit
                // gives MsgEditText, Add gives MsgAdd itself, and any other action, Delete
                // included, gives MsgDelText.
                string lcstring = " dlppiratm999 : " + vGetProcRegionalParam.icregioncode + " , " + vGetProcRegionalParam.iczocode + " , " + (UserAction == Resources.AppMessage.MsgEdit ? Resources.AppMessage.MsgEditText : (UserAction == Resources.AppMessage.MsgAdd ? Resources.AppMessage.MsgAdd : Resources.AppMessage.MsgDelText));
                string lcoption = Resources.AppMessage.Opton_Master;
                int lnmasno = 1318;
                // UserAction.Substring(0,1) needs a non-empty action; an empty string throws here
                // and the catch returns that message. The history call comes before the procedure,
                // so it is made even when the procedure later fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcoption, lcstring, lnmasno, UserAction.Substring(0,1), "", "", 0, true);
                // Edit and Delete share one procedure that receives the full record plus
                // icuseraction; Add uses a second procedure given only firm, financial year and
                // region code.
                if (UserAction == Resources.AppMessage.MsgEdit || UserAction == Resources.AppMessage.MsgDel)
                {
                    cmd = _database.GetStoredProcCommand(Resources.AppMessage.Spdlppiratm999);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_firmnumber, DbType.String, vGetProcRegionalParam.icfirmnumber);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_finyear, DbType.String, vGetProcRegionalParam.infinancialyear);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_regioncode, DbType.String, vGetProcRegionalParam.icregioncode);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_regionname, DbType.String, vGetProcRegionalParam.icregionname);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_regionaddress1, DbType.String, vGetProcRegionalParam.icregionaddress1);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_regionaddress2, DbType.String, vGetProcRegionalParam.icregionaddress2);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_regionaddress3, DbType.String, vGetProcRegionalParam.icregionaddress3);
                    // A null or whitespace zone code is sent as MsgCCode_BlankString instead.
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_zocode, DbType.String, string.IsNullOrWhiteSpace(vGetProcRegionalParam.iczocode) ? Resources.AppMessage.MsgCCode_BlankString : vGetProcRegionalParam.iczocode);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_action, DbType.String, vGetProcRegionalParam.icuseraction);
                }
                else if (UserAction == Resources.AppMessage.MsgAdd)
                {
                    cmd = _database.GetStoredProcCommand(Resources.AppMessage.Spdlppiratm9992);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_firmnumber, DbType.String, vGetProcRegionalParam.icfirmnumber);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_finyear, DbType.String, vGetProcRegionalParam.infinancialyear);
                    _database.AddInParameter(cmd, Resources.AppMessage.MsgCCode_regioncode, DbType.String, vGetProcRegionalParam.icregioncode);
                }
                int lnExeCnt = _database.ExecuteNonQuery(cmd);
                // The affected-row count is not used; any run that does not throw yields
                // OKResponse.
                lsDALmessage = Resources.AppMessage.OKResponse;
            }
            catch (Exception ex)
            {
                // Errors are returned, not thrown, so callers tell success apart only by comparing
                // the result with Resources.AppMessage.OKResponse.
                lsDALmessage = ex.Message;
            }
            finally { if (cmd != null) cmd.Dispose(); }
            return lsDALmessage;
        }
        #endregion
    }
}
